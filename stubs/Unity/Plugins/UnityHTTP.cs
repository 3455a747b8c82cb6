// Stand-in for the UnityHTTP plug-in's Request, handing on to System.Net.Http. The host part of every URL is replaced by
// serverHost from src/Assets/settings.txt (default 127.0.0.1); port and path are kept.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using UnityEngine;

namespace HTTP
{
    public class Response
    {
        public int status;
        public string Text;
    }

    public class Request
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly string m_Method, m_Uri;
        volatile bool m_Done;

        public Request(string method, string uri) { m_Method = method; m_Uri = uri; }

        public Exception exception { get; private set; }
        public Response response { get; private set; }

        // Starts the request; the returned enumerator, yielded from a coroutine, waits until it is done.
        public IEnumerator Send()
        {
            Run();
            return Wait();
        }

        async void Run()
        {
            try
            {
                UriBuilder uri = new UriBuilder(m_Uri) { Host = ServerHost };
                using (HttpResponseMessage r = await s_Client.SendAsync(new HttpRequestMessage(new HttpMethod(m_Method), uri.Uri)))
                    response = new Response { status = (int)r.StatusCode, Text = await r.Content.ReadAsStringAsync() };
            }
            catch (Exception ex) { exception = ex; }
            m_Done = true;
        }

        IEnumerator Wait()
        {
            while (!m_Done) yield return null;
        }

        static string s_Host;
        static string ServerHost
        {
            get
            {
                if (s_Host != null) return s_Host;
                s_Host = "127.0.0.1";
                string file = Path.Combine(Path.GetDirectoryName(Application.streamingAssetsPath), "settings.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] kv = line.Split(new[] { '=' }, 2);
                        if (kv.Length == 2 && kv[0].Trim() == "serverHost") s_Host = kv[1].Trim();
                    }
                return s_Host;
            }
        }
    }
}
