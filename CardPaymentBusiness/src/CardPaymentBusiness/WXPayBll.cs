/*
 * Drives WeChat barcode payment, status query and refund through a relay server at
 * GParam.wx_serverip on port 18916. InitWXpay must run first: it builds the shared payinfo from
 * GParam settings, and ScanBarCodePay, TransQuery and WXPayRefund all read and extend that object.
 * Before each request, MakeModel stamps a nonce, passes the merchant keys, trade number and amount
 * through RsaHelper into request_data, and blanks those fields on the copy that is serialized and
 * posted. Replies are parsed into WxPayReturnInfo; results come back as bool, ids are kept in
 * fields such as _transaction_id, user-facing text goes to LabelReturnMsg, and every step is
 * appended to a daily log file.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace CardPaymentBusiness
{
    public class WXPayBll
    {
        public bool _isCancel = true;
        /// <summary>
        /// Raw text of the last orderquery reply, cleared at the start of each QueryCore call.
        /// </summary>
        public string QueryRst = string.Empty;
        /// <summary>
        /// Raw refund reply, set by CreateRefund and emptied when the refund request throws, then
        /// parsed by WXPayRefund.
        /// </summary>
        private string strCRefund = string.Empty;

        public string _trade_no = string.Empty;
        /// <summary>
        /// Overwritten only when a successful pay or query reply carries a non-empty id, so a value
        /// from an earlier trade on the same instance can remain.
        /// </summary>
        public string _transaction_id = string.Empty;
        public string _out_trade_no = string.Empty;

        public string _refund_id = string.Empty;
        public string _out_refund_no = string.Empty;

        public string _receipt_amount = "0";
        public string _buyer_pay_amount = "0";

        /// <summary>
        /// http操作超时时间
        /// </summary>
        public int httpTimeOut = 30;
        /// <summary>
        /// 创建交易返回编码
        /// </summary>
        private string strCTRst = string.Empty;

        private string reqExStr = "";

        /// <summary>
        /// Last request model built by ScanBarCodePay or WXPayRefund, with merchant fields blanked
        /// and carried in request_data.
        /// </summary>
        QuariRel.WxPayInfo _copyPay = new QuariRel.WxPayInfo();
        private string _strRefund = string.Empty;
        private string _strPrecreate = string.Empty;
        private decimal _returnMoney;
        public decimal ReturnMoney
        {
            get { return _returnMoney; }
        }

        private bool isBusy;
        private string _total_amount = "0";
        public string LabelReturnMsg { get; set; }
        /// <summary>
        /// Created by InitWXpay, which must run before the other operations read it.
        /// </summary>
        public QuariRel.WxPayInfo payinfo;
        /// <summary>
        /// Becomes part of the log file name.
        /// </summary>
        public string ScaleID = "";

        #region RSA.公钥私钥
        private static string priKeyStrP1 = string.Empty;
        private static string priKeyStrP2 = string.Empty;
        private static string aliPubKeyStrP1 = string.Empty;
        private static string aliPubKeyStrP2 = string.Empty;
        #endregion

        #region public方法

        /// <summary>
        /// 初始化微信支付相关参数
        /// </summary>
        /// <param name="isSale">true:销售，false退款</param>
        public bool InitWXpay(string payAmount, string barCode, bool isSale)
        {
            // Replaces payinfo on every call, even when the settings check below then fails; all
            // five GParam settings must be non-empty. For a sale, barCode is the customer's
            // payment code and goes to auth_code; for a refund, it is the original out_trade_no,
            // and refund_fee and total_fee are both taken from payAmount.
            payinfo = new QuariRel.WxPayInfo();
            if (string.IsNullOrEmpty(GParam.wx_appid)
                    || string.IsNullOrEmpty(GParam.wx_mch_id)
                    || string.IsNullOrEmpty(GParam.wx_sub_mch_id)
                    || string.IsNullOrEmpty(GParam.wx_appkey)
                    || string.IsNullOrEmpty(GParam.wx_serverip))
            {
                WriteWXPayExLog("微信支付相关参数未设置，请到总部系统—“系统管理”—“系统设置”—“移动支付”页面中设置!");
                return false;
            }
            try
            {
                if (isSale)
                {
                    _total_amount = payAmount;
                    payinfo.appid = GParam.wx_appid;
                    payinfo.mch_id = GParam.wx_mch_id;
                    payinfo.sub_mch_id = GParam.wx_sub_mch_id;
                    payinfo.key = GParam.wx_appkey;
                    // Amounts go out in whole fen: the absolute value, rounded to two places,
                    // times 100, so "-12.50" becomes 1250. A non-numeric payAmount throws here and
                    // is caught below, returning false.
                    payinfo.total_fee = Convert.ToInt32(Math.Round(Math.Abs(Convert.ToDecimal(_total_amount)), 2) * 100);
                    payinfo.sell_way = "A";
                    payinfo.wxpay_serverip = GParam.wx_serverip;
                    payinfo.app_name = GConn.AppName;
                    payinfo.body = "条码支付-金额" + _total_amount;
                    payinfo.auth_code = barCode;
                }
                else
                {
                    _total_amount = payAmount;
                    payinfo.appid = GParam.wx_appid;
                    payinfo.mch_id = GParam.wx_mch_id;
                    payinfo.sub_mch_id = GParam.wx_sub_mch_id;
                    payinfo.key = GParam.wx_appkey;
                    payinfo.total_fee = Convert.ToInt32(Math.Round(Math.Abs(Convert.ToDecimal(_total_amount)), 2) * 100);
                    payinfo.refund_fee = Convert.ToInt32(Math.Round(Math.Abs(Convert.ToDecimal(_total_amount)), 2) * 100);
                    payinfo.sell_way = "B";
                    payinfo.wxpay_serverip = GParam.wx_serverip;
                    payinfo.app_name = GConn.AppName;
                    payinfo.body = "退款-金额" + _total_amount;
                    payinfo.out_trade_no = barCode;
                }
                if (string.IsNullOrEmpty(payinfo.wxpay_serverip))
                {
                    WriteWXPayExLog("服务地址未设置！");
                    return false;
                }
            }
            catch (Exception e)
            {
                WriteWXPayExLog("初始化WXPay参数失败！：" + e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Joins the last eight characters of sub_mch_id (eight zeros when blank; shorter ids kept
        /// whole), branch_no or "00", flow_no or the current time as yyMMddHHmmss, and
        /// GParam._randomNoLen random digits from 0 to 8. Example: sub_mch_id "1234567890",
        /// branch_no "01", flow_no "F1" and a length of 3 give "3456789001F1" plus three digits
        /// such as "527". When flow_no repeats, only those digits separate two numbers.
        /// </summary>
        public static string MakeOutTradeNo(QuariRel.WxPayInfo payinfo)
        {
            Random ran = new Random();
            string idx = payinfo.sub_mch_id;
            if (string.IsNullOrEmpty(idx) || string.IsNullOrEmpty(idx.Trim()))
            {
                idx = "00000000";
            }
            if (idx.Length > 8)
            {
                idx = idx.Substring(idx.Length - 8, 8);
            }
            string fn = payinfo.flow_no;
            if (string.IsNullOrEmpty(fn))
            {
                fn = DateTime.Now.ToString("yyMMddHHmmss");
            }
            string bn = payinfo.branch_no;
            if (string.IsNullOrEmpty(bn))
            {
                bn = "00";
            }
            string rd = string.Empty;
            for (int i = 1; i <= GParam._randomNoLen; i++)
            {
                rd = rd + ran.Next(9);
            }
            return idx + bn + fn + rd;
        }
        /// <summary>
        /// 创建交易
        /// </summary>
        public string CreateTrans(QuariRel.WxPayInfo payinfo)
        {
            // Posts the serialized model to the relay's micropay endpoint through MU.HttpReq and
            // keeps the raw reply in strCTRst, which ScanBarCodePay parses instead of using the
            // return value.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(payinfo);
            string url = "http://" + GParam.wx_serverip + ":18916/wxpay/micropay";

            WriteWXPayExLog("创建交易，通讯开始");
            strCTRst = MU.HttpReq(url, json);
            WriteWXPayExLog("创建交易，通讯结束:" + strCTRst);
            return strCTRst;
        }

        /// <summary>
        /// 刷卡支付
        /// </summary>
        /// <returns>true:成功支付或返回交易号，false:输入密码等。</returns>
        public bool ScanBarCodePay(ref string tradeNo)
        {
            // Returns true only when both return_code and result_code are SUCCESS, with tradeNo
            // set to the locally generated out_trade_no rather than WeChat's transaction_id. Every
            // other outcome returns false.
            try
            {
                // out_trade_no has to be on payinfo before MakeModel, because MakeModel encrypts
                // it into request_data and then blanks it on the copy. An exception in any of
                // these three steps is logged and leaves strCTRst empty, which the parsing below
                // reports as a failure.
                payinfo.out_trade_no = MakeOutTradeNo(payinfo);
                _copyPay = MakeModel(payinfo);
                CreateTrans(_copyPay);
            }
            catch (Exception e)
            {
                WriteWXPayExLog(e.Message);
                strCTRst = string.Empty;
            }

            QuariRel.WxPayReturnInfo retinfo = null;
            try
            {
                retinfo = JsonConvert.DeserializeObject<QuariRel.WxPayReturnInfo>(strCTRst);
            }
            catch (Exception e)
            {
                string strErr1 = "支付失败:无法接收服务器消息。" + e.Message;
                if (!string.IsNullOrEmpty(strCTRst))
                {
                    strErr1 = strErr1 + "RST:" + strCTRst;
                }
                WriteWXPayExLog(strErr1);
                return false;
            }
            if (retinfo != null)
            {
                if (!string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS")
                {
                    if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
                    {
                        WriteWXPayExLog("result_code:" + retinfo.result_code);
                        if (!string.IsNullOrEmpty(retinfo.transaction_id))
                        {
                            _transaction_id = retinfo.transaction_id;
                        }
                        tradeNo = payinfo.out_trade_no;
                        WriteWXPayExLog("支付成功，transaction_id：" + _transaction_id + " out_trade_no" + payinfo.out_trade_no);
                        return true;
                    }
                    if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "FAIL")
                    {
                        if (!string.IsNullOrEmpty(retinfo.err_code))
                        {
                            // These three codes return false without setting LabelReturnMsg,
                            // unlike the other failures below, and payinfo.out_trade_no stays
                            // available for a TransQuery follow-up.
                            if (retinfo.err_code.Trim().ToUpper() == "USERPAYING" ||
                                retinfo.err_code.Trim().ToUpper() == "SYSTEMERROR" ||
                                retinfo.err_code.Trim().ToUpper() == "BANKERROR")
                            {
                                WriteWXPayExLog("code:" + retinfo.err_code);
                                return false;
                            }
                        }
                    }
                    LabelReturnMsg = "支付失败:  " + retinfo.err_code_des + " (" + retinfo.err_code + ")";

                    // An expired payment code gets a message asking for the barcode to be entered
                    // again.
                    if (!string.IsNullOrEmpty(retinfo.err_code) && retinfo.err_code.ToUpper() == "AUTHCODEEXPIRE")
                    {
                        LabelReturnMsg = "支付失败:条码错误，请重新输入！(" + retinfo.err_code_des + ")";
                    }
                    WriteWXPayExLog(LabelReturnMsg);
                    return false;
                }
                else
                {
                    // When return_code is not SUCCESS, return_msg drives the message. Two exact
                    // sub-merchant texts become hints to check the settings, and texts mentioning
                    // a response header, a timeout or 操作超时 are logged as needing a status query.
                    LabelReturnMsg = "支付失败：未知错误。";
                    if (!string.IsNullOrEmpty(retinfo.return_msg))
                    {
                        WriteWXPayExLog("return_code FAIL:" + retinfo.return_msg);
                        LabelReturnMsg = "支付失败:" + retinfo.return_msg;
                        if (retinfo.return_msg == "sub_mch_id参数格式错误")
                        {
                            LabelReturnMsg = "支付失败:子商户参数格式错误，请检查设置！(" + retinfo.return_msg + ")";
                        }
                        if (retinfo.return_msg == "商户号mch_id或sub_mch_id不存在")
                        {
                            LabelReturnMsg = "支付失败:子商户参数错误，请检查设置！(" + retinfo.return_msg + ")";
                        }

                        string resphead = "ResponseHeader".ToLower();
                        if (retinfo.return_msg.ToLower().Contains(resphead) ||
                            retinfo.return_msg.Contains("操作超时") ||
                            (retinfo.return_msg.ToLower().Contains("time") &&
                                retinfo.return_msg.ToLower().Contains("out")))//可能是慢超时，也可能是慢速断线
                        {
                            WriteWXPayExLog("服务端返回的特殊错误需要查询交易状态.retinfo.return_msg:" + retinfo.return_msg);
                            return false;
                        }
                    }
                }
            }
            else
            {
                string strErr1 = "支付失败:未能连接到服务。";
                WriteWXPayExLog("bwTrans_RunWorkerCompleted:" + strErr1);
                return false;
            }

            return false;
        }

        /// <summary>
        /// 微信交易查询
        /// </summary>
        public bool TransQuery()
        {
            // Queries the trade named by payinfo.out_trade_no and returns true only when
            // trade_state is SUCCESS, storing any transaction_id. MakeModel makes a new nonce on
            // each call. Exceptions from QueryCore are not caught here and reach the caller.
            WriteWXPayExLog("TransQuery - out trade no:" + (payinfo.out_trade_no ?? "")
                                                + "  flow_no:" + (payinfo.flow_no ?? ""));

            QuariRel.WxPayInfo copyPay = MakeModel(payinfo);
            QuariRel.WxPayReturnInfo retinfo = QueryCore(copyPay);
            if (retinfo != null)
            {
                if (!string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS")
                {
                    if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
                    {
                        // A missing or blank trade_state counts as NOTPAY, which returns false
                        // without a log line.
                        string state1 = "NOTPAY";
                        if (!string.IsNullOrEmpty(retinfo.trade_state) && !string.IsNullOrEmpty(retinfo.trade_state.Trim()))
                        {
                            state1 = retinfo.trade_state.Trim().ToUpper();
                        }
                        if (state1 == "CLOSED")
                        {
                            WriteWXPayExLog("交易已关闭，支付失败！");
                            return false;
                        }
                        if (state1 == "REVOKED")
                        {
                            WriteWXPayExLog("交易已撤销，支付失败！");
                            return false;
                        }
                        if (state1 == "PAYERROR")
                        {
                            WriteWXPayExLog("支付失败，需要重新扫码。(输错密码或其他原因，如银行返回失败。)");
                            return false;
                        }
                        if (state1 == "SUCCESS")
                        {
                            if (!string.IsNullOrEmpty(retinfo.transaction_id))
                            {
                                _transaction_id = retinfo.transaction_id;
                            }
                            WriteWXPayExLog("支付成功！");
                            return true;
                        }
                        if (state1 == "USERPAYING")
                        {
                            WriteWXPayExLog("用户支付中");
                            return false;
                        }
                        if (state1 == "NOTPAY")
                        {
                            return false;
                        }
                        // REFUND, NOPAY and any unlisted state fall through to false after at most
                        // a log entry.
                        if (state1 == "REFUND")
                        {
                            WriteWXPayExLog("订单状态为 REFUND");
                        }
                        if (state1 == "NOPAY")
                        {
                            WriteWXPayExLog("订单状态为 NOPAY");
                        }
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (!string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "FAIL")
                {
                    if (!string.IsNullOrEmpty(retinfo.return_msg))
                    {
                        WriteWXPayExLog("支付失败，错误信息：" + retinfo.return_msg);
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                WriteWXPayExLog("交易查询失败。");
                return false;
            }
        }

        public QuariRel.WxPayReturnInfo QueryCore(QuariRel.WxPayInfo copyPay)
        {
            // Unlike the micropay and refund calls, this builds its own HttpWebRequest, so
            // httpTimeOut applies, in seconds, both to getting the response and to stream reads:
            // 30 gives 30000 ms.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(copyPay);
            QueryRst = string.Empty;
            string url = "http://" + GParam.wx_serverip + ":18916/wxpay/orderquery";

            WriteWXPayExLog("发送查询请求");

            byte[] arrByte = System.Text.Encoding.UTF8.GetBytes(json);

            System.Net.HttpWebRequest httpWebRequest =
              (System.Net.HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Timeout = httpTimeOut * 1000;
            httpWebRequest.ReadWriteTimeout = httpTimeOut * 1000;
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json;charset=utf-8";
            httpWebRequest.ContentLength = arrByte.Length;

            using (Stream stream = httpWebRequest.GetRequestStream())
            {
                stream.Write(arrByte, 0, arrByte.Length);
            }
            HttpWebResponse response = httpWebRequest.GetResponse() as HttpWebResponse;
            // This initial buffer is replaced by the full body once the read loop ends.
            byte[] _arrbyte = new byte[800];
            using (Stream myResponseStream = response.GetResponseStream())
            {
                int BufferSize = 1024;
                int readLen;
                using (MemoryStream _msStreamFile = new MemoryStream())
                {
                    byte[] byData = new byte[BufferSize];
                    do
                    {
                        // Reads in 1024-byte chunks until Read returns 0, so a body of any length
                        // is collected.
                        readLen = myResponseStream.Read(byData, 0, BufferSize);
                        _msStreamFile.Write(byData, 0, readLen);

                    } while (readLen > 0);
                    _arrbyte = _msStreamFile.ToArray();
                }
            }

            QueryRst = Encoding.UTF8.GetString(_arrbyte);
            WriteWXPayExLog("收到查询请求结果,json=>" + QueryRst);
            // A malformed body throws from DeserializeObject here, uncaught.
            QuariRel.WxPayReturnInfo retinfo = JsonConvert.DeserializeObject<QuariRel.WxPayReturnInfo>(QueryRst);
            return retinfo;
        }

        /// <summary> 退款 </summary>
        private void CreateRefund(QuariRel.WxPayInfo _copypay)
        {
            // Posts to the refund endpoint and stores the raw reply in strCRefund for WXPayRefund;
            // the round trip is timed, and 6 seconds or more adds an extra log line.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(_copypay);
            string url = "http://" + GParam.wx_serverip + ":18916/wxpay/refund";

            WriteWXPayExLog("退款开始");
            DateTime dtA = System.DateTime.Now;

            strCRefund = MU.HttpReq(url, json);

            DateTime dtB = System.DateTime.Now;
            double _ts = (dtB - dtA).TotalSeconds;
            string timeStr = " 耗时：" + _ts.ToString("N2") + "秒";
            WriteWXPayExLog("退款结束：" + timeStr + " 。" + strCRefund);
            if (_ts >= 6)
            {
                WriteWXPayExLog("通讯耗时超过6秒" + timeStr);
            }
        }
        public bool WXPayRefund()
        {
            // Generates out_refund_no with the same scheme as trade numbers. out_trade_no still
            // holds the original trade set by InitWXpay in refund mode, and that number is what
            // MakeModel encrypts. Returns true only when return_code and result_code are both
            // SUCCESS; _refund_id and _out_refund_no change only when the reply carries values.
            // Any failure sets LabelReturnMsg, except a parse exception, which logs the raw reply
            // and returns false.
            try
            {
                payinfo.out_refund_no = MakeOutTradeNo(payinfo);
                _copyPay = MakeModel(payinfo);
                CreateRefund(_copyPay);
            }
            catch (Exception e)
            {
                WriteWXPayExLog(e.Message);
                strCRefund = string.Empty;
            }
            try
            {
                var retinfo = Newtonsoft.Json.JsonConvert
                     .DeserializeObject<QuariRel.WxPayReturnInfo>(strCRefund);

                if (retinfo != null)
                {
                    if (!string.IsNullOrEmpty(retinfo.return_code) && retinfo.return_code.Trim().ToUpper() == "SUCCESS")
                    {
                        if (!string.IsNullOrEmpty(retinfo.result_code) && retinfo.result_code.Trim().ToUpper() == "SUCCESS")
                        {
                            if (!string.IsNullOrEmpty(retinfo.refund_id))
                            {
                                _refund_id = retinfo.refund_id;
                            }
                            if (!string.IsNullOrEmpty(retinfo.out_refund_no))
                            {
                                _out_refund_no = retinfo.out_refund_no;
                            }
                            WriteWXPayExLog("退款成功，refund_id：" + _refund_id + " out_refund_no" + _out_refund_no);
                            WriteWXPayExLog("退款金额：" + payinfo.refund_fee);
                            return true;
                        }
                        else
                        {
                            //退款失败
                            LabelReturnMsg = "退款失败:" + retinfo.err_code + " " + retinfo.err_code_des;
                        }
                    }
                    else
                    {
                        LabelReturnMsg = "退款失败:" + retinfo.return_msg;
                    }
                }
                else
                {
                    LabelReturnMsg = "退款失败:未能连接到服务。";
                }
                WriteWXPayExLog(LabelReturnMsg);
            }
            catch (Exception e)
            {
                WriteWXPayExLog(e.Message + strCRefund);
            }
            return false;
        }

        public static QuariRel.WxPayInfo MakeModel(QuariRel.WxPayInfo payinfo)
        {
            // Writes a 32-digit nonce onto the passed payinfo itself, each digit a random byte
            // modulo 9 and so 0 to 8, then copies the object. The merchant ids, key, out_trade_no
            // and total_fee are joined with newlines and passed to RsaHelper.RsaEncrypt for
            // request_data, with RsaHelper.LibVersion output in version. Those six fields are
            // blanked on the copy only, so payinfo keeps them for later calls.
            byte[] rndBytes = new byte[32];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(rndBytes);
            }
            string rd = string.Empty;
            for (int i = 1; i <= 32; i++)
            {
                rd = rd + (rndBytes[i - 1] % 9);
            }
            payinfo.nonce_str = rd;
            QuariRel.WxPayInfo model = payinfo.ShallowCopy();
            StringBuilder sb = new StringBuilder(2048);
            string str = payinfo.appid + "\n" +
                   payinfo.mch_id + "\n" +
                   payinfo.sub_mch_id + "\n" +
                   payinfo.key + "\n" +
                   payinfo.out_trade_no + "\n" +
                   payinfo.total_fee;
            RsaHelper.LibVersion(sb, 2048);
            model.version = sb.ToString();
            RsaHelper.RsaEncrypt(str, sb, 2048);
            model.request_data = sb.ToString();
            //类本身在支付中无需赋值的信息
            model.appid = "";
            model.mch_id = "";
            model.sub_mch_id = "";
            model.key = "";
            model.out_trade_no = "";
            model.total_fee = 0;
            return model;
        }

        public bool WriteWXPayExLog(string input)
        {
            // Appends one timestamped line to AppPath\WXPayLog\ExLog-yyyyMMdd-ScaleID.txt,
            // creating the folder if needed and opening and closing the file on every call. Any
            // I/O error is swallowed and true is returned in every case, so logging never stops a
            // payment step.
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                string dirPath = string.Format(@"{0}\WXPayLog", GConn.AppPath);
                string filePath = string.Empty;

                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                filePath = string.Format(@"{0}\ExLog-{1}-{2}.txt", dirPath, DateTime.Now.ToString("yyyyMMdd"), ScaleID);
                fs = new FileStream(filePath, FileMode.Append, FileAccess.Write);
                sw = new StreamWriter(fs);
                sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + input);
                sw.Close();
                fs.Close();
            }
            catch
            {
                if (sw != null)
                    sw.Close();
                if (fs != null)
                    fs.Close();
            }
            return true;
        }
        #endregion
    }
}
