/*
 * One SQL statement, or a stored procedure when IsStore is set, with its parameters, for a
 * DBHelper.ExecuteBatchSQL batch.
 */
using System.Data.SqlClient;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 批量执行的一条SQL语句或存储过程
    /// </summary>
    public class SqlServerParam
    {
        public string CommandText { get; set; }
        /// <summary>
        /// 是否存储过程
        /// </summary>
        public bool IsStore { get; set; }
        public SqlParameter[] SqlParam { get; set; }
    }
}
