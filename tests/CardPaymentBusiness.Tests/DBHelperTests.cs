using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using CardPaymentBusiness;
using Xunit;

namespace CardPaymentBusiness.Tests
{
    /// <summary>
    /// DBHelper 的公开调用，对 SQL Server 替身执行
    /// </summary>
    public class DBHelperTests
    {
        [Fact]
        public void Queries_return_rows_scalars_and_readers()
        {
            using (StandInDb db = new StandInDb())
            {
                // Rows of saving_flag 1 types, in card_id order, come back with their column types
                // kept: use_num as int, sav_end_date as DateTime and discount as decimal. Row 2 is
                // 8004, which ends on 2020-12-31.
                DataTable dt = DBHelper.GetData("select card_id, vip_name, use_num, sav_end_date, discount from t_rm_vip_info v join t_rm_vip_type t on t.card_type = v.card_type where t.saving_flag = @flag order by card_id",
                    new SqlParameter("@flag", "1"));
                Assert.Equal(new[] { "8001", "8003", "8004", "8005" }, dt.Select().Select(r => (string)r["card_id"]));
                Assert.Equal(99, dt.Rows[0]["use_num"]);
                Assert.Equal(new DateTime(2020, 12, 31), dt.Rows[2]["sav_end_date"]);
                Assert.Equal(1m, dt.Rows[0]["discount"]);
                Assert.Equal("李四", DBHelper.GetSingle("select vip_name from t_rm_vip_info where card_id = @id", new SqlParameter("@id", "8002")));
                // GetSingle gives null, not DBNull, when the query finds no row.
                Assert.Null(DBHelper.GetSingle("select vip_name from t_rm_vip_info where card_id = '9999'"));
                // Exists runs a count query and is true only when the count is above zero.
                Assert.True(DBHelper.Exists("select count(1) from t_rm_vip_info where card_status = '2'"));
                Assert.False(DBHelper.Exists("select count(1) from t_rm_vip_info where card_id = @id", new SqlParameter("@id", "9999")));
                // Only card 8002 is of type 02, so the reader yields exactly one row.
                using (SqlDataReader reader = DBHelper.GetReader("select card_id from t_rm_vip_type t join t_rm_vip_info v on v.card_type = t.card_type where t.card_type = @t", new SqlParameter("@t", "02")))
                {
                    Assert.True(reader.Read());
                    Assert.Equal("8002", reader.GetString(0));
                    Assert.False(reader.Read());
                }
                // 这个 GetData 用完关掉共用连接，ExecuteReader 要自己重开
                DBHelper.GetData("select 1", null, false);
                using (SqlDataReader reader = DBHelper.ExecuteReader("select vip_name from t_rm_vip_info where card_id = @id", new SqlParameter("@id", "8002")))
                {
                    Assert.True(reader.Read());
                }
                // GetDataSet stores its result under the given table name.
                Assert.Equal(2, DBHelper.GetDataSet("select * from t_rm_vip_type", "types").Tables["types"].Rows.Count);
                // Errors are not swallowed: 208 is SQL Server's invalid object name.
                SqlException ex = Assert.Throws<SqlException>(() => DBHelper.GetData("select * from t_missing"));
                Assert.Equal(208, ex.Number);
            }
        }

        [Fact]
        public void Commands_report_affected_rows()
        {
            using (StandInDb db = new StandInDb())
            {
                // ExecuteSql returns the affected-row count; three type 01 cards have status 0.
                Assert.Equal(3, DBHelper.ExecuteSql("update t_rm_vip_info set memo = 'x' where card_type = '01' and card_status = '0'"));
                Assert.Equal(1, DBHelper.ExecuteSql("update t_rm_vip_info set memo = @memo where card_id = @id",
                    new SqlParameter("@memo", "备注"), new SqlParameter("@id", "8001")));
                // This overload binds the string as @content. At 5000 characters it exceeds the
                // 4000-character limit of a sized nvarchar, and it must still round-trip through
                // GetDataSqlGet.
                Assert.Equal(1, DBHelper.ExecuteSql("update t_rm_vip_info set memo = @content where card_id = '8002'", new string('长', 5000)));
                Assert.Equal("8002", DBHelper.GetDataSqlGet("select card_id from t_rm_vip_info where memo = @content", new string('长', 5000)));
                Assert.Equal("备注", DBHelper.GetSingle("select memo from t_rm_vip_info where card_id = '8001'"));
                // A statement that matches nothing returns 0 rather than failing.
                Assert.Equal(0, DBHelper.ExecuteSql("delete from t_rm_vip_info where card_id = '9999'"));
            }
        }

