using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace System.Net.Http
{
    /// <summary>
    /// The plaintext stream filter of newer .NET's SocketsHttpHandler. .NET Framework 4.8 has no
    /// such handler: no HttpClientHandler holds one, so none is ever made and a look for one
    /// inside a handler finds nothing.
    /// </summary>
    internal sealed class SocketsHttpHandler
    {
        private SocketsHttpHandler()
        {
        }

        public Func<SocketsHttpPlaintextStreamFilterContext, CancellationToken, ValueTask<Stream>> PlaintextStreamFilter { get; set; }
    }

    /// <summary>What the plaintext stream filter is given for a new connection.</summary>
    internal sealed class SocketsHttpPlaintextStreamFilterContext
    {
        private SocketsHttpPlaintextStreamFilterContext()
        {
        }

        public HttpRequestMessage InitialRequestMessage { get; }

        public Stream PlaintextStream { get; }
    }
}
