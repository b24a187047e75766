// Stand-in for the VMS maker's video control (Vms.Controls): paints the newest frame of its video
// source, scaled into itself.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Vms.Client;

namespace Vms.Controls
{
    public class VideoPresenter : Control
    {
        private IVideoSource videoSource;
        private Bitmap frame;

        public VideoPresenter()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        /// <summary>
        /// Pan and tilt are the camera's own; the stand-in keeps the flag only.
        /// </summary>
        public bool PanTiltEnabled { get; set; }

        public IVideoSource VideoSource
        {
            get { return videoSource; }
            set
            {
                if (videoSource is VideoSource previous)
                {
                    previous.FrameReceived -= VideoSource_FrameReceived;
                }
                videoSource = value;
                if (videoSource is VideoSource source)
                {
                    source.FrameReceived += VideoSource_FrameReceived;
                }
            }
        }

        /// <summary>
        /// Writes the frame shown as PNG.
        /// </summary>
        public void SaveFrame(Stream stream)
        {
            frame.Save(stream, ImageFormat.Png);
        }

        private void VideoSource_FrameReceived(object sender, FrameEventArgs e)
        {
            var previous = frame;
            frame = e.Frame;
            previous?.Dispose();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (frame != null)
            {
                var scale = Math.Min((float)ClientSize.Width / frame.Width, (float)ClientSize.Height / frame.Height);
                var size = new Size((int)(frame.Width * scale), (int)(frame.Height * scale));
                var location = new Point((ClientSize.Width - size.Width) / 2, (ClientSize.Height - size.Height) / 2);
                e.Graphics.DrawImage(frame, new Rectangle(location, size));
            }
        }
    }
}
