/*
 * Encrypts text for the WeChat relay service with a PEM public key file, which is read from the
 * component directory on each call. The base64 result comes back through a StringBuilder.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 微信支付中转服务的报文加密，公钥文件放在组件目录下
    /// </summary>
    public static class RsaHelper
    {
        public const string PublicKeyFile = "wxpay_rsa_public.pem";

        /// <summary>
        /// 加密库版本，写入 sb
        /// </summary>
        public static void LibVersion(StringBuilder sb, int size)
        {
            // Replaces any previous content of sb.
            sb.Clear();
            sb.Append("1.0");
        }

        /// <summary>
        /// 用中转服务的公钥加密 source，base64 结果写入 sb
        /// </summary>
        public static void RsaEncrypt(string source, StringBuilder sb, int size)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.ImportFromPem(File.ReadAllText(Path.Combine(GConn.AppPath, PublicKeyFile)));
                // PKCS#1 v1.5 padding caps the input at the key size in bytes minus 11. Longer
                // UTF-8 input makes Encrypt throw.
                byte[] data = rsa.Encrypt(Encoding.UTF8.GetBytes(source), RSAEncryptionPadding.Pkcs1);
                sb.Clear();
                sb.Append(Convert.ToBase64String(data));
            }
        }
    }
}
