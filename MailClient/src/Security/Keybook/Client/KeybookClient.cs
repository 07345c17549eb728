using System;
using System.Collections.Generic;
using System.Net.Http;

namespace MailClient.Security.Keybook.Client
{
    /// <summary>
    /// Talks to the keybook, the OpenPGP key server where people find each other's public keys,
    /// through its HKP interface (/pks/add, /pks/lookup).
    /// </summary>
    public class KeybookClient
    {
        public const string DefaultServer = "https://keybook.vendorapp.example/";

        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Uri server;

        /// <summary>The server of the KeybookServer setting, else the default one.</summary>
        public KeybookClient(string server)
        {
            this.server = new Uri(string.IsNullOrEmpty(server) ? DefaultServer : server.TrimEnd('/') + "/");
        }

        /// <exception cref="HttpRequestException">The server could not be reached or refused the key.</exception>
        public void Upload(string armoredPublicKey)
        {
            var content = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("keytext", armoredPublicKey) });
            using var response = http.PostAsync(new Uri(server, "pks/add"), content).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();
        }
    }
}
