using System;
using System.IO;
using CardPaymentBusiness;
using StandIns;

namespace CardPaymentBusiness.Tests
{
    /// <summary>
    /// 微信中转服务与支付宝网关替身（端口固定，进程内只启动一次），商户与 stubs/data.sql 一致
    /// </summary>
    public static class MobilePayStandIns
    {
        static readonly Lazy<bool> Started = new Lazy<bool>(() =>
        {
            new WxRelayStandIn("wx8888888888888888", "1900000109", "1900000201", "8934e7d15453e97507ef794cf7b0519d");
            new AlipayGatewayStandIn(18917, "2021000000000001");
            return true;
        });

        public static void Start()
        {
            bool started = Started.Value;
        }

        /// <summary>移动支付日志（路径按组件的写法拼出）</summary>
        public static string Log(string folder, string scaleId)
        {
            // For folder WXPayLog and scale 21 this reads AppPath\WXPayLog\ExLog-<today as
            // yyyyMMdd>-21.txt. A missing file reads as empty, so a Contains check fails instead
            // of throwing.
            string file = string.Format(@"{0}\{1}\ExLog-{2}-{3}.txt", GConn.AppPath, folder, DateTime.Now.ToString("yyyyMMdd"), scaleId);
            return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }
    }
}
