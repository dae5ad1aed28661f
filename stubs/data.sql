-- 试用与测试用的示例数据（SQL Server 替身启动时在表结构之后执行）
-- residual_amt 是加密后的储值余额（余额×10000 后加密）：'86420.1' 为 500，'86420..' 为 200，'86420.-' 为 100，'6420.-' 为 10

insert into t_bd_payment_info (pay_way, pay_name) values ('3', '储值卡');
insert into t_bd_payment_info (pay_way, pay_name) values ('7', '支付宝');
insert into t_bd_payment_info (pay_way, pay_name) values ('8', '微信');

insert into t_rm_vip_type (card_type, type_name, sale_way, price_type, saving_flag, discount, item_flag, acc_flag)
values ('01', '储值卡', '1', 1, '1', 1, '0', '1');
insert into t_rm_vip_type (card_type, type_name, sale_way, price_type, saving_flag, discount, item_flag, acc_flag)
values ('02', '普通会员卡', '1', 1, '0', 0.95, '0', '1');

-- 8001 正常储值卡，余额 500，密码 123456
insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, mobile, use_num, card_status, vip_start_date, vip_end_date,
    sav_start_date, sav_end_date, pass, residual_amt, consum_amt, consum_count, branch_no)
values ('8001', '8001', '01', '张三', '13800000001', 99, '0', '2020-01-01', '2099-12-31', '2020-01-01', '2099-12-31', '123456', '86420.1', 0, 0, '');
-- 8002 普通会员卡（非储值卡）
insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, mobile, use_num, card_status, vip_start_date, vip_end_date,
    sav_start_date, sav_end_date, pass, residual_amt, consum_amt, consum_count, branch_no)
values ('8002', '8002', '02', '李四', '13800000002', 99, '0', '2020-01-01', '2099-12-31', '2020-01-01', '2099-12-31', '123456', '', 0, 0, '');
-- 8003 已挂失的储值卡，余额 100
insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, mobile, use_num, card_status, vip_start_date, vip_end_date,
    sav_start_date, sav_end_date, pass, residual_amt, consum_amt, consum_count, branch_no)
values ('8003', '8003', '01', '王五', '13800000003', 99, '2', '2020-01-01', '2099-12-31', '2020-01-01', '2099-12-31', '123456', '86420.-', 0, 0, '');
-- 8004 储值有效期已过的储值卡，余额 200
insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, mobile, use_num, card_status, vip_start_date, vip_end_date,
    sav_start_date, sav_end_date, pass, residual_amt, consum_amt, consum_count, branch_no)
values ('8004', '8004', '01', '赵六', '13800000004', 99, '0', '2020-01-01', '2099-12-31', '2020-01-01', '2020-12-31', '123456', '86420..', 0, 0, '');
-- 8005 余额 10 的储值卡，只在 S0001 店可用
insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, mobile, use_num, card_status, vip_start_date, vip_end_date,
    sav_start_date, sav_end_date, pass, residual_amt, consum_amt, consum_count, branch_no)
values ('8005', '8005', '01', '钱七', '13800000005', 99, '0', '2020-01-01', '2099-12-31', '2020-01-01', '2099-12-31', '123456', '6420.-', 0, 0, 'S0001');
