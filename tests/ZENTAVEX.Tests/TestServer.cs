using System.Net;
using System.Net.Sockets;

namespace ZENTAVEX.Tests;

/// <summary>
/// An HTTP server on 127.0.0.1 that answers each request with the handler's status and body.
/// </summary>
public sealed class TestServer : IDisposable
{
    private readonly HttpListener listener = new();

    public TestServer(Func<HttpListenerRequest, (int Status, byte[] Body)> handler)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        // Closing the listener faults the loop; the fault is observed, so that it does not reach a
        // later test's app as an unobserved task exception.
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync().ConfigureAwait(false);
                var (status, body) = handler(context.Request);
                context.Response.StatusCode = status;
                await context.Response.OutputStream.WriteAsync(body).ConfigureAwait(false);
                context.Response.Close();
            }
        }).ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
    }

    public string Url { get; }
    public void Dispose() => listener.Close();
}
