/*
 * Loads the WeChat and Alipay settings into GParam from the system parameters of the store named
 * in GParam.Alipay_storeid. That id must therefore be set before InitSaleParm runs.
 */
using System.Collections.Generic;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 支付前的参数初始化
    /// </summary>
    public static class GInit
    {
        /// <summary>
        /// 从系统参数读取移动支付参数，参数编号与 GParam 字段同名
        /// </summary>
        public static void InitSaleParm()
        {
            Dictionary<string, string> dic = new PayBll().GetSysParameters(GParam.Alipay_storeid);
            GParam.wx_appid = GetPara(dic, "wx_appid");
            GParam.wx_mch_id = GetPara(dic, "wx_mch_id");
            GParam.wx_sub_mch_id = GetPara(dic, "wx_sub_mch_id");
            GParam.wx_appkey = GetPara(dic, "wx_appkey");
            GParam.wx_serverip = GetPara(dic, "wx_serverip");
            GParam.alipay_appid = GetPara(dic, "alipay_appid");
            GParam.alipay_key = GetPara(dic, "alipay_key");
            GParam.alipay_public_key = GetPara(dic, "alipay_public_key");
            GParam.alipay_gateway = GetPara(dic, "alipay_gateway");
        }

        private static string GetPara(Dictionary<string, string> dic, string key)
        {
            string strValue;
            // Looks the key up upper-cased, so alipay_gateway is searched as ALIPAY_GATEWAY. A
            // missing key yields an empty string, and found values are trimmed.
            return dic.TryGetValue(key.ToUpper(), out strValue) ? strValue.Trim() : string.Empty;
        }
    }
}
