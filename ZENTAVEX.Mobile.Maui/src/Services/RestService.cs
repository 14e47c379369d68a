/*
 * Sends JSON GET and POST requests to baseUrl plus an endpoint, with a bearer token kept in the
 * shared client's default headers. Before each request the cached authResult is checked with the
 * validateToken delegate and replaced through renewAuth when missing or invalid; both delegates
 * throw until Init supplies real ones, so Init must run before any request. InvokeWithAuth sends
 * the request again once after a 401, renewing the token first. The typed overloads deserialize
 * with DefaultJsonOptions, and error bodies that do not fit T fall back to a DataResponse carrying
 * only status details.
 */
namespace ZENTAVEX.Mobile.Maui.Services;

using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Models;
using ZENTAVEX.Providers.Logging.LanneNex.Extensions;

/// <summary>
/// Service for making requests to a remote API, handles JSON and Authentication.
/// </summary>
public class RestService : IRestService, ITokenlessRestService
{
    private readonly ILogger logger;
    /// <summary>
    /// The Authorization header set on this client applies to every later request until it is
    /// replaced.
    /// </summary>
    private HttpClient client;
    private string baseUrl;
    /// <summary>
    /// Enums are read and written as camelCase strings, integer enum values are still accepted, and
    /// property names match regardless of case.
    /// </summary>
    public static readonly JsonSerializerOptions DefaultJsonOptions = new JsonSerializerOptions
    {
        Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, true) },
        PropertyNameCaseInsensitive = true
    };

    public RestService(RestServiceOptions restServiceOptions, ILogger<RestService> logger, IHttpClientFactory clientFactory)
    {
        this.logger = logger;
        this.client = clientFactory.CreateClient();
        // The timeout covers each whole request, so a value of 30000 gives 30 seconds.
        this.client.Timeout = TimeSpan.FromMilliseconds(restServiceOptions.TimeoutMilliseconds);
        this.baseUrl = restServiceOptions.BaseAddress;
    }

    /// <summary>
    /// Null until the first request, so the first call always goes through renewAuth.
    /// </summary>
    private AuthResult authResult;
    private Func<AuthResult, bool> validateToken = (AuthResult param) => throw new NotImplementedException("You must call IRestService.Init with valid functions in your MauiProgram.cs, before making a network request with this service.");
    private Func<Task<AuthResult>> renewAuth = () => throw new NotImplementedException("You must call IRestService.Init with valid functions in your MauiProgram.cs, before making a network request with this service.");

    public void Init(Func<AuthResult, bool> validateToken, Func<Task<AuthResult>> renewAuth)
    {
        this.validateToken = validateToken;
        this.renewAuth = renewAuth;
    }

    public void SetBaseUrl(string url)
    {
        this.baseUrl = url;
    }

    public async Task<T> Post<T>(string endpoint, object data, CancellationToken cancellationToken = default)
    {
        var response = await Post(endpoint, data, cancellationToken);
        return await HandleResponseAsync<T>(response, cancellationToken);
    }

    public async Task<T> PostNoLog<T>(string endpoint, object data, CancellationToken cancellationToken = default)
    {
        // Unlike Post, nothing is logged and an unsuccessful status returns default without trying
        // to read the error body.
        if (authResult is null || !validateToken(authResult))
        {
            // When renewAuth returns null, the old header (or none) stays and the request is still
            // sent.
            authResult = await renewAuth();
            if (authResult is not null)
            {
                SetAuthHeader(authResult.Token);
            }
        }

        var jsonRequest = JsonSerializer.Serialize(data, DefaultJsonOptions);
        using var content = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
        var response = await InvokeWithAuth(() => client.PostAsync(baseUrl + endpoint, content, cancellationToken));
        return response.IsSuccessStatusCode ? await DeserializeAsync<T>(response) : default;
    }

    public async Task<HttpResponseMessage> Post(string endpoint, object data, CancellationToken cancellationToken = default)
    {
        if (authResult is null || !validateToken(authResult))
        {
            authResult = await renewAuth();
            if (authResult is not null)
            {
                SetAuthHeader(authResult.Token);
            }
        }

        // The request payload is attached to the log entry along with the verb and endpoint.
        logger.LogObject(data).LogInformation("{httpAction} to {endpoint}", "POST", endpoint);

        var jsonRequest = JsonSerializer.Serialize(data, DefaultJsonOptions);
        using var content = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
        // The lambda is passed rather than the task so InvokeWithAuth can issue the POST a second
        // time.
        var response = await InvokeWithAuth(() => client.PostAsync(baseUrl + endpoint, content, cancellationToken));

        logger.LogObject(response).LogTrace("Code {statusCode} from {httpAction} to {endpoint}", response.StatusCode, "POST", endpoint);

        return response;
    }

    public async Task<T> Get<T>(string endpoint, CancellationToken cancellationToken = default)
    {
        var response = await Get(endpoint, cancellationToken);
        return await HandleResponseAsync<T>(response, cancellationToken);
    }

    public async Task<HttpResponseMessage> Get(string endpoint, CancellationToken cancellationToken = default)
    {
        if (authResult is null || !validateToken(authResult))
        {
            authResult = await renewAuth();
            if (authResult is not null)
            {
                SetAuthHeader(authResult.Token);
            }
        }

        logger.LogInformation("{httpAction} to {endpoint}", "GET", endpoint);

        var response = await InvokeWithAuth(() => client.GetAsync(baseUrl + endpoint, cancellationToken));

        logger.LogObject(response).LogTrace("Code {statusCode} from {httpAction} to {endpoint}", response.StatusCode, "GET", endpoint);

        return response;
    }

    public async Task<T> DeserializeAsync<T>(HttpResponseMessage response, CancellationToken cancellationToken = default)
    {
        return await response.Content.ReadFromJsonAsync<T>(DefaultJsonOptions, cancellationToken);
    }

    private void SetAuthHeader(string authToken)
    {
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
    }

    private async Task<HttpResponseMessage> InvokeWithAuth(Func<Task<HttpResponseMessage>> sendRequest)
    {
        // Trace: a 401 on attempt 1 renews and loops since 1 < 2; a 401 on attempt 2 renews again
        // but stops since 2 is not < 2, returning that second 401.
        var attempts = 0;
        HttpResponseMessage response;
        bool retry;
        do
        {
            attempts++;
            retry = false;
            response = await sendRequest();
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The token is renewed even after the final attempt, so the next call starts with
                // the new header.
                authResult = await renewAuth();
                if (authResult is not null)
                {
                    SetAuthHeader(authResult.Token);
                }
                retry = true;
            }
        } while (retry && attempts < 2);
        return response;
    }

    private async Task<T> HandleResponseAsync<T>(HttpResponseMessage response, CancellationToken cancellationToken = default)
    {
        // On success any deserialization error propagates to the caller.
        if (response.IsSuccessStatusCode)
        {
            return await DeserializeAsync<T>(response);
        }
        else
        {
            // Error responses are first read as T too, since the server may return the same
            // envelope on failure.
            try
            {
                return await DeserializeAsync<T>(response);
            }
            catch (System.Exception exc)
            {
                logger.LogObject(response).LogError(exc, "Unable to deserialize unsuccessful request {request} as {type}", response?.RequestMessage?.RequestUri?.ToString(), typeof(T));
                // Only DataResponse<> types get a fallback; any other T yields default.
                if (typeof(T).IsGenericType && typeof(T).GetGenericTypeDefinition() == typeof(DataResponse<>))
                {
                    var message = await response.Content.ReadAsStringAsync();
                    return TryParseDataResponse<T>(message);
                }
                return default;
            }
        }
    }

    private T TryParseDataResponse<T>(string message)
    {
        // A failed parse is swallowed here and leaves dataResponse null, which selects the
        // raw-message branch below.
        DataResponse<Object> dataResponse = default;
        try
        {
            dataResponse = JsonSerializer.Deserialize<DataResponse<Object>>(message, DefaultJsonOptions);
        }
        catch (System.Exception)
        {
        }

        // Rebuilding DataResponse<> from T's own type argument gives exactly T, so the final cast
        // holds.
        var typeParameter = typeof(T).GetGenericArguments();
        var dataResponseType = typeof(DataResponse<>).MakeGenericType(typeParameter);
        var responseInstance = Activator.CreateInstance(dataResponseType);

        // The body was not a readable DataResponse, so the raw text becomes the StatusMessage and
        // StatusCode is set to 1000.
        if (dataResponse is null)
        {
            dataResponseType.GetProperty(nameof(DataResponse<object>.StatusMessage)).SetValue(responseInstance, message);
            dataResponseType.GetProperty(nameof(DataResponse<object>.StatusCode)).SetValue(responseInstance, 1000);
        }
        else
        {
            // The envelope parsed but its data did not fit T, so only the status fields and
            // TransactionId are copied and Data stays at its default.
            logger.LogWarning("Unable to deserialize to type {ExpectedType}. It is likely the expected payload type does not match the actual payload type.", typeof(T));
            dataResponseType.GetProperty(nameof(DataResponse<object>.StatusMessage)).SetValue(responseInstance, dataResponse.StatusMessage);
            dataResponseType.GetProperty(nameof(DataResponse<object>.StatusCode)).SetValue(responseInstance, dataResponse.StatusCode);
            dataResponseType.GetProperty(nameof(DataResponse<object>.TransactionId)).SetValue(responseInstance, dataResponse.TransactionId);
        }
        return (T)responseInstance;
    }
}
