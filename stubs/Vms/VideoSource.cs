// Stand-in for the VMS maker's client SDK (Vms.Client): the video of one channel, live or recorded,
// fetched from the VMS server frame by frame.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Vms.Common;

namespace Vms.Client
{
    public enum SourceType
    {
        None,
        Live,
        Archive,
    }

    public interface IVideoSource
    {
        /// <summary>
        /// Raised after each frame, from the thread that fetched it, with the frame's time, type and
        /// the recorded ranges; Stop raises it with SourceType.None.
        /// </summary>
        event EventHandler<VideoSourceStateUpdatedEventArgs> VideoSourceStateUpdated;

        void StartLive(bool isMain);

        /// <summary>
        /// Plays the recording from time at speed times real time; a negative speed runs back.
        /// </summary>
        void StartArchive(DateTime time, bool isMain, int speed);

        void Stop();

        void Pause();

        void Resume();

        void NextFrame();

        void PreviousFrame();
    }

    public class VideoSourceStateUpdatedEventArgs : EventArgs
    {
        public VideoSourceStateUpdatedEventArgs(DateTime time, SourceType type, IEnumerable<Range> boundaries)
        {
            Time = time;
            Type = type;
            Boundaries = boundaries;
        }

        public DateTime Time { get; }
        public SourceType Type { get; }
        public IEnumerable<Range> Boundaries { get; }
    }

    internal class FrameEventArgs : EventArgs
    {
        public FrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; }
    }

    internal class VideoSource : IVideoSource
    {
        /// <summary>
        /// How often a frame is fetched. The stand-in server records a frame a second.
        /// </summary>
        private const int FetchInterval = 250;
        private static readonly TimeSpan FrameDuration = TimeSpan.FromSeconds(1);

        private readonly object sync = new object();
        private readonly VmsClient client;
        private readonly Channel channel;
        private int generation;
        private SourceType type;
        private DateTime time;
        private DateTime frameTime;
        private int speed;
        private IEnumerable<Range> boundaries;

        public VideoSource(VmsClient client, Channel channel)
        {
            this.client = client;
            this.channel = channel;
        }

        public event EventHandler<VideoSourceStateUpdatedEventArgs> VideoSourceStateUpdated;

        /// <summary>
        /// Raised with each new frame, for the VideoPresenter, which then owns it.
        /// </summary>
        internal event EventHandler<FrameEventArgs> FrameReceived;

        public void StartLive(bool isMain)
        {
            Start(SourceType.Live, DateTime.UtcNow, 1);
        }

        public void StartArchive(DateTime time, bool isMain, int speed)
        {
            Start(SourceType.Archive, time.ToUniversalTime(), speed);
        }

        public void Stop()
        {
            lock (sync)
            {
                generation++;
                type = SourceType.None;
            }
            client.Post(() => VideoSourceStateUpdated?.Invoke(this,
                new VideoSourceStateUpdatedEventArgs(frameTime, SourceType.None, boundaries)));
        }

        /// <summary>
        /// Holds the frame shown; the frame steps start from it.
        /// </summary>
        public void Pause()
        {
            lock (sync)
            {
                generation++;
                time = frameTime;
            }
        }

        public void Resume()
        {
            int current;
            lock (sync)
            {
                current = ++generation;
            }
            Task.Run(() => RunAsync(current));
        }

        public void NextFrame()
        {
            Step(1);
        }

        public void PreviousFrame()
        {
            Step(-1);
        }

        private void Start(SourceType type, DateTime time, int speed)
        {
            int current;
            lock (sync)
            {
                current = ++generation;
                this.type = type;
                this.time = time;
                this.speed = speed;
            }
            Task.Run(() => RunAsync(current));
        }

        /// <summary>
        /// A step shows the recording, one frame from the last one asked for.
        /// </summary>
        private void Step(int frames)
        {
            string query;
            int current;
            lock (sync)
            {
                type = SourceType.Archive;
                time += TimeSpan.FromTicks(FrameDuration.Ticks * frames);
                query = Query();
                current = generation;
            }
            Task.Run(() => FetchAsync(query, SourceType.Archive, current));
        }

        private async Task RunAsync(int current)
        {
            while (!client.IsTerminated)
            {
                string query;
                SourceType queried;
                lock (sync)
                {
                    if (current != generation)
                    {
                        return;
                    }
                    queried = type;
                    query = Query();
                    if (type == SourceType.Archive)
                    {
                        time += TimeSpan.FromTicks(TimeSpan.TicksPerMillisecond * FetchInterval * speed);
                    }
                }
                await FetchAsync(query, queried, current).ConfigureAwait(false);
                await Task.Delay(FetchInterval).ConfigureAwait(false);
            }
        }

        private string Query()
        {
            var query = "frame?channel=" + Uri.EscapeDataString(channel.Id);
            if (type == SourceType.Archive)
            {
                query += "&time=" + Uri.EscapeDataString(time.ToString("o", CultureInfo.InvariantCulture));
            }
            return query;
        }

        /// <summary>
        /// Fetches one frame; the server answers with the frame's time and the recorded range in
        /// the headers X-Time, X-Recorded-From and X-Recorded-To.
        /// </summary>
        private async Task FetchAsync(string query, SourceType queried, int current)
        {
            Bitmap frame;
            DateTime shown, from, to;
            try
            {
                using (var response = await client.SendAsync(HttpMethod.Get, query).ConfigureAwait(false))
                using (var stream = new MemoryStream(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false)))
                using (var image = Image.FromStream(stream))
                {
                    frame = new Bitmap(image);
                    shown = Header(response, "X-Time");
                    from = Header(response, "X-Recorded-From");
                    to = Header(response, "X-Recorded-To");
                }
            }
            catch (HttpRequestException)
            {
                // A lost server is reported by the client's keep-alive.
                return;
            }
            catch (OperationCanceledException)
            {
                return;
            }

            lock (sync)
            {
                if (current != generation || client.IsTerminated)
                {
                    return;
                }
                frameTime = shown;
                // Playback that runs past either end of the recording waits there.
                if (time < from)
                {
                    time = from;
                }
                else if (time > to)
                {
                    time = to;
                }
                boundaries = new[] { new Range(from, to) };
            }
            client.Post(() => FrameReceived?.Invoke(this, new FrameEventArgs(frame)));
            VideoSourceStateUpdated?.Invoke(this, new VideoSourceStateUpdatedEventArgs(shown, queried, boundaries));
        }

        private static DateTime Header(HttpResponseMessage response, string name)
        {
            return DateTime.Parse(response.Headers.GetValues(name).First(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
