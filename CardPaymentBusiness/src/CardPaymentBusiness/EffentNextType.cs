/*
 * Enumerates follow-up modes: none, continue on difference or no difference, row counts, and an
 * event.
 */
using AliV2CR;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace CardPaymentBusiness
{
    public enum EffentNextType
    {
        None,
        WhenHaveContine, //当存在差异时继续
        WhenNoHaveContine,//当不存在差异时继续
        ExcuteEffectRows,
        SolicitationEvent
    }

}
