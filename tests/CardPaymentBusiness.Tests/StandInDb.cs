using System;
using System.IO;
using CardPaymentBusiness;
using StandIns;

namespace CardPaymentBusiness.Tests
{
    /// <summary>
    /// 每个测试一个新的 SQL Server 替身（表结构加示例数据），配置文件指向它，再像宿主那样创建组件
    /// </summary>
    public sealed class StandInDb : IDisposable
    {
        public const string User = "sa";
        public const string Password = "CardPay#2026";
        public static readonly string Root = FindRoot();
        public readonly SqlServerStandIn Server;
        public readonly CardPaymentInterface Bus;

        /// <summary>
        /// settingsPassword lets a test write a password into the settings that differs from the
        /// server's, while the server itself always uses Password.
        /// </summary>
        public StandInDb(string settingsPassword = Password)
        {
            Server = new SqlServerStandIn(0, User, Password,
                Path.Combine(Root, "CardPaymentBusiness", "sql", "schema.sql"), Path.Combine(Root, "stubs", "data.sql"));
            WriteSettings("ServerName=127.0.0.1", "ServerPort=" + Server.Port, "DbName=CardPay", "DbUser=" + User,
                "DbPass=" + settingsPassword, "AppName=CardPaymentBusiness");
            Bus = new CardPaymentBus();
        }

        public static void WriteSettings(params string[] lines)
        {
            File.WriteAllLines(Path.Combine(GConn.AppPath, GConn.ConfigFile), lines);
        }

        /// <summary>替身上的一个标量（测试检查数据用）</summary>
        public object Scalar(string sql)
        {
            return DBHelper.GetSingle(sql);
        }

        public void Dispose()
        {
            // The shared connection is closed first, while the server it points at still exists.
            DBHelper.CloseSqlConn();
            Server.Dispose();
        }

        /// <summary>
        /// Climbs from the output folder until a folder holds the solution file. If none does,
        /// GetDirectoryName returns null at the root and Path.Combine throws.
        /// </summary>
        static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "CardPaymentBusiness.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }
    }
}
