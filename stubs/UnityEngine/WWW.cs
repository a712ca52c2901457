// Stand-in for the Unity engine: WWW. Real HTTP GET, run in the background, but only to this machine: the env var
// UNITY_WWW_HOST (like 127.0.0.1:8123) takes the place of every URL's scheme, host and port; unset, the request
// ends at once with an error (offline). While the request runs, a frame that waits on it lasts Host.FrameTime
// real seconds, as on a device.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly ManualResetEvent finished = new ManualResetEvent(false);

        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public override bool keepWaiting => !finished.WaitOne(TimeSpan.FromSeconds(Host.FrameTime));

        public WWW(string url)
        {
            string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
            if (string.IsNullOrEmpty(host))
            {
                error = "offline (stand-in: UNITY_WWW_HOST not set)";
                finished.Set();
                return;
            }
            ThreadPool.QueueUserWorkItem(_ => Fetch(url, host));
        }

        public void Dispose() { finished.Dispose(); }

        void Fetch(string url, string host)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create("http://" + host + new Uri(url).PathAndQuery);
                request.Proxy = null;
                using (var response = (HttpWebResponse)request.GetResponse())
                    bytes = ReadAll(response);
            }
            catch (WebException e) when (e.Response is HttpWebResponse r)
            {
                error = (int)r.StatusCode + " " + r.StatusDescription;
                bytes = ReadAll(r);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finished.Set();
        }

        static byte[] ReadAll(WebResponse response)
        {
            using (var s = response.GetResponseStream())
            using (var m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }
    }
}
