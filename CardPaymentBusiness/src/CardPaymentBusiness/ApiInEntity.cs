using System;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 接口入参
    /// </summary>
    public class ApiInEntity
    {
        /// <summary>
        /// 支付方式 3、9储值卡 7支付宝 8微信
        /// </summary>
        public string PayMentInfo { get; set; }
        /// <summary>
        /// 卡号（移动支付为付款码或商户订单号）
        /// </summary>
        public string CardID { get; set; }
        public string CardPassWord { get; set; }
        public decimal PayAmt { get; set; }
        public string FlowNo { get; set; }
        /// <summary>
        /// 电子秤号
        /// </summary>
        public string ScaleID { get; set; }
        public DateTime OperDate { get; set; }
        public string SaleFlowNo { get; set; }
        /// <summary>
        /// 店号
        /// </summary>
        public string BranchNO { get; set; }
        public string CustomerNo { get; set; }
        public string PayNo { get; set; }
    }
}
