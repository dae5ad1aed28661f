/*
 * Loads a member card record for a branch from VipDal and maps it onto t_rm_vip_info, checks
 * whether that card may be used, and settles a stored-value payment by writing back a reduced,
 * encrypted balance. The object GetVipInfoInBranch returns, or its null, is what CheckVipValid
 * expects, and CheckVipValid tests for null first. SavCardPlusAmt reads the loaded remain_amt and
 * card keys. Balances travel as text scaled by 10000 and passed through an encryption step;
 * Encrypt and Decrypt here are a matched pair of that kind, while the mapping and payment paths
 * call SIEncrypt. ReplaceFix strips a configured prefix and suffix from a scanned card number, and
 * the remaining methods hand straight through to VipDal.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Collections.Generic;

namespace CardPaymentBusiness
{
    public class VipBll
    {
        /// <summary>
        /// Single DAL instance behind every database call in this class.
        /// </summary>
        private VipDal vipDal = new VipDal();

        /// <summary>
        /// Returns null when the query yields no rows; when several rows match, only the first is
        /// mapped.
        /// </summary>
        public t_rm_vip_info GetVipInfoInBranch(string cardId, string branchNo)
        {
            t_rm_vip_info vipInfo = null;
            DataTable dt = vipDal.GetVipCardIDInBranch(cardId, branchNo);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow drVip = dt.Rows[0];
                vipInfo = new t_rm_vip_info();
                // Text columns go through SIString.TryStr and are trimmed; vip_name is the one
                // string field left untrimmed.
                vipInfo.card_id = SIString.TryStr(drVip["card_id"]).Trim();
                vipInfo.card_type = SIString.TryStr(drVip["card_type"]).Trim();
                vipInfo.card_no = SIString.TryStr(drVip["card_no"]).Trim();
                vipInfo.type_name = SIString.TryStr(drVip["type_name"]).Trim();
                vipInfo.sale_way = SIString.TryStr(drVip["sale_way"]).Trim();
                vipInfo.price_type = SIString.TryInt(drVip["price_type"]);
                vipInfo.saving_flag = SIString.TryStr(drVip["saving_flag"]).Trim();
                vipInfo.discount = SIString.TryDec(drVip["discount"]);
                vipInfo.mobile = SIString.TryStr(drVip["mobile"]).Trim();
                vipInfo.vip_tel = SIString.TryStr(drVip["vip_tel"]).Trim();
                vipInfo.acc_num = SIString.TryDec(drVip["acc_num"]);
                vipInfo.dec_num = SIString.TryDec(drVip["dec_num"]);
                vipInfo.use_num = SIString.TryInt(drVip["use_num"]);
                vipInfo.vip_name = SIString.TryStr(drVip["vip_name"]);
                vipInfo.card_status = SIString.TryStr(drVip["card_status"]).Trim();
                // An empty status is stored as "0", a value CheckVipValid does not reject.
                if (vipInfo.card_status == string.Empty)
                {
                    vipInfo.card_status = "0";
                }
                vipInfo.vip_email = SIString.TryStr(drVip["vip_email"]).Trim();
                vipInfo.birthday = SIString.TryDateTime(drVip["birthday"]);
                vipInfo.vip_start_date = SIString.TryDateTime(drVip["vip_start_date"], DateTime.Now);
                vipInfo.vip_end_date = SIString.TryDateTime(drVip["vip_end_date"], DateTime.Now);
                vipInfo.sav_start_date = SIString.TryDateTime(drVip["sav_start_date"], DateTime.Now);
                vipInfo.sav_end_date = SIString.TryDateTime(drVip["sav_end_date"], DateTime.Now);
                vipInfo.bth_flag = SIString.TryStr(drVip["bth_flag"]).Trim();
                vipInfo.pass = SIString.TryStr(drVip["pass"]).Trim();
                // residual_amt keeps the stored ciphertext unchanged, and remain_amt is its
                // decrypted number divided by 10000; for example, a decrypted value of 375000
                // gives a usable balance of 37.5.
                vipInfo.residual_amt = SIString.TryStr(drVip["residual_amt"]).Trim();
                vipInfo.remain_amt = SIString.TryDec(SIEncrypt.Decrypt(vipInfo.residual_amt)) / 10000;
                vipInfo.acc_amt = SIString.TryDec(drVip["acc_amt"]);
                vipInfo.sale_amt = SIString.TryDec(drVip["sale_amt"]);
                vipInfo.now_acc_num = SIString.TryDec(drVip["now_acc_num"]);
                vipInfo.item_flag = SIString.TryStr(drVip["item_flag"]).Trim();
                vipInfo.acc_flag = SIString.TryStr(drVip["acc_flag"]).Trim();
                vipInfo.acc_amt = SIString.TryDec(drVip["acc_amt"]);
                vipInfo.memo = SIString.TryStr(drVip["memo"]).Trim();
                vipInfo.vip_add = SIString.TryStr(drVip["vip_add"]).Trim();
                vipInfo.father_card = SIString.TryStr(drVip["father_card"]).Trim();
                vipInfo.consum_amt = SIString.TryDec(drVip["consum_amt"]);
                vipInfo.consum_count = SIString.TryInt(drVip["consum_count"]);
                vipInfo.branch_no = SIString.TryStr(drVip["branch_no"]).Trim();
            }
            return vipInfo;
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure sets retMsg and returns false:
        /// missing card, status 1 to 4, no remaining uses, then expiry. Any other status passes,
        /// including "0" and unknown codes.
        /// </summary>
        public bool CheckVipValid(t_rm_vip_info vipInfo, ref string retMsg)
        {
            if (vipInfo == null)
            {
                retMsg = "卡不存在,请检查！";
                return false;
            }
            string cardStatus = string.Empty;
            switch (vipInfo.card_status)
            {
                case "1":
                    cardStatus = "无效";
                    break;
                case "2":
                    cardStatus = "挂失";
                    break;
                case "3":
                    cardStatus = "作废";
                    break;
                case "4":
                    cardStatus = "黑名单";
                    break;
            }
            if (cardStatus != string.Empty)
            {
                retMsg = string.Format("卡[{0}]的状态为[{1}]！", vipInfo.card_no, cardStatus);
                return false;
            }
            // A use_num of 0 or below rejects the card; the count is only read here, not
            // decremented.
            if (vipInfo.use_num <= 0)
            {
                retMsg = string.Format("卡[{0}]的使用次数已超过！", vipInfo.card_no);
                return false;
            }
            // Both dates are formatted as fixed-width yyyy-MM-dd text, so the string comparison
            // orders them by calendar day and ignores the time of day; a card whose end date is
            // today still passes.
            if (string.Compare(vipInfo.vip_end_date.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")) < 0)
            {
                retMsg = string.Format("卡[{0}]会员卡有效期已过！", vipInfo.card_no);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Subtracts payAmt from the balance loaded into vipInfo and stores the result through
        /// VipDal, which receives both the encrypted, scaled value and the plain decimal text;
        /// errMsg comes from the DAL. A payAmt above the balance yields a negative remainder, which
        /// is passed on like any other. Example: remain_amt 50 and payAmt 12.5 give 37.5, and
        /// 375000.0 (the multiply keeps the decimal's scale) is what gets encrypted.
        /// </summary>
        public bool SavCardPlusAmt(string branchNo, string operId, string sheetNo, decimal payAmt,
                                   t_rm_vip_info vipInfo, t_rm_vip_info vipSaleFace, out string errMsg)
        {
            decimal afterPayRemain = vipInfo.remain_amt - payAmt;

            string sAfter = SIEncrypt.Encrypt((afterPayRemain * 10000).ToString());
            // Round-trip check: the fresh ciphertext is decrypted, unscaled, and compared with
            // afterPayRemain.
            if (afterPayRemain == SIString.TryDec(SIEncrypt.Decrypt(sAfter)) / 10000)
            {
                return vipDal.SavCardAmtUpdate(branchNo, sheetNo, vipInfo.card_type, vipInfo.card_id, vipInfo.card_no,
                         operId, payAmt, sAfter, vipSaleFace, afterPayRemain.ToString(), out errMsg);
            }
            else
            {
                sAfter = SIEncrypt.Encrypt((afterPayRemain * 10000).ToString());
                return vipDal.SavCardAmtUpdate(branchNo, sheetNo, vipInfo.card_type, vipInfo.card_id, vipInfo.card_no,
                         operId, payAmt, sAfter, vipSaleFace, afterPayRemain.ToString(), out errMsg);
            }
        }

        public string GetVipSavingflag(string vipType)
        {
            return vipDal.GetVipSavingflag(vipType);
        }

        /// <summary>
        /// 储值支付后，扣储值余额
        /// </summary>
        public bool UpdateResidualAmt(string cardNo, t_rm_vip_info model, string flow_no, decimal favAmt, string OldResAmt, out string errMsg)
        {
            return vipDal.UpdateResidualAmt(cardNo, model, flow_no, favAmt, OldResAmt, out errMsg);
        }

        /// <summary>
        /// 是否已在储值明细中找到支付记录
        /// </summary>
        public bool HasSaveList(string flowNo, decimal payAmt, string cardId)
        {
            return vipDal.HasSaveList(flowNo, payAmt, cardId);
        }

        /// <summary>
        /// Decrypt解密函数
        /// </summary>
        public decimal Decrypt(string source)
        {
            // Inverse of Encrypt below: each character is shifted down by (length - index - 3) ×
            // 2, the string is reversed, parsed as a decimal and divided by 10000. Tracing "420.."
            // (Encrypt of "2"): the shifts 4, 2, 0, -2, -4 give "00002", reversing gives "20000",
            // and 20000 / 10000 = 2. A null source throws at Trim; blank or "0" returns 0, and
            // text that does not parse also ends as 0, since TryParse leaves decRet at 0.
            source = source.Trim();
            if (string.IsNullOrEmpty(source) || source == "0")
            {
                return 0;
            }
            char[] arr = source.ToCharArray();
            int iLen = arr.Length;
            StringBuilder retbld = new StringBuilder();
            for (int i = 0; i < iLen; i++)
            {
                // Convert.ToChar throws OverflowException if a shifted code falls below zero.
                char c = Convert.ToChar(Convert.ToInt16(arr[i]) - ((iLen - (i + 1) - 2) * 2));
                retbld.Append(c);
            }
            arr = retbld.ToString().ToCharArray();
            for (int i = 0; i < arr.Length; i++)
            {
                // Swapping only while i is in the first half reverses the array in place; with an
                // odd length the middle character stays put.
                if (i <= (arr.Length / 2 - 1))
                {
                    char ct = arr[i];
                    arr[i] = arr[arr.Length - 1 - i];
                    arr[arr.Length - 1 - i] = ct;
                }
            }
            Decimal decRet = 0;
            decimal.TryParse(new string(arr), out decRet);
            decRet = decRet / 10000;
            return decRet;
        }

        /// <summary>
        ///  根据设置，替换会员卡号的前后缀
        /// </summary>
        public string ReplaceFix(string cardId, Dictionary<string, string> _dicSys)
        {
            // Both pos_vipcard_header and pos_vipcard_footer must be keys in _dicSys, or the
            // indexer throws KeyNotFoundException. The header is removed once from the start if
            // present, then the footer once from the end; a blank setting is skipped. With header
            // "88" and footer "X", "88123X" becomes "123", while "123" comes back unchanged.
            if (SIString.TryStr(_dicSys["pos_vipcard_header"]).Trim() != string.Empty)
            {
                if (cardId.StartsWith(SIString.TryStr(_dicSys["pos_vipcard_header"]).Trim()))
                {
                    cardId = cardId.Substring(SIString.TryStr(_dicSys["pos_vipcard_header"]).Trim().Length);
                }
            }
            if (SIString.TryStr(_dicSys["pos_vipcard_footer"]).Trim() != string.Empty)
            {
                if (cardId.EndsWith(SIString.TryStr(_dicSys["pos_vipcard_footer"]).Trim()))
                {
                    cardId = cardId.Substring(0, cardId.Length
                                         - SIString.TryStr(_dicSys["pos_vipcard_footer"]).Trim().Length);
                }
            }
            return cardId;
        }

        /// <summary>
        /// Encrypt加密函数
        /// </summary>
        public string Encrypt(string source)
        {
            // Parses source as a decimal, multiplies by 10000, reverses the characters and shifts
            // each one up by (length - index - 3) × 2, mirroring Decrypt. For "2": 20000 reversed
            // is "00002", and the shifts 4, 2, 0, -2, -4 give "420..". Blank or non-numeric input
            // returns an empty string. The parsed scale survives the multiply, so "2.0" becomes
            // "20000.0" and yields a different ciphertext than "2".
            decimal intSource = 0;
            source = source.Trim();
            if (string.IsNullOrEmpty(source))
            {
                return "";
            }
            if (!decimal.TryParse(source, out intSource))
            {
                return "";
            }
            intSource = intSource * 10000;
            source = intSource.ToString().Trim();
            char[] arr = source.ToCharArray();

            for (int i = 0; i < arr.Length; i++)
            {
                if (i <= (arr.Length / 2 - 1))
                {
                    char ct = arr[i];
                    arr[i] = arr[arr.Length - 1 - i];
                    arr[arr.Length - 1 - i] = ct;
                }
            }
            StringBuilder retbld = new StringBuilder();
            for (int i = 0; i < arr.Length; i++)
            {
                char c = Convert.ToChar(Convert.ToInt16(arr[i]) + ((arr.Length - (i + 1) - 2) * 2));
                retbld.Append(c);
            }
            return retbld.ToString();
        }

    }
}
