/*
 * Converts loosely typed values such as database results. Null and DBNull count as empty text, and
 * a failed parse gives 0 or null instead of throwing.
 */
using System;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 类型转换，转换失败时返回默认值，不抛异常
    /// </summary>
    public static class SIString
    {
        public static string TryStr(object obj)
        {
            if (obj == null || obj == DBNull.Value)
            {
                return string.Empty;
            }
            return obj.ToString();
        }

        public static int TryInt(object obj)
        {
            int iRet = 0;
            // Parses with the current culture. Text such as "1.5" fails and gives 0.
            int.TryParse(TryStr(obj).Trim(), out iRet);
            return iRet;
        }

        public static decimal TryDec(object obj)
        {
            decimal decRet = 0;
            // Also culture-dependent, so the decimal separator follows the current culture.
            decimal.TryParse(TryStr(obj).Trim(), out decRet);
            return decRet;
        }

        public static DateTime? TryDateTime(object obj)
        {
            // A boxed DateTime is returned as is, with no round trip through text.
            if (obj is DateTime)
            {
                return (DateTime)obj;
            }
            DateTime dtRet;
            if (DateTime.TryParse(TryStr(obj).Trim(), out dtRet))
            {
                return dtRet;
            }
            return null;
        }

        public static DateTime TryDateTime(object obj, DateTime defValue)
        {
            return TryDateTime(obj) ?? defValue;
        }
    }
}
