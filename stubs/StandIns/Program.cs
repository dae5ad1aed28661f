// 替身服务的启动：StandIns <SQL端口> <用户> <密码> <SQL文件>...
// SQL Server 替身监听 127.0.0.1:<SQL端口>，执行给出的 SQL 文件（表结构，再是示例数据）；
// 微信支付中转服务替身监听 127.0.0.1:18916，支付宝网关替身监听 127.0.0.1:18917，商户与 stubs/data.sql 中的参数一致。
using System;
using System.Threading;

namespace StandIns
{
    class Program
    {
        public const int AlipayPort = 18917;

        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("用法：StandIns <SQL端口> <用户> <密码> <SQL文件>...");
                return 1;
            }
            string[] files = new string[args.Length - 3];
            Array.Copy(args, 3, files, 0, files.Length);
            SqlServerStandIn sql = new SqlServerStandIn(int.Parse(args[0]), args[1], args[2], files);
            Console.WriteLine("SQL Server 替身：127.0.0.1:" + sql.Port);
            new WxRelayStandIn("wx8888888888888888", "1900000109", "1900000201", "8934e7d15453e97507ef794cf7b0519d");
            Console.WriteLine("微信支付中转服务替身：127.0.0.1:" + WxRelayStandIn.Port);
            new AlipayGatewayStandIn(AlipayPort, "2021000000000001");
            Console.WriteLine("支付宝网关替身：127.0.0.1:" + AlipayPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
