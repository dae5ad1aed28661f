using System;
using System.IO;
using System.Reflection;
using CardPaymentBusiness;
using Xunit;

namespace CardPaymentBusiness.Tests
{
    /// <summary>
    /// 会员卡各业务，经 CardPaymentBus 对 SQL Server 替身执行
    /// </summary>
    public class CardJobTests
    {
        /// <summary>
        /// The detail row the payment test looks up has flow_no 0001202612130005, which holds this
        /// date as 20261213 and sale flow 5 padded to 0005.
        /// </summary>
        const string Date = "2026-12-13T10:00:00";

        static string Pay(StandInDb db, string code, string card, string amount, string pass, string saleFlowNo, out int ret)
        {
            string output = string.Empty;
            // Payment fields: pay code, card, amount, password, then F1, 1, the date, the sale
            // flow number, branch S0001, C1 and P1; eleven in all.
            ret = db.Bus.HandlePayment(string.Join(",", code, card, amount, pass, "F1", "1", Date, saleFlowNo, "S0001", "C1", "P1"), ref output);
            return output;
        }

        static string Reverse(StandInDb db, string code, string card, string amount, string saleFlowNo, out int ret)
        {
            string output = string.Empty;
            // A reversal carries no password and puts the amount last, after P1.
            ret = db.Bus.HandleReversing(string.Join(",", code, card, "F1", "1", Date, saleFlowNo, "S0001", "C1", "P1", amount), ref output);
            return output;
        }

        [Fact]
        public void Init_connects_with_the_settings_file()
        {
            using (StandInDb db = new StandInDb())
            {
                Assert.True(DBHelper.DbConnect());
                Assert.Equal("hello", db.Bus.Test("hello"));
            }
        }

        [Fact]
        public void Init_logs_a_failed_connection_or_bad_settings_and_calls_still_answer()
        {
            // Path.Combine returns its second argument when that is rooted, so the log path is
            // this fixed file whatever the current directory is.
            string log = Path.Combine(Environment.CurrentDirectory, @"C:\Program Files\evmetor\sisszmbalV3\test.txt");
            using (StandInDb db = new StandInDb("wrong"))
            {
                // With a failed connection, the bus logs the failure yet Test still echoes its
                // argument, so callers get an answer rather than an exception.
                Assert.Contains("数据库连接失败", File.ReadAllText(log));
                Assert.False(DBHelper.DbConnect());
                Assert.Equal("still here", db.Bus.Test("still here"));

                // The bus reads the settings file again on each construction. A file without
                // ServerPort, then no file at all, must each be logged and still leave Test
                // working.
                StandInDb.WriteSettings("ServerName=127.0.0.1");
                Assert.Equal("x", new CardPaymentBus().Test("x"));
                Assert.Contains("配置文件缺少参数：ServerPort", File.ReadAllText(log));
                File.Delete(Path.Combine(GConn.AppPath, GConn.ConfigFile));
                Assert.Equal("y", new CardPaymentBus().Test("y"));
                Assert.Contains("配置文件不存在", File.ReadAllText(log));
            }
        }

        [Fact]
        public void Example_host_creates_the_bus_by_class_id_and_calls_the_named_method()
        {
            using (StandInDb db = new StandInDb())
            {
                // Console output is captured to read what the host prints, and restored in finally
                // so that a throwing Invoke does not leave later tests writing into this
                // StringWriter.
                TextWriter console = Console.Out;
                StringWriter output = new StringWriter();
                Console.SetOut(output);
                try
                {
                    // The outer object[] holds Main's single string[] argument: the method name to
                    // call and its input string.
                    Assembly.Load("PosHost").EntryPoint.Invoke(null, new object[] { new[] { "HandleQueryCard", "3,8001,1,S0001,C1" } });
                }
                finally
                {
                    Console.SetOut(console);
                }
                // Stripping \r makes the check independent of the platform's line ending.
                Assert.Equal("返回值：0\nstrOutput：0,张三,500,8001,,\n", output.ToString().Replace("\r", ""));
            }
        }

