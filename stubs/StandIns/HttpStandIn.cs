// HTTP 替身的公共部分：在 127.0.0.1 上监听，把每个 POST 的路径与内容交给子类，写回它的应答。
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace StandIns
{
    public abstract class HttpStandIn : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        protected HttpStandIn(int port)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        /// <summary>按路径处理请求内容，返回应答内容（JSON）</summary>
        protected abstract string Handle(string path, string body);

        void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                string answer;
                lock (this)
                {
                    using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        answer = Handle(ctx.Request.Url.AbsolutePath, reader.ReadToEnd());
                    }
                }
                byte[] data = Encoding.UTF8.GetBytes(answer);
                ctx.Response.ContentType = "application/json;charset=utf-8";
                ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>替身目录 keys/ 下的密钥文件</summary>
        protected static string KeyFile(string name)
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "keys", name));
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
