// 替身服务的启动：StandIns <SQL端口> <用户> <密码> <SQL文件>...
// SQL Server 替身监听 127.0.0.1:<SQL端口>，执行给出的 SQL 文件（表结构，再是示例数据）。
using System;
using System.Threading;

namespace StandIns
{
    class Program
    {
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
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
