// Stand-in for the VMS server and its cameras: serves the channels of channels.txt over HTTP on
// 127.0.0.1 to one user, draws each camera's picture (its title and the frame's time), has
// recorded every channel since it started, zooms, and prints the commands it gets.
// Usage: VmsServer.exe PORT USER [PASSWORD] [CHANNELS_FILE]
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace VmsServer
{
    internal class Camera
    {
        public string Id;
        public string Title;
        public Color Background;
        public double Zoom = 1;
        public double ZoomSpeed;
        public DateTime ZoomChanged;

        /// <summary>
        /// The zoom doubles (or halves) each second at speed 1 (or -1), between 1 and 4.
        /// </summary>
        public double UpdateZoom()
        {
            lock (this)
            {
                var now = DateTime.UtcNow;
                Zoom = Math.Max(1, Math.Min(4, Zoom * Math.Pow(2, ZoomSpeed * (now - ZoomChanged).TotalSeconds)));
                ZoomChanged = now;
                return Zoom;
            }
        }
    }

    internal static class Program
    {
        private static readonly Color[] Backgrounds = { Color.DarkSlateBlue, Color.DarkGreen, Color.DarkRed, Color.DarkOliveGreen, Color.Teal };
        private static readonly object drawing = new object();
        private static readonly DateTime Started = Whole(DateTime.UtcNow);
        private static string[] lines;
        private static Camera[] cameras;
        private static string authorization;

        private static void Main(string[] args)
        {
            var port = int.Parse(args[0]);
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(args[1] + ":" + (args.Length > 2 ? args[2] : "")));
            var file = args.Length > 3 ? args[3] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "channels.txt");
            lines = File.ReadAllLines(file).Where(line => line.Trim().Length > 0 && !line.StartsWith("#")).ToArray();
            cameras = lines.Select(line => line.Split('|'))
                .Select((fields, i) => new Camera { Id = fields[0], Title = fields[1], Background = Backgrounds[i % Backgrounds.Length] })
                .ToArray();

            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
            listener.Start();
            Console.WriteLine("VMS server stand-in listening on 127.0.0.1:{0} with {1} channels", port, cameras.Length);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var camera = cameras.FirstOrDefault(c => c.Id == request.QueryString["channel"]);
                if (request.Headers["Authorization"] != authorization)
                {
                    response.StatusCode = 401;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"VMS\"");
                }
                else if (request.Url.AbsolutePath == "/channels")
                {
                    Write(response, "text/plain", Encoding.UTF8.GetBytes(string.Join("\n", lines)));
                }
                else if (camera == null)
                {
                    response.StatusCode = 404;
                }
                else if (request.Url.AbsolutePath == "/frame")
                {
                    // Live is now; a time outside the recording is clamped to it.
                    var now = Whole(DateTime.UtcNow);
                    var time = request.QueryString["time"] == null ? now
                        : Whole(DateTime.Parse(request.QueryString["time"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToUniversalTime());
                    time = time < Started ? Started : time > now ? now : time;
                    response.AddHeader("X-Time", time.ToString("o", CultureInfo.InvariantCulture));
                    response.AddHeader("X-Recorded-From", Started.ToString("o", CultureInfo.InvariantCulture));
                    response.AddHeader("X-Recorded-To", now.ToString("o", CultureInfo.InvariantCulture));
                    Write(response, "image/png", Draw(camera, time));
                }
                else if (request.Url.AbsolutePath == "/zoom")
                {
                    lock (camera)
                    {
                        camera.UpdateZoom();
                        camera.ZoomSpeed = double.Parse(request.QueryString["speed"], CultureInfo.InvariantCulture);
                    }
                    Console.WriteLine("zoom on channel {0} ({1}) at speed {2}", camera.Id, camera.Title, camera.ZoomSpeed);
                }
                else if (request.Url.AbsolutePath == "/autofocus" || request.Url.AbsolutePath == "/autoiris")
                {
                    Console.WriteLine("{0} on channel {1} ({2})", request.Url.AbsolutePath.Substring(1), camera.Id, camera.Title);
                }
                else
                {
                    response.StatusCode = 404;
                }
                response.Close();
            }
            catch (Exception ex)
            {
                // Also a client that left before its answer; the connection is dropped.
                Console.WriteLine("{0} {1}: {2}", request.HttpMethod, request.Url, ex.Message);
                response.Abort();
            }
        }

        /// <summary>
        /// The cameras record a frame a second.
        /// </summary>
        private static DateTime Whole(DateTime time)
        {
            return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
        }

        /// <summary>
        /// One frame at a time: libgdiplus does not draw text on several threads at once.
        /// </summary>
        private static byte[] Draw(Camera camera, DateTime time)
        {
            lock (drawing)
            using (var bitmap = new Bitmap(640, 480))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 36, FontStyle.Bold))
            using (var timeFont = new Font(FontFamily.GenericSansSerif, 24))
            using (var stream = new MemoryStream())
            {
                var center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                graphics.Clear(camera.Background);
                var zoom = (float)camera.UpdateZoom();
                graphics.TranslateTransform(320, 240);
                graphics.ScaleTransform(zoom, zoom);
                graphics.TranslateTransform(-320, -240);
                graphics.DrawString(camera.Title, titleFont, Brushes.White, new RectangleF(0, 0, 640, 320), center);
                graphics.DrawString(time.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), timeFont, Brushes.White, new RectangleF(0, 320, 640, 100), center);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static void Write(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
