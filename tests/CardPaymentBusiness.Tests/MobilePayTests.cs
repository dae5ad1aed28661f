using System;
using System.IO;
using System.Linq;
using CardPaymentBusiness;
using Xunit;

namespace CardPaymentBusiness.Tests
{
    /// <summary>
    /// 微信、支付宝条码支付与退款，经 CardPaymentBus 对替身执行
    /// </summary>
    public class MobilePayTests
    {
        const string WxCode = "134567890123456789";
        const string AliCode = "284567890123456789";

        /// <summary>
        /// Fields in order are the payment code, the buyer's auth code, the amount, an empty field,
        /// then the fields shared with Refund. The out trade number is taken from field 3 of the
        /// comma-separated output.
        /// </summary>
        static int Pay(StandInDb db, string code, string authCode, string amount, string scaleId, out string outTradeNo)
        {
            string output = string.Empty;
            int ret = db.Bus.HandlePayment(string.Join(",", code, authCode, amount, "", "F1", scaleId, "2026-12-13T10:00:00", "5", "S0001", "C1", "P1"), ref output);
            outTradeNo = output.Split(',')[3];
            return ret;
        }

        /// <summary>
        /// Same trailing fields as Pay, but the original out trade number comes second and the
        /// refund amount comes last.
        /// </summary>
        static int Refund(StandInDb db, string code, string outTradeNo, string amount, string scaleId)
        {
            string output = string.Empty;
            return db.Bus.HandleReversing(string.Join(",", code, outTradeNo, "F1", scaleId, "2026-12-13T10:00:00", "5", "S0001", "C1", "P1", amount), ref output);
        }

        [Theory]
        [InlineData("8", WxCode)]
        [InlineData("7", AliCode)]
        public void Barcode_payment_and_its_refund(string code, string authCode)
        {
            MobilePayStandIns.Start();
            using (StandInDb db = new StandInDb())
            {
                string outTradeNo;
                Assert.Equal(0, Pay(db, code, authCode, "12.50", "11", out outTradeNo));
                Assert.NotEmpty(outTradeNo);
                // Refunds add up against the 12.50 paid: after 5 is refunded, 7.50 remains, so the
                // following refund of 10 must return 1.
                Assert.Equal(0, Refund(db, code, outTradeNo, "5", "11"));
                // 再退超过剩余的金额、退一笔不存在的交易
                Assert.Equal(1, Refund(db, code, outTradeNo, "10", "11"));
                // Refunding exactly the remaining 7.50 succeeds, which shows the earlier 1 came
                // from asking for more than was left.
                Assert.Equal(0, Refund(db, code, outTradeNo, "7.50", "11"));
                Assert.Equal(1, Refund(db, code, "S0001-none", "1", "11"));
            }
        }

        [Fact]
        public void A_code_of_the_other_wallet_fails()
        {
            MobilePayStandIns.Start();
            using (StandInDb db = new StandInDb())
            {
                string outTradeNo;
                // Each wallet gets the other wallet's auth code, and the failure reason is then
                // looked up in that wallet's own log.
                Assert.Equal(1, Pay(db, "8", AliCode, "12.50", "21", out outTradeNo));
                Assert.Equal(string.Empty, outTradeNo);
                Assert.Contains("AUTH_CODE_INVALID", MobilePayStandIns.Log("WXPayLog", "21"));
                Assert.Equal(1, Pay(db, "7", WxCode, "12.50", "21", out outTradeNo));
                Assert.Contains("ACQ.PAYMENT_AUTH_CODE_INVALID", MobilePayStandIns.Log("AliPayLog", "21"));
            }
        }

        [Fact]
        public void Without_the_parameters_init_logs_and_the_payment_fails()
        {
            MobilePayStandIns.Start();
            using (StandInDb db = new StandInDb())
            {
                // Deleting every system parameter row leaves both wallets without settings, so
                // initialization is expected to log the gap and the payment to return 1.
                db.Server.Exec("delete from t_sys_system");
                string outTradeNo;
                Assert.Equal(1, Pay(db, "8", WxCode, "12.50", "31", out outTradeNo));
                Assert.Contains("微信支付相关参数未设置", MobilePayStandIns.Log("WXPayLog", "31"));
                Assert.Equal(1, Pay(db, "7", AliCode, "12.50", "31", out outTradeNo));
                Assert.Contains("支付宝支付相关参数未设置", MobilePayStandIns.Log("AliPayLog", "31"));
            }
        }

        [Fact]
        public void Alipay_answer_with_a_bad_signature_is_refused()
        {
            MobilePayStandIns.Start();
            using (StandInDb db = new StandInDb())
            {
                // 换成另一个公钥（中转服务的），网关替身的应答签名就验不过
                string otherKey = string.Concat(File.ReadAllLines(Path.Combine(GConn.AppPath, RsaHelper.PublicKeyFile)).Where(l => !l.StartsWith("-----")));
                db.Server.Exec("update t_sys_system set vch_file = '" + otherKey + "' where sys_var_id = 'alipay_public_key'");
                string outTradeNo;
                Assert.Equal(1, Pay(db, "7", AliCode, "12.50", "41", out outTradeNo));
                Assert.Contains("应答验签失败", MobilePayStandIns.Log("AliPayLog", "41"));
            }
        }

        [Fact]
        public void WeChat_order_query_tells_paid_from_never_paid()
        {
            MobilePayStandIns.Start();
            using (StandInDb db = new StandInDb())
            {
                // Loads the sale parameters before WXPayBll is used directly rather than through
                // the bus.
                GInit.InitSaleParm();
                WXPayBll paid = new WXPayBll();
                // With true the second argument is the buyer's auth code; in these tests false is
                // passed with an out trade number instead, for a query or a refund.
                Assert.True(paid.InitWXpay("12.50", WxCode, true));
                string outTradeNo = string.Empty;
                Assert.True(paid.ScanBarCodePay(ref outTradeNo));
                Assert.True(paid.TransQuery());
                Assert.Contains("\"trade_state\":\"SUCCESS\"", paid.QueryRst);

                WXPayBll never = new WXPayBll();
                // This out trade number was never paid, so the query returns false but still fills
                // QueryRst with the NOTPAY state.
                Assert.True(never.InitWXpay("12.50", "00000201009912131000000000", false));
                Assert.False(never.TransQuery());
                Assert.Contains("\"trade_state\":\"NOTPAY\"", never.QueryRst);
            }
        }

        [Fact]
        public void WeChat_pay_or_refund_that_cannot_reach_the_relay_fails_even_after_an_earlier_success()
        {
            MobilePayStandIns.Start();
            using (StandInDb db = new StandInDb())
            {
                GInit.InitSaleParm();
                WXPayBll wx = new WXPayBll();
                // A non-numeric amount makes initialization return false before any payment is
                // tried.
                Assert.False(wx.InitWXpay("十二元", WxCode, true));
                Assert.True(wx.InitWXpay("12.50", WxCode, true));
                string outTradeNo = string.Empty;
                Assert.True(wx.ScanBarCodePay(ref outTradeNo));
                Assert.True(wx.InitWXpay("12.50", outTradeNo, false));
                Assert.True(wx.WXPayRefund());
                // 中转服务连不上（那个地址上没有替身在听）
                GParam.wx_serverip = "127.0.0.2";
                Assert.False(wx.WXPayRefund());
                Assert.True(wx.InitWXpay("12.50", WxCode, true));
                // Initialization still succeeds with the relay unreachable; only the payment call
                // itself fails.
                Assert.False(wx.ScanBarCodePay(ref outTradeNo));
            }
        }
    }
}
