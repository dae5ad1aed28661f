/*
 * Posts a UTF-8 JSON body to a URL and returns the reply text.
 */
using System.IO;
using System.Net;
using System.Text;

namespace CardPaymentBusiness
{
    /// <summary>
    /// 通讯工具
    /// </summary>
    public static class MU
    {
        /// <summary>
        /// POST json，返回应答内容
        /// </summary>
        public static string HttpReq(string url, string json)
        {
            byte[] arrByte = Encoding.UTF8.GetBytes(json);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            // 30 seconds, given in milliseconds.
            httpWebRequest.Timeout = 30 * 1000;
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json;charset=utf-8";
            // This is the byte count of the UTF-8 body, not the string length, because multi-byte
            // characters take more than one byte.
            httpWebRequest.ContentLength = arrByte.Length;
            using (Stream stream = httpWebRequest.GetRequestStream())
            {
                stream.Write(arrByte, 0, arrByte.Length);
            }
            // HttpWebRequest raises a WebException on a timeout or an error status, and it reaches
            // the caller unchanged.
            using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
