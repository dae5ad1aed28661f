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

-- 微信支付参数，wx_serverip 指向本机的中转服务替身（端口 18916 由 WXPayBll 指定）
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('wx_appid', '', 'wx8888888888888888', null);
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('wx_mch_id', '', '1900000109', null);
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('wx_sub_mch_id', '', '1900000201', null);
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('wx_appkey', '', '8934e7d15453e97507ef794cf7b0519d', null);
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('wx_serverip', '', '127.0.0.1', null);

-- 支付宝参数：alipay_key 为商户私钥（PKCS#8，base64），alipay_public_key 为网关替身的公钥（base64），网关在本机 18917 端口
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('alipay_appid', '', '2021000000000001', null);
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('alipay_gateway', '', 'http://127.0.0.1:18917/gateway.do', null);
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('alipay_key', '', '', 'MIIEvQIBADANBgkqhkiG9w0BAQEFAASCBKcwggSjAgEAAoIBAQDEpPBgtYELACmYiFsMlKZW2vN4hSkTsgqrfd98JcHSvgDfV3asQBxyfUFprFp7qz2RDgodgo85ktZOH/V4/atXMUPNUtuXe7yiDAb28KaEFBwBOU+SvHjcCIFO3ZMEAJ0FKZ3NFlTl+qEZyu0HuB485WttmZdROXq1c8BqK74XU6HvKtcyc+GrOYb8RiiohVnufMQnjvKtpOTEXAB3F0eN1iLQCrj6yTePoMB7PwWKhE88uG8FS6ivpFG2XQtkcXB5c9rXdeNlownEDoa3877NuaeS4nSehnr8IaLO4QHwfiHtNDTM4FUkNYnCwCbKDvTlbq1s/r+x+ROi2ip4Dip1AgMBAAECggEACH0KN1J+cIggQ4pXS9K633LyIZi17ji4RzDWzdgfZsZ26S0wXT0jPTn08efTvBTnQnS1sRJqtlSFVbgBc6iXldr1j05tVjusJ96XCl/XAEqR7ueXbMEgAneHhW0BJKIWJRvnyOuW3JqWC7P7yWKEQ6KvoXqI0qPFjUGi47JhsUYCfC+gaCkmTHKGZs1OOAQVDhYMVV9tIQNSXcBGsBlzEUV3bwGeQJoKYxdTLMm6NF3SNS0uJ9KMGCZpoaenxeZLfs0IPj+x6tDgz3UWkJqmKJQ7qr2u5SaQ6xOG7WBSn9sTXvNR+OjPGZviMjE7zYQjReTp/haY3cVwr85RvuXjAQKBgQD1H/YrnXznsQNMpqJu5hRNXcASUDSkTEAoggaD3hgqSpJ/5d1xB4ew23N+TPUh2bQr0LIQaj7RZzx3Ys8BtvLDM2vp9kf6mHqWVuWvWYg/nEyWwH7DnEy9ODxPn7tgi1UTbe8DECmdj93Zb0oZ95b2aV95yD6sYvAZTEa2MekywQKBgQDNXlpZ+lrthqub2sdgmLKmHSuZXtcMX1yluF30AyFlOodZwUUluX74h65dlufMJ4kM+vdRZMhBjAwdSKt/zybGJmbcw92g57DDwJoLP4sCYocDs/PgiBxqdH6d8FLJGs26+KWqQDeqmfRY0GQK8ci7PyRL5SBz646uwXIafKdItQKBgQCtjxLbMOhWmHQQms/aG9h2KxIrJVUQm9i1ldMNHX0YvLJcEqKnPECsTcXJwK20aRP0DhF2I/QUirc6hOCzgxkCc29OOg4e9kWeGysH7CnXeFCWUPewgwOm2qGBc0TWB/GWDzmzfocow8u9/9mE51ShZlyuusT9hBQipWpP6KkIQQKBgA9LlK0Y4UbJfeR4sdq25K9Mgt/EWX3ZaFwLVCwFQ6p3Znc/1reNjjBSYqEjyRXCaAmoc10DhYqkNI7Fx8gYFIozd/u/NrVyLA8YPCDUVbUSw316HJK/cGZZUMjQikniDip7tFLuv3acSr+GnbzW7x1LAZgJc5ZOl+zaCXaBjC/1AoGARrXXARw7lySHg2v8n6Ri77VM9q09HwkosR/zNYtFblD30n4A5Ez/JsUOv+jaJecIHDkgK7TGX4+o9glOH1QURjFOjHD7VN+EI3lYvv2LsXLMF/14n1Wpla6/yMM2k9xprw4jRxblqNKy7+xtBc/vnMeFlm4DduLlZ01NxfA8now=');
insert into t_sys_system (sys_var_id, branch_no, sys_var_value, vch_file) values ('alipay_public_key', '', '', 'MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAsGoOYXRwNj5LOBXt/8059iS1Xt9HhUicMB2RalST1k8fQGMKDn7lluoOm8tMUgG2rlkBkXvVOvCS7ufKPAgfR8a0jd97BqAyiCTVpQv2bRaiFWjLq1TIIyu6bHNM3EbTJYz/8aeeWmliOP12ukSCCOO2pbcYkgSIHEMyydZZJfR78VwuF0pmsqRdmjijpF3A2xiztS7Wq+nPNGbnhFOU0YX3eMxXvhH8nPI29Gso+4ALx1i69hnhwd+d0cSB/2lk5eCJTSww14RdAppAdmgRe4pDQfXAC9M/8vZkUG/n3k1PP+e8uhB3gSgLJh13RiumvVkGrCEo4nH2Dvtt+EM2LQIDAQAB');
