/*
 * Sends each request with the stored bearer token and a JSON Accept header, then checks the
 * response for a refreshed token and for a 401. AuthService.Shared.AuthToken is the shared state.
 * It is read before every send and overwritten when the server returns an X-AUTH header, so the
 * next request carries the new token.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BrisaZo.Auth;

namespace BrisaZo.Communications
{
    public class AuthenticatedHttpClientHandler : HttpClientHandler
    {
        public delegate void NotAuthorizedDelegate();
        /// <summary>
        /// Raised after a 401 response and before that response goes back to the caller. When
        /// nothing is subscribed, nothing happens.
        /// </summary>
        public event NotAuthorizedDelegate OnNotAuthorized;

        readonly string[] types = { "html", "text", "xml", "json", "txt", "x-www-form-urlencoded" };
        
        public AuthenticatedHttpClientHandler()
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage req, CancellationToken cancellationToken)
        {
            var uniqueId = Guid.NewGuid().ToString();
            var logPrefix = $"[{uniqueId} -   Request]";

            // The Authorization header is set on every request, with an empty token value when
            // none is held.
            req.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AuthService.Shared.AuthToken ?? "");
            // Add appends rather than replaces, so any Accept value the caller set stays and this
            // one is added beside it.
            req.Headers.Add("Accept", "application/json");
            var resp = await base.SendAsync(req, cancellationToken).ConfigureAwait(true);

            if (resp.Headers.TryGetValues("X-AUTH", out System.Collections.Generic.IEnumerable<string> authToken))
            {
                // When several X-AUTH values arrive, only the first is stored.
                AuthService.Shared.AuthToken = authToken.First();
            }

            if (resp.StatusCode == HttpStatusCode.Unauthorized)
            {
                OnNotAuthorized?.Invoke();
            }

            return resp;
        }

        bool IsTextBasedContentType(System.Net.Http.Headers.HttpHeaders headers)
        {
            if (!headers.TryGetValues("Content-Type", out System.Collections.Generic.IEnumerable<string> values))
                return false;

            var header = string.Join(" ", values).ToLowerInvariant();

            // This is a substring match, so "application/json; charset=utf-8" matches on "json"
            // and gives true.
            return types.Any(t => header.Contains(t));
        }
    }
}
