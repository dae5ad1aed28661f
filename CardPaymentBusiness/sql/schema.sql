-- 储值卡支付组件所用的表（SQL Server 与测试用替身均可执行）

-- 支付方式，DBHelper.DbConnect 以此表检查连接
create table t_bd_payment_info (
    pay_way nvarchar(4) not null primary key,
    pay_name nvarchar(40) not null
);

-- 会员卡类型，saving_flag 为 1 表示储值卡
create table t_rm_vip_type (
    card_type nvarchar(10) not null primary key,
    type_name nvarchar(40) not null,
    sale_way nvarchar(4) null,
    price_type int null,
    saving_flag nvarchar(1) null,
    discount decimal(18,4) null,
    item_flag nvarchar(1) null,
    acc_flag nvarchar(1) null
);

-- 会员卡，residual_amt 为加密后的储值余额；branch_no 为空表示各门店通用
create table t_rm_vip_info (
    card_id nvarchar(30) not null primary key,
    card_no nvarchar(30) null,
    card_type nvarchar(10) null,
    vip_name nvarchar(40) null,
    mobile nvarchar(20) null,
    vip_tel nvarchar(20) null,
    vip_email nvarchar(60) null,
    vip_add nvarchar(100) null,
    birthday datetime null,
    acc_num decimal(18,4) null,
    dec_num decimal(18,4) null,
    now_acc_num decimal(18,4) null,
    use_num int null,
    card_status nvarchar(1) null,
    vip_start_date datetime null,
    vip_end_date datetime null,
    sav_start_date datetime null,
    sav_end_date datetime null,
    bth_flag nvarchar(1) null,
    pass nvarchar(20) null,
    residual_amt nvarchar(40) null,
    acc_amt decimal(18,4) null,
    sale_amt decimal(18,4) null,
    memo nvarchar(200) null,
    father_card nvarchar(30) null,
    consum_amt decimal(18,4) null,
    consum_count int null,
    branch_no nvarchar(10) null
);

-- 储值明细：消费、充值及其冲正各记一行
create table t_rm_vip_savelist (
    flow_no nvarchar(30) not null,
    card_id nvarchar(30) not null,
    card_no nvarchar(30) null,
    branch_no nvarchar(10) null,
    oper_id nvarchar(10) null,
    sale_amt decimal(18,4) not null,
    residual_amt nvarchar(40) null,
    remain_amt decimal(18,4) null,
    oper_date datetime not null
);

-- 系统参数，branch_no 为空表示各门店通用；支付宝密钥放在 vch_file
create table t_sys_system (
    sys_var_id nvarchar(40) not null,
    branch_no nvarchar(10) not null default '',
    sys_var_value nvarchar(200) null,
    vch_file nvarchar(4000) null
);
