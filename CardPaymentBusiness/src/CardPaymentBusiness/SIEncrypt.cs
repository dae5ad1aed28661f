/*
 * A reversible character shift for stored balances. Encrypt reverses the text and then shifts each
 * character by an amount tied to its position. Decrypt undoes both steps in the opposite order.
 */
using System.Text;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 储值余额的加密解密（字符变换），金额的倍数由调用方处理
    /// </summary>
    public static class SIEncrypt
    {
        public static string Encrypt(string source)
        {
            source = (source ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(source))
            {
                return "";
            }
            char[] arr = source.ToCharArray();
            System.Array.Reverse(arr);
            StringBuilder retbld = new StringBuilder();
            for (int i = 0; i < arr.Length; i++)
            {
                // The offset is (length - i - 3) * 2. For example, "12" reverses to "21", then '2'
                // - 2 = '0' and '1' - 4 = '-', giving "0-".
                retbld.Append((char)(arr[i] + ((arr.Length - (i + 1) - 2) * 2)));
            }
            return retbld.ToString();
        }

        public static string Decrypt(string source)
        {
            source = (source ?? string.Empty).Trim();
            // An empty value or "0" is read as a zero balance rather than a coded one.
            if (string.IsNullOrEmpty(source) || source == "0")
            {
                return "0";
            }
            char[] arr = source.ToCharArray();
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = (char)(arr[i] - ((arr.Length - (i + 1) - 2) * 2));
            }
            // Shifting back before reversing mirrors Encrypt, so "0-" becomes "21" and then "12".
            System.Array.Reverse(arr);
            return new string(arr);
        }
    }
}
