// 支付宝开放平台网关替身（测试与试用）：127.0.0.1 上接收 alipay.trade.pay 与 alipay.trade.refund 的表单请求。
// 用商户公钥 keys/alipay_merchant_public.pem 验证 RSA2 签名、检查 app_id，在内存中记下交易与退款，
// 应答的 xxx_response 节点用 keys/alipay_gateway_private.pem 签名（其公钥即示例数据中的 alipay_public_key）。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIns
{
    public class AlipayGatewayStandIn : HttpStandIn
    {
        readonly string _appId;
        readonly RSA _merchantKey = RSA.Create();
        readonly RSA _gatewayKey = RSA.Create();
        /// <summary>商户订单号 → [支付金额, 已退金额]</summary>
        readonly Dictionary<string, decimal[]> _trades = new Dictionary<string, decimal[]>();
        int _serial;

        public AlipayGatewayStandIn(int port, string appId) : base(port)
        {
            _appId = appId;
            _merchantKey.ImportFromPem(KeyFile("alipay_merchant_public.pem"));
            _gatewayKey.ImportFromPem(KeyFile("alipay_gateway_private.pem"));
        }

        protected override string Handle(string path, string body)
        {
            Dictionary<string, string> form = body.Split('&').Where(p => p.Contains('='))
                .ToDictionary(p => WebUtility.UrlDecode(p.Substring(0, p.IndexOf('='))), p => WebUtility.UrlDecode(p.Substring(p.IndexOf('=') + 1)));
            string method;
            form.TryGetValue("method", out method);
            string node = (method ?? "error").Replace('.', '_') + "_response";
            string sign;
            form.TryGetValue("sign", out sign);
            string content = string.Join("&", form.Where(kv => kv.Key != "sign").OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + "=" + kv.Value));
            bool signed;
            try
            {
                signed = _merchantKey.VerifyData(Encoding.UTF8.GetBytes(content), Convert.FromBase64String(sign ?? ""), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
            catch (FormatException)
            {
                signed = false;
            }
            // Only the signature and app_id are checked here, while the real gateway also rejects
            // a request that lacks required common parameters such as timestamp.
            if (!signed)
                return Answer(node, Error("40002", "Invalid Arguments", "isv.invalid-signature", "验签出错"));
            if (form["app_id"] != _appId)
                return Answer(node, Error("40002", "Invalid Arguments", "isv.invalid-app-id", "无效的AppID参数"));

            JObject biz = JObject.Parse(form["biz_content"]);
            string outTradeNo = (string)biz["out_trade_no"] ?? "";
            decimal[] trade;
            _trades.TryGetValue(outTradeNo, out trade);
            JObject ret = Error("10000", "Success", null, null);
            ret["out_trade_no"] = outTradeNo;
            switch (method)
            {
                case "alipay.trade.pay":
                    if (!Regex.IsMatch((string)biz["auth_code"] ?? "", "^(2[5-9]|30)[0-9]{14,22}$"))
                        return Answer(node, Error("40004", "Business Failed", "ACQ.PAYMENT_AUTH_CODE_INVALID", "支付失败，获取顾客账户信息失败，请顾客刷新付款码后重新收款"));
                    if (trade != null)
                        return Answer(node, Error("40004", "Business Failed", "ACQ.TRADE_HAS_SUCCESS", "交易已被支付"));
                    decimal total = decimal.Parse((string)biz["total_amount"], CultureInfo.InvariantCulture);
                    _trades[outTradeNo] = new[] { total, 0m };
                    ret["trade_no"] = DateTime.Now.ToString("yyyyMMdd") + "22001" + (++_serial).ToString("0000000000");
                    ret["total_amount"] = total.ToString("0.00", CultureInfo.InvariantCulture);
                    return Answer(node, ret);
                case "alipay.trade.refund":
                    if (trade == null)
                        return Answer(node, Error("40004", "Business Failed", "ACQ.TRADE_NOT_EXIST", "交易不存在"));
                    decimal refund = decimal.Parse((string)biz["refund_amount"], CultureInfo.InvariantCulture);
                    if (refund <= 0 || refund > trade[0] - trade[1])
                        return Answer(node, Error("40004", "Business Failed", "ACQ.REFUND_AMT_NOT_EQUAL_TOTAL", "退款金额超限"));
                    // Each accepted call adds to the refunded total, and out_request_no is never
                    // read, so a repeated refund request refunds again. The real gateway treats a
                    // repeated out_request_no as the same refund.
                    trade[1] += refund;
                    ret["refund_fee"] = trade[1].ToString("0.00", CultureInfo.InvariantCulture);
                    return Answer(node, ret);
                default:
                    return Answer(node, Error("40002", "Invalid Arguments", "isv.invalid-method", "不存在的方法名"));
            }
        }

        static JObject Error(string code, string msg, string subCode, string subMsg)
        {
            JObject ret = new JObject();
            ret["code"] = code;
            ret["msg"] = msg;
            if (subCode != null)
            {
                ret["sub_code"] = subCode;
                ret["sub_msg"] = subMsg;
            }
            return ret;
        }

        /// <summary>{"xxx_response":{...},"sign":"..."}，签名针对 xxx_response 节点的原文</summary>
        string Answer(string node, JObject ret)
        {
            string json = ret.ToString(Formatting.None);
            string sign = Convert.ToBase64String(_gatewayKey.SignData(Encoding.UTF8.GetBytes(json), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            return "{\"" + node + "\":" + json + ",\"sign\":\"" + sign + "\"}";
        }
    }
}
