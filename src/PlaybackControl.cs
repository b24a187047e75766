/*
 * Drives an IVideoSource through live and archive playback and draws a timeline strip under a
 * status readout. Play, Pause, Resume, Stop, Next and Previous pass commands to the source and
 * record the resulting Status. The source reports back through VideoSourceStateUpdated, whose
 * handler stores the current time, source type and recorded ranges and uses BeginInvoke to move
 * label changes and repaints onto the control's thread. OnPaint puts the current time at the
 * centre at three pixels per second and draws minute ticks, the ranges and any Bookmarks. _sync
 * guards _sourceType and _boundaries between the handler and painting. The VideoSource setter
 * writes to the presenter, so VideoPresenter is assigned first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vms.Client;
using Vms.Common;
using System.IO;

namespace VmsCommandline
{
    public partial class PlaybackControl : UserControl
    {

        /// <summary>
        /// Starts from the application settings; the snapshot click handler overwrites it with the
        /// same text stripped of invalid path characters.
        /// </summary>
        public string snapshot_dir = Properties.Settings.Default.snapshot_dir;

        public enum Status
        {
            Stopped,
            Playing,
            Paused,
            Rewinding,
            FastForwarding,
        }

        /// <summary>
        /// Milliseconds since the Unix epoch at the last time-label refresh; the label refreshes
        /// only after the reported time moves at least _STEP_DURATION away in either direction, so
        /// rewinding refreshes it too.
        /// </summary>
        private long _lastStepTime;
        /// <summary>
        /// Sign and size pick the status: -4 gives Rewinding shown as "REW x4", 1 gives Playing,
        /// and 8 gives FastForwarding shown as "FFx8".
        /// </summary>
        private int _speed = 1;
        private IChannel _channel;
        /// <summary>
        /// Last time reported by the source, starting at the epoch; Play(isMain, speed) restarts
        /// archive playback from it.
        /// </summary>
        private DateTime _time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private Vms.Controls.VideoPresenter _videoPresenter;
        private IVideoSource _videoSource;
        /// <summary>
        /// Starts as Stopped, the first enum member, matching the designer's STOP label.
        /// </summary>
        private Status _status;
        /// <summary>
        /// Guards _sourceType and _boundaries, which the state handler writes and painting reads.
        /// </summary>
        private readonly object _sync = new object();
        private Label _timeLabel;
        private Label _statusLabel;
        /// <summary>
        /// Ranges from the latest state update, replaced as a whole on each event.
        /// </summary>
        private IEnumerable<Range> _boundaries;
        private SourceType _sourceType;
        private bool _isMain = true;
        private readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private const long _STEP_DURATION = 1000;
        private Label _liveLabel;
        /// <summary>
        /// Timeline scale in pixels per second; at the designer width of 804 the strip spans 268
        /// seconds.
        /// </summary>
        private const int _SECOND_WIDTH = 3;
        private Button _snapshotButton;


        [Browsable(false)]
        public IChannel Channel
        {
            get { return _channel; }

            set
            {
                if (value != _channel)
                {
                    _channel = value;
                }
            }
        }

        public Status PlaybackStatus { get { return _status; } }

        public IEnumerable<IBookmark> Bookmarks { get; set; }

        public IVideoSource VideoSource
        {
            get { return _videoSource; }
            set
            {
                // Unsubscribe from the old source before replacing it so its updates stop reaching
                // this control.
                if (_videoSource != null)
                {
                    _videoSource.VideoSourceStateUpdated -= VideoSourceStateUpdated;
                }

                _videoSource = value;
                if (_videoSource != null)
                {
                    _videoSource.VideoSourceStateUpdated += VideoSourceStateUpdated;

                    _videoPresenter.VideoSource = _videoSource;
                }
            }
        }

        [Browsable(true), Category("Misc")]
        public Vms.Controls.VideoPresenter VideoPresenter
        {
            get { return _videoPresenter; }
            set
            {
                if (value != _videoPresenter)
                {
                    // Unbind the old presenter so it no longer shows this control's source, then
                    // bind the new one to the current source.
                    if (_videoPresenter != null)
                    {
                        _videoPresenter.VideoSource = null;
                    }

                    _videoPresenter = value;
                    _videoPresenter.VideoSource = _videoSource;
                }
            }
        }

        public PlaybackControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Restarts as live playback at normal speed; does nothing while no source is set.
        /// </summary>
        public void Play(bool isMain)
        {
            if (_videoSource != null)
            {
                Stop();

                _speed = 1;
                Start(isMain);
                UpdateStatus(Status.Playing);
            }
        }

        /// <summary>
        /// Starts archive playback at time and speed; the status follows PlayingStatus, so a speed
        /// of -2 shows "REW x2".
        /// </summary>
        public void Play(bool isMain, DateTime time, int speed)
        {
            if (_videoSource != null)
            {
                // Stopping first sets Status.Stopped, so UpdateStatus, which ignores a repeated
                // status, always rewrites the label; without it a change from FFx2 to FFx4 would
                // keep showing FFx2.
                Stop();

                _speed = speed;
                Start(isMain, time);
                UpdateStatus(PlayingStatus());
            }
        }

        public void Play(bool isMain, int speed)
        {
            // Reuses the last reported time, so a speed change continues from the current
            // position.
            Play(isMain, _time, speed);
        }

        public void Next()
        {
            // Frame stepping is sent only while paused; in any other state the call is ignored.
            if (_videoSource != null && _status == Status.Paused)
            {
                _videoSource.NextFrame();
            }
        }

        public void Previous()
        {
            if (_videoSource != null && _status == Status.Paused)
            {
                _videoSource.PreviousFrame();
            }
        }
        
        public void Stop()
        {
            if (_videoSource != null)
            {
                _videoSource.Stop();
            }

            // The status becomes Stopped even when no source is set.
            UpdateStatus(Status.Stopped);
        }

        public void Pause()
        {
            if (_videoSource != null)
            {
                _videoSource.Pause();
                UpdateStatus(Status.Paused);
            }
        }

        public void Resume()
        {
            // Only a paused player resumes, and the status is recomputed from _speed, so a paused
            // fast-forward shows FF again.
            if (_videoSource != null && _status == Status.Paused)
            {
                _videoSource.Resume();
                UpdateStatus(PlayingStatus());
            }
        }

        /// <summary>
        /// The status of running playback at _speed: below 0 rewinds, above 1 fast-forwards.
        /// </summary>
        private Status PlayingStatus()
        {
            return _speed < 0 ? Status.Rewinding : _speed > 1 ? Status.FastForwarding : Status.Playing;
        }

        private void VideoSourceStateUpdated(object sender, VideoSourceStateUpdatedEventArgs e)
        {
            // Updates can still arrive after the control is disposed, and BeginInvoke on a
            // disposed control throws, so these updates are dropped.
            if (IsDisposed)
            {
                return;
            }

            var shouldUpdateOverlay = false;
            _time = e.Time;

            var time = (long)(_time.Subtract(epoch)).TotalMilliseconds;
            // Example: with _lastStepTime at 10,000 ms, a report at 10,999 ms leaves the label
            // alone, and one at 11,000 ms refreshes it and flags a repaint.
            if (Math.Abs(time - _lastStepTime) >= _STEP_DURATION)
            {
                _lastStepTime = time;
                // The text is formatted here and passed in; the label is recentred after the text
                // is set because AutoSize changes its width.
                _timeLabel.BeginInvoke(new Action<string>(text =>
                {
                    _timeLabel.Text = text;
                    _timeLabel.Left = (Width - _timeLabel.Width) / 2;
                }), _time.ToLocalTime().ToString("G"));
                shouldUpdateOverlay = true;
            }

            // Only a change of source type touches the LIVE label and snapshot button, and each
            // such change also forces a repaint.
            if (_sourceType != e.Type)
            {
                lock (_sync)
                {
                    _sourceType = e.Type;
                }

                _liveLabel.BeginInvoke(new Action<SourceType>(type =>
                {
                    // Any type other than None enables snapshots and shows the label, red for Live
                    // and gray otherwise.
                    _snapshotButton.Enabled = type != SourceType.None;
                    _liveLabel.Visible = type != SourceType.None;
                    _liveLabel.ForeColor = type == SourceType.Live ? Color.Red : Color.Gray;
                }), _sourceType);
                shouldUpdateOverlay = true;
            }

            lock (_sync)
            {
                // Boundaries are stored on every update but trigger no repaint by themselves; they
                // appear at the next repaint.
                _boundaries = e.Boundaries;
            }

            if (shouldUpdateOverlay)
            {
                // Invalidate runs on the control's thread through BeginInvoke.
                BeginInvoke(new Action(Invalidate));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // h1 is the baseline of the scale, four fifths of the way down; at the designer height
            // of 187 it is 149.
            var h1 = 4 * Height / 5;
            var center = Width / 2;
            // Whole seconds since the epoch; second s is drawn at the centre line.
            var s = (int)(_time.Subtract(epoch)).TotalSeconds;
            e.Graphics.DrawLine(Pens.Yellow, new Point(center, 0), new Point(center, Height));

            var stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;

            // Draw marks for 00 seconds every minute
            {
                // x starts at center % _SECOND_WIDTH with second j = s - center / _SECOND_WIDTH,
                // which lands second s exactly on center: with width 804, center 402 puts second s
                // - 134 at x = 0 and second s at x = 402.
                var x = center % _SECOND_WIDTH;

                int j = s - center / _SECOND_WIDTH;
                while (x <= Width)
                {
                    // Seconds divisible by 60 are minute boundaries in epoch time; each gets a
                    // 10-pixel tick with a local time label centred in a 100-pixel box above it,
                    // and every other second gets a 5-pixel tick.
                    if (j % 60 == 0)
                    {
                        var text = epoch.AddSeconds(j).ToLocalTime().ToString("T");
                        e.Graphics.DrawString(text, _timeLabel.Font, Brushes.Yellow,
                            new RectangleF(x - 50, h1 - 10 - _timeLabel.Height, 100, _timeLabel.Height), stringFormat);
                        e.Graphics.DrawLine(Pens.Yellow, new Point(x, h1 - 10), new Point(x, h1));
                    }
                    else
                    {
                        e.Graphics.DrawLine(Pens.Yellow, new Point(x, h1 - 5), new Point(x, h1));
                    }
                    x += _SECOND_WIDTH;
                    j++;
                }
            }
            stringFormat.Dispose();

            // Draw boundaries
            {
                // Copy the reference under the lock so painting uses one consistent set even if an
                // update replaces it.
                IEnumerable<Range> boundaries;
                lock (_sync)
                {
                    boundaries = _boundaries;
                }

                if (boundaries != null)
                {
                    // The walk keeps a cursor, where t is a second and x is its pixel, starting at
                    // the left edge; ranges are read in the given order and the cursor only moves
                    // right, so they are expected in ascending order.
                    long t = s - center / _SECOND_WIDTH;
                    var x = center % _SECOND_WIDTH;

                    foreach (var boundary in boundaries)
                    {
                        var b0 = (long)boundary.From.Subtract(epoch).TotalSeconds;
                        var b1 = (long)boundary.To.Subtract(epoch).TotalSeconds;
                        // For a range starting past the cursor, skip the gap, stop once beyond the
                        // right edge, then draw From to To at h1 + 5, cut at the edge. Example:
                        // with t = 1000 at x = 0, a range from 1010 to 1020 draws from x = 30 to x
                        // = 60 and moves t to 1020.
                        if (b0 > t)
                        {
                            x += (int)(b0 - t) * _SECOND_WIDTH;
                            if (x > Width)
                            {
                                break;
                            }

                            t = b0;

                            var x1 = x + (int)(b1 - t) * _SECOND_WIDTH;
                            t = b1;
                            if (x1 > Width)
                            {
                                e.Graphics.DrawLine(Pens.Yellow, new Point(x, h1 + 5), new Point(Width, h1 + 5));
                                break;
                            }

                            e.Graphics.DrawLine(Pens.Yellow, new Point(x, h1 + 5), new Point(x1, h1 + 5));
                            x = x1;
                        }
                        else if (b1 >= t)
                        {
                            // A range that began before the cursor but ends at or after it is
                            // drawn from the cursor to its end; ranges ending before the cursor
                            // are skipped.
                            var x1 = x + (int)(b1 - t) * _SECOND_WIDTH;
                            t = b1;
                            e.Graphics.DrawLine(Pens.Yellow, new Point(x, h1 + 5), new Point(x1, h1 + 5));
                            x = x1;
                        }
                    }

                }
            }
            // Draw Bookmarks
            {
                // Bookmarks use the same cursor walk as the boundaries, but each is drawn as a red
                // bar 10 pixels high on the baseline with its title below in a 100-pixel box.
                if (Bookmarks != null)
                {
                    long t = s - center / _SECOND_WIDTH;
                    var x = center % _SECOND_WIDTH;

                    foreach (var bookmark in Bookmarks)
                    {
                        var b0 = (long)bookmark.From.Subtract(epoch).TotalSeconds;
                        var b1 = (long)bookmark.To.Subtract(epoch).TotalSeconds;
                        if (b0 > t)
                        {
                            x += (int)(b0 - t) * _SECOND_WIDTH;
                            if (x > Width)
                            {
                                break;
                            }

                            t = b0;

                            var x1 = x + (int)(b1 - t) * _SECOND_WIDTH;
                            t = b1;
                            if (x1 > Width)
                            {
                                e.Graphics.FillRectangle(Brushes.Red, x, h1, Width-x, 10);
                                break;
                            }

                            // A bookmark within one second would be zero pixels wide, so it gets
                            // one second's width.
                            var size= x1-x;
                            //At least draw something
                            if(size==0) {
                                size=3;
                            }
                            e.Graphics.FillRectangle(Brushes.Red, x, h1, size, 10);
                            e.Graphics.DrawString(bookmark.Title, _timeLabel.Font, Brushes.White,
                                new RectangleF(x, h1 + 5, 100, _timeLabel.Height));
                            x = x1;
                        }
                        else if (b1 >= t)
                        {
                            var x1 = x + (int)(b1 - t) * _SECOND_WIDTH;
                            t = b1;
                            var size = x1 - x;
                            if (size == 0)
                            {
                                size = 3;
                            }
                            e.Graphics.FillRectangle(Brushes.Red, x, h1, size, 10);
                            e.Graphics.DrawString(bookmark.Title, _timeLabel.Font, Brushes.White,
                                new RectangleF(x, h1 + 5, 100, _timeLabel.Height));
                            x = x1;
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Returns at once if the status is unchanged, so the label text and its speed are only
        /// rewritten on a real change.
        /// </summary>
        private void UpdateStatus(Status status)
        {
            if (status == _status)
            {
                return;
            }

            _status = status;
            switch (_status)
            {
                case Status.Playing:
                    _statusLabel.Text = "PLAY";
                    break;

                case Status.Paused:
                    _statusLabel.Text = "PAUSE";
                    break;

                case Status.Rewinding:
                    _statusLabel.Text = "REW x" + Math.Abs(_speed);
                    break;

                case Status.FastForwarding:
                    _statusLabel.Text = "FFx" + _speed;
                    break;

                default:
                    _statusLabel.Text = "STOP";
                    break;
            }

            Invalidate();
        }
 
        /// <summary>
        /// Live start; Start(isMain, time) instead requests the archive from time at _speed.
        /// </summary>
        private void Start(bool isMain)
        {
            _isMain = isMain;
            _videoSource.StartLive(isMain);
        }

        private void Start(bool isMain, DateTime time)
        {
            _isMain = isMain;
            _videoSource.StartArchive(time, isMain, _speed);
        }

        /// <summary>
        /// Invalid path characters are removed by splitting on them and joining the pieces; the
        /// cleaned value is kept for later clicks.
        /// </summary>
        private void _snapshotButton_Click(object sender, EventArgs e)
        {
            // Sanitize path
            snapshot_dir=string.Concat(
                snapshot_dir.Split(Path.GetInvalidPathChars())
            );
            // A relative directory resolves against the current directory.
            string dir = Path.GetFullPath(
                    snapshot_dir
            );
            // Local time down to milliseconds, so snapshots taken in different milliseconds get
            // different names; FileMode.Create below overwrites a file with the same name.
            string filename = string.Format("Snapshot_{0:yyyyMMddHHmmssfff}.png", DateTime.Now);

            //Fall back to the current directory if it does not exist
            if(!Directory.Exists(dir))
            {
                dir=Directory.GetCurrentDirectory();
            }
            string filepath=Path.Combine(dir,filename);

 	        using (FileStream fileStream = File.Open(filepath, FileMode.Create))
 	        {
 		        // The presenter writes the current frame into the stream, which is closed before
 		        // the message box reports the path.
 		        _videoPresenter.SaveFrame(fileStream);
 	        }
            MessageBox.Show("File Saved to: "+filepath);
        }
    }
}
