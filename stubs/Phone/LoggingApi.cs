// Stand-in for the logging API: an HTTP server on 127.0.0.1 that takes the sink's POST of a
// QueueLog batch, keeps and reports each entry, and answers with a DataResponse.
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using ZENTAVEX.Models;
using ZENTAVEX.Models.Logging.Queue;

namespace StandInPhone;

public sealed class LoggingApi : IDisposable
{
    private readonly HttpListener listener = new();

    public LoggingApi()
    {
        var port = FreePort();
        BaseUrl = $"http://127.0.0.1:{port}/api/v1/QueueLog/";
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        Task.Run(ServeAsync);
    }

    public string BaseUrl { get; }
    public List<QueueLog> Entries { get; } = new();
    public event Action<QueueLog>? Received;

    private async Task ServeAsync()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync().ConfigureAwait(false);
            }
            catch (Exception)
            {
                return;
            }

            var response = new DataResponse<bool> { TransactionId = Guid.NewGuid().ToString() };
            try
            {
                var batch = await JsonSerializer.DeserializeAsync<List<QueueLog>>(context.Request.InputStream).ConfigureAwait(false) ?? new();
                lock (Entries)
                    Entries.AddRange(batch);
                batch.ForEach(entry => Received?.Invoke(entry));
                response.StatusCode = 200;
                response.Payload = true;
            }
            catch (JsonException exception)
            {
                context.Response.StatusCode = response.StatusCode = 400;
                response.StatusMessage = exception.Message;
            }

            context.Response.ContentType = "application/json";
            await JsonSerializer.SerializeAsync(context.Response.OutputStream, response).ConfigureAwait(false);
            context.Response.Close();
        }
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Dispose() => listener.Close();
}
