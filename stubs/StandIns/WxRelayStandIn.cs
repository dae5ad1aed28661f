// 微信支付中转服务替身（测试与试用）：127.0.0.1:18916 上的 /wxpay/micropay、/wxpay/refund、/wxpay/orderquery。
// 用 keys/wxrelay_private.pem 解开 request_data（商户参数、订单号与金额），按启动时给的商户检查后，
// 在内存中记下交易与退款，代替微信支付作答；应答字段与 WxPayReturnInfo 同名。
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIns
{
    /// <summary>
    /// Unlike WeChat Pay, whose order query answers result_code FAIL with err_code ORDERNOTEXIST
    /// for an unknown out_trade_no, this stub answers SUCCESS with trade_state NOTPAY. It also
    /// keeps trades only in memory, so they are lost when it stops.
    /// </summary>
    public class WxRelayStandIn : HttpStandIn
    {
        public const int Port = 18916;
        readonly string[] _merchant;
        readonly RSA _rsa = RSA.Create();
        /// <summary>商户订单号 → [支付金额, 已退金额]（分）</summary>
        readonly Dictionary<string, int[]> _trades = new Dictionary<string, int[]>();
        int _serial;

        public WxRelayStandIn(string appid, string mchId, string subMchId, string key) : base(Port)
        {
            _merchant = new[] { appid, mchId, subMchId, key };
            _rsa.ImportFromPem(KeyFile("wxrelay_private.pem"));
        }

        protected override string Handle(string path, string body)
        {
            JObject req = JObject.Parse(body);
            // request_data：appid \n mch_id \n sub_mch_id \n key \n out_trade_no \n total_fee
            string[] data;
            try
            {
                data = Encoding.UTF8.GetString(_rsa.Decrypt(Convert.FromBase64String((string)req["request_data"] ?? ""), RSAEncryptionPadding.Pkcs1)).Split('\n');
            }
            catch (Exception)
            {
                return Answer("FAIL", "request_data解密失败", null);
            }
            if (data.Length != 6 || data[1] != _merchant[1] || data[2] != _merchant[2])
                return Answer("FAIL", "商户号mch_id或sub_mch_id不存在", null);
            if (data[0] != _merchant[0] || data[3] != _merchant[3])
                return Answer("FAIL", "appid或key不正确", null);
            string outTradeNo = data[4];
            int[] trade;
            _trades.TryGetValue(outTradeNo, out trade);
            JObject ret = new JObject();
            switch (path)
            {
                case "/wxpay/micropay":
                    if (!Regex.IsMatch((string)req["auth_code"] ?? "", "^1[0-5][0-9]{16}$"))
                        return Answer("SUCCESS", "OK", Fail("AUTH_CODE_INVALID", "付款码无效，请重新扫码"));
                    if (trade != null)
                        return Answer("SUCCESS", "OK", Fail("OUT_TRADE_NO_USED", "商户订单号重复"));
                    _trades[outTradeNo] = new[] { int.Parse(data[5]), 0 };
                    ret["result_code"] = "SUCCESS";
                    ret["transaction_id"] = "4200" + DateTime.Now.ToString("yyyyMMddHHmmss") + (++_serial).ToString("000000");
                    return Answer("SUCCESS", "OK", ret);
                case "/wxpay/refund":
                    if (trade == null)
                        return Answer("SUCCESS", "OK", Fail("ORDERNOTEXIST", "订单不存在"));
                    int refundFee = (int)req["refund_fee"];
                    if (refundFee <= 0 || refundFee > trade[0] - trade[1])
                        return Answer("SUCCESS", "OK", Fail("INVALID_REQUEST", "退款金额大于可退金额"));
                    trade[1] += refundFee;
                    ret["result_code"] = "SUCCESS";
                    ret["refund_id"] = "5030" + DateTime.Now.ToString("yyyyMMddHHmmss") + (++_serial).ToString("000000");
                    ret["out_refund_no"] = (string)req["out_refund_no"];
                    return Answer("SUCCESS", "OK", ret);
                case "/wxpay/orderquery":
                    ret["result_code"] = "SUCCESS";
                    ret["trade_state"] = trade == null ? "NOTPAY" : trade[1] > 0 ? "REFUND" : "SUCCESS";
                    return Answer("SUCCESS", "OK", ret);
                default:
                    return Answer("FAIL", "未知的请求" + path, null);
            }
        }

        static JObject Fail(string errCode, string errCodeDes)
        {
            JObject ret = new JObject();
            ret["result_code"] = "FAIL";
            ret["err_code"] = errCode;
            ret["err_code_des"] = errCodeDes;
            return ret;
        }

        static string Answer(string returnCode, string returnMsg, JObject ret)
        {
            ret = ret ?? new JObject();
            ret["return_code"] = returnCode;
            ret["return_msg"] = returnMsg;
            return ret.ToString(Formatting.None);
        }
    }
}
