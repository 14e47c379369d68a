/*
 * Adds token handling to the tokenless REST calls and deserializes responses into a given type.
 */
using ZENTAVEX.Mobile.Maui.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces;

public interface IRestService : ITokenlessRestService
    {
        /// <summary>
        /// Takes one callback that checks an AuthResult and another that renews authentication
        /// asynchronously.
        /// </summary>
        void Init(Func<AuthResult, bool> validateToken, Func<Task<AuthResult>> renewAuth);
        Task<T> DeserializeAsync<T>(HttpResponseMessage response, CancellationToken cancellationToken = default);
    }
