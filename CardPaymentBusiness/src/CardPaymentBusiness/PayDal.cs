/*
 * Reads the system parameter rows for one store together with the rows shared by all stores.
 */
using System.Data;
using System.Data.SqlClient;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 系统参数数据访问
    /// </summary>
    public class PayDal
    {
        /// <summary>
        /// 取本店与通用的系统参数，本店的排在前面
        /// </summary>
        public DataTable GetSystemData(string branchNo)
        {
            // Descending order puts the store's own rows ahead of the rows with an empty
            // branch_no. A null branch reads only the shared rows.
            return DBHelper.GetData("select sys_var_id, sys_var_value, vch_file from t_sys_system where branch_no = @branch_no or branch_no = '' order by branch_no desc",
                new SqlParameter("@branch_no", branchNo ?? string.Empty));
        }
    }
}
