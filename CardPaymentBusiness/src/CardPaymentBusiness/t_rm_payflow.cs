/*
 * Holds one payment record for a sale: the amount paid with one payment method, plus its currency,
 * card, member, operator, counter and shift details. The class does no calculation. Callers fill
 * the properties and read them back. Every string field starts as an empty string, so a string
 * property is null only if a caller assigns null. Clone gives an independent copy. Because every
 * field is a decimal, a DateTime or an immutable string, changing a property on the copy never
 * changes the original.
 */
using System;

namespace CardPaymentBusiness {
    /// <summary>
    /// 付款流水数据
    /// </summary>
    [Serializable]
    public class t_rm_payflow : ICloneable {
        public t_rm_payflow() {
        }

        /// <summary>
        /// flow_id starts at 1 rather than the decimal default of 0, so a new record carries 1
        /// until a caller assigns an identifier.
        /// </summary>
        private decimal _flow_id = 1;

        /// <summary>
        /// flow_id
        /// </summary>
        public decimal flow_id {
            get { return _flow_id; }
            set { _flow_id = value; }
        }

        private string _flow_no = string.Empty;

        /// <summary>
        /// flow_no
        /// </summary>
        public string flow_no {
            get { return _flow_no; }
            set { _flow_no = value; }
        }
        /// <summary>
        /// com_no has no initializer, so it starts at 0 until set.
        /// </summary>
        private decimal _com_no;

        public decimal com_no {
            get { return _com_no; }
            set { _com_no = value; }
        }

        private decimal _sale_amount;

        /// <summary>
        /// 本次小票付款总金额，也是交易门店额
        /// </summary>
        public decimal sale_amount {
            get { return _sale_amount; }
            set { _sale_amount = value; }
        }


        private string _branch_no = string.Empty;

        /// <summary>
        /// branch_no
        /// </summary>
        public string branch_no {
            get { return _branch_no; }
            set { _branch_no = value; }
        }

        /// <summary>
        /// The codes listed below mix digits with the letters A and C. Holding them in a string
        /// lets them sit side by side. No code here checks that a value is one of the listed codes.
        /// </summary>
        private string _pay_way = string.Empty;

        /// <summary>
        /// pay_way =1、现金 2、读卡器 3、枪刷 4、POS终端 5、储蓄卡/存折 6、信用 7、赊账 8、银行卡 9、礼券 A支票 C积分
        /// </summary>
        public string pay_way {
            get { return _pay_way; }
            set { _pay_way = value; }
        }

        /// <summary>
        /// sell_way is the only string field with a non-empty default. A new record carries "A"
        /// unless a caller overwrites it.
        /// </summary>
        private string _sell_way = "A";

        public string sell_way {
            get { return _sell_way; }
            set { _sell_way = value; }
        }
        /// <summary>
        /// card_no
        /// </summary>
        private string _card_no = string.Empty;

        
        public string card_no {
            get { return _card_no; }
            set { _card_no = value; }
        }
        private string _card_id = string.Empty;

        /// <summary>
        /// 付款介质说明：
        /// 现金：''
        /// 银联卡：银联卡号
        /// 信用卡：信用卡号
        /// 支票：支票号
        /// 礼券：礼券编号
        /// 会员积分 paycard= 卡号
        /// </summary>
        public string card_id {
            get { return _card_id; }
            set { _card_id = value; }
        }
        private string _vip_no = string.Empty;
        /// <summary>
        /// vip_no 会员号
        /// </summary>
        public string vip_no {
            get { return _vip_no; }
            set { _vip_no = value; }
        }

        private string _coin_no = string.Empty;

        /// <summary>
        /// 币种名称
        /// </summary>
        public string coin_no {
            get { return _coin_no; }
            set { _coin_no = value; }
        }

        /// <summary>
        /// coin_rate starts at 0. Nothing in this class multiplies by it. Callers that convert
        /// pay_amount must set and apply the rate themselves.
        /// </summary>
        private decimal _coin_rate;

        /// <summary>
        /// 币种汇率
        /// </summary>
        public decimal coin_rate {
            get { return _coin_rate; }
            set { _coin_rate = value; }
        }

        /// <summary>
        /// pay_amount is not derived from coin_rate here. The caller stores the figure it has
        /// already converted.
        /// </summary>
        private decimal _pay_amount = 0;

