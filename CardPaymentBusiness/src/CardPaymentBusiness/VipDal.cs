/*
 * Reads member cards and writes balance changes. A consumption or a top-up is an update of the
 * coded balance on t_rm_vip_info, followed by a row in t_rm_vip_savelist. Both statements are
 * built as parameter lists and handed to DBHelper together, and SaveListParm builds the shared
 * insert. HasSaveList lets a caller look for an existing ledger row by flow number, card and
 * amount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 会员卡数据访问
    /// </summary>
    public class VipDal
    {
        /// <summary>
        /// 按卡号取本店可用的会员卡及其卡类型
        /// </summary>
        public DataTable GetVipCardIDInBranch(string cardId, string branchNo)
        {
            // The left join keeps a card whose type row is missing, with its type columns null. A
            // card with a null or empty branch_no is accepted for any store.
            string strSql = "select v.*, t.type_name, t.sale_way, t.price_type, t.saving_flag, t.discount, t.item_flag, t.acc_flag"
                + " from t_rm_vip_info v left join t_rm_vip_type t on t.card_type = v.card_type"
                + " where v.card_id = @card_id and (v.branch_no = @branch_no or coalesce(v.branch_no, '') = '')";
            return DBHelper.GetData(strSql,
                new SqlParameter("@card_id", cardId ?? string.Empty),
                new SqlParameter("@branch_no", branchNo ?? string.Empty));
        }

        /// <summary>
        /// 储值卡消费：更新余额并记储值明细（同一事务）
        /// </summary>
        public bool SavCardAmtUpdate(string branchNo, string sheetNo, string cardType, string cardId, string cardNo, string operId,
            decimal payAmt, string encodedResidual, t_rm_vip_info vipSaleFace, string afterPayRemain, out string errMsg)
        {
            // encodedResidual is the new balance, already coded by the caller, and is written to
            // both tables. afterPayRemain is parsed into remain_amt, and non-numeric text becomes
            // 0.
            errMsg = string.Empty;
            List<SqlTranParm> lst = new List<SqlTranParm>();
            // The balance update comes first, then the ledger insert.
            lst.Add(new SqlTranParm
            {
                CommandText = "update t_rm_vip_info set residual_amt = @residual_amt where card_id = @card_id",
                Parameters = new SqlParameter[] { new SqlParameter("@residual_amt", encodedResidual), new SqlParameter("@card_id", cardId) }
            });
            lst.Add(SaveListParm(sheetNo, cardId, cardNo, branchNo, operId, payAmt, encodedResidual, SIString.TryDec(afterPayRemain)));
            try
            {
                // Two statements are sent, so a result below 2 is read as the update finding no
                // card row.
                if (DBHelper.ExecuteSqlTran(lst) < 2)
                {
                    errMsg = "会员卡不存在";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are reported through errMsg and are not rethrown.
                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 取卡类型的储值标志
        /// </summary>
        public string GetVipSavingflag(string vipType)
        {
            // A null type code becomes an empty one. No matching row, or a null flag, gives an
            // empty string, and the result is trimmed.
            return SIString.TryStr(DBHelper.GetSingle("select saving_flag from t_rm_vip_type where card_type = @card_type",
                new SqlParameter("@card_type", vipType ?? string.Empty))).Trim();
        }

        /// <summary>
        /// 充值：余额未被他人改动时更新余额并记储值明细（同一事务）
        /// </summary>
        public bool UpdateResidualAmt(string cardId, t_rm_vip_info model, string flowNo, decimal favAmt, string oldResAmt, out string errMsg)
        {
            errMsg = string.Empty;
            List<SqlServerParam> lst = new List<SqlServerParam>();
            // The old_residual_amt condition makes this a compare-and-set. The update matches only
            // while the card still holds the coded balance the caller read earlier.
            lst.Add(new SqlServerParam
            {
                CommandText = "update t_rm_vip_info set residual_amt = @residual_amt where card_id = @card_id and residual_amt = @old_residual_amt",
                SqlParam = new SqlParameter[] { new SqlParameter("@residual_amt", model.residual_amt), new SqlParameter("@card_id", cardId),
                    new SqlParameter("@old_residual_amt", oldResAmt ?? string.Empty) }
            });
            // The ledger row stores model.save_amt as sale_amt, the new coded balance as
            // residual_amt, and favAmt as remain_amt, with an empty operator.
            SqlTranParm saveList = SaveListParm(flowNo, cardId, model.card_no, model.branch_no, string.Empty, model.save_amt, model.residual_amt, favAmt);
            lst.Add(new SqlServerParam { CommandText = saveList.CommandText, SqlParam = saveList.Parameters });
            try
            {
                DBHelper.ExecuteBatchSQL(lst);
                return true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 储值明细中是否有该单号、卡号、金额的记录
        /// </summary>
        public bool HasSaveList(string flowNo, decimal payAmt, string cardId)
        {
            // The amount must match exactly, as well as the flow number and the card.
            return DBHelper.Exists("select count(1) from t_rm_vip_savelist where flow_no = @flow_no and card_id = @card_id and sale_amt = @sale_amt",
                new SqlParameter("@flow_no", flowNo ?? string.Empty),
                new SqlParameter("@card_id", cardId ?? string.Empty),
                new SqlParameter("@sale_amt", payAmt));
        }

        /// <summary>
        /// Null card, branch, operator and balance texts become empty strings. flowNo and cardId
        /// are passed as given, and oper_date is the local time when the parameters are built.
        /// </summary>
        private static SqlTranParm SaveListParm(string flowNo, string cardId, string cardNo, string branchNo, string operId,
            decimal saleAmt, string residualAmt, decimal remainAmt)
        {
            return new SqlTranParm
            {
                CommandText = "insert into t_rm_vip_savelist (flow_no, card_id, card_no, branch_no, oper_id, sale_amt, residual_amt, remain_amt, oper_date)"
                    + " values (@flow_no, @card_id, @card_no, @branch_no, @oper_id, @sale_amt, @residual_amt, @remain_amt, @oper_date)",
                Parameters = new SqlParameter[] {
                    new SqlParameter("@flow_no", flowNo), new SqlParameter("@card_id", cardId),
                    new SqlParameter("@card_no", cardNo ?? string.Empty), new SqlParameter("@branch_no", branchNo ?? string.Empty),
                    new SqlParameter("@oper_id", operId ?? string.Empty), new SqlParameter("@sale_amt", saleAmt),
                    new SqlParameter("@residual_amt", residualAmt ?? string.Empty), new SqlParameter("@remain_amt", remainAmt),
                    new SqlParameter("@oper_date", DateTime.Now) }
            };
        }
    }
}
