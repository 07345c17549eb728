using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace MailClient.Protocols.TurkCell
{
    /// <summary>
    /// Writes each request (method, URI, headers) and its response's status line to the protocol
    /// log. The Authorization header is written only when authLog is on.
    /// </summary>
    public class TurkCellHttpClientLoggingHandler : DelegatingHandler
    {
        private readonly TextWriter writer;
        private readonly bool authLog;

        public TurkCellHttpClientLoggingHandler(HttpMessageHandler innerHandler, TextWriter writer, bool authLog)
            : base(innerHandler)
        {
            this.writer = writer;
            this.authLog = authLog;
        }

        /// <summary>Writes the request under the caption (where in the sending it is logged).</summary>
        public Task LogRequest(HttpRequestMessage request, CancellationToken cancellationToken, string caption)
        {
            var headers = request.Headers.Where(h => authLog || h.Key != "Authorization").Select(h => "\n" + h.Key + ": " + string.Join(", ", h.Value));
            Write(caption + ": " + request.Method + " " + request.RequestUri + string.Concat(headers));
            return Task.CompletedTask;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            await LogRequest(request, cancellationToken, "Request").ConfigureAwait(false);
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            Write("Response: " + (int)response.StatusCode + " " + response.ReasonPhrase + " for " + request.RequestUri);
            return response;
        }

        private void Write(string text)
        {
            // Requests may be sent from many threads at once; their lines must not mix.
            lock (writer)
                writer.WriteLine(text);
        }
    }
}
