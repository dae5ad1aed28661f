/*
 * One SQL statement with its parameters, for DBHelper.ExecuteSqlTran.
 */
using System.Data.SqlClient;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 事务中的一条SQL语句及其参数
    /// </summary>
    public class SqlTranParm
    {
        public string CommandText { get; set; }
        public SqlParameter[] Parameters { get; set; }
    }
}
