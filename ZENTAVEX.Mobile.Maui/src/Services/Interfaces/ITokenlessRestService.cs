/*
 * Basic REST calls that IRestService extends: set a base URL, then Post and Get.
 */
using ZENTAVEX.Mobile.Maui.Models;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces;

public interface ITokenlessRestService
    {
        void SetBaseUrl(string url);
        /// <summary>
        /// Each call comes in two forms: one deserializes the response into T and one returns the
        /// raw HttpResponseMessage, and every call takes an optional CancellationToken.
        /// </summary>
        Task<T> Post<T>(string endpoint, object data, CancellationToken cancellationToken = default);
        Task<HttpResponseMessage> Post(string endpoint, object data, CancellationToken cancellationToken = default);
        Task<T> PostNoLog<T>(string endpoint, object data, CancellationToken cancellationToken = default);
        Task<T> Get<T>(string endpoint, CancellationToken cancellationToken = default);
        Task<HttpResponseMessage> Get(string endpoint, CancellationToken cancellationToken = default);
    }
