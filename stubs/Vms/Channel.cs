// Stand-in for the VMS maker's client SDK (Vms.Client): a camera channel of the VMS server.
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace Vms.Client
{
    public interface IChannel
    {
        string Id { get; }
        string Title { get; }
        bool CanAutoFocus { get; }
        bool CanAutoIris { get; }
        bool CanPanTilt { get; }

        IVideoSource CreateVideoSource();

        Task AutoFocusAsync();

        Task AutoIrisAsync();

        /// <summary>
        /// Zooms in (speed above 0) or out (below 0) until a speed of 0 stops it; 1 is the
        /// fastest.
        /// </summary>
        Task ZoomAsync(float speed);
    }

    public interface IBookmark
    {
        System.DateTime From { get; }
        System.DateTime To { get; }
        string Title { get; }
    }

    internal class Channel : IChannel
    {
        private readonly VmsClient client;

        public Channel(VmsClient client, string id, string title, bool canAutoFocus, bool canAutoIris, bool canPanTilt)
        {
            this.client = client;
            Id = id;
            Title = title;
            CanAutoFocus = canAutoFocus;
            CanAutoIris = canAutoIris;
            CanPanTilt = canPanTilt;
        }

        public string Id { get; }
        public string Title { get; }
        public bool CanAutoFocus { get; }
        public bool CanAutoIris { get; }
        public bool CanPanTilt { get; }

        public IVideoSource CreateVideoSource()
        {
            return new VideoSource(client, this);
        }

        public Task AutoFocusAsync()
        {
            return SendCommandAsync("autofocus");
        }

        public Task AutoIrisAsync()
        {
            return SendCommandAsync("autoiris");
        }

        public Task ZoomAsync(float speed)
        {
            return SendCommandAsync("zoom", "&speed=" + speed.ToString(CultureInfo.InvariantCulture));
        }

        private async Task SendCommandAsync(string command, string arguments = "")
        {
            (await client.SendAsync(HttpMethod.Post, command + "?channel=" + System.Uri.EscapeDataString(Id) + arguments).ConfigureAwait(false)).Dispose();
        }
    }
}
