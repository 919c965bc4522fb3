// Stand-in for the outside SMS gateway, for tests and the example only.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace SmsGateway
{
    /// <summary>Answers MT requests over HTTP with a reply computed from the request.</summary>
    public class Gateway : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private int mtid = 1000;

        /// <summary>Starts listening on the prefix, e.g. "http://127.0.0.1:5080/".</summary>
        public Gateway(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            using (new Gateway(prefix))
            {
                Console.WriteLine("SMS gateway stand-in listening on " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext ctx = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(Reply(ctx.Request));
                    ctx.Response.ContentType = "text/plain; charset=utf-8";
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                    // Thrown by GetContext on Stop, or by a client that went away.
                }
            }
        }

        private string Reply(HttpListenerRequest req)
        {
            var q = req.QueryString;
            string to = q["to"] ?? q["msisdn"];
            string text = q["text"] ?? q["msg"];
            if (req.Url.AbsolutePath != "/bulk" && (string.IsNullOrEmpty(q["user"]) || string.IsNullOrEmpty(q["pass"])))
            {
                return "401";
            }
            if (string.IsNullOrEmpty(to) || string.IsNullOrEmpty(text))
            {
                return "400";
            }
            bool my = to.StartsWith("60");
            string telco = string.IsNullOrEmpty(q["telcoid"]) ? (my ? "1" : "2") : q["telcoid"];
            int count = text.Length <= 160 ? 1 : (int)Math.Ceiling(text.Length / 153.0);
            return to + "," + Interlocked.Increment(ref mtid) + ",OK," + telco + "," + (my ? "0" : "1") + "," + count;
        }
    }
}
