using System;

namespace PrivaTro
{
    /// <summary>
    /// Every member is a string, so code "1" and trade_status values such as TRADE_SUCCESS must be
    /// compared as text. [Serializable] lets runtime serializers copy instances.
    /// </summary>
    [Serializable()]
    public class ZalreNoRetInfo
    {
        #region request
        /// <summary>
        /// 状态，1为操作成功
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 错误代码
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string trade_no { get; set; }
        /// <summary>
        /// 门店流水号
        /// </summary>
        public string out_trade_no { get; set; }

        //alipay/weixinpay/privilegepay
        public string evmetor_pay_channel { get; set; }
        //31 未知原因 交易失败 32 无效的条码 价格过大 33 已作废的交易 34 退款金额不合法. 
        //36 退款失败，退款金额大于卖家可退款金额. 37 买家帐户账户不合法 38 验签失败 39 系统异常 
        //42 退款超出时间范围（超过三个月） 43 卖家余额不足
        //54 交易已取消 避免重复支付时间已过，无法取消交易
        //TRADE_SUCCESS (支付宝交易支付成功) / SUCCEED ( 微信交易支付成功)
        public string trade_status { get; set; }

        #endregion
    }
}