        [Fact]
        public void QueryCard_answers_name_balance_and_card()
        {
            using (StandInDb db = new StandInDb())
            {
                string output = string.Empty;
                // Query output is code,name,balance,card followed by two empty fields; the balance
                // is printed as 500 with no decimals.
                Assert.Equal(0, db.Bus.HandleQueryCard("3,8001,1,S0001,C1", ref output));
                Assert.Equal("0,张三,500,8001,,", output);
                // An unknown card gives 8, with empty name and card and a balance of 0.
                Assert.Equal(8, db.Bus.HandleQueryCard("3,9999,1,S0001,C1", ref output));
                Assert.Equal("8,,0,,,", output);
                // 只在 S0001 店可用的卡，别的店查不到
                db.Bus.HandleQueryCard("3,8005,1,S0002,C1", ref output);
                Assert.Equal("8,,0,,,", output);
                // Three fields instead of five gives 2, and an empty card field gives 4.
                Assert.Equal(2, db.Bus.HandleQueryCard("3,8001,1", ref output));
                Assert.Equal(4, db.Bus.HandleQueryCard("3,,1,S0001,C1", ref output));
            }
        }

        [Theory]
        [InlineData("3")]
        [InlineData("9")]
        public void Payment_and_its_reversal_move_the_balance_and_write_the_detail_row(string code)
        {
            using (StandInDb db = new StandInDb())
            {
                int ret;
                // The balance goes from 500 to 487.50 (500 − 12.50); payment prints two decimals,
                // unlike the query output.
                Assert.Equal("0,张三,487.50,8001,", Pay(db, code, "8001", "12.50", "123456", "5", out ret));
                Assert.Equal(0, ret);
                Assert.Equal(1, Convert.ToInt32(db.Scalar("select count(1) from t_rm_vip_savelist where flow_no = '0001202612130005' and card_id = '8001' and sale_amt = 12.5")));

                // The reversal restores 500.00 and writes a second detail row for the same flow_no
                // with sale_amt −12.5.
                Assert.Equal("0,张三,500.00,", Reverse(db, code, "8001", "12.50", "5", out ret));
                Assert.Equal(0, ret);
                Assert.Equal(1, Convert.ToInt32(db.Scalar("select count(1) from t_rm_vip_savelist where flow_no = '0001202612130005' and sale_amt = -12.5")));

                // 流水号或金额对不上的冲正
                Assert.Equal("28,没有对应的储值卡流水,冲正失败,500.00,", Reverse(db, code, "8001", "12.50", "6", out ret));
                Assert.Equal(28, ret);
                Reverse(db, code, "8001", "10", "5", out ret);
                Assert.Equal(28, ret);
            }
        }

        [Fact]
        public void Payment_is_refused_with_its_code()
        {
            using (StandInDb db = new StandInDb())
            {
                int ret;
                // Each refusal echoes the code and reason, then the card's balance and number. A
                // wrong password still shows 500, and a non-stored-value card shows 0.
                Assert.Equal("10,储值卡密码不正确,500,8001,", Pay(db, "3", "8001", "12.50", "000000", "5", out ret));
                Assert.Equal("11,会员卡非储值卡,0,8002,", Pay(db, "3", "8002", "12.50", "123456", "5", out ret));
                // Card 8005 holds 10, less than 12.50, so the payment is refused with 20.
                Assert.Equal("20,会员卡余额不足!,10,8005,", Pay(db, "3", "8005", "12.50", "123456", "5", out ret));
                Assert.Equal("9,卡[8003]的状态为[挂失]！,100,8003,", Pay(db, "3", "8003", "12.50", "123456", "5", out ret));
                Assert.Equal(9, ret);
                Assert.Equal("9,会员卡已过期!,200,8004,", Pay(db, "3", "8004", "12.50", "123456", "5", out ret));
                // A missing card gives 8 with an empty card field. An empty card gives 4, and pay
                // code 5 gives 2; these two repeat the code in place of a reason.
                Assert.Equal("8,会员卡不存在,0,,", Pay(db, "3", "9999", "12.50", "123456", "5", out ret));
                Assert.Equal("4,4,0,,", Pay(db, "3", "", "12.50", "123456", "5", out ret));
                Assert.Equal("2,2,0,,", Pay(db, "5", "8001", "12.50", "123456", "5", out ret));
                string output = string.Empty;
                // An empty date field, or too few fields, is rejected with 2 before any card
                // lookup.
                Assert.Equal(2, db.Bus.HandlePayment("3,8001,12.50,123456,F1,1,,5,S0001,C1,P1", ref output));
                Assert.Equal(2, db.Bus.HandlePayment("3,8001,12.50", ref output));
                Assert.Equal("2,2,0,,", output);
                // None of the refused payments may leave a detail row.
                Assert.Equal(0, Convert.ToInt32(db.Scalar("select count(1) from t_rm_vip_savelist")));
            }
        }

