/*
 * A member card record. It holds the t_rm_vip_info columns plus card-type columns joined from
 * t_rm_vip_type, and keeps the stored balance both coded and decoded.
 */
using System;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 会员卡信息
    /// </summary>
    [Serializable]
    public class t_rm_vip_info
    {
        public string card_id { get; set; }
        public string card_type { get; set; }
        /// <summary>
        /// UpdateResidualAmt copies this into the ledger row, together with branch_no and save_amt.
        /// </summary>
        public string card_no { get; set; }
        /// <summary>
        /// type_name, sale_way, price_type, saving_flag and discount, along with item_flag and
        /// acc_flag, are the columns that VipDal.GetVipCardIDInBranch joins from t_rm_vip_type.
        /// </summary>
        public string type_name { get; set; }
        public string sale_way { get; set; }
        public int price_type { get; set; }
        /// <summary>
        /// 储值标志 1为储值卡
        /// </summary>
        public string saving_flag { get; set; }
        public decimal discount { get; set; }
        public string mobile { get; set; }
        public string vip_tel { get; set; }
        public decimal acc_num { get; set; }
        public decimal dec_num { get; set; }
        /// <summary>
        /// 限用次数
        /// </summary>
        public int use_num { get; set; }
        public string vip_name { get; set; }
        /// <summary>
        /// 卡状态 0正常 1无效 2挂失 3作废 4黑名单
        /// </summary>
        public string card_status { get; set; }
        public string vip_email { get; set; }
        /// <summary>
        /// Nullable, unlike vip_start_date and vip_end_date, which always hold a value.
        /// </summary>
        public DateTime? birthday { get; set; }
        public DateTime vip_start_date { get; set; }
        public DateTime vip_end_date { get; set; }
        /// <summary>
        /// 储值有效期
        /// </summary>
        public DateTime? sav_start_date { get; set; }
        public DateTime? sav_end_date { get; set; }
        public string bth_flag { get; set; }
        public string pass { get; set; }
        /// <summary>
        /// 加密后的储值余额
        /// </summary>
        public string residual_amt { get; set; }
        /// <summary>
        /// 解密后的储值余额
        /// </summary>
        public decimal remain_amt { get; set; }
        public decimal acc_amt { get; set; }
        public decimal sale_amt { get; set; }
        public decimal now_acc_num { get; set; }
        public string item_flag { get; set; }
        public string acc_flag { get; set; }
        public string memo { get; set; }
        public string vip_add { get; set; }
        public string father_card { get; set; }
        public decimal consum_amt { get; set; }
        public int consum_count { get; set; }
        /// <summary>
        /// Used as the ledger branch_no when VipDal.UpdateResidualAmt records a top-up.
        /// </summary>
        public string branch_no { get; set; }
        /// <summary>
        /// 本次储值金额
        /// </summary>
        public decimal save_amt { get; set; }
    }
}
