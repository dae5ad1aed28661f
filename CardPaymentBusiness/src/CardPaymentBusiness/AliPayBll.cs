/*
 * Runs Alipay barcode payments and refunds against the gateway configured in GParam. A caller
 * first runs InitAlipay to load the amount and either the customer's payment code or the order
 * number to refund, then calls ScanBarCodePay or AliPayRefund on the same instance, since both
 * read the fields InitAlipay set. Both build a biz_content object and pass it to Execute. Execute
 * signs the request with the merchant key, posts it, checks the reply signature with the Alipay
 * public key, and returns the response node only when its code is 10000. Progress and failures are
 * appended to a daily text log for each scale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 支付宝条码支付与退款（开放平台 alipay.trade.pay / alipay.trade.refund，RSA2签名）
    /// </summary>
    public class AliPayBll
    {
        /// <summary>
        /// Goes into the log file name, so each scale writes its own daily log.
        /// </summary>
        public string ScaleID = "";
        public string LabelReturnMsg { get; set; }
        /// <summary>
        /// Set from the gateway reply after a successful payment.
        /// </summary>
        public string _trade_no = string.Empty;
        /// <summary>
        /// Set by InitAlipay for a refund, or replaced by a fresh number in ScanBarCodePay.
        /// </summary>
        public string _out_trade_no = string.Empty;

        /// <summary>
        /// http操作超时时间
        /// </summary>
        public int httpTimeOut = 30;
        /// <summary>
        /// Non-negative and rounded to two places once InitAlipay has run.
        /// </summary>
        private decimal _total_amount;
        private string _auth_code = string.Empty;

        /// <summary>
        /// 初始化支付宝支付相关参数
        /// </summary>
        /// <param name="isPay">true:支付（code为付款码），false退款（code为商户订单号）</param>
        public bool InitAlipay(decimal amount, string code, bool isPay)
        {
            // All four gateway settings must be present. GInit.InitSaleParm fills them, so it has
            // to run before this.
            if (string.IsNullOrEmpty(GParam.alipay_appid)
                    || string.IsNullOrEmpty(GParam.alipay_key)
                    || string.IsNullOrEmpty(GParam.alipay_public_key)
                    || string.IsNullOrEmpty(GParam.alipay_gateway))
            {
                WriteAliPayExLog("支付宝支付相关参数未设置，请到总部系统—“系统管理”—“系统设置”—“移动支付”页面中设置!");
                return false;
            }
            // The sign is dropped and the value is rounded half to even, so -12.345 becomes 12.34.
            // A refund therefore also takes a positive amount.
            _total_amount = Math.Round(Math.Abs(amount), 2);
            if (isPay)
            {
                _auth_code = code;
            }
            else
            {
                _out_trade_no = code;
            }
            return true;
        }

        /// <summary>
        /// Builds the store id, then a 14-digit local timestamp, then GParam._randomNoLen random
        /// digits (6 by default). With a 3-character store id the result is 23 characters long.
        /// </summary>
        public string MakeOutTradeNo()
        {
            Random ran = new Random();
            string rd = string.Empty;
            for (int i = 1; i <= GParam._randomNoLen; i++)
            {
                rd = rd + ran.Next(9);
            }
            return GParam.Alipay_storeid + DateTime.Now.ToString("yyyyMMddHHmmss") + rd;
        }

        /// <summary>
        /// 条码支付
        /// </summary>
        public bool ScanBarCodePay(ref string outTradeNo)
        {
            // A new order number is made and stored before every request. After a failure,
            // _out_trade_no still holds the number that was tried.
            _out_trade_no = MakeOutTradeNo();
            JObject biz = new JObject();
            biz["out_trade_no"] = _out_trade_no;
            biz["scene"] = "bar_code";
            biz["auth_code"] = _auth_code;
            biz["subject"] = "条码支付-金额" + _total_amount.ToString("0.00");
            biz["total_amount"] = _total_amount.ToString("0.00");
            biz["store_id"] = GParam.Alipay_storeid;
            // Null covers transport errors, signature failures and non-10000 codes alike.
            // LabelReturnMsg is set only in the last case.
            JObject ret = Execute("alipay.trade.pay", biz);
            if (ret == null)
            {
                return false;
            }
            _trade_no = (string)ret["trade_no"];
            // The ref argument is written only on success.
            outTradeNo = _out_trade_no;
            WriteAliPayExLog("支付成功，trade_no：" + _trade_no + " out_trade_no" + _out_trade_no);
            return true;
        }

        /// <summary>
        /// 按商户订单号退款
        /// </summary>
        public bool AliPayRefund()
        {
            JObject biz = new JObject();
            biz["out_trade_no"] = _out_trade_no;
            biz["refund_amount"] = _total_amount.ToString("0.00");
            // Each call sends a fresh out_request_no, made the same way as an order number.
            biz["out_request_no"] = MakeOutTradeNo();
            if (Execute("alipay.trade.refund", biz) == null)
            {
                return false;
            }
            WriteAliPayExLog("退款成功，out_trade_no：" + _out_trade_no + " 退款金额：" + _total_amount.ToString("0.00"));
            return true;
        }

        /// <summary>
        /// 签名、请求网关、验签，code为10000时返回应答内容，否则返回null
        /// </summary>
        private JObject Execute(string method, JObject biz)
        {
            try
            {
                // Parameters are sorted by key in ordinal order before they are joined. The sign
                // entry is added only after the string is built, so it is not part of what is
                // signed.
                SortedDictionary<string, string> dic = new SortedDictionary<string, string>(StringComparer.Ordinal);
                dic["app_id"] = GParam.alipay_appid;
                dic["method"] = method;
                dic["format"] = "JSON";
                dic["charset"] = "utf-8";
                dic["sign_type"] = "RSA2";
                dic["timestamp"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                dic["version"] = "1.0";
                dic["biz_content"] = biz.ToString(Newtonsoft.Json.Formatting.None);
                // Values are joined raw here, without URL encoding. FormUrlEncodedContent encodes
                // them only for the POST body.
                string content = string.Join("&", dic.Select(kv => kv.Key + "=" + kv.Value));
                using (RSA rsa = RSA.Create())
                {
                    // The merchant key is base64 PKCS#8 DER. A malformed key throws, and the
                    // exception lands in the catch below.
                    rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(GParam.alipay_key), out _);
                    dic["sign"] = Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(content), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
                }

                WriteAliPayExLog(method + "，通讯开始");
                string strRst;
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(httpTimeOut);
                    // This call blocks on the async operations. A timeout after httpTimeOut
                    // seconds surfaces as an exception that the catch below handles.
                    strRst = client.PostAsync(GParam.alipay_gateway, new FormUrlEncodedContent(dic)).Result.Content.ReadAsStringAsync().Result;
                }
                WriteAliPayExLog(method + "，通讯结束:" + strRst);

                // 应答签名针对 xxx_response 节点的原文
                string node = "\"" + method.Replace('.', '_') + "_response\":";
                // When the node is missing, IndexOf gives -1, so begin becomes node.Length - 1,
                // which the check below rejects.
                int begin = strRst.IndexOf(node) + node.Length;
                // The signed text runs from just after the node name up to the last ,"sign":
                // separator, which is the raw JSON of the response object.
                int end = strRst.LastIndexOf(",\"sign\":");
                JObject rst = JObject.Parse(strRst);
                using (RSA rsa = RSA.Create())
                {
                    rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(GParam.alipay_public_key), out _);
                    // Rejects the reply if the node is missing, if the sign field comes before the
                    // node, or if the signature does not match those exact bytes. A missing sign
                    // field decodes to an empty signature, which fails verification.
                    if (begin < node.Length || end < begin || !rsa.VerifyData(Encoding.UTF8.GetBytes(strRst.Substring(begin, end - begin)),
                        Convert.FromBase64String((string)rst["sign"] ?? ""), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                    {
                        WriteAliPayExLog("应答验签失败");
                        return null;
                    }
                }
                JObject ret = (JObject)rst[method.Replace('.', '_') + "_response"];
                // 10000 is the only code accepted. Any other code records msg, sub_code and
                // sub_msg for the caller.
                if ((string)ret["code"] == "10000")
                {
                    return ret;
                }
                LabelReturnMsg = "支付宝交易失败:" + (string)ret["msg"] + " " + (string)ret["sub_code"] + " " + (string)ret["sub_msg"];
                WriteAliPayExLog(LabelReturnMsg);
            }
            catch (Exception e)
            {
                WriteAliPayExLog(method + "失败：" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Swallows any IO error and returns true in every case.
        /// </summary>
        public bool WriteAliPayExLog(string input)
        {
            try
            {
                // The log lives under the component directory, with a backslash separator. Each
                // file is named by day and ScaleID.
                string dirPath = string.Format(@"{0}\AliPayLog", GConn.AppPath);
                Directory.CreateDirectory(dirPath);
                File.AppendAllText(string.Format(@"{0}\ExLog-{1}-{2}.txt", dirPath, DateTime.Now.ToString("yyyyMMdd"), ScaleID),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + input + Environment.NewLine);
            }
            catch
            {
            }
            return true;
        }
    }
}
