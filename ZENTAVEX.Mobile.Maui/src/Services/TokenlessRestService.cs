using Microsoft.Extensions.Logging;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Providers.Logging.LanneNex.Extensions;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZENTAVEX.Mobile.Maui.Services;

/// <summary>
/// Consume HTTP REST API which allow anonymous communications and rely on other security such as Mutual TLS
/// </summary>
public class TokenlessRestService : ITokenlessRestService
{
    /// <summary>
    /// Used only when reading responses; request bodies are serialized with default options, so
    /// enums go out as numbers.
    /// </summary>
    private readonly JsonSerializerOptions jsonOptions = new()
    {
        Converters =
        {
            // Enums as camel case strings, integer values are also accepted
            new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, allowIntegerValues: true)
        }
    };

    private readonly ILogger logger;
    /// <summary>
    /// One client is kept for the whole service lifetime; the timeout applies to every request and
    /// cannot change after construction.
    /// </summary>
    private HttpClient client;

    private string baseUrl;

    /// <summary>
    /// Constructor for Rest Service without Token
    /// </summary>
    /// <param name="restServiceOptions">Base configuration</param>
    /// <param name="logger">DI logging</param>
    public TokenlessRestService(RestServiceOptions restServiceOptions, ILogger<TokenlessRestService> logger)
    {
        this.logger = logger;

        client = new HttpClient
        {
            Timeout = System.TimeSpan.FromMilliseconds(restServiceOptions.TimeoutMilliseconds)
        };

        // Endpoints are appended by plain string concatenation, so exactly one of the base URL and
        // endpoint should hold the joining slash.
        baseUrl = restServiceOptions.BaseAddress;
    }

    /// <inheritdoc />
    public void SetBaseUrl(string url)
    {
        // Takes effect on the next request; nothing guards a change made while other requests are
        // in flight.
        baseUrl = url;
    }

    /// <summary>
    /// Make POST request to web service
    /// </summary>
    /// <typeparam name="T">type</typeparam>
    /// <param name="endpoint">Endpoint relative to the Base URI</param>
    /// <param name="data">Object which will be converted to JSON</param>
    /// <param name="cancellationToken">CancellationToken</param>
    /// <returns>T or Null</returns>
    public virtual async Task<T> Post<T>(string endpoint, object? data, CancellationToken cancellationToken = default)
    {
        var response = await Post(endpoint, data, cancellationToken);
        return await HandleResponseAsync<T>(response, cancellationToken);
    }

    /// <summary>
    /// Make POST request to web service
    /// </summary>
    /// <typeparam name="T">type</typeparam>
    /// <param name="endpoint">Endpoint relative to the Base URI</param>
    /// <param name="data">Object which will be converted to JSON</param>
    /// <param name="cancellationToken">CancellationToken</param>
    /// <returns>T or Null</returns>
    public async Task<T> PostNoLog<T>(string endpoint, object? data, CancellationToken cancellationToken = default)
    {
        // Same as Post but the payload and response are never passed to the logger, for bodies
        // that must stay out of logs.
        var json = JsonSerializer.Serialize(data);
        using StringContent content = new(json, Encoding.UTF8, "application/json");
        var response = await client.PostAsync(baseUrl + endpoint, content, cancellationToken);
        return await HandleResponseAsync<T>(response, cancellationToken);
    }

    /// <summary>
    /// Make POST request to web service
    /// </summary>
    /// <param name="endpoint">Endpoint relative to the Base URI</param>
    /// <param name="data">Object which will be converted to JSON</param>
    /// <param name="cancellationToken">CancellationToken</param>
    /// <returns>HttpResponseMessage</returns>
    public virtual async Task<HttpResponseMessage> Post(string endpoint, object? data, CancellationToken cancellationToken = default)
    {
        const string httpAction = "POST";

        // The request body is logged at information level before sending, so it reaches any sink
        // enabled at that level.
        logger.LogObject(data).LogInformation("{httpAction} to {endpoint}", httpAction, endpoint);

        var json = JsonSerializer.Serialize(data);
        using StringContent content = new(json, Encoding.UTF8, "application/json");
        var response = await client.PostAsync(baseUrl + endpoint, content, cancellationToken);

        // Non-success codes are returned, not thrown; network errors and timeouts still surface as
        // exceptions from PostAsync.
        logger.LogObject(response).LogTrace("Code {statusCode} from {httpAction} to {endpoint}", response.StatusCode, httpAction, endpoint);

        return response;
    }

    /// <summary>
    /// Make GET request to web service
    /// </summary>
    /// <typeparam name="T">type</typeparam>
    /// <param name="endpoint">Endpoint relative to the Base URI</param>
    /// <param name="cancellationToken">CancellationToken</param>
    /// <returns>T or Null</returns>
    public virtual async Task<T> Get<T>(string endpoint, CancellationToken cancellationToken = default)
    {
        var response = await Get(endpoint, cancellationToken);
        return await HandleResponseAsync<T>(response, cancellationToken);
    }

    /// <summary>
    /// Make GET request to web service
    /// </summary>
    /// <param name="endpoint">Endpoint relative to the Base URI</param>
    /// <param name="cancellationToken">CancellationToken</param>
    /// <returns>HttpResponseMessage</returns>
    public virtual async Task<HttpResponseMessage> Get(string endpoint, CancellationToken cancellationToken = default)
    {
        const string httpAction = "GET";

        logger.LogInformation("{httpAction} to {endpoint}", httpAction, endpoint);

        var response = await client.GetAsync(baseUrl + endpoint, cancellationToken);

        logger.LogObject(response).LogTrace("Code {statusCode} from {httpAction} to {endpoint}", response.StatusCode, httpAction, endpoint);

        return response;
    }

    /// <summary>
    /// Help with handling server responses
    /// </summary>
    /// <typeparam name="T">type</typeparam>
    /// <param name="response">HttpResponseMessage</param>
    /// <param name="cancellationToken">CancellationToken</param>
    /// <returns>T or Null</returns>
    private async Task<T?> HandleResponseAsync<T>(HttpResponseMessage response, CancellationToken cancellationToken = default)
    {
        // A failed status yields default(T), null for reference types, so callers cannot tell an
        // error from an empty body.
        if (response.IsSuccessStatusCode)
        {
            // Throws JsonException when a success body is not valid JSON for T.
            return await response.Content.ReadFromJsonAsync<T>(jsonOptions, cancellationToken);
        }
        else
        {
            return default;
        }
    }
}
