/*
 * Checks rules that run without the database: SIString's lenient conversions, the two encryption
 * pairs that must agree on stored balances, the sale flow number layout, card validity checks with
 * their messages, and stripping a card reader's header and footer text. Each test builds its input
 * in memory and compares exact results or messages.
 */
using System;
using System.Collections.Generic;
using CardPaymentBusiness;
using Xunit;

namespace CardPaymentBusiness.Tests
{
    /// <summary>
    /// 不需要数据库的规则
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void SIString_converts_or_falls_back()
        {
            Assert.Equal(string.Empty, SIString.TryStr(DBNull.Value));
            Assert.Equal(string.Empty, SIString.TryStr(null));
            // Surrounding spaces are accepted, but a decimal string is not an int and falls back
            // to 0.
            Assert.Equal(12, SIString.TryInt(" 12 "));
            Assert.Equal(0, SIString.TryInt("12.5"));
            Assert.Equal(12.5m, SIString.TryDec("12.5"));
            Assert.Equal(0m, SIString.TryDec("abc"));
            Assert.Equal(new DateTime(2015, 9, 24, 10, 15, 0), SIString.TryDateTime("2015-09-24 10:15:00"));
            Assert.Null(SIString.TryDateTime("not a date"));
            Assert.Equal(new DateTime(2000, 1, 1), SIString.TryDateTime(DBNull.Value, new DateTime(2000, 1, 1)));
        }

        [Theory]
        [InlineData("50.00")]
        [InlineData("0.5")]
        [InlineData("123456.78")]
        public void Balance_written_by_one_side_reads_back_on_the_other(string amount)
        {
            // VipBll.Encrypt takes the amount in currency units, while SIEncrypt carries it scaled
            // by 10000. For 50.00 the decrypted text reads as 500000, and 500000 / 10000 = 50.
            VipBll vipBll = new VipBll();
            decimal value = decimal.Parse(amount);
            // 充值一方用 VipBll.Encrypt 写，查询一方用 SIEncrypt.Decrypt 读
            Assert.Equal(value, SIString.TryDec(SIEncrypt.Decrypt(vipBll.Encrypt(amount))) / 10000);
            // 消费一方用 SIEncrypt.Encrypt 写，充值一方用 VipBll.Decrypt 读
            Assert.Equal(value, vipBll.Decrypt(SIEncrypt.Encrypt((value * 10000).ToString())));
            // The stored text must differ from the plain scaled amount, so Encrypt actually
            // changes it.
            Assert.NotEqual((value * 10000).ToString(), vipBll.Encrypt(amount));
        }

        [Fact]
        public void Empty_balance_reads_as_zero()
        {
            Assert.Equal(0m, SIString.TryDec(SIEncrypt.Decrypt("")));
            Assert.Equal(0m, new VipBll().Decrypt("0"));
            // A non-numeric amount encrypts to an empty string rather than throwing.
            Assert.Equal("", new VipBll().Encrypt("abc"));
        }

        [Fact]
        public void FlowNo_is_scale_date_and_sale_number()
        {
            ApiInEntity apiIn = new ApiInEntity { ScaleID = "12", OperDate = new DateTime(2015, 9, 24), SaleFlowNo = "5" };
            // Scale 12 is padded to 0012, the operation date follows as yyyyMMdd, and sale number
            // 5 is padded to 0005; a null input gives an empty string.
            Assert.Equal("0012201509240005", new PayBll().GetFlowNo(apiIn));
            Assert.Equal(string.Empty, new PayBll().GetFlowNo(null));
        }

        private static t_rm_vip_info ValidCard()
        {
            // Status 0, one use left and an end date of now make a card that passes. Each failing
            // case below changes exactly one field.
            return new t_rm_vip_info { card_no = "8001", card_status = "0", use_num = 1, vip_end_date = DateTime.Now };
        }

        [Fact]
        public void CheckVipValid_rejects_each_bad_card()
        {
            VipBll vipBll = new VipBll();
            string msg = string.Empty;
            Assert.True(vipBll.CheckVipValid(ValidCard(), ref msg));
            Assert.False(vipBll.CheckVipValid(null, ref msg));
            Assert.Equal("卡不存在,请检查！", msg);
            // msg is passed by ref and reused, so each assertion reads the message left by the
            // call just before it.
            foreach (string status in new[] { "1", "2", "3", "4" })
            {
                t_rm_vip_info card = ValidCard();
                card.card_status = status;
                Assert.False(vipBll.CheckVipValid(card, ref msg));
                Assert.StartsWith("卡[8001]的状态为", msg);
            }
            t_rm_vip_info used = ValidCard();
            used.use_num = 0;
            Assert.False(vipBll.CheckVipValid(used, ref msg));
            Assert.Equal("卡[8001]的使用次数已超过！", msg);
            t_rm_vip_info expired = ValidCard();
            // An end date of now is still valid, while one day earlier counts as expired.
            expired.vip_end_date = DateTime.Now.AddDays(-1);
            Assert.False(vipBll.CheckVipValid(expired, ref msg));
            Assert.Equal("卡[8001]会员卡有效期已过！", msg);
        }

        [Fact]
        public void ReplaceFix_strips_header_and_footer()
        {
            VipBll vipBll = new VipBll();
            Dictionary<string, string> dic = new Dictionary<string, string> { { "pos_vipcard_header", ";" }, { "pos_vipcard_footer", "?" } };
            // Header and footer come from the dictionary, and text that lacks them is returned
            // unchanged.
            Assert.Equal("8001", vipBll.ReplaceFix(";8001?", dic));
            Assert.Equal("8001", vipBll.ReplaceFix("8001", dic));
            // With an empty header nothing is stripped from the front, but the footer is still
            // removed.
            dic["pos_vipcard_header"] = "";
            Assert.Equal(";8001", vipBll.ReplaceFix(";8001?", dic));
        }
    }
}
