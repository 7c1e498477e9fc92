// Stand-in for UnityEngine's WWW: a real HTTP GET made with HttpWebRequest on a background thread,
// through the proxy named by the http_proxy environment variable; text, error and isDone. Without a
// proxy only 127.0.0.1/localhost is reached directly (not Unity's code).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW
    {
        private readonly object gate = new object();
        private bool done;
        private string textValue = "";
        private string errorValue;

        public WWW(string url)
        {
            Thread t = new Thread(() => Fetch(url));
            t.IsBackground = true;
            t.Start();
        }

        public bool isDone
        {
            get
            {
                lock (gate)
                {
                    return done;
                }
            }
        }

        /// <summary>The body as UTF-8 text; empty until done.</summary>
        public string text
        {
            get
            {
                lock (gate)
                {
                    return textValue;
                }
            }
        }

        /// <summary>Null on success, else what went wrong (an HTTP status such as "404 Not Found").</summary>
        public string error
        {
            get
            {
                lock (gate)
                {
                    return errorValue;
                }
            }
        }

        private void Fetch(string url)
        {
            string body = "";
            string err = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.Timeout = 30000;
                string proxy = Environment.GetEnvironmentVariable("http_proxy");
                if (string.IsNullOrEmpty(proxy))
                {
                    proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
                }
                if (!string.IsNullOrEmpty(proxy))
                {
                    request.Proxy = new WebProxy(new Uri(proxy));
                }
                else
                {
                    string host = request.RequestUri.Host;
                    if (host != "127.0.0.1" && host != "localhost")
                    {
                        throw new WebException("no http_proxy set: only 127.0.0.1 is reached directly, not " + host);
                    }
                    request.Proxy = null;
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    body = Read(response);
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    err = (int)response.StatusCode + " " + response.StatusDescription;
                    try
                    {
                        body = Read(response);
                    }
                    catch (Exception)
                    {
                    }
                    response.Close();
                }
                else
                {
                    err = e.Message;
                }
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            lock (gate)
            {
                textValue = body;
                errorValue = err;
                done = true;
            }
        }

        private static string Read(HttpWebResponse response)
        {
            using (Stream s = response.GetResponseStream())
            using (StreamReader r = new StreamReader(s, Encoding.UTF8))
            {
                return r.ReadToEnd();
            }
        }
    }
}
