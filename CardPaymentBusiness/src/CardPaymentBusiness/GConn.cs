/*
 * Holds the component's directory and the database settings read from a key=value file next to the
 * assembly. GetAppInfo must succeed before SetSqlConn, because SetSqlConn passes the six loaded
 * settings on to DBHelper.SetSqlConn.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 程序路径、配置文件与数据库连接
    /// </summary>
    public static class GConn
    {
        /// <summary>
        /// 本组件所在目录，日志与配置文件都在此目录下
        /// </summary>
        public static string AppPath = Path.GetDirectoryName(typeof(GConn).Assembly.Location);
        public static string AppName = string.Empty;
        public static string ServerName = string.Empty;
        public static string ServerPort = string.Empty;
        public static string DbName = string.Empty;
        public static string DbUser = string.Empty;
        public static string DbPass = string.Empty;

        /// <summary>
        /// 配置文件名，每行一个 key=value
        /// </summary>
        public const string ConfigFile = "CardPaymentBusiness.ini";

        /// <summary>
        /// 读取配置文件，失败时原因写入 strMsg
        /// </summary>
        public static bool GetAppInfo(ref string strMsg)
        {
            string sFile = Path.Combine(AppPath, ConfigFile);
            if (!File.Exists(sFile))
            {
                strMsg = "配置文件不存在：" + sFile;
                return false;
            }
            // Keys match case-insensitively, and a repeated key keeps its last value.
            Dictionary<string, string> dic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(sFile))
            {
                // Splits at the first '=', so values may contain '='. Lines with no '=', or
                // starting with one, are skipped. For example, " DbName = shop=1 " gives key
                // DbName and value shop=1.
                int idx = line.IndexOf('=');
                if (idx > 0)
                {
                    dic[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Trim();
                }
            }
            // Stops at the first missing key and names it in strMsg. No field changes unless all
            // six keys are present.
            foreach (string key in new string[] { "ServerName", "ServerPort", "DbName", "DbUser", "DbPass", "AppName" })
            {
                if (!dic.ContainsKey(key))
                {
                    strMsg = "配置文件缺少参数：" + key;
                    return false;
                }
            }
            ServerName = dic["ServerName"];
            ServerPort = dic["ServerPort"];
            DbName = dic["DbName"];
            DbUser = dic["DbUser"];
            DbPass = dic["DbPass"];
            AppName = dic["AppName"];
            return true;
        }

        /// <summary>
        /// 按配置连接数据库，连接失败返回false
        /// </summary>
        public static bool SetSqlConn()
        {
            try
            {
                // Any exception from the connect call is reported as false.
                return DBHelper.SetSqlConn(ServerName, ServerPort, DbName, DbUser, DbPass, AppName);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
