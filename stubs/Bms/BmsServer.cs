// Stand-in for the BMS backend that BMSCtrler talks to: a small HTTP server on 127.0.0.1 at a free
// port. GET /common/config/info answers the launch config entries that whoever started it stored
// for the app; POST /common/user_op/save_op_data keeps the body and answers code 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class BmsServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, List<string>> configs = new Dictionary<string, List<string>>();
    readonly List<string> savedOps = new List<string>();
    readonly List<string> configQueries = new List<string>();

    public BmsServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(BaseUrl + "/");
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>
    /// The address to give BMSCtrler.baseUrl.
    /// </summary>
    public string BaseUrl { get; private set; }

    /// <summary>
    /// Stores one launch config entry, a JSON object such as
    /// {"version":"1.0.0","config":{"isShowFullScreen":1}}, for the app.
    /// </summary>
    public void AddConfig(string appName, string entryJson)
    {
        lock (configs)
        {
            if (!configs.ContainsKey(appName))
            {
                configs[appName] = new List<string>();
            }
            configs[appName].Add(entryJson);
        }
    }

    /// <summary>
    /// The bodies posted to save_op_data, in order.
    /// </summary>
    public string[] SavedOps()
    {
        lock (savedOps)
        {
            return savedOps.ToArray();
        }
    }

    /// <summary>
    /// The queries of the launch config requests answered, in order.
    /// </summary>
    public string[] ConfigQueries()
    {
        lock (configQueries)
        {
            return configQueries.ToArray();
        }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string body = "{\"code\":404,\"msg\":\"not found\"}";
        int status = 404;
        if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/common/config/info")
        {
            string appName = request.QueryString["app_name"] ?? "";
            lock (configs)
            {
                List<string> entries = configs.TryGetValue(appName, out List<string> found) ? found : new List<string>();
                body = "{\"code\":0,\"msg\":\"\",\"data\":[" + string.Join(",", entries) + "]}";
            }
            lock (configQueries)
            {
                configQueries.Add(request.Url.Query);
            }
            status = 200;
        }
        else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/common/user_op/save_op_data")
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                string posted = reader.ReadToEnd();
                lock (savedOps)
                {
                    savedOps.Add(posted);
                }
            }
            body = "{\"code\":0}";
            status = 200;
        }
        byte[] data = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = data.Length;
        context.Response.OutputStream.Write(data, 0, data.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        listener.Stop();
        listener.Close();
    }
}
