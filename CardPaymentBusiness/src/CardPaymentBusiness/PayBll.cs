/*
 * Carries out stored-value card, Alipay and WeChat payments and balance changes for one
 * ApiInEntity request, returning an int code with a message in strMes. PayByCard and
 * UpdateResidualAmt load the card for the branch, run the same validity checks in the same order,
 * build a flow number with GetFlowNo, and hand the write to VipBll; 0 means success and other
 * codes name the failed check. The Alipay and WeChat methods initialise sale parameters, set up a
 * fresh payment object from the request, and report 0 only when both initialisation and the
 * scan-pay or refund call succeed. GetSysParameters reads branch settings into a dictionary with
 * upper-cased keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AliV2CR;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
namespace CardPaymentBusiness
{
    public class PayBll
    {
        /// <summary>
        /// One VipBll per PayBll instance, shared by PayByCard and UpdateResidualAmt for lookup,
        /// validation, encryption and the database write.
        /// </summary>
        VipBll vipbll = new VipBll();
        /// <summary>
        /// Debits PayAmt from the stored-value card found by CardID in BranchNO. The vipinfo
        /// argument is replaced by the lookup, so the value passed in is not read. When isrevers is
        /// true the password check is skipped, but every other check still runs. Codes: 8 missing
        /// card, 9 invalid, bad status or out of date, 10 wrong password, 11 not a stored-value
        /// card, 12 use count, 20 balance, 21 write failure.
        /// </summary>
        public int PayByCard(ApiInEntity apiIn, t_rm_vip_info vipinfo, bool isrevers, ref string strMes)
        {
            vipinfo = vipbll.GetVipInfoInBranch(apiIn.CardID, apiIn.BranchNO);
            if (vipinfo == null)
            {
                strMes = "会员卡不存在";
                return 8;
            }
            // If CheckVipValid returns false, none of the checks or the debit below run and the
            // method returns 9 with CheckVipValid's message in strMes.
            if (vipbll.CheckVipValid(vipinfo, ref strMes))
            {
                if (!isrevers && vipinfo.pass != apiIn.CardPassWord)
                {
                    strMes = "储值卡密码不正确";
                    return 10;
                }
                if (vipbll.GetVipSavingflag(vipinfo.card_type) != "1")
                {
                    strMes = "会员卡非储值卡";
                    return 11;
                }
                if (vipinfo.card_status.Trim() != "0")
                {
                    strMes = "会员卡卡状态不正常";
                    return 9;
                }
                // use_num is turned into text and parsed, and a count of zero or below blocks the
                // debit with code 12.
                if (SIString.TryInt(vipinfo.use_num.ToString().Trim()) <= 0)
                {
                    strMes = "会员卡限用次数小于或等于零，不允许消费或充值!";
                    return 12;
                }
                // Dates compare as yyyy-MM-dd text, which sorts like the dates themselves; a start
                // after today or an end before today gives code 9, and a card whose end date is
                // today still passes.
                if (string.Compare(vipinfo.sav_start_date.Value.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")) > 0
                    || string.Compare(vipinfo.sav_end_date.Value.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")) < 0)
                {
                    strMes = "会员卡已过期!";
                    return 9;
                }

                // Balance is checked only for a positive PayAmt; e.g. remain_amt 50 with PayAmt 80
                // gives 20, while PayAmt 0 goes straight to the write.
                if (apiIn.PayAmt > 0)
                {
                    if (vipinfo.remain_amt <= 0)
                    {
                        strMes = "会员卡余额不足!";
                        return 20;
                    }
                    if (vipinfo.remain_amt < apiIn.PayAmt)
                    {
                        strMes = "会员卡余额不足!";
                        return 20;
                    }
                }
                t_rm_vip_info vipSaleFace = null;
                string saveFlowno = string.Empty;
                string tradeno = string.Empty;
                // The flow number built from scale, date and sale number identifies this write.
                saveFlowno = GetFlowNo(apiIn);

                //生成卡号台账
                bool updated = false;
                try
                {
                    // vipSaleFace is always null here. "1001" is the operator id passed to
                    // SavCardPlusAmt. On failure tradeno is appended to the message.
                    updated = vipbll.SavCardPlusAmt(apiIn.BranchNO, "1001", saveFlowno, apiIn.PayAmt,
                        vipinfo, vipSaleFace, out tradeno);
                    if (!updated)
                    {
                        strMes = "储值卡更新信息出错！" + tradeno;
                        return 21;
                    }
                }
                catch (Exception e)
                {
                    strMes = "储值卡更新信息出错！错误信息如下：" + e.Message;
                    return 21;
                }
            }
            else
            {
                return 9;
            }
            return 0;
        }
        /// <summary>
        /// Pays by Alipay with the scanned code in CardID. Sale parameters are initialised first,
        /// then the branch is stored in the shared GParam.Alipay_storeid before InitAlipay runs
        /// with true for a payment. Returns 0 and sets tradeNo only when both InitAlipay and
        /// ScanBarCodePay succeed; otherwise it returns 1 and leaves tradeNo and strMes unchanged.
        /// </summary>
        public int PayByZFB(ApiInEntity apiin, ref string strMes,
            ref string tradeNo)
        {
            GInit.InitSaleParm();
            AliPayBll aliPayBll = new AliPayBll();
            GParam.Alipay_storeid = apiin.BranchNO;
            aliPayBll.ScaleID = apiin.ScaleID;
            string outTradeNo = string.Empty;
            if (aliPayBll.InitAlipay(apiin.PayAmt, apiin.CardID, true))
            {
                if (aliPayBll.ScanBarCodePay(ref outTradeNo))
                {
                    tradeNo = outTradeNo;
                    return 0;
                }
            }

            return 1;
        }
        /// <summary>
        /// Refund counterpart of PayByZFB: the same setup, then InitAlipay with false, then
        /// AliPayRefund; 0 on success, else 1.
        /// </summary>
        public int ReturnByZFB(ApiInEntity apiin, ref string strMes)
        {
            GInit.InitSaleParm();
            AliPayBll aliPayBll = new AliPayBll();
            GParam.Alipay_storeid = apiin.BranchNO;
            aliPayBll.ScaleID = apiin.ScaleID;
            if (aliPayBll.InitAlipay(apiin.PayAmt, apiin.CardID, false))
            {
                if (aliPayBll.AliPayRefund())
                {
                    return 0;
                }
            }
            return 1;
        }
        /// <summary>
        /// WeChat payment with the same shape as PayByZFB, but the amount goes to InitWXpay as text
        /// and no store id is set.
        /// </summary>
        public int PayByWX(ApiInEntity apiin, ref string strMes,
           ref string tradeNo)
        {
            GInit.InitSaleParm();
            WXPayBll wxpayBll = new WXPayBll();
            wxpayBll.ScaleID = apiin.ScaleID;
            string outTradeNo = string.Empty;
            if (wxpayBll.InitWXpay(apiin.PayAmt.ToString(), apiin.CardID, true))
            {
                if (wxpayBll.ScanBarCodePay(ref outTradeNo))
                {
                    tradeNo = outTradeNo;
                    return 0;
                }
            }

            return 1;
        }
        /// <summary>
        /// WeChat refund: InitWXpay with false, then WXPayRefund; 0 only if both succeed.
        /// </summary>
        public int ReturnByWX(ApiInEntity apiin, ref string strMes)
        {
            GInit.InitSaleParm();
            WXPayBll wxpayBll = new WXPayBll();
            wxpayBll.ScaleID = apiin.ScaleID;
            if (wxpayBll.InitWXpay(apiin.PayAmt.ToString(),apiin.CardID,false))
            {
                if (wxpayBll.WXPayRefund())
                {
                    return 0;
                }
            }
            return 1;
        }
        /// <summary>
        /// Adds PayAmt to the card's encrypted residual amount. The checks match PayByCard except
        /// that there is no password or balance check. Codes 8, 9, 11 and 12 mean what they do in
        /// PayByCard; 23 means the write reported failure, and 21 means it threw.
        /// </summary>
        public int UpdateResidualAmt(ApiInEntity apiIn, t_rm_vip_info vipinfo, ref string strMes)
        {
            vipinfo = vipbll.GetVipInfoInBranch(apiIn.CardID, apiIn.BranchNO);
            if (vipinfo == null)
            {
                strMes = "会员卡不存在";
                return 8;
            }
            if (vipbll.CheckVipValid(vipinfo, ref strMes))
            {
                if (vipbll.GetVipSavingflag(vipinfo.card_type) != "1")
                {
                    strMes = "会员卡非储值卡";
                    return 11;
                }
                if (vipinfo.card_status.Trim() != "0")
                {
                    strMes = "会员卡卡状态不正常";
                    return 9;
                }
                if (SIString.TryInt(vipinfo.use_num.ToString().Trim()) <= 0)
                {
                    strMes = "会员卡限用次数小于或等于零，不允许消费或充值!";
                    return 12;
                }
                if (string.Compare(vipinfo.sav_start_date.Value.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")) > 0
                    || string.Compare(vipinfo.sav_end_date.Value.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")) < 0)
                {
                    strMes = "会员卡已过期!";
                    return 9;
                }
                string saveFlowno = string.Empty;
                string tradeno = string.Empty;
                bool updated = false;
                saveFlowno = GetFlowNo(apiIn);

                //生成卡号台账
                string old_residual_amt = vipinfo.residual_amt;
                // The stored amount is decrypted, PayAmt is added, and the sum is re-encrypted;
                // e.g. 100 plus 20 stores the encryption of 120, and a negative PayAmt lowers it.
                decimal new_residual_amt = vipbll.Decrypt(vipinfo.residual_amt) + apiIn.PayAmt;

                string enc_residual_amt = vipbll.Encrypt(new_residual_amt.ToString());
                vipinfo.residual_amt = enc_residual_amt;
                // Both save_amt and consum_amt carry PayAmt for this change.
                vipinfo.save_amt = apiIn.PayAmt;
                vipinfo.consum_amt = apiIn.PayAmt;

                try
                {
                    updated = vipbll.UpdateResidualAmt(vipinfo.card_id, vipinfo, saveFlowno, new_residual_amt, old_residual_amt, out tradeno);
                    if (!updated)
                    {
                        strMes = "更新储值卡余额失败";
                        return 23;
                    }
                }
                catch (Exception e)
                {
                    strMes = "储值卡更新信息出错！错误信息如下：" + e.Message;
                    return 21;
                }
            }
            else
            {
                return 9;
            }
            return 0;
        }
        /// <summary>
        /// 获取单号
        /// </summary>
        /// <param name="apiin"></param>
        /// <returns></returns>
        public string GetFlowNo(ApiInEntity apiin)
        {
            // Builds a four-digit scale id, the operation date as yyyyMMdd, then a four-digit sale
            // flow number; ScaleID "3" and SaleFlowNo "57" give 0003, eight date digits, then
            // 0057, sixteen characters in all. A null request gives an empty string.
            string vcFlowNo = string.Empty;
            if (apiin != null)
            {
                vcFlowNo += SIString.TryInt(apiin.ScaleID).ToString("0000");//秤号
                vcFlowNo += apiin.OperDate.ToString("yyyyMMdd");
                vcFlowNo += SIString.TryInt(apiin.SaleFlowNo).ToString("0000");
            }
            return vcFlowNo;
        }
        /// <summary>
        /// Reads the branch's system variables into a dictionary keyed by upper-cased sys_var_id.
        /// </summary>
        public Dictionary<string, string> GetSysParameters(string branchNo)
        {
            PayDal payDal = new PayDal();
            Dictionary<string, string> dicPara = new Dictionary<string, string>();
            string strPara = string.Empty;
            string strKey = string.Empty;
            try
            {
                DataTable dtPara = payDal.GetSystemData(branchNo);
                foreach (DataRow row in dtPara.Rows)
                {
                    strKey = SIString.TryStr(row["sys_var_id"]).ToUpper();
                    strPara = SIString.TryStr(row["sys_var_value"]);
                    // For the two Alipay key variables the value comes from vch_file instead of
                    // sys_var_value.
                    if (strKey == "alipay_public_key".ToUpper() || strKey == "alipay_key".ToUpper())
                    {
                        strPara = SIString.TryStr(row["vch_file"]);
                    }
                    // Rows with an empty key are skipped, and for duplicate keys the first row
                    // wins.
                    if (strKey != string.Empty)
                    {
                        if (!dicPara.ContainsKey(strKey))
                        {
                            dicPara.Add(strKey, strPara);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any read failure is rethrown to the caller.
                throw exp;
            }

            return dicPara;
        }
    }
}
