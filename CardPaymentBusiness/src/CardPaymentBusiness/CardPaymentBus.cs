/*
 * Exposes stored-value card, Alipay and WeChat operations to COM clients: member-card query,
 * payment, payment reversal, top-up and top-up reversal. Each handler takes one comma-separated
 * string and parses it into an ApiInEntity. It checks the field count, date and card, then hands
 * off to PayBll or VipBll by the payment code. It re-reads the member row with VipBll to fill an
 * ApiOutEntity and returns a comma-joined reply with the numeric result first. The constructor
 * runs Init, which loads settings and the SQL connection held by GConn; the handlers and log
 * writers rely on that shared state. Each call writes its input and its reply to its own daily log
 * file.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CardPaymentBusiness
{
    /// <summary>
    /// The fixed Guid gives the class a stable CLSID for COM registration, and
    /// ClassInterfaceType.None means COM clients reach it only through the interfaces it
    /// implements, here CardPaymentInterface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)
    , Guid("105B3E85-BE02-4BA4-9F13-7878E0FC45C0")
    , ComSourceInterfaces(typeof(CardPaymentInterface))]
    public class CardPaymentBus : CardPaymentInterface
    {
        /// <summary>
        /// Each new instance reloads the settings and connection through Init, so a COM client that
        /// creates several objects repeats that work each time.
        /// </summary>
        public CardPaymentBus()
        {
            this.Init();
        }

        #region CardPaymentInterface 成员

        /// <summary>
        /// 读取配置文件，初始化连接
        /// </summary>
        public void Init()
        {
            string strMsg = string.Empty;
            // The SQL connection is set up only after the settings have been read. Either failure
            // is written to the fixed test log and Init simply returns, so construction never
            // throws and the caller is not told that setup failed.
            if (GConn.GetAppInfo(ref strMsg))
            {
                if (!GConn.SetSqlConn())
                {
                    WriteInputStr("数据库连接失败");
                    return;
                }
            }
            else
            {
                WriteInputStr(strMsg);
                return;
            }
        }

        /// <summary>
        /// 会员卡查询
        /// </summary>
        /// <param name="strInput">传入参数</param>
        /// <param name="strOutput">输出参数</param>
        /// <returns>0成功</returns>
        public int HandleQueryCard(string strInput, ref string strOutput)
        {
            // The raw input is logged before any parsing, so even a malformed request leaves a
            // trace in the daily query log.
            WriteQueryLog("input:" + strInput);
            int iResult = 0;
            // Query fields by position: 0 payment code, 1 card id, 2 scale id, 3 branch number, 4
            // customer number. Any fields beyond index 4 are ignored.
            string[] arrInput = strInput.Split(',');
            ApiInEntity inEntity = new ApiInEntity();
            ApiOutEntity outEntity = new ApiOutEntity();
            t_rm_vip_info vipEntity = new t_rm_vip_info();
            //6000000,6281234123412341112,20150924005,S0001,184/185
            if (arrInput.Length >= 5)
            {
                inEntity.PayMentInfo = arrInput[0];
                inEntity.CardID = arrInput[1];
                inEntity.ScaleID = arrInput[2];//电子称
                inEntity.BranchNO = arrInput[3];//店号
                inEntity.CustomerNo = arrInput[4];
            }
            else
            {
                // With fewer than five fields, the reply is the bare code "2" with no trailing
                // fields, and no output log line is written.
                strOutput = "2";
                return 2;
            }

            // A present but empty card field, as in "6000000,,x,S0001,1", returns the bare code
            // "4".
            if (string.IsNullOrEmpty(inEntity.CardID))
            {
                strOutput = "4";
                return 4;
            }

            VipBll vipBll = new VipBll();
            // An unknown card answers 8, as in payment. The reply then carries the ApiOutEntity
            // defaults instead of member data.
            vipEntity = vipBll.GetVipInfoInBranch(inEntity.CardID, inEntity.BranchNO);
            // The lookup is scoped to the card and the branch taken from the input.
            if (vipEntity != null)
            {
                outEntity.VipName = vipEntity.vip_name;
                outEntity.ResiduaAmt = vipEntity.remain_amt;
                outEntity.CardID = vipEntity.card_id;
                iResult = 0;
            }
            else
            {
                iResult = 8;
            }

            // Reply layout: result, member name, remaining balance, card id, payment name, each
            // followed by a comma. For a found card it reads like
            // "0,name,balance,card,paymentname,".
            StringBuilder sb = new StringBuilder();
            sb.Append(iResult + ",");
            sb.Append(outEntity.VipName + ",");
            sb.Append(outEntity.ResiduaAmt + ",");
            sb.Append(outEntity.CardID + ",");
            // VipPaymentName is never assigned in this method, so this field holds whatever a new
            // ApiOutEntity starts with.
            sb.Append(outEntity.VipPaymentName + ",");
            strOutput = sb.ToString();
            WriteQueryLog("output:" + strOutput);
            return iResult;
        }

        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="strInput">传入参数</param>
        /// <param name="strOutput">输出参数</param>
        /// <returns>0成功</returns>
        public int HandlePayment(string strInput, ref string strOutput)
        {
            // The log copy has the password field masked; the reply logged at the end goes out
            // unmasked, but it contains no password.
            WritePayLog(MaskPayInput(strInput), true);
            int iResult = 0;
            string[] arrInput = strInput.Split(',');
            ApiInEntity inEntity = new ApiInEntity();
            ApiOutEntity outEntity = new ApiOutEntity();
            t_rm_vip_info vipEntity = new t_rm_vip_info();

            PayBll payBll = new PayBll();
            // Filled by the Alipay or WeChat call and echoed back in the card-id slot of the
            // reply.
            string realPayCode = string.Empty;
            // Payment needs 11 fields: code, card, amount, password, flow, scale, date, sale flow,
            // branch, customer, pay no. A date that does not parse is answered with 2 as well.
            if (arrInput.Length >= 11 && SIString.TryDateTime(arrInput[6].Replace('T', ' ')).HasValue)
            {
                inEntity.PayMentInfo = arrInput[0];
                inEntity.CardID = arrInput[1];
                // The amount goes to PayBll as parsed, sign included; only the reversal handlers
                // force it negative.
                inEntity.PayAmt = SIString.TryDec(arrInput[2]);
                inEntity.CardPassWord = arrInput[3];
                inEntity.FlowNo = arrInput[4];
                inEntity.ScaleID = arrInput[5];
                // A 'T' between date and time is turned into a space before parsing, so
                // "2015-09-24T10:30:00" is read as "2015-09-24 10:30:00". The same parse already
                // passed in the condition above.
                inEntity.OperDate = SIString.TryDateTime(arrInput[6].Replace('T', ' ')).Value;
                inEntity.SaleFlowNo = arrInput[7];
                inEntity.BranchNO = arrInput[8];
                inEntity.CustomerNo = arrInput[9];
                inEntity.PayNo = arrInput[10];
            }
            else
            {
                // Unlike the query, a bad input does not return early: the code falls through and
                // still builds the full reply and the output log line.
                strOutput = "2";
                iResult = 2;
            }
            // A short input keeps its code 2; only a complete input with an empty card gives 4.
            if (iResult == 0 && string.IsNullOrEmpty(inEntity.CardID))
            {
                strOutput = "4";
                iResult = 4;
            }
            if (iResult == 0)
            {
                // Codes 3 and 9 pay from the stored-value card, 7 by Alipay and 8 by WeChat. Any
                // other code is answered with 2.
                if (inEntity.PayMentInfo == "3" || inEntity.PayMentInfo == "9")
                {
                    // false marks a forward payment; HandleReversing calls the same method with
                    // true. vipEntity is still the fresh, empty instance here.
                    iResult = payBll.PayByCard(inEntity, vipEntity, false, ref strOutput);
                }
                //支付宝
                else if (inEntity.PayMentInfo == "7")
                {
                    iResult = payBll.PayByZFB(inEntity, ref strOutput, ref realPayCode);
                }
                //微信
                else if (inEntity.PayMentInfo == "8")
                {
                    iResult = payBll.PayByWX(inEntity, ref strOutput, ref realPayCode);
                }
                else
                {
                    strOutput = "2";
                    iResult = 2;
                }
            }

            // This branch checks only the payment code, not the result. For codes 3 and 9 the
            // member row is read even after a failed payment, so the reply shows the balance as it
            // stands after the attempt.
            if (inEntity.PayMentInfo == "3" || inEntity.PayMentInfo == "9")
            {
                VipBll vipBll = new VipBll();
                vipEntity = vipBll.GetVipInfoInBranch(inEntity.CardID, inEntity.BranchNO);
                if (vipEntity != null)
                {
                    outEntity.VipName = vipEntity.vip_name;
                    outEntity.ResiduaAmt = vipEntity.remain_amt;
                    outEntity.CardID = vipEntity.card_id;
                }
            }
            else if (inEntity.PayMentInfo == "7" || inEntity.PayMentInfo == "8")
            {
                // For Alipay and WeChat there is no member row; the code returned by the payment
                // call takes the card-id slot, and name and balance stay at their defaults.
                outEntity.CardID = realPayCode;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(iResult + ",");
            // On failure, the second field carries the error text from strOutput instead of the
            // member name. A short input, for example, gives "2,2," followed by the balance and
            // card fields.
            if (iResult != 0)
            {
                sb.Append(strOutput + ",");
            }
            else
            {
                sb.Append(outEntity.VipName + ",");
            }

            sb.Append(outEntity.ResiduaAmt + ",");
            sb.Append(outEntity.CardID + ",");
            strOutput = sb.ToString();
            // The same reply string is written to the daily pay-out log before it is returned.
            WritePayLog(strOutput, false);
            return iResult;
        }

        /// <summary>
        /// 支付冲正
        /// </summary>
        /// <param name="strInput">传入参数</param>
        /// <param name="strOutput">输出参数</param>
        /// <returns>0成功</returns>
        public int HandleReversing(string strInput, ref string strOutput)
        {
            // The reversal layout has no password field, so the input is logged as received.
            WritePayReversingLog(strInput, true);
            int iResult = 0;
            string[] arrInput = strInput.Split(',');
            ApiInEntity inEntity = new ApiInEntity();
            ApiOutEntity outEntity = new ApiOutEntity();
            t_rm_vip_info vipEntity = new t_rm_vip_info();
            PayBll payBll = new PayBll();

            VipBll vipBll = new VipBll();

            // Reversal needs 10 fields and has a different order from payment: no password, and
            // the amount comes last. A date that does not parse is answered with 2 as well.
            if (arrInput.Length >= 10 && SIString.TryDateTime(arrInput[4].Replace('T', ' ')).HasValue)
            {
                inEntity.PayMentInfo = arrInput[0];
                inEntity.CardID = arrInput[1];
                inEntity.FlowNo = arrInput[2];
                inEntity.ScaleID = arrInput[3];
                inEntity.OperDate = SIString.TryDateTime(arrInput[4].Replace('T', ' ')).Value;
                inEntity.SaleFlowNo = arrInput[5];
                inEntity.BranchNO = arrInput[6];
                inEntity.CustomerNo = arrInput[7];
                inEntity.PayNo = arrInput[8];
                // The amount is always stored as a negative value: "12.50" and "-12.50" both
                // become -12.50, so a client may send either sign.
                inEntity.PayAmt = -Math.Abs(SIString.TryDec(arrInput[9]));
            }
            else
            {
                strOutput = "2";
                iResult = 2;
            }
            if (iResult == 0 && string.IsNullOrEmpty(inEntity.CardID))
            {
                strOutput = "4";
                iResult = 4;
            }
            if (iResult == 0)
            {
                if (inEntity.PayMentInfo == "3" || inEntity.PayMentInfo == "9")
                {
                    // A stored-value reversal runs only if a matching card transaction exists. The
                    // flow number comes from PayBll.GetFlowNo, and the amount is negated back to
                    // positive, so -12.50 is checked as 12.50 against that flow and card.
                    string strFlowNo = payBll.GetFlowNo(inEntity);
                    if (vipBll.HasSaveList(strFlowNo, -inEntity.PayAmt, inEntity.CardID))
                    {
                        // true tells PayByCard that this is a reversal, carrying the negative
                        // amount set above.
                        iResult = payBll.PayByCard(inEntity, vipEntity, true, ref strOutput);
                    }
                    else
                    {
                        strOutput = "没有对应的储值卡流水,冲正失败";
                        // Code 28 is specific to reversals. The Chinese text says no matching
                        // stored-value transaction was found, and it becomes the second reply
                        // field.
                        iResult = 28;
                    }

                }
                //支付宝
                else if (inEntity.PayMentInfo == "7")
                {
                    // Alipay and WeChat reversals skip the transaction check and go straight to
                    // their PayBll return calls.
                    iResult = payBll.ReturnByZFB(inEntity, ref strOutput);
                }
                //微信
                else if (inEntity.PayMentInfo == "8")
                {
                    iResult = payBll.ReturnByWX(inEntity, ref strOutput);
                }
                else
                {
                    strOutput = "2";
                    iResult = 2;
                }
            }

            // As in payment, the member row is re-read for codes 3 and 9 whatever the outcome, so
            // the reply reports the balance after the attempt.
            if (inEntity.PayMentInfo == "3" || inEntity.PayMentInfo == "9")
            {
                vipEntity = vipBll.GetVipInfoInBranch(inEntity.CardID, inEntity.BranchNO);
                if (vipEntity != null)
                {
                    outEntity.VipName = vipEntity.vip_name;
                    outEntity.ResiduaAmt = vipEntity.remain_amt;
                    outEntity.CardID = vipEntity.card_id;
                }
            }
            // The reversal reply has no card-id field: result, name or error text, balance, each
            // with a trailing comma.
            StringBuilder sb = new StringBuilder();
            sb.Append(iResult + ",");
            if (iResult != 0)
            {
                sb.Append(strOutput + ",");
            }
            else
            {
                sb.Append(outEntity.VipName + ",");
            }

            sb.Append(outEntity.ResiduaAmt + ",");
            strOutput = sb.ToString();
            WritePayReversingLog(strOutput, false);
            return iResult;
        }

        /// <summary>
        /// 会员自助充值
        /// </summary>
        /// <param name="strInput">传入参数</param>
        /// <param name="strOutput">输出参数</param>
        /// <returns>0成功</returns>
        public int HandleTopUp(string strInput, ref string strOutput)
        {
            // Top-up input carries no password, so it is logged without masking.
            WriteTopUpLog(strInput, true);
            int iResult = 0;
            string[] arrInput = strInput.Split(',');
            ApiInEntity inEntity = new ApiInEntity();
            ApiOutEntity outEntity = new ApiOutEntity();
            t_rm_vip_info vipEntity = new t_rm_vip_info();
            PayBll payBll = new PayBll();

            // Top-up takes the payment layout without the password field: code, card, amount,
            // flow, scale, date, sale flow, branch, customer, pay no. A date that does not parse is
            // answered with 2 as well.
            if (arrInput.Length >= 10 && SIString.TryDateTime(arrInput[5].Replace('T', ' ')).HasValue)
            {
                inEntity.PayMentInfo = arrInput[0];
                inEntity.CardID = arrInput[1];
                // The top-up amount is taken as parsed. Only the top-up reversal forces it
                // negative before calling the same balance update.
                inEntity.PayAmt = SIString.TryDec(arrInput[2]);
                inEntity.FlowNo = arrInput[3];
                inEntity.ScaleID = arrInput[4];
                inEntity.OperDate = SIString.TryDateTime(arrInput[5].Replace('T', ' ')).Value;
                inEntity.SaleFlowNo = arrInput[6];
                inEntity.BranchNO = arrInput[7];
                inEntity.CustomerNo = arrInput[8];
                inEntity.PayNo = arrInput[9];
            }
            else
            {
                strOutput = "2";
                iResult = 2;
            }
            if (iResult == 0 && string.IsNullOrEmpty(inEntity.CardID))
            {
                strOutput = "4";
                iResult = 4;
            }
            if (iResult == 0)
            {
                // Only codes 3 and 9 change a balance. Other codes are answered with 2.
                if (inEntity.PayMentInfo == "3" || inEntity.PayMentInfo == "9")
                {
                    // UpdateResidualAmt is shared with HandleReversingTopUp; which direction the
                    // balance moves follows from the sign of PayAmt.
                    iResult = payBll.UpdateResidualAmt(inEntity, vipEntity, ref strOutput);
                }
                else
                {
                    strOutput = "2";
                    iResult = 2;
                }
            }
            // Unlike payment, this lookup runs for every code, including rejected ones, using
            // whatever card and branch were parsed.
            VipBll vipBll = new VipBll();
            vipEntity = vipBll.GetVipInfoInBranch(inEntity.CardID, inEntity.BranchNO);
            if (vipEntity != null)
            {
                outEntity.VipName = vipEntity.vip_name;
                outEntity.ResiduaAmt = vipEntity.remain_amt;
                outEntity.CardID = vipEntity.card_id;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(iResult + ",");
            if (iResult != 0)
            {
                sb.Append(strOutput + ",");
            }
            else
            {
                sb.Append(outEntity.VipName + ",");
            }
            sb.Append(outEntity.ResiduaAmt + ",");
            // Top-up replies add the card id after the balance; the reversal reply further below
            // does not.
            sb.Append(outEntity.CardID + ",");
            strOutput = sb.ToString();
            WriteTopUpLog(strOutput, false);
            return iResult;
        }

        /// <summary>
        /// 会员自助充值冲正
        /// </summary>
        /// <param name="strInput">传入参数</param>
        /// <param name="strOutput">输出参数</param>
        /// <returns>0成功</returns>
        public int HandleReversingTopUp(string strInput, ref string strOutput)
        {
            // The top-up reversal uses the same ten-field layout and date position as the payment
            // reversal.
            WriteTopUpReversingLog(strInput, true);
            int iResult = 0;
            string[] arrInput = strInput.Split(',');
            ApiInEntity inEntity = new ApiInEntity();
            ApiOutEntity outEntity = new ApiOutEntity();
            t_rm_vip_info vipEntity = new t_rm_vip_info();
            PayBll payBll = new PayBll();
            VipBll vipBll = new VipBll();

            if (arrInput.Length >= 10 && SIString.TryDateTime(arrInput[4].Replace('T', ' ')).HasValue)
            {
                inEntity.PayMentInfo = arrInput[0];
                inEntity.CardID = arrInput[1];
                inEntity.FlowNo = arrInput[2];
                inEntity.ScaleID = arrInput[3];
                inEntity.OperDate = SIString.TryDateTime(arrInput[4].Replace('T', ' ')).Value;
                inEntity.SaleFlowNo = arrInput[5];
                inEntity.BranchNO = arrInput[6];
                inEntity.CustomerNo = arrInput[7];
                inEntity.PayNo = arrInput[8];
                // The amount is negated the same way as in HandleReversing, so UpdateResidualAmt
                // receives a negative value: "20" becomes -20.
                inEntity.PayAmt = -Math.Abs(SIString.TryDec(arrInput[9]));
            }
            else
            {
                strOutput = "2";
                iResult = 2;
            }
            if (iResult == 0 && string.IsNullOrEmpty(inEntity.CardID))
            {
                strOutput = "4";
                iResult = 4;
            }
            if (iResult == 0)
            {
                if (inEntity.PayMentInfo == "3" || inEntity.PayMentInfo == "9")
                {
                    string strFlowNo = payBll.GetFlowNo(inEntity);
                    // The balance is changed back only when a stored-value transaction with this
                    // flow, the positive amount (20 for -20) and this card is found; otherwise the
                    // result is 28.
                    if (vipBll.HasSaveList(strFlowNo, -inEntity.PayAmt, inEntity.CardID))
                    {
                        iResult = payBll.UpdateResidualAmt(inEntity, vipEntity, ref strOutput);
                    }
                    else
                    {
                        strOutput = "没有对应的储值卡流水,冲正失败";
                        iResult = 28;
                    }
                }
                else
                {
                    strOutput = "2";
                    iResult = 2;
                }
            }
            // The member row is read after the attempt whatever the result, so the balance shown
            // is the current one.
            vipEntity = vipBll.GetVipInfoInBranch(inEntity.CardID, inEntity.BranchNO);
            if (vipEntity != null)
            {
                outEntity.VipName = vipEntity.vip_name;
                outEntity.ResiduaAmt = vipEntity.remain_amt;
                outEntity.CardID = vipEntity.card_id;
            }
            // Reply layout: result, name or error text, balance, with no card id.
            StringBuilder sb = new StringBuilder();
            sb.Append(iResult + ",");
            if (iResult != 0)
            {
                sb.Append(strOutput + ",");
            }
            else
            {
                sb.Append(outEntity.VipName + ",");
            }

            sb.Append(outEntity.ResiduaAmt + ",");
            strOutput = sb.ToString();
            WriteTopUpReversingLog(strOutput, false);
            return iResult;
        }

        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="Input">传入参数</param>
        /// <returns>接口第二个参数，用于确定此接口已被调用</returns>
        public string Test(string Input)
        {
            // The input is logged to the fixed test file and echoed back unchanged, which lets a
            // COM client confirm that the object was created and called.
            WriteInputStr(Input);
            return Input;
        }

        #endregion CardPaymentInterface 成员

        /// <summary>
        /// 支付入参中的卡密码以掩码写入日志
        /// </summary>
        private static string MaskPayInput(string strInput)
        {
            // A null input is returned as it is.
            if (strInput == null) return strInput;
            string[] arr = strInput.Split(',');
            // Index 3 is the password in the payment layout. Only a non-empty fourth field is
            // replaced, so "3,6281,10.00,123456,..." is logged as "3,6281,10.00,******,...".
            if (arr.Length > 3 && arr[3].Length > 0)
            {
                arr[3] = "******";
            }
            // Rejoining with commas keeps every other field and the field count as they were; an
            // input with fewer than four fields comes back unchanged.
            return string.Join(",", arr);
        }

        /// <summary>
        /// 日志记录 test
        /// </summary>
        public bool WriteInputStr(string input)
        {
            // Unlike the other log writers, this one writes to a fixed file path rather than under
            // GConn.AppPath, so it still works when Init could not read the settings.
            System.IO.FileStream myFs = null;
            System.IO.StreamWriter mySW = null;
            try
            {
                string sFile = @"C:\Program Files\evmetor\sisszmbalV3\test.txt";
                myFs = new System.IO.FileStream(sFile, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                mySW = new System.IO.StreamWriter(myFs);
                // Each call appends one line with a second-precision timestamp in front of the
                // text.
                mySW.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + input);
                mySW.Close();
                myFs.Close();
            }
            catch
            {
                // Any I/O error is swallowed after closing whatever was opened, so logging can
                // never make a handler fail.
                if (mySW != null) mySW.Close();
                if (myFs != null) myFs.Close();
            }
            // The result is always true, even when the write failed.
            return true;
        }

        /// <summary>
        /// 日志记录查询
        /// </summary>
        public bool WriteQueryLog(string input)
        {
            System.IO.FileStream myFs = null;
            System.IO.StreamWriter mySW = null;
            try
            {
                // Query logs go under a CardPayLog folder in GConn.AppPath, which is created if it
                // is missing. That path is the one loaded during Init.
                string strPath = string.Format(@"{0}\CardPayLog", GConn.AppPath);
                if (!System.IO.Directory.Exists(strPath))
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }
                // A new file starts each day because the name carries the date as yyyyMMdd, for
                // example QueryLog20150924.txt.
                string sFile = string.Format(@"{0}\QueryLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                myFs = new System.IO.FileStream(sFile, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                mySW = new System.IO.StreamWriter(myFs);
                mySW.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + input);
                mySW.Close();
                myFs.Close();
            }
            catch
            {
                if (mySW != null) mySW.Close();
                if (myFs != null) myFs.Close();
            }

            return true;
        }

        /// <summary>
        /// 日志记录支付
        /// </summary>
        public bool WritePayLog(string input, bool isIn)
        {
            System.IO.FileStream myFs = null;
            System.IO.StreamWriter mySW = null;
            try
            {
                string strPath = string.Format(@"{0}\CardPayLog", GConn.AppPath);
                string sFile = string.Empty;
                if (!System.IO.Directory.Exists(strPath))
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }
                // isIn chooses between the request file, PayInLog, and the reply file, PayOutLog,
                // both under the same daily naming.
                if (isIn)
                {
                    sFile = string.Format(@"{0}\PayInLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                }
                else
                {
                    sFile = string.Format(@"{0}\PayOutLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                }
                myFs = new System.IO.FileStream(sFile, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                mySW = new System.IO.StreamWriter(myFs);
                mySW.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + input);
                mySW.Close();
                myFs.Close();
            }
            catch
            {
                if (mySW != null) mySW.Close();
                if (myFs != null) myFs.Close();
            }

            return true;
        }

        /// <summary>
        /// 日志记录支付冲正
        /// </summary>
        public bool WritePayReversingLog(string input, bool isIn)
        {
            System.IO.FileStream myFs = null;
            System.IO.StreamWriter mySW = null;
            try
            {
                string strPath = string.Format(@"{0}\CardPayLog", GConn.AppPath);
                string sFile = string.Empty;
                if (!System.IO.Directory.Exists(strPath))
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }
                // Payment reversals log requests to PayReInLog and replies to PayReOutLog, dated
                // per day.
                if (isIn)
                {
                    sFile = string.Format(@"{0}\PayReInLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                }
                else
                {
                    sFile = string.Format(@"{0}\PayReOutLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                }
                myFs = new System.IO.FileStream(sFile, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                mySW = new System.IO.StreamWriter(myFs);
                mySW.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + input);
                mySW.Close();
                myFs.Close();
            }
            catch
            {
                if (mySW != null) mySW.Close();
                if (myFs != null) myFs.Close();
            }

            return true;
        }

        /// <summary>
        /// 会员自助充值
        /// </summary>
        public bool WriteTopUpLog(string input, bool isIn)
        {
            System.IO.FileStream myFs = null;
            System.IO.StreamWriter mySW = null;
            try
            {
                string strPath = string.Format(@"{0}\CardPayLog", GConn.AppPath);
                string sFile = string.Empty;
                if (!System.IO.Directory.Exists(strPath))
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }
                // Top-up requests go to TopUPInLog and top-up replies to TopUPOutLog, dated per
                // day.
                if (isIn)
                {
                    sFile = string.Format(@"{0}\TopUPInLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                }
                else
                {
                    sFile = string.Format(@"{0}\TopUPOutLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                }
                myFs = new System.IO.FileStream(sFile, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                mySW = new System.IO.StreamWriter(myFs);
                mySW.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + input);
                mySW.Close();
                myFs.Close();
            }
            catch
            {
                if (mySW != null) mySW.Close();
                if (myFs != null) myFs.Close();
            }

            return true;
        }

        /// <summary>
        /// 会员自助充值冲正
        /// </summary>
        public bool WriteTopUpReversingLog(string input, bool isIn)
        {
            System.IO.FileStream myFs = null;
            System.IO.StreamWriter mySW = null;
            try
            {
                string strPath = string.Format(@"{0}\CardPayLog", GConn.AppPath);
                string sFile = string.Empty;
                if (!System.IO.Directory.Exists(strPath))
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }
                // Top-up reversals use TopUPReInLog for requests and TopUPReOutLog for replies,
                // dated per day.
                if (isIn)
                {
                    sFile = string.Format(@"{0}\TopUPReInLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                }
                else
                {
                    sFile = string.Format(@"{0}\TopUPReOutLog{1}.txt", strPath, DateTime.Now.ToString("yyyyMMdd"));
                }
                myFs = new System.IO.FileStream(sFile, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                mySW = new System.IO.StreamWriter(myFs);
                mySW.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + input);
                mySW.Close();
                myFs.Close();
            }
            catch
            {
                if (mySW != null) mySW.Close();
                if (myFs != null) myFs.Close();
            }

            return true;
        }
    }
}
