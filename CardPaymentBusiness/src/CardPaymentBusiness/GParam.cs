namespace CardPaymentBusiness
{
    /// <summary>
    /// 移动支付参数，由 GInit.InitSaleParm 从系统参数中读取
    /// </summary>
    public static class GParam
    {
        public static string wx_appid = string.Empty;
        public static string wx_mch_id = string.Empty;
        public static string wx_sub_mch_id = string.Empty;
        public static string wx_appkey = string.Empty;
        /// <summary>
        /// 微信支付中转服务地址
        /// </summary>
        public static string wx_serverip = string.Empty;

        public static string alipay_appid = string.Empty;
        /// <summary>
        /// 商户RSA2私钥
        /// </summary>
        public static string alipay_key = string.Empty;
        /// <summary>
        /// 支付宝公钥，用于验证应答签名
        /// </summary>
        public static string alipay_public_key = string.Empty;
        /// <summary>
        /// 支付宝网关地址
        /// </summary>
        public static string alipay_gateway = string.Empty;
        /// <summary>
        /// 门店号，支付时按交易设置
        /// </summary>
        public static string Alipay_storeid = string.Empty;

        /// <summary>
        /// 商户订单号末尾随机数的位数
        /// </summary>
        public static int _randomNoLen = 6;
    }
}