        [Theory]
        [InlineData("3")]
        [InlineData("9")]
        public void TopUp_and_its_reversal_move_the_balance_and_are_checked_against_the_detail_row(string code)
        {
            using (StandInDb db = new StandInDb())
            {
                string output = string.Empty;
                // Top-up fields: pay code, card, amount, F1, 1, the date, the flow number, S0001,
                // C1 and P1. 500 + 20 gives 520, printed without decimals.
                Assert.Equal(0, db.Bus.HandleTopUp(code + ",8001,20,F1,1," + Date + ",7,S0001,C1,P1", ref output));
                Assert.Equal("0,张三,520,8001,", output);
                // Reversing a top-up puts the amount last and returns the balance to 500. Flow 8
                // has no matching top-up row, so it gives 28 and leaves the balance at 500.
                Assert.Equal(0, db.Bus.HandleReversingTopUp(code + ",8001,F1,1," + Date + ",7,S0001,C1,P1,20", ref output));
                Assert.Equal("0,张三,500,", output);
                Assert.Equal(28, db.Bus.HandleReversingTopUp(code + ",8001,F1,1," + Date + ",8,S0001,C1,P1,20", ref output));
                Assert.Equal("28,没有对应的储值卡流水,冲正失败,500,", output);
            }
        }

        [Fact]
        public void TopUp_and_reversals_are_refused_for_bad_cards_and_bad_input()
        {
            using (StandInDb db = new StandInDb())
            {
                string output = string.Empty;
                // Top-up refuses a lost card with 9 and a non-stored-value card with 11, as
                // payment does.
                Assert.Equal(9, db.Bus.HandleTopUp("3,8003,20,F1,1," + Date + ",7,S0001,C1,P1", ref output));
                Assert.Equal("9,卡[8003]的状态为[挂失]！,100,8003,", output);
                Assert.Equal(11, db.Bus.HandleTopUp("3,8002,20,F1,1," + Date + ",7,S0001,C1,P1", ref output));
                Assert.Equal(2, db.Bus.HandleTopUp("3,8001,20", ref output));
                Assert.Equal(2, db.Bus.HandleReversingTopUp("3,8001,20", ref output));
                Assert.Equal(2, db.Bus.HandleReversing("3,8001,20", ref output));
                Assert.Equal(4, db.Bus.HandleReversing("3,,F1,1," + Date + ",7,S0001,C1,P1,20", ref output));
                // 支付方式不对、日期读不出
                Assert.Equal(2, db.Bus.HandleTopUp("7,8001,20,F1,1," + Date + ",7,S0001,C1,P1", ref output));
                Assert.Equal(2, db.Bus.HandleTopUp("3,8001,20,F1,1,,7,S0001,C1,P1", ref output));
                Assert.Equal(2, db.Bus.HandleReversing("5,8001,F1,1," + Date + ",7,S0001,C1,P1,20", ref output));
                Assert.Equal(2, db.Bus.HandleReversing("3,8001,F1,1,,7,S0001,C1,P1,20", ref output));
                Assert.Equal(2, db.Bus.HandleReversingTopUp("8,8001,F1,1," + Date + ",7,S0001,C1,P1,20", ref output));
                Assert.Equal(2, db.Bus.HandleReversingTopUp("3,8001,F1,1,,7,S0001,C1,P1,20", ref output));
                // None of the refused calls above may have moved 8001's balance.
                Assert.Equal(500m, new VipBll().GetVipInfoInBranch("8001", "S0001").remain_amt);
            }
        }

        [Fact]
        public void TopUp_fails_when_the_balance_changed_underneath()
        {
            using (StandInDb db = new StandInDb())
            {
                VipBll vipBll = new VipBll();
                t_rm_vip_info vip = vipBll.GetVipInfoInBranch("8001", "S0001");
                string errMsg;
                // The record handed to the update says the encrypted balance is 600, which differs
                // from the stored 500. The update must return false and leave both the balance and
                // t_rm_vip_savelist untouched.
                vip.residual_amt = vipBll.Encrypt("600");
                Assert.False(vipBll.UpdateResidualAmt("8001", vip, "F9", 600, "stale", out errMsg));
                Assert.Equal(500m, vipBll.GetVipInfoInBranch("8001", "S0001").remain_amt);
                Assert.Equal(0, Convert.ToInt32(db.Scalar("select count(1) from t_rm_vip_savelist")));
            }
        }
    }
}