        [Fact]
        public void Transaction_lists_commit_together_or_roll_back_whole()
        {
            using (StandInDb db = new StandInDb())
            {
                // The blank entry adds nothing: two updates of one row each give 2.
                Assert.Equal(2, DBHelper.ExecuteSqlTran(new List<string> { "update t_rm_vip_info set memo = 'a' where card_id = '8001'", " ", "update t_rm_vip_info set memo = 'a' where card_id = '8002'" }));
                Hashtable table = new Hashtable();
                // Each Hashtable key is the SQL text, and its value holds that statement's
                // parameters.
                table.Add("update t_rm_vip_info set memo = @m where card_id = '8003'", new[] { new SqlParameter("@m", "b") });
                Assert.Equal(1, DBHelper.ExecuteSqlTran(table));
                Assert.Equal(3, Convert.ToInt32(DBHelper.GetSingle("select count(1) from t_rm_vip_info where memo in ('a', 'b')")));

                List<SqlTranParm> failing = new List<SqlTranParm> {
                    new SqlTranParm { CommandText = "update t_rm_vip_info set memo = @m where card_id = '8001'", Parameters = new[] { new SqlParameter("@m", "c") } },
                    new SqlTranParm { CommandText = "insert into t_rm_vip_type (card_type, type_name) values ('01', 'dup')", Parameters = new SqlParameter[0] } };
                // 2627 is SQL Server's duplicate key error, and the earlier update to 8001 must be
                // rolled back with it, leaving memo at a.
                Assert.Equal(2627, Assert.Throws<SqlException>(() => DBHelper.ExecuteSqlTran(failing)).Number);
                Assert.Equal("a", DBHelper.GetSingle("select memo from t_rm_vip_info where card_id = '8001'"));

                List<SqlServerParam> batch = new List<SqlServerParam> {
                    new SqlServerParam { CommandText = "update t_rm_vip_info set memo = 'd' where card_id = '8001'", SqlParam = new SqlParameter[0] },
                    new SqlServerParam { CommandText = "update t_rm_vip_info set memo = 'd' where card_id = '9999'", SqlParam = new SqlParameter[0] } };
                // ExecuteBatchSQL treats an update that touches no row as failure: it throws a
                // plain Exception and rolls back the 8001 update too.
                Assert.Equal("影响行数为0，执行失败!", Assert.Throws<Exception>(() => DBHelper.ExecuteBatchSQL(batch)).Message);
                Assert.Equal("a", DBHelper.GetSingle("select memo from t_rm_vip_info where card_id = '8001'"));

                // Commands run on a caller's transaction take effect only if that transaction
                // commits; after Rollback the memo is still a.
                SqlTransaction tx = DBHelper.BeginSQLTrans();
                Assert.Equal(1, DBHelper.ExecuteSql("update t_rm_vip_info set memo = 'e' where card_id = '8001'", tx));
                tx.Rollback();
                Assert.Equal("a", DBHelper.GetSingle("select memo from t_rm_vip_info where card_id = '8001'"));
            }
        }

        [Fact]
        public void Table_and_column_lookups_follow_sql_server_names()
        {
            using (StandInDb db = new StandInDb())
            {
                // TabExists finds only the bare table name, while ColumnExists accepts the
                // dbo-qualified one.
                Assert.True(DBHelper.TabExists("t_rm_vip_info"));
                Assert.False(DBHelper.TabExists("dbo.t_rm_vip_info"));
                Assert.False(DBHelper.TabExists("t_missing"));
                Assert.True(DBHelper.ColumnExists("dbo.t_rm_vip_info", "residual_amt"));
                Assert.False(DBHelper.ColumnExists("t_rm_vip_info", "missing"));
                Assert.False(DBHelper.ColumnExists("t_missing", "card_id"));
            }
        }

        [Fact]
        public void MaxID_spid_and_connection_checks()
        {
            using (StandInDb db = new StandInDb())
            {
                // GetMaxID returns the maximum plus one: use_num peaks at 99, giving 100, and the
                // empty t_rm_vip_savelist gives 1.
                Assert.Equal(100, DBHelper.GetMaxID("use_num", "t_rm_vip_info"));
                Assert.Equal(1, DBHelper.GetMaxID("sale_amt", "t_rm_vip_savelist"));
                // SQL Server reserves session ids up to 50 for system sessions, so a user
                // connection's spid is above 50.
                Assert.True(DBHelper.GetSpid() > 50);
                Assert.True(DBHelper.TestConnect("127.0.0.1", db.Server.Port.ToString(), "CardPay", StandInDb.User, StandInDb.Password, "test"));
                // A bad password is not reported as false: TestConnect lets SqlException 18456,
                // login failed, through.
                Assert.Equal(18456, Assert.Throws<SqlException>(() => DBHelper.TestConnect("127.0.0.1", db.Server.Port.ToString(), "CardPay", StandInDb.User, "bad", "test")).Number);
                Assert.True(DBHelper.DbConnect());
                db.Server.Exec("drop table t_bd_payment_info");
                // DbConnect also requires t_bd_payment_info, so it fails on a reachable database
                // once that table is dropped.
                Assert.False(DBHelper.DbConnect());
            }
        }

        [Fact]
        public void A_stored_procedure_the_schema_lacks_fails_as_on_sql_server()
        {
            using (StandInDb db = new StandInDb())
            {
                int rows;
                SqlException ex = Assert.Throws<SqlException>(() => DBHelper.RunProcedure("up_missing", new IDataParameter[] { new SqlParameter("@a", 1) }, out rows));
                // 2812 is SQL Server's error for a stored procedure that cannot be found.
                Assert.Equal(2812, ex.Number);
            }
        }
    }
}
