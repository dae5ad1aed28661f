/*
 * Holds the fields of one pay or refund request: merchant and sub-merchant ids, signing key,
 * order, refund and flow numbers, amounts, nonce and an encrypted request string. ShallowCopy
 * gives a second request that starts from the same values.
 */
namespace QuariRel
{
    public class WxPayInfo
    {
        public string appid { get; set; }
        public string mch_id { get; set; }
        public string sub_mch_id { get; set; }
        public string key { get; set; }
        /// <summary>
        /// A 支付 B 退款
        /// </summary>
        public string sell_way { get; set; }
        public string wxpay_serverip { get; set; }
        public string app_name { get; set; }
        public string body { get; set; }
        public string auth_code { get; set; }
        public string out_trade_no { get; set; }
        public string out_refund_no { get; set; }
        public string flow_no { get; set; }
        public string branch_no { get; set; }
        public string nonce_str { get; set; }
        public string version { get; set; }
        /// <summary>
        /// 商户参数、订单号与金额的加密串
        /// </summary>
        public string request_data { get; set; }

        /// <summary>
        /// 金额（分）
        /// </summary>
        public int total_fee { get; set; }
        public int refund_fee { get; set; }

        public WxPayInfo ShallowCopy()
        {
            // MemberwiseClone copies each property value, and all of them are strings or ints, so
            // setting a property on the copy leaves the original unchanged.
            return (WxPayInfo)this.MemberwiseClone();
        }
    }
}
