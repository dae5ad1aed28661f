namespace AliV2CR
{
/// <summary>
/// 本地支付方式
/// </summary>
public enum EvmetorLocalPayWay
{
ZFB,
WX
}
/// <summary>
/// Outcome of a local pay call: success, failure, or still waiting for the buyer.
/// </summary>
public enum ZalreNoTradeStatus
{
TRADE_SUCCESS,
TRADE_FAIL,
WAIT_BUYER_PAY
}
public enum EvmetorMobilePayWay
{
ALI,
WX
}

public enum ZalreNoReturnCode
{
SUCCESS,
FAIL,
WAIT_BUYER_PAY
}
/// <summary>
/// 支付宝交易状态
/// </summary>
public enum alipayv2_trade_state
{
TRADE_SUCCESS,
WAIT_BUYER_PAY,
TRADE_CLOSED,
TRADE_FINISHED,
TRADE_FAIL
}
/// <summary>
/// 微信交易状态
/// </summary>
public enum wxpay_trade_state
{
SUCCESS,
REFUND,
NOTPAY,
CLOSED,
REVOKED,
USERPAYING,
NOPAY,
PAYERROR,
}
/// <summary>
/// 微信退款交易状态
/// </summary>
public enum wxpay_refund_status
{
/// <summary>
/// The member is spelled SUCCES, so Enum.Parse on "SUCCESS" will not match it.
/// </summary>
SUCCES,
FAIL,
PROCESSING,
NOTSURE,
CHANGE
}
/// <summary>
/// 支付宝 交易类型
/// </summary>
public enum  MyTradeType
{
    pay,
    refund,
    payquery,
    precreate
}
/// <summary>
/// 模拟键盘
/// </summary>
   public enum  KeyModifiers
   {
       /// <summary>
       /// Flag values that combine bitwise, e.g. Control|Shift = 0x0006.
       /// </summary>
       None =0x0000,
       Alt =0x0001,
       Control =0x0002,
       Shift = 0x0004,
       Windows = 0x0008
   }
}
