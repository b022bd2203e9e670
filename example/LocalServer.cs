using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A small HTTP server on 127.0.0.1, standing in for the network that the example and the tests reach: answers each path with its set body, others with 404.
/// </summary>
public sealed class LocalServer : IDisposable
{
    readonly HttpListener m_Listener = new HttpListener();
    public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
    readonly HashSet<string> m_Answered = new HashSet<string>();
    public readonly string Url;

    public LocalServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        m_Listener.Prefixes.Add(Url + "/");
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext context;
            try { context = m_Listener.GetContext(); } catch (Exception) { return; }
            string body;
            lock (Pages)
            {
                Pages.TryGetValue(context.Request.Url.AbsolutePath, out body);
            }
            try
            {
                context.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                lock (m_Answered)
                {
                    m_Answered.Add(context.Request.Url.AbsolutePath);
                }
            }
            catch (Exception)
            {
                // The server was closed while answering.
                return;
            }
        }
    }

    /// <summary>Whether a request for the path has been answered.</summary>
    public bool HasAnswered(string path)
    {
        lock (m_Answered)
        {
            return m_Answered.Contains(path);
        }
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
