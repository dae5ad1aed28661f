/*
 * Wraps ADO.NET access to SQL Server around one static SqlConnection, which SetSqlConn creates
 * from the string GetConnectString builds. Most query, scalar, reader and non-query methods build
 * a SqlCommand on that connection, open it when it is not Open, and rethrow failures to the
 * caller; a few close it in a finally block, and the rest leave it open. Parameters are attached
 * through PrepareCommand or BuildQueryCommand, which treat a null Value differently.
 * Multi-statement work either runs a list inside one transaction that rolls back on any exception,
 * or starts with BeginSQLTrans and passes that transaction to the IDbTransaction overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace CardPaymentBusiness
{
    /// <summary>
    /// This class is an sqlServer database helper class,
    /// it provides best-practice access fuctions to an
    /// sqlServer server.
    /// </summary>	
    public class DBHelper
    {
        #region 成员变量
        // data connect string
        private static String _connectString = "";

        // connect sqlserver object instantiate
        private static SqlConnection _conn = null;
        #endregion 成员变量

        #region 持久化连接数据库
        //不能用到该方法，使用方法会造成与服务端连接将长时间保留，对服务端数据库造成压力
        public static bool SetSqlConn(string ServerName, string ServerPort, string DbName, string DbUser, string DbPass, string AppId)
        {
            // Opens the new connection at once, so connection errors surface here rather than on
            // the first query. Failures propagate as exceptions instead of a false result.
            try
            {
                String sConn = GetConnectString(ServerName, ServerPort, DbName, DbUser, DbPass, AppId);
                if (sConn == null)
                {
                    throw new Exception("未指定数据库连接参数！");
                }
                else
                {
                    // Closing first keeps the previous SqlConnection from being left open when
                    // _conn is pointed at the new one.
                    CloseSqlConn();
                    _conn = new SqlConnection(sConn);
                    _conn.Open();
                    bool flag = false;
                    if (_conn.State == ConnectionState.Open)
                    {
                        flag = true;
                    }
                    return flag;
                }
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        //不能用到该方法，使用方法会造成与服务端连接将长时间保留，对服务端数据库造成压力
        public static bool CloseSqlConn()
        {
            // A connection that was never created counts as already closed.
            if (_conn == null)
            {
                return true;
            }
            try
            {
                if (_conn.State != ConnectionState.Closed)
                {
                    _conn.Close();
                }
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (Exception exc)
            {
                throw exc;
            }
            // The result reflects the state after the attempt, so true means _conn is Closed, not
            // necessarily that this call closed it.
            if (_conn.State == ConnectionState.Closed)
            {
                return true;
            }
            return false;
        }
        #endregion 持久化连接数据库

        #region  获取连接数据库所需的字符串

        /// <summary>  
        /// If the port number is specified, a dataconnectstring is built to connect to
        /// the server.
        /// </summary>
        /// <returns>A dataconnectstring or null if the custom dataconnectstring could not be built.</returns>
        public static string GetConnectString(string ServerName, string ServerPort, string DbName, string DbUser, string DbPass, string AppId)
        {
            string connetStr = string.Empty;
            // Port 1433 is left out of Data Source because it is the SQL Server default, and any
            // other port is appended after a comma: ServerName " db01 " with ServerPort "1500"
            // gives Data Source=db01,1500. Only an exact "1433" after trimming counts as the
            // default. Every argument except AppId is trimmed, so each of those must be non-null.
            if (ServerPort.Trim().Equals("1433"))
            {
                // Connect Timeout is in seconds, so opening gives up after 50. Workstation ID and
                // Application Name come from the local host name and AppId, and they appear in the
                // server's session information.
                connetStr = "Data Source=" + ServerName.Trim() + ";Initial Catalog=" + DbName.Trim() + ";User ID=" + DbUser.Trim() + ";Password=" + DbPass.Trim() + ";Connect Timeout=50" + ";Workstation ID= " + System.Net.Dns.GetHostName().Trim() + ";Application Name="+AppId+"";
            }
            else
            {
                connetStr = "Data Source=" + ServerName.Trim() + "," + ServerPort.Trim() + ";Initial Catalog=" + DbName.Trim() + ";User ID=" + DbUser.Trim() + ";Password=" + DbPass.Trim() + ";Connect Timeout=50" + ";Workstation ID= " + System.Net.Dns.GetHostName().Trim() + ";Application Name="+AppId+"";
            }

            return connetStr;
        }

        #endregion 获取连接数据库所需的字符串

        #region 测试连接
        /// <summary>
        /// check database is connected, network is availure.
        /// </summary>
        /// <returns></returns>
        public static bool TestConnect(string ServerName, string ServerPort, string DbName, string DbUser, string DbPass, string AppId)
        {
            // Checks reachability with a separate, short-lived SqlConnection, so _conn is neither
            // created nor changed. An unreachable server or a wrong login surfaces as an exception
            // from Open, not as false.
            try
            {
                String sConn = GetConnectString(ServerName, ServerPort, DbName, DbUser, DbPass, AppId);
                if (sConn == null)
                {
                    String err = "未指定数据库连接参数！";
                    throw new Exception(err);
                }
                else
                {
                    SqlConnection conn = new SqlConnection(sConn);
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Dispose();
                    }
                    conn.Open();
                    bool flag = false;
                    if (conn.State == ConnectionState.Open)
                    {
                        flag = true;
                    }
                    // The flag was read before closing, so it still reports the successful open.
                    conn.Close();
                    return flag;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region //数据库连接状态判断
        /// <summary>
        /// 数据库连接状态判断
        /// </summary>
        /// <returns></returns>
        public static bool DbConnect()
        {
            // Unlike TestConnect, this probes through the shared _conn via GetSingle and opens it
            // if needed. WHERE 1=2 returns no rows, so the query only exercises the round trip and
            // the table's existence. Any exception becomes false, including _conn still being
            // null.
            try
            {
                String str = " select 1 from t_bd_payment_info where 1=2 ";
                GetSingle(str);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Reopens only from Closed or Broken. A connection in any other state is left as it is and
        /// still reported as true. The result is false only when SetSqlConn has never created a
        /// connection.
        /// </summary>
        public static bool ReOpenConnect()
        {
            if (_conn == null)
            {
                return false;
            }
            if ((_conn.State == ConnectionState.Closed) || (_conn.State == ConnectionState.Broken))
            {
                _conn.Open();
            }
            return true;
        }

        /// <summary>
        /// 检查表中是否有指定的列存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static bool ColumnExists(string tableName, string columnName)
        {
            // Looks the column up in syscolumns by the table's object id, so the table name may
            // carry a schema prefix. A missing table makes object_id NULL, which matches no rows
            // and gives a count of 0. Null arguments are sent as DBNull and likewise yield false.
            string sql = "select count(1) from syscolumns where [id]=object_id(@tableName) and [name]=@columnName";
            object res = GetSingle(sql,
                new SqlParameter("@tableName", (object)tableName ?? DBNull.Value),
                new SqlParameter("@columnName", (object)columnName ?? DBNull.Value));
            if (res == null)
            {
                return false;
            }
            return Convert.ToInt32(res) > 0;
        }

        #region //获取当前表最大ID
        /// <summary>
        /// 获取指定表的ID最大值
        /// </summary> 
        public static int GetMaxID(string FieldName, string TableName)
        {
            // The server computes the next value as max + 1 over FieldName. With a current maximum
            // of 41 the result is 42. An empty table makes MAX NULL, which GetSingle turns into
            // null, so the result is 1. FieldName and TableName go into the statement text
            // unchanged, so each must be a valid SQL identifier.
            string strsql = "select max(" + FieldName + ") + 1 from " + TableName;
            object obj = GetSingle(strsql);
            if (obj == null)
            {
                return 1;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }
        #endregion

        #region //判断表是否存在
        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public static bool TabExists(string TableName)
        {
            // QUOTENAME brackets the whole argument, so it is resolved as a single identifier. The
            // IsUserTable test makes views, procedures and system tables count as absent.
            string strsql = "select count(1) from sysobjects where id = object_id(QUOTENAME(@tableName)) and OBJECTPROPERTY(id, N'IsUserTable') = 1";
            object obj = DBHelper.GetSingle(strsql, new SqlParameter("@tableName", (object)TableName ?? DBNull.Value));
            int cmdresult;
            // A null or DBNull result is mapped to 0 before int.Parse, and any nonzero count means
            // the table exists.
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region  执行简单SQL语句
        /// <summary>
        /// 判断SQL语句的查询结果是否存在
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns>是否存在</returns>
        public static bool Exists(string strSql)
        {
            // Treats the first column of the first row as a count. No rows or NULL give false, and
            // any nonzero integer gives true; a query returning 3 yields true. The value is parsed
            // from its text with int.Parse, so a non-numeric or decimal first column throws
            // FormatException.
            object obj = DBHelper.GetSingle(strSql);
            int cmdresult;
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 判断是否存在SQL语句
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        public static bool Exists(string strSql, params SqlParameter[] cmdParms)
        {
            // Same decision as the overload above. The parameters go on to GetSingle, which
            // attaches them without the null-Value filtering PrepareCommand applies.
            object obj = DBHelper.GetSingle(strSql, cmdParms);
            int cmdresult;
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Delegates with a null parameter array, which GetSingle's null check then skips.
        /// </summary>
        public static object GetSingle(string SQLString)
        {
            try
            {
                return GetSingle(SQLString, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行简单SQL语句
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns></returns>
        public static object GetSingle(string SQLString, params SqlParameter[] parms)
        {
            object obj = null;
            try
            {
                // Runs on the shared connection, opening it first if it is not Open and leaving it
                // open afterward. The parameters stay attached to this command because it is never
                // cleared, so the same SqlParameter objects can't be added to another command
                // later.
                SqlCommand cmd = new SqlCommand(SQLString, _conn);
                if (parms != null)
                {
                    cmd.Parameters.AddRange(parms);
                }
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                obj = cmd.ExecuteScalar();
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // No rows (null from ExecuteScalar) and a NULL value (DBNull) both become null, so
            // callers test a single case; Exists, TabExists and GetMaxID rely on this.
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
            {
                return null;
            }
            else
            {
                return obj;
            }
        }

        /// <summary>
        /// This overload takes the SQL first and the table name second, while the overload it calls
        /// takes them the other way round.
        /// </summary>
        public static DataSet GetDataSet(string SQLString, string tableName)
        {
            try
            {
                return GetDataSet(tableName, SQLString, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataSet</returns>
        public static DataSet GetDataSet(string tableName, string SQLString, params SqlParameter[] cmdParms)
        {
            try
            {
                DataSet ds = new DataSet();

                SqlCommand cmd = new SqlCommand();
                // PrepareCommand sets a 300-second timeout and drops parameters whose Value is
                // null.
                PrepareCommand(cmd, _conn, null, SQLString, cmdParms);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The connection is opened before Fill, so Fill leaves it open afterward instead
                // of closing it as it does for a connection it opened itself. The filled table is
                // named tableName inside the new DataSet.
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                da.Fill(ds, tableName);
                return ds;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// 执行查询语句，返回DataTable
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataTable</returns>
        public static DataTable GetData(string SQLString)
        {
            try
            {
                // PageNum -1 turns paging off, so the whole result is loaded.
                return GetData(0, -1, SQLString, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static DataTable GetData(string SQLString, params SqlParameter[] cmdParms)
        {
            try
            {
                // With no parameters given, the params array arrives empty, and PrepareCommand's
                // loop simply adds nothing.
                return GetData(0, -1, SQLString, cmdParms);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行查询语句,返回DataTable
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <param name="isStore">判断是否是存储过程</param>
        /// <returns>DataTable</returns>
        public static DataTable GetData(string SQLString, SqlParameter[] cmdParms, bool isStore, ref object retValue)
        {
            try
            {
                // Resetting first means the caller's variable reads null when no non-input
                // parameter is supplied, and also when the call throws before the value is read.
                retValue = null;
                bool hasOther = false;
                string retValueName = string.Empty;
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = _conn;
                cmd.CommandText = SQLString;
                
                if (isStore)
                    cmd.CommandType = CommandType.StoredProcedure;
                else
                    cmd.CommandType = CommandType.Text;

                if (cmdParms != null)
                {
                    foreach (SqlParameter parm in cmdParms)
                    {
                        // Any Output, InputOutput or ReturnValue parameter is remembered by name,
                        // and the last one in the array wins. With @code as Input and @msg as
                        // Output, retValue becomes @msg's value.
                        if (parm.Direction != ParameterDirection.Input)
                        {
                            hasOther = true;
                            retValueName = parm.ParameterName;
                        }
                        cmd.Parameters.Add(parm);
                    }
                }

                SqlDataAdapter the_Adapter = new System.Data.SqlClient.SqlDataAdapter();
                the_Adapter.SelectCommand = cmd;
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                // Fill reads every row and closes its reader before returning, which is when
                // output and return values become available, so the value is read only after Fill.
                the_Adapter.Fill(dt);

                if (hasOther)
                {
                    retValue = cmd.Parameters[retValueName].Value;
                }

                return dt;


            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The shared connection ends up closed here whether the query succeeded or threw,
                // even if it was open before the call. Later methods reopen it on demand.
                if (_conn.State != ConnectionState.Closed)
                {
                    _conn.Close();
                }
            }
        }
        /// <summary>
        /// 执行查询语句,返回DataTable
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <param name="isStore">判断是否是存储过程</param>
        /// <returns>DataTable</returns>
        public static DataTable GetData(string SQLString, SqlParameter[] cmdParms, bool isStore)
        {
            // Same as the overload above but without the output-value handling; with isStore true,
            // SQLString is the procedure name. Parameters are added as given, without
            // PrepareCommand's null-Value filtering. The command keeps the SqlCommand default
            // timeout of 30 seconds rather than 300.
            try
            {
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = _conn;
                cmd.CommandText = SQLString;

                if (isStore)
                    cmd.CommandType = CommandType.StoredProcedure;
                else
                    cmd.CommandType = CommandType.Text;


                if (cmdParms != null)
                {
                    foreach (SqlParameter parm in cmdParms)
                        cmd.Parameters.Add(parm);
                }

                SqlDataAdapter the_Adapter = new System.Data.SqlClient.SqlDataAdapter();
                the_Adapter.SelectCommand = cmd;
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                the_Adapter.Fill(dt);
                return dt;


            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (_conn.State != ConnectionState.Closed)
                {
                    _conn.Close();
                }
            }
        }



        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="PageIndex">开始位置</param>
        /// <param name="PageNum">页面记录数 -1则该功能无效</param>
        /// <param name="SQLString">SQL语句</param>
        /// <param name="cmdParms">参数</param>
        /// <returns></returns>
        public static DataTable GetData(int PageIndex, int PageNum, string SQLString, params SqlParameter[] cmdParms)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand(SQLString, _conn);

                PrepareCommand(cmd, _conn, null, SQLString, cmdParms);

                SqlDataAdapter the_Adapter = new System.Data.SqlClient.SqlDataAdapter(cmd);
                // Opened explicitly, so Fill leaves _conn open on return. Unlike the isStore
                // overloads, this one doesn't close it.
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }

                // PageIndex is a zero-based record offset passed to Fill as startRecord, not a
                // page number. PageIndex 20 with PageNum 10 loads rows 21 to 30 of the result, and
                // any PageNum of 0 or below loads everything.
                if (PageNum > 0) the_Adapter.Fill(PageIndex, PageNum, dt);
                else the_Adapter.Fill(dt);

                return dt;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行查询语句，返回SqlDataReader
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>SqlDataReader</returns>
        public static SqlDataReader GetReader(string SQLString)
        {
            try
            {
                // The null argument reaches the params overload as a null array, so no parameters
                // are added.
                return GetReader(SQLString, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行简单sql，返回SqlDataReader
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static SqlDataReader GetReader(string SQLString, params SqlParameter[] cmdParms)
        {
            try
            {
                // The reader is returned without CloseConnection, so closing it leaves _conn open.
                // The connection string GetConnectString builds does not enable multiple active
                // result sets, so the caller must close this reader before any other command runs
                // on _conn.
                SqlCommand cmd = new SqlCommand();
                PrepareCommand(cmd, _conn, null, SQLString, cmdParms);
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                // SingleResult asks only for the first result set, so later result sets from a
                // multi-statement batch are not returned.
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult);
                // Clearing detaches the SqlParameter objects from this command so they can be
                // added to another command later.
                cmd.Parameters.Clear();
                return reader;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static SqlDataReader GetBlobReader(string SQLString)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = SQLString;
                cmd.Connection = _conn;
                cmd.CommandType = CommandType.Text;
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                // SequentialAccess streams each row instead of buffering it. Columns must
                // therefore be read in ascending ordinal order, and large values are read in
                // chunks with GetBytes or GetChars. As with GetReader, the open reader keeps _conn
                // busy until it is closed.
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
                return reader;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static object GetDataSqlGet(string SQLString, string content)
        {
            try
            {
                // Binds content to a parameter named @content typed NText, so SQLString must refer
                // to @content. No rows and NULL are both mapped to null, as in GetSingle.
                SqlCommand cmd = new SqlCommand(SQLString, _conn);
                SqlParameter myParameter = new SqlParameter("@content", SqlDbType.NText);
                myParameter.Value = content;
                cmd.Parameters.Add(myParameter);

                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                object obj = cmd.ExecuteScalar();

                if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
                {
                    return null;
                }
                else
                {
                    return obj;
                }
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region  执行带参数的SQL语句

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string SQLString)
        {
            try
            {
                // No timeout is set, so the SqlCommand default of 30 seconds applies. The returned
                // count is what ExecuteNonQuery reports, which is -1 when rows are not counted,
                // for example under SET NOCOUNT ON.
                SqlCommand cmd = new SqlCommand(SQLString, _conn);
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                int rows = cmd.ExecuteNonQuery();
                return rows;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            try
            {
                // PrepareCommand skips parameters whose Value is null, so to send SQL NULL a
                // caller must set DBNull.Value.
                SqlCommand cmd = new SqlCommand();
                PrepareCommand(cmd, _conn, null, SQLString, cmdParms);
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                cmd.CommandTimeout = 300;
                int rows = cmd.ExecuteNonQuery();
                // Clearing detaches the parameters so the same SqlParameter objects can be used in
                // a later call.
                cmd.Parameters.Clear();

                return rows;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string SQLString, string content)
        {
            try
            {
                // Uses the same @content NText binding as GetDataSqlGet, but for a non-query, and
                // keeps the default command timeout.
                SqlCommand cmd = new SqlCommand(SQLString, _conn);
                System.Data.SqlClient.SqlParameter myParameter = new System.Data.SqlClient.SqlParameter("@content", SqlDbType.NText);
                myParameter.Value = content;
                cmd.Parameters.Add(myParameter);
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                int rows = cmd.ExecuteNonQuery();
                return rows;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行事务列表执行SQL语句
        /// </summary>
        /// <param name="SQLStringList">SQL语句列表</param>
        public static int ExecuteSqlTran(List<string> SQLStringList)
        {
            SqlTransaction tx = null;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = _conn;
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                // All statements share one command and this ReadUncommitted transaction, so they
                // commit or roll back together.
                tx = _conn.BeginTransaction(IsolationLevel.ReadUncommitted);
                cmd.Transaction = tx;
                int count = 0;
                for (int n = 0; n < SQLStringList.Count; n++)
                {
                    string strsql = SQLStringList[n];
                    // Entries that are empty, whitespace or a single character after trimming are
                    // skipped rather than sent. Affected counts add up across statements:
                    // statements affecting 2, 0 and 3 rows return 5.
                    if (strsql.Trim().Length > 1)
                    {
                        cmd.CommandText = strsql;
                        count += cmd.ExecuteNonQuery();
                    }
                }
                tx.Commit();
                return count;
            }
            catch (InvalidOperationException ex)
            {
                // tx.Connection becomes null once the transaction has completed, so the check
                // avoids rolling back one that already ended. The original exception is then
                // rethrown.
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
            catch (SqlException ex)
            {
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
            catch (Exception ex)
            {
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// 执行事务列表执行SQL语句
        /// </summary>
        /// <param name="SQLStringList"> SQL语句的哈希表（key为sql语句，value是该语句的SqlParameter[]）</param>
        public static int ExecuteSqlTran(Hashtable SQLStringList)
        {
            int count = 0;
            SqlTransaction tx = null;
            try
            {
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                tx = _conn.BeginTransaction(IsolationLevel.ReadUncommitted);
                SqlCommand cmd = new SqlCommand();

                //循环
                foreach (DictionaryEntry myDE in SQLStringList)
                {
                    // Each key is the SQL text and each value its SqlParameter[] (null allowed),
                    // so identical statement text can appear only once. Hashtable enumeration
                    // order is unspecified, so the statements must not depend on running in
                    // insertion order.
                    string cmdText = myDE.Key.ToString();
                    SqlParameter[] cmdParms = (SqlParameter[])myDE.Value;
                    // One command is reused for every entry. PrepareCommand resets its text, type,
                    // timeout and transaction, and the Clear below empties the parameters before
                    // the next entry.
                    PrepareCommand(cmd, _conn, tx, cmdText, cmdParms);
                    count += cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                }
                tx.Commit();
                return count;
            }
            catch (InvalidOperationException ex)
            {
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
            catch (SqlException ex)
            {
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
            catch (Exception ex)
            {
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
        }

        public static int ExecuteSqlTran(List<SqlTranParm> SQLStringList)
        {
            int count = 0;
            SqlTransaction tx = null;
            try
            {
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                // No isolation level is given here, unlike the two overloads above, so the
                // connection's current level applies. Entries run in list order, and each entry's
                // Parameters is cast to SqlParameter[].
                tx = _conn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();

                foreach (SqlTranParm p in SQLStringList)
                {
                    string cmdText = p.CommandText;
                    SqlParameter[] cmdParms = (SqlParameter[])p.Parameters;

                    PrepareCommand(cmd, _conn, tx, cmdText, cmdParms);
                    int iRet = cmd.ExecuteNonQuery();

                    count += iRet;
                    cmd.Parameters.Clear();
                }
                tx.Commit();
                return count;
            }
            catch (InvalidOperationException ex)
            {
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
            catch (SqlException ex)
            {
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
            catch (Exception ex)
            {
                if (tx != null && tx.Connection != null) tx.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// 执行查询语句，返回SqlDataReader
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>SqlDataReader</returns>
        public static SqlDataReader ExecuteReader(string SQLString, params SqlParameter[] cmdParms)
        {
            try
            {
                SqlCommand cmd = new SqlCommand();
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                PrepareCommand(cmd, _conn, null, SQLString, cmdParms);
                // CommandBehavior.CloseConnection closes the shared _conn when the caller disposes
                // the reader, so every later call on this class has to reopen it.
                SqlDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // Clearing detaches the parameters from the command so they can be reused
                // elsewhere.
                cmd.Parameters.Clear();

                return myReader;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Starts a transaction on the shared connection and hands it to the caller, who must pass
        /// it to the IDbTransaction overloads and then commit or roll it back. While it is pending,
        /// SqlClient rejects commands on _conn that lack this transaction. Methods that close _conn
        /// in a finally block would also end it.
        /// </summary>
        public static SqlTransaction BeginSQLTrans()
        {
            try
            {
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                return _conn.BeginTransaction();
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs on the connection and transaction taken from iTrans, which must be a SqlTransaction
        /// whose connection is already open; nothing here opens it. The using block disposes only
        /// the command.
        /// </summary>
        public static int ExecuteSql(string SQLString, IDbTransaction iTrans)
        {
            using (SqlCommand cmd = new SqlCommand(SQLString, (SqlConnection)iTrans.Connection, (SqlTransaction)iTrans))
            {
                try
                {
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (InvalidOperationException ex)
                {
                    throw ex;
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Like the overload above, but the parameters go through PrepareCommand, so null-Value
        /// parameters are dropped and the timeout is 300 seconds.
        /// </summary>
        public static int ExecuteSql(string SQLString, SqlParameter[] cmdParms, IDbTransaction iTrans)
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                try
                {
                    PrepareCommand(cmd, (SqlConnection)iTrans.Connection, (SqlTransaction)iTrans, SQLString, cmdParms);
                    int rows = cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    return rows;
                }
                catch (InvalidOperationException ex)
                {
                    throw ex;
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Builds the command inline by the same rules as PrepareCommand: a text command, a
        /// 300-second timeout, and parameters with a null Value left out. It takes a List instead
        /// of an array.
        /// </summary>
        public static int ExecuteSqlEx(string SQLString, List<SqlParameter> cmdParms, IDbTransaction iTrans)
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                try
                {
                    cmd.Connection = (SqlConnection)iTrans.Connection;
                    cmd.CommandText = SQLString;
                    cmd.Transaction = iTrans as SqlTransaction;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandTimeout = 300;
                    if (cmdParms != null)
                    {
                        foreach (SqlParameter parm in cmdParms)
                        {
                            if (parm.Value != null)
                            {
                                cmd.Parameters.Add(parm);
                            }
                        }
                    }
                    int rows = cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    return rows;
                }
                catch (InvalidOperationException ex)
                {
                    throw ex;
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }


        /// <summary>
        /// Same as the previous ExecuteSqlEx, except that isStore selects stored-procedure mode,
        /// where SQLString is the procedure name. A skipped null-Value parameter then lets the
        /// procedure fall back to its declared default, if it has one.
        /// </summary>
        public static int ExecuteSqlEx(string SQLString, List<SqlParameter> cmdParms, IDbTransaction iTrans, bool isStore)
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                try
                {
                    cmd.Connection = (SqlConnection)iTrans.Connection;
                    cmd.CommandText = SQLString;
                    cmd.Transaction = iTrans as SqlTransaction;
                    if (isStore)
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                    }
                    else
                    {
                        cmd.CommandType = CommandType.Text;
                    }
                    cmd.CommandTimeout = 300;
                    if (cmdParms != null)
                    {
                        foreach (SqlParameter parm in cmdParms)
                        {
                            if (parm.Value != null)
                            {
                                cmd.Parameters.Add(parm);
                            }
                        }
                    }
                    int rows = cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    return rows;
                }
                catch (InvalidOperationException ex)
                {
                    throw ex;
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Builds the call with BuildQueryCommand, which turns null input values into DBNull. It
        /// runs on objTrans's connection without opening it and returns the affected-row count, not
        /// the procedure's return value.
        /// </summary>
        public static int RunProcedure(string storedProcName, IDataParameter[] parameters, IDbTransaction objTrans)
        {
            try
            {
                SqlCommand cmd = BuildQueryCommand(objTrans.Connection as SqlConnection, storedProcName, parameters);
                cmd.Transaction = objTrans as SqlTransaction;
                cmd.CommandType = CommandType.StoredProcedure;
                return cmd.ExecuteNonQuery();
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the procedure's RETURN value, read after execution from the ReturnValue
        /// parameter that BuildIntCommand appends, and reports the affected-row count through
        /// rowsAffected. SQL Server returns 0 from a procedure without an explicit RETURN, so the
        /// int cast always has a value. The connection is left open.
        /// </summary>
        public static int RunProcedure(string storedProcName, IDataParameter[] parameters, out int rowsAffected)
        {
            try
            {
                SqlCommand cmd = BuildIntCommand(_conn, storedProcName, parameters);
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
               rowsAffected = cmd.ExecuteNonQuery();
               int result =  (int)cmd.Parameters["ReturnValue"].Value;
               return result;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Each element is cast straight to SqlParameter, and null elements are skipped. Input and
        /// InputOutput parameters with a C# null Value are sent as DBNull, while Output and
        /// ReturnValue ones are added unchanged. PrepareCommand instead drops null-Value
        /// parameters.
        /// </summary>
        private static SqlCommand BuildQueryCommand(SqlConnection connection, string storedProcName, IDataParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(storedProcName, connection);
            command.CommandType = CommandType.StoredProcedure;
            if (parameters != null)
            {
                foreach (IDataParameter parameter1 in parameters)
                {
                    SqlParameter sqlPaparameter = (SqlParameter)parameter1;
                    if (sqlPaparameter != null)
                    {
                        // Check for derived output value with no value assigned
                        if ((sqlPaparameter.Direction == ParameterDirection.InputOutput) || (sqlPaparameter.Direction == ParameterDirection.Input))
                        {
                            if (sqlPaparameter.Value == null)
                            {
                                sqlPaparameter.Value = DBNull.Value;
                            }
                        }

                        command.Parameters.Add(sqlPaparameter);
                    }
                }
            }
            return command;
        }

        private static SqlCommand BuildIntCommand(SqlConnection connection, string storedProcName, IDataParameter[] parameters)
        {
            SqlCommand command = BuildQueryCommand(connection, storedProcName, parameters);
            // Appends a four-byte int parameter with ReturnValue direction. RunProcedure finds it
            // again by the exact name ReturnValue, so the two names must stay in step.
            command.Parameters.Add(new SqlParameter("ReturnValue",
                SqlDbType.Int, 4, ParameterDirection.ReturnValue,
                false, 0, 0, string.Empty, DataRowVersion.Default, null));
            return command;
        }

        /// <summary>
        /// Sets connection, text and a 300-second timeout, and forces CommandType.Text, so
        /// procedures can't be called through it. A transaction is attached only when one is
        /// passed, so a reused command keeps any earlier one. Parameters whose Value is C# null are
        /// left out entirely, while DBNull.Value is sent as SQL NULL; a statement that still refers
        /// to a skipped parameter fails on the server.
        /// </summary>
        private static void PrepareCommand(SqlCommand cmd, SqlConnection conn, SqlTransaction trans, string cmdText, SqlParameter[] cmdParms)
        {
            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if (trans != null)
            {
                cmd.Transaction = trans;
            }

            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = 300;
            if (cmdParms != null)
            {
                foreach (SqlParameter parm in cmdParms)
                {
                    if (parm.Value != null)
                    {
                        cmd.Parameters.Add(parm);
                    }
                }
            }
        }

        #endregion

        #region 释放资源

        /// <summary>
        /// Closes the shared connection and discards any exception from doing so, so it never
        /// throws. _conn stays set and can be reopened by later calls.
        /// </summary>
        public static void Dispose()
        {
            try
            {
                CloseSqlConn();
            }
            catch
            {
            }
        }
        #endregion 释放资源

        #region SqlServerHelper 插单扣费时使用
        public static int GetSpid()
        {
            try
            {
                if (_conn.State != ConnectionState.Open)
                {
                    _conn.Open();
                }
                SqlCommand cmd = new SqlCommand("select @@spid as ID", _conn);
                object obj = cmd.ExecuteScalar();
                if (obj == null || obj.ToString() == string.Empty)
                {
                    return -1;
                }
                return Convert.ToInt32(obj);
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs each item in list order inside one transaction. A statement that reports 0 rows, or
        /// -1 as under SET NOCOUNT ON, counts as a failure, and the throw rolls everything back:
        /// items affecting 1, 1 and 0 rows leave the database unchanged. Each item's SqlParam is
        /// iterated directly and added without null-Value filtering. Returns 1 on success and
        /// closes the connection in finally.
        /// </summary>
        public static int ExecuteBatchSQL(List<SqlServerParam> lstSqlServerParam)
        {
            SqlTransaction tx = null;
            try
            {
                if (_conn.State != ConnectionState.Open)
                    _conn.Open();

                tx = _conn.BeginTransaction();
                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = _conn;
                    command.Transaction = tx;
                    foreach (SqlServerParam item in lstSqlServerParam)
                    {
                        command.CommandText = item.CommandText;
                        // The command type is set for each item because one command object is
                        // reused across all items.
                        if (item.IsStore)
                            command.CommandType = CommandType.StoredProcedure;
                        else
                            command.CommandType = CommandType.Text;

                        foreach (SqlParameter p in item.SqlParam)
                            command.Parameters.Add(p);

                        int result = command.ExecuteNonQuery();

                        if (result <= 0)
                        {
                            throw new Exception("影响行数为0，执行失败!");
                        }
                        // Cleared before the next item so parameters don't pile up on the shared
                        // command.
                        command.Parameters.Clear();
                    }
                    tx.Commit();
                }
                return 1;
            }
            catch (InvalidOperationException ex)
            {
                // tx is null only when opening the connection or BeginTransaction failed, in which
                // case there is nothing to roll back.
                if (_conn != null && tx != null)
                    tx.Rollback();
                throw ex;
            }
            catch (SqlException ex)
            {
                if (_conn != null && tx != null)
                    tx.Rollback();
                throw ex;
            }
            catch (Exception ex)
            {
                if (_conn != null && tx != null)
                    tx.Rollback();
                throw ex;
            }
            finally
            {
                if (_conn.State != ConnectionState.Closed)
                    _conn.Close();
            }
        }

        /// <summary>
        /// Runs one text statement outside any transaction and throws when it reports 0 or fewer
        /// affected rows, so a statement that matched nothing is an error here. Returns 1 on
        /// success and closes the shared connection in finally.
        /// </summary>
        public static int ExecuteSingleSQL(string sql, SqlParameter[] param)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = _conn;
                    cmd.CommandText = sql;
                    if (param != null)
                    {
                        foreach (SqlParameter p in param)
                        {
                            cmd.Parameters.Add(p);
                        }
                    }
                    if (_conn.State != ConnectionState.Open)
                        _conn.Open();

                    int result = cmd.ExecuteNonQuery();

                    if (result <= 0)
                    {
                        throw new Exception("影响行数为0，执行失败!");
                    }
                    cmd.Parameters.Clear();
                }
                return 1;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (_conn.State != ConnectionState.Closed)
                    _conn.Close();
            }
        }

        /// <summary>
        /// Declared without static, so it needs a DBHelper instance even though it uses only the
        /// shared static connection. It doesn't open _conn itself. If _conn is closed, Fill opens
        /// it and closes it again when done; if it is open, Fill leaves it open.
        /// </summary>
        public DataTable GetDataTable(string sql, SqlParameter[] param)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand(sql, _conn);
                if (param != null)
                {
                    foreach (SqlParameter item in param)
                        cmd.Parameters.Add(item);
                }
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                sda.Fill(dt);

                return dt;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static int ExecuteSql(SqlServerParam sqlParam, ref object retValue)
        {
            try
            {
                // A null sqlParam returns 1 without executing anything and without touching
                // retValue.
                if (sqlParam == null) return 1;

                bool findRetValue = false;
                string retName = string.Empty;
                int result = -1;
                using (SqlCommand command = new SqlCommand())
                {
                    command.Connection = _conn;
                    command.CommandText = sqlParam.CommandText;
                    if (sqlParam.IsStore)
                        command.CommandType = CommandType.StoredProcedure;
                    else
                        command.CommandType = CommandType.Text;

                    if (sqlParam.SqlParam != null)
                    {
                        foreach (SqlParameter parm in sqlParam.SqlParam)
                        {
                            if (parm.Direction != ParameterDirection.Input)
                            {
                                findRetValue = true;
                                // If several non-input parameters are present, the last one's
                                // value is returned. With none, retValue keeps whatever the caller
                                // passed in, unlike GetData, which resets it to null.
                                retName = parm.ParameterName;
                            }

                            command.Parameters.Add(parm);
                        }
                    }

                    if (_conn.State != ConnectionState.Open)
                        _conn.Open();

                    result = command.ExecuteNonQuery();

                    // Only a negative count fails here, so a result of 0 rows passes, while -1, as
                    // from a procedure under SET NOCOUNT ON, throws.
                    if (result < 0)
                    {
                        throw new Exception("影响行数为0，执行失败!");
                    }

                    if (findRetValue)
                    {
                        retValue = command.Parameters[retName].Value;
                    }

                    command.Parameters.Clear();
                }
                return 1;
            }
            catch (InvalidOperationException ex)
            {
                throw ex;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The shared connection is closed whether the command succeeded or threw, and
                // later methods reopen it on demand.
                if (_conn.State != ConnectionState.Closed)
                    _conn.Close();
            }
        }
        #endregion SqlServerHelper 插单扣费时使用
    }
    
}
