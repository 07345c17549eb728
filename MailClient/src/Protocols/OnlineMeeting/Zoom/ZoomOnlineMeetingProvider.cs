using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting.Zoom
{
    /// <summary>Zoom meetings of one Zoom sign-in.</summary>
    public class ZoomOnlineMeetingProvider : OnlineMeetingServiceProvider
    {
        /// <summary>Zoom's OAuth server; the ZoomServer setting names another.</summary>
        public const string DefaultServer = "https://zoom.us/";

        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public ZoomOnlineMeetingProvider(OnlineMeetingManager manager, ZoomAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        /// <summary>
        /// Tells Zoom (POST oauth/revoke, as the application of the key and secret) that the
        /// access token is no longer used, and forgets it. A server that can't be reached or
        /// refuses leaves the token to expire on its own.
        /// </summary>
        public void RevokeAccessToken(string applicationKey, string secretKey)
        {
            var configuration = (ZoomAccountConfiguration)Configuration;
            if (string.IsNullOrEmpty(configuration.AccessToken))
                return;
            string server = Program.Settings?.ZoomServer;
            var uri = new Uri(new Uri(string.IsNullOrEmpty(server) ? DefaultServer : server.TrimEnd('/') + "/"), "oauth/revoke");
            using var request = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Content = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("token", configuration.AccessToken) })
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(applicationKey + ":" + secretKey)));
            try
            {
                using var response = http.SendAsync(request).GetAwaiter().GetResult();
            }
            catch (HttpRequestException)
            {
            }
            catch (TaskCanceledException)
            {
            }
            configuration.AccessToken = null;
        }
    }
}
