using AliV2CR.com.example.demo;
using AliV2CR.com.alipay;
using WxPayAPI;
using AliV2CR.com.alipay.business;
using AliV2CR;
using AliPrecreateDemo;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using WxPayAPI.lib;
using com.alipay.api;
using com.alipay.api.domain;
using com.alipay.api.request;
using com.alipay.api.response;

namespace CardPaymentBusiness
{
    /// <summary>
    /// Tells the caller whether to go on after comparing rows.
    /// </summary>
    public enum EffentNextType
    {
        None,
        WhenHaveContine, //当存在差异时继续
        WhenNoHaveContine,//当不存在差异时继续
        ExcuteEffectRows,
        SolicitationEvent
    }

}
