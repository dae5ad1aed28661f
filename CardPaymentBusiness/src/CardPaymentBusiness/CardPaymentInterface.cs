using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;


namespace CardPaymentBusiness
{
    // 注意，接口的 GUID 必须与“接口”中指定的相同。
    [Guid("9551DC41-2EF9-46B9-BB55-7F29004ADAA0")]
    public interface CardPaymentInterface
    {
        /// <summary>
        /// DLL COM测试
        /// </summary>
        /// <param name="Input">入参</param>
        /// <returns></returns>
        [DispId(1)]
        string Test(string Input); //DLL COM测试

        /// <summary>
        /// 处理卡扣款
        /// </summary>
        /// <param name="strInput"></param>
        /// <param name="strOutput"></param>
        /// <returns></returns>
        [DispId(2)]
        int HandlePayment(string strInput, ref string strOutput); // 处理卡扣款

        /// <summary>
        /// 处理卡扣款冲正
        /// </summary>
        /// <param name="strInput"></param>
        /// <param name="strOutput"></param>
        /// <returns></returns>
        [DispId(3)]
        int HandleReversing(string strInput, ref string strOutput); // 处理卡扣款冲正

        /// <summary>
        /// 会员卡，打电子秤时查询可使用的余额
        /// </summary>
        /// <param name="strInput"></param>
        /// <param name="strOutput"></param>
        /// <returns></returns>
        [DispId(4)]
        int HandleQueryCard(string strInput, ref string strOutput); // 会员卡查询

        /// <summary>
        /// 处理储值卡充值
        /// </summary>
        /// <param name="strInput"></param>
        /// <param name="strOutput"></param>
        /// <returns></returns>
        [DispId(5)]
        int HandleTopUp(string strInput, ref string strOutput); // 处理储值卡充值

        /// <summary>
        /// 处理储值卡充值冲正
        /// </summary>
        /// <param name="strInput"></param>
        /// <param name="strOutput"></param>
        /// <returns></returns>
        [DispId(6)]
        int HandleReversingTopUp(string strInput, ref string strOutput); // 处理储值卡充值冲正
    }

}