        /// <summary>
        /// 本次付款金额， 按照币种折合后的金额
        /// </summary>
        public decimal pay_amount {
            get { return _pay_amount; }
            set { _pay_amount = value; }
        }

        /// <summary>
        /// DateTime is a struct, so oper_date is DateTime.MinValue until a caller assigns a real
        /// time. Code that reads it should not treat that default as a valid operation time.
        /// </summary>
        private DateTime _oper_date;

        /// <summary>
        /// oper_date
        /// </summary>
        public DateTime oper_date {
            get { return _oper_date; }
            set { _oper_date = value; }
        }

        private string _oper_id = string.Empty;

        /// <summary>
        /// oper_id
        /// </summary>
        public string oper_id {
            get { return _oper_id; }
            set { _oper_id = value; }
        }

        private string _counter_no = string.Empty;

        /// <summary>
        /// counter_no
        /// </summary>
        public string counter_no {
            get { return _counter_no; }
            set { _counter_no = value; }
        }

        private string _sale_man = string.Empty;



        /// <summary>
        /// sale_man
        /// </summary>
        
        public string sale_man {
            get { return _sale_man; }
            set { _sale_man = value; }
        }

        private string _cashier_no = string.Empty;
        

        /// <summary>
        /// cashier_no
        /// </summary>
        public string cashier_no {
            get { return _cashier_no; }
            set { _cashier_no = value; }
        }
        private string _memo = string.Empty;

        /// <summary>
        /// memo
        /// </summary>
        public string memo {
            get { return _memo; }
            set { _memo = value; }
        }

        private string _voucher_no = string.Empty;

        /// <summary>
        /// voucher_no
        /// </summary>
        public string voucher_no {
            get { return _voucher_no; }
            set { _voucher_no = value; }
        }
        private string _shift_no = string.Empty;

        /// <summary>
        /// shift_no
        /// </summary>
        public string shift_no {
            get { return _shift_no; }
            set { _shift_no = value; }
        }


        /// <summary>
        /// com_flag starts as an empty string. No code in this class reads or sets it.
        /// </summary>
        private string _com_flag = string.Empty;

    
        public string com_flag {
            get { return _com_flag; }
            set { _com_flag = value; }
        }


        private string _remark = string.Empty;

        /// <summary>
        /// remark
        /// </summary>
        public string remark {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// This property is named RandomNo, in PascalCase, while its siblings use lower snake case.
        /// Code that maps properties to columns or keys by name must use this exact spelling.
        /// </summary>
        private string _randomNo = string.Empty;
        /// <summary>
        /// 用于脱机上传支付方式的随机码
        /// </summary>
        public string RandomNo {
            get { return _randomNo; }
            set { _randomNo = value; }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy of every field. Callers receive an object and must
        /// cast it back to t_rm_payflow.
        /// </summary>
        public object Clone() {
            return MemberwiseClone();
        }

        /// <summary>
        /// vip_name starts as an empty string. Nothing here fills it from vip_no.
        /// </summary>
        private string _vip_name = string.Empty;
        public string vip_name {
            get { return _vip_name; }
            set { _vip_name = value; }
        }
        /// <summary>
        /// remain_amt, convert_amt and chg_amt all start at 0. This class never computes them from
        /// sale_amount or pay_amount, so they stay 0 unless a caller sets them.
        /// </summary>
        private decimal _remain_amt;
        public decimal remain_amt {
            get { return _remain_amt; }
            set { _remain_amt = value; }
        }
        private string _pay_name = string.Empty;
        public string pay_name {
            get { return _pay_name; }
            set { _pay_name = value; }
        }
        private decimal _convert_amt;
        public decimal convert_amt {
            get { return _convert_amt; }
            set { _convert_amt = value; }
        }
        private decimal _chg_amt;
        public decimal chg_amt {
            get { return _chg_amt; }
            set { _chg_amt = value; }
        }

        /// <summary>
        /// jf_flag starts as an empty string. No code in this class gives it meaning.
        /// </summary>
        private string _jf_flag = string.Empty;

        public string jf_flag {
            get { return _jf_flag; }
            set { _jf_flag = value; }
        }
    }
}
