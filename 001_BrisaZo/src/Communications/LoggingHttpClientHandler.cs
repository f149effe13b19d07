/*
 * Passes each request on exactly as the caller built it, then inspects the response. An X-AUTH
 * header replaces the token held in AuthService.Shared, and a 401 raises OnNotAuthorized. It adds
 * no Authorization or Accept header.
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
    public class LoggingHttpClientHandler : HttpClientHandler
    {
        public delegate void NotAuthorizedDelegate();

        /// <summary>
        /// Raised only for 401 responses, before the response is returned. With no subscribers the
        /// call is skipped.
        /// </summary>
        public event NotAuthorizedDelegate OnNotAuthorized;
        readonly string[] types = { "html", "text", "xml", "json", "txt", "x-www-form-urlencoded" };

        public LoggingHttpClientHandler()
        { }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage req, CancellationToken cancellationToken)
        {
            var uniqueId = Guid.NewGuid().ToString();
            var logPrefix = $"[{uniqueId} -   Request]";

            var resp = await base.SendAsync(req, cancellationToken).ConfigureAwait(true);

            if (resp.Headers.TryGetValues("X-AUTH", out var authToken))
            {
                // Only the first X-AUTH value is kept. The new token is used by whichever handler
                // next reads AuthService.Shared.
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
            if (!headers.TryGetValues("Content-Type", out var values))
                return false;

            // Multiple Content-Type values are joined with spaces and lowercased, so the check
            // against the types list ignores case.
            var header = string.Join(" ", values).ToLowerInvariant();

            return types.Any(t => header.Contains(t));
        }
    }
}
