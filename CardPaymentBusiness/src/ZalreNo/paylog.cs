/*
 * Plain data record for one payment log row: pay way, numeric sell way, amount, trade and refund
 * numbers, client version, operator and time.
 */
using System;

namespace ZalreNo
{
   public class paylog
   {
        public int log_id {get;set;}
        public string pay_way {get;set;}
        public int sell_way {get;set;}
        public decimal pay_amt {get;set;}
        public string out_trade_no {get;set;}
        public string trade_no {get;set;}
        public string out_refund_no {get;set;}
        public DateTime oper_date {get;set;}
        public string pay_client_ver {get;set;}
        public string oper_id {get;set;}
   }
}
