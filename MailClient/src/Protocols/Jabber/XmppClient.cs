using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace MailClient.Protocols.Jabber
{
    /// <summary>
    /// A small XMPP client connection (RFC 6120) over TCP: the stream, SASL PLAIN login, resource
    /// binding, then stanzas sent as they are given and received as they come (StanzaReceived, on
    /// the connection's reading thread). Answers to iq requests are handed to the waiting SendIqAsync.
    /// </summary>
    public class XmppClient : IDisposable
    {
        public static readonly XNamespace ClientNs = "jabber:client";
        private static readonly XNamespace StreamNs = "http://etherx.jabber.org/streams";
        private static readonly XNamespace SaslNs = "urn:ietf:params:xml:ns:xmpp-sasl";
        private static readonly XNamespace BindNs = "urn:ietf:params:xml:ns:xmpp-bind";

        private readonly string host;
        private readonly int port;
        private readonly string domain;
        private readonly Dictionary<string, TaskCompletionSource<XElement>> pendingIqs = new Dictionary<string, TaskCompletionSource<XElement>>();
        private readonly object writeLock = new object();
        private TcpClient tcpClient;
        private Stream stream;
        private XmlReader reader;
        private int nextId;
        private bool closed;

        public XmppClient(string host, int port, string domain)
        {
            this.host = host;
            this.port = port;
            this.domain = domain;
        }

        /// <summary>
        /// Asks whether a server certificate the system does not trust is taken; with it set, the
        /// connection is TLS from its start (UseSSL). Null: a plain connection.
        /// </summary>
        public Func<X509Certificate, X509Chain, SslPolicyErrors, bool> ValidateCertificate { get; set; }

        /// <summary>The full address the server bound (user@domain/resource); null before login.</summary>
        public string Jid { get; private set; }

        /// <summary>The address without its resource.</summary>
        public string BareJid => Jid == null ? null : GetBareJid(Jid);

        public bool Connected { get; private set; }

        /// <summary>A stanza (message, presence, or an iq no one waits for) came.</summary>
        public event EventHandler<XElement> StanzaReceived;

        /// <summary>The connection ended (closed by either side or lost).</summary>
        public event EventHandler Disconnected;

        public static string GetBareJid(string jid)
        {
            int slash = jid.IndexOf('/');
            return slash < 0 ? jid : jid.Substring(0, slash);
        }

        /// <summary>The part after the slash (the nick of a room occupant); empty without one.</summary>
        public static string GetResource(string jid)
        {
            int slash = jid.IndexOf('/');
            return slash < 0 ? string.Empty : jid.Substring(slash + 1);
        }

        /// <summary>
        /// Connects, logs in with SASL PLAIN and binds the resource; then reads stanzas on a thread
        /// of its own. Throws AuthenticationException when the server refuses the login.
        /// </summary>
        public async Task ConnectAsync(string user, string password, string resource)
        {
            tcpClient = new TcpClient();
            await tcpClient.ConnectAsync(host, port).ConfigureAwait(false);
            stream = tcpClient.GetStream();
            if (ValidateCertificate != null)
            {
                var ssl = new SslStream(stream, false, (sender, certificate, chain, errors) => ValidateCertificate(certificate, chain, errors));
                try
                {
                    await ssl.AuthenticateAsClientAsync(domain).ConfigureAwait(false);
                }
                catch (System.Security.Authentication.AuthenticationException ex)
                {
                    // A certificate refused is the connection's failure, not the login's.
                    throw new IOException(ex.Message, ex);
                }
                stream = ssl;
            }
            await Task.Run(() => Login(user, password, resource)).ConfigureAwait(false);
            Connected = true;
            var thread = new Thread(ReadLoop) { IsBackground = true, Name = "XMPP " + Jid };
            thread.Start();
        }

        private void Login(string user, string password, string resource)
        {
            var features = OpenStream();
            if (!features.Elements(SaslNs + "mechanisms").Elements(SaslNs + "mechanism").Any(m => m.Value == "PLAIN"))
                throw new System.Security.Authentication.AuthenticationException("The server offers no plain login.");
            string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes("\0" + user + "\0" + password));
            Write(new XElement(SaslNs + "auth", new XAttribute("mechanism", "PLAIN"), credentials).ToString(SaveOptions.DisableFormatting));
            var answer = ReadElement();
            if (answer?.Name != SaslNs + "success")
                throw new System.Security.Authentication.AuthenticationException(answer?.Elements().FirstOrDefault()?.Name.LocalName ?? "not-authorized");
            features = OpenStream();
            string id = NewId();
            Write(new XElement(ClientNs + "iq", new XAttribute("type", "set"), new XAttribute("id", id),
                new XElement(BindNs + "bind", new XElement(BindNs + "resource", resource))).ToString(SaveOptions.DisableFormatting));
            var bound = ReadElement();
            Jid = bound?.Element(BindNs + "bind")?.Element(BindNs + "jid")?.Value
                ?? throw new IOException("The server bound no resource.");
        }

        /// <summary>Sends the stream header and reads the server's header and features.</summary>
        private XElement OpenStream()
        {
            Write($"<?xml version='1.0'?><stream:stream to='{SecurityElement(domain)}' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' version='1.0'>");
            reader = XmlReader.Create(stream, new XmlReaderSettings { IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Prohibit, CloseInput = false });
            reader.MoveToContent();
            if (reader.LocalName != "stream" || reader.NamespaceURI != StreamNs.NamespaceName)
                throw new IOException("The server did not open an XMPP stream.");
            reader.Read();
            return ReadElement(false) ?? throw new IOException("The server sent no stream features.");
        }

        private static string SecurityElement(string text) => System.Security.SecurityElement.Escape(text);

        /// <summary>
        /// The next element of the stream; null at its end. The reader is left on that element's end,
        /// so nothing more is read from the connection until the next call.
        /// </summary>
        private XElement ReadElement(bool advance = true)
        {
            if (advance && !reader.Read())
                return null;
            while (reader.NodeType != XmlNodeType.Element)
            {
                if (reader.NodeType == XmlNodeType.EndElement || !reader.Read())
                    return null;
            }
            using (var subtree = reader.ReadSubtree())
            {
                subtree.MoveToContent();
                return XElement.Load(subtree);
            }
        }

        private void ReadLoop()
        {
            try
            {
                XElement element;
                while ((element = ReadElement()) != null)
                {
                    if (element.Name == ClientNs + "iq" && (string)element.Attribute("type") is "result" or "error"
                        && TakePending((string)element.Attribute("id")) is TaskCompletionSource<XElement> waiting)
                    {
                        waiting.TrySetResult(element);
                        continue;
                    }
                    StanzaReceived?.Invoke(this, element);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is ObjectDisposedException || ex is SocketException)
            {
            }
            Close();
        }

        private TaskCompletionSource<XElement> TakePending(string id)
        {
            if (id == null)
                return null;
            lock (pendingIqs)
            {
                if (pendingIqs.TryGetValue(id, out var waiting))
                    pendingIqs.Remove(id);
                return waiting;
            }
        }

        public string NewId() => "m" + Interlocked.Increment(ref nextId).ToString() + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>Sends a stanza (made in the jabber:client namespace).</summary>
        public void Send(XElement stanza)
        {
            if (!Connected)
                throw new IOException("The XMPP connection is closed.");
            Write(stanza.ToString(SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces));
        }

        /// <summary>Sends an iq (its id is set when it has none) and waits for the server's answer.</summary>
        public async Task<XElement> SendIqAsync(XElement iq, CancellationToken cancellationToken = default)
        {
            string id = (string)iq.Attribute("id") ?? NewId();
            iq.SetAttributeValue("id", id);
            var waiting = new TaskCompletionSource<XElement>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (pendingIqs)
                pendingIqs[id] = waiting;
            Send(iq);
            using (cancellationToken.Register(() => waiting.TrySetCanceled()))
                return await waiting.Task.ConfigureAwait(false);
        }

        private void Write(string xml)
        {
            var bytes = Encoding.UTF8.GetBytes(xml);
            try
            {
                lock (writeLock)
                    stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is SocketException)
            {
                throw new IOException(ex.Message, ex);
            }
        }

        /// <summary>Ends the stream and the connection; waiting requests fail.</summary>
        public void Close()
        {
            lock (writeLock)
            {
                if (closed)
                    return;
                closed = true;
            }
            bool wasConnected = Connected;
            if (Connected)
            {
                try
                {
                    Write("</stream:stream>");
                }
                catch (IOException)
                {
                }
            }
            Connected = false;
            tcpClient?.Close();
            List<TaskCompletionSource<XElement>> waiting;
            lock (pendingIqs)
            {
                waiting = pendingIqs.Values.ToList();
                pendingIqs.Clear();
            }
            foreach (var w in waiting)
                w.TrySetException(new IOException("The XMPP connection is closed."));
            if (wasConnected)
                Disconnected?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose() => Close();
    }
}
