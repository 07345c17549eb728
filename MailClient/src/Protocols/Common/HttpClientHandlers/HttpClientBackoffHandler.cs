using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace MailClient.Protocols.Common.HttpClientHandlers
{
    /// <summary>
    /// Sends a request again when the server answers that it is too busy (429 or 503): after the
    /// delay its Retry-After asks for (at most a minute), else after 1, 2, 4 s; three tries more
    /// at most, then the last answer stands.
    /// </summary>
    public class HttpClientBackoffHandler : DelegatingHandler
    {
        private const int MaxRetries = 3;
        private static readonly TimeSpan MaxDelay = TimeSpan.FromMinutes(1);

        public HttpClientBackoffHandler(HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            for (int retry = 0; ; retry++)
            {
                var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                if (retry == MaxRetries || (response.StatusCode != (HttpStatusCode)429 && response.StatusCode != HttpStatusCode.ServiceUnavailable))
                    return response;

                var retryAfter = response.Headers.RetryAfter;
                var delay = retryAfter?.Delta ?? (retryAfter?.Date - DateTimeOffset.UtcNow) ?? TimeSpan.FromSeconds(1 << retry);
                if (delay > MaxDelay)
                    return response;
                response.Dispose();
                await Task.Delay(delay < TimeSpan.Zero ? TimeSpan.Zero : delay, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
