/*
 * The result returned to the caller: member name, card number, payment name and remaining card
 * balance.
 */
namespace CardPaymentBusiness
{
    /// <summary>
    /// 接口出参
    /// </summary>
    public class ApiOutEntity
    {
        public string VipName { get; set; }
        /// <summary>
        /// 卡余额
        /// </summary>
        public decimal ResiduaAmt { get; set; }
        public string CardID { get; set; }
        public string VipPaymentName { get; set; }
    }
}
