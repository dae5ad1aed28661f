/*
 * Shape of the JSON replies from the relay's micropay, orderquery and refund endpoints; WXPayBll
 * checks return_code first, then result_code and err_code, and reads trade_state or the id fields
 * depending on the call.
 */
namespace QuariRel
{
    public class WxPayReturnInfo
    {
        public string return_code { get; set; }
        public string return_msg { get; set; }

        public string result_code { get; set; }
        public string err_code { get; set; }
        public string err_code_des { get; set; }

        /// <summary>
        /// Read only by TransQuery, which treats a blank value as NOTPAY.
        /// </summary>
        public string trade_state { get; set; }
        public string transaction_id { get; set; }

        public string refund_id { get; set; }
        public string out_refund_no { get; set; }

        public string org_xml_wx { get; set; }

        public int refund_count { get; set; }

        /// <summary>
        /// 原交易退款失败需要重发
        /// </summary>
        public string recall { get; set; }
        public string code_url { get; set; }
    }
}
