// Stand-in for the VMS maker's client SDK (Vms.Client): the client that connects to the VMS server
// over HTTP, or HTTPS when IsHttps, with Basic authentication.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Vms.Client
{
    public interface IVmsClient
    {
        string Host { get; set; }
        int Port { get; set; }
        string User { get; set; }
        string Password { get; set; }
        bool IsHttps { get; set; }

        event EventHandler<NotificationConnectedEventArgs> NotificationConnected;
        event EventHandler<NotificationDisconnectedEventArgs> NotificationDisconnected;
        event EventHandler<ChannelsUpdatedEventArgs> ChannelsUpdated;
        event EventHandler<UserButtonsUpdatedEventArgs> UserButtonsUpdated;

        /// <summary>
        /// Returns at once and connects in the background; the events are raised on the
        /// SynchronizationContext of the caller.
        /// </summary>
        void BeginConnect();

        /// <summary>
        /// Ends the connection and every video source of the client; no event follows.
        /// </summary>
        void Terminate();
    }

    public static class VmsClientFactory
    {
        public static IVmsClient Create()
        {
            return new VmsClient();
        }
    }

    public class NotificationConnectedEventArgs : EventArgs
    {
    }

    public class NotificationDisconnectedEventArgs : EventArgs
    {
        public NotificationDisconnectedEventArgs(bool connectionAborted, string reason)
        {
            ConnectionAborted = connectionAborted;
            Reason = reason;
        }

        /// <summary>
        /// True when an established connection was lost; false when connecting failed.
        /// </summary>
        public bool ConnectionAborted { get; }

        public string Reason { get; }
    }

    public class ChannelsUpdatedEventArgs : EventArgs
    {
        public ChannelsUpdatedEventArgs(IDictionary<string, IChannel> values)
        {
            Values = values;
        }

        /// <summary>
        /// The server's channels by Id.
        /// </summary>
        public IDictionary<string, IChannel> Values { get; }
    }

    public class UserButtonsUpdatedEventArgs : EventArgs
    {
    }

    internal class VmsClient : IVmsClient
    {
        private const int KeepAliveInterval = 2000;

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private SynchronizationContext context;
        private HttpClient http;

        public string Host { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public bool IsHttps { get; set; }

        public event EventHandler<NotificationConnectedEventArgs> NotificationConnected;
        public event EventHandler<NotificationDisconnectedEventArgs> NotificationDisconnected;
        public event EventHandler<ChannelsUpdatedEventArgs> ChannelsUpdated;
        // The stand-in server has no user buttons, so this is never raised.
#pragma warning disable 67
        public event EventHandler<UserButtonsUpdatedEventArgs> UserButtonsUpdated;
#pragma warning restore 67

        internal bool IsTerminated
        {
            get { return cancel.IsCancellationRequested; }
        }

        public void BeginConnect()
        {
            context = SynchronizationContext.Current ?? new SynchronizationContext();
            http = new HttpClient();
            http.BaseAddress = new Uri(string.Format("{0}://{1}:{2}/", IsHttps ? "https" : "http", Host, Port));
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password)));
            Task.Run(() => RunAsync());
        }

        public void Terminate()
        {
            cancel.Cancel();
        }

        /// <summary>
        /// Logs in by fetching the channel list, then fetches it again every few seconds to tell
        /// that the server is still there.
        /// </summary>
        private async Task RunAsync()
        {
            var connected = false;
            try
            {
                var channels = await GetStringAsync("channels").ConfigureAwait(false);
                connected = true;
                Post(() => NotificationConnected?.Invoke(this, new NotificationConnectedEventArgs()));
                var values = ParseChannels(channels);
                Post(() => ChannelsUpdated?.Invoke(this, new ChannelsUpdatedEventArgs(values)));
                while (true)
                {
                    await Task.Delay(KeepAliveInterval, cancel.Token).ConfigureAwait(false);
                    await GetStringAsync("channels").ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                var reason = ex.GetBaseException().Message;
                Post(() => NotificationDisconnected?.Invoke(this, new NotificationDisconnectedEventArgs(connected, reason)));
            }
        }

        /// <summary>
        /// One line a channel: id|title|abilities, the abilities a comma list of focus, iris and
        /// pantilt.
        /// </summary>
        private IDictionary<string, IChannel> ParseChannels(string text)
        {
            var values = new Dictionary<string, IChannel>();
            foreach (var line in text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = line.Trim().Split('|');
                var abilities = fields[2].Split(',');
                values[fields[0]] = new Channel(this, fields[0], fields[1],
                    abilities.Contains("focus"), abilities.Contains("iris"), abilities.Contains("pantilt"));
            }
            return values;
        }

        private async Task<string> GetStringAsync(string path)
        {
            using (var response = await SendAsync(HttpMethod.Get, path).ConfigureAwait(false))
            {
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A refused request throws HttpRequestException with the status, e.g. "401 Unauthorized".
        /// </summary>
        internal async Task<HttpResponseMessage> SendAsync(HttpMethod method, string path)
        {
            var response = await http.SendAsync(new HttpRequestMessage(method, path), cancel.Token).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                response.Dispose();
                throw new HttpRequestException(string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase));
            }
            return response;
        }

        /// <summary>
        /// Runs the action on the context of BeginConnect, unless the client is terminated by then.
        /// </summary>
        internal void Post(Action action)
        {
            context.Post(state =>
            {
                if (!IsTerminated)
                {
                    action();
                }
            }, null);
        }
    }
}
