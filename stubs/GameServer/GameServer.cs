// Stand-in for the game's server: its web interface (HttpListener) and its live server (TCP), on 127.0.0.1.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace RobinGameServer
{
    /// <summary>
    /// Answers the client's web requests (a form POST whose "cmd" names the request, answered with
    /// JSON) and runs the live server for matching and battles. Start and Stop may be called from
    /// a test; the console program calls Start once.
    /// </summary>
    public class GameServer
    {
        public const int DEFAULT_WEB_PORT = 18780;
        public const int DEFAULT_LIVE_PORT = 18781;

        private HttpListener m_listener;
        private LiveServer m_live;
        private WebApi m_api;
        private Packages m_packages;

        public Store store { get; private set; }

        public int livePort
        {
            get { return m_live.Port; }
        }

        /// <summary>
        /// Starts both servers; the base data is read from baseData.json beside the program, the content
        /// packages from the folders under Packages beside it.
        /// </summary>
        public void Start(int webPort = DEFAULT_WEB_PORT, int livePort = DEFAULT_LIVE_PORT)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "baseData.json");
            store = new Store(JsonNode.Parse(File.ReadAllText(path)).AsObject());
            // The web port is taken first, so a live port the system picks cannot be the same.
            m_listener = new HttpListener();
            m_listener.Prefixes.Add("http://127.0.0.1:" + webPort + "/");
            m_listener.Start();
            m_live = new LiveServer(store);
            m_live.Start(livePort);
            m_packages = new Packages(Path.Combine(AppContext.BaseDirectory, "Packages"), "http://127.0.0.1:" + webPort + "/");
            m_api = new WebApi(store, m_live, m_packages);
            Thread thread = new Thread(Serve) { IsBackground = true, Name = "GameServer web" };
            thread.Start();
        }

        public void Stop()
        {
            if (m_listener != null)
            {
                m_listener.Close();
                m_listener = null;
            }
            if (m_live != null)
            {
                m_live.Stop();
                m_live = null;
            }
        }

        private void Serve()
        {
            HttpListener listener = m_listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string reply;
                int status = 200;
                byte[] package = m_packages.Zip(context.Request.Url.AbsolutePath);
                if (package != null)
                {
                    Send(context, 200, "application/zip", package);
                    continue;
                }
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    NameValueCollection form = HttpUtility.ParseQueryString(body);
                    lock (store)
                    {
                        reply = m_api.Answer(form).ToJsonString();
                    }
                }
                catch (Exception e)
                {
                    status = 500;
                    reply = e.Message;
                }
                Send(context, status, "application/json", Encoding.UTF8.GetBytes(reply));
            }
        }

        private static void Send(HttpListenerContext context, int status, string contentType, byte[] bytes)
        {
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // Stop closed the listener while this answer was going out.
            }
        }
    }
}
