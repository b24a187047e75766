/*
 * Shows a pop-up window that connects to a VMS server, keeps a running connection log on screen
 * and plays one channel's video with playback, focus and iris controls. The constructor builds the
 * layout through InitializeComponent and wires the events. Load starts a timer that redraws the
 * log. Shown calls Connect, which subscribes to the client's events and starts an asynchronous
 * connect. The first ChannelsUpdated fills the channel list and calls startMainVideo to play the
 * channel whose list position is channelNum. The public connection fields (host, port, username,
 * password, channelNum, useHttps) are read in Shown, so they must be set before the form is shown.
 * alertMode and liveStream must be passed to the constructor, because the layout depends on them.
 */
using System; 
using System.Windows.Forms;
using System.Drawing;
using Vms.Client;
using Vms.Controls;
using System.Media;
using VmsCommandline.Properties;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading.Tasks;

namespace VmsCommandline
{
    public class PopUpForm : Form
    {
        /// <summary>
        /// Created in Connect and set back to null by Disconnect; a null value means no client is
        /// live.
        /// </summary>
        private IVmsClient vmsClient;
        private PlaybackControl _playbackControl;
        private VideoPresenter _videoPresenter;
        /// <summary>
        /// Set true on the first call to startMainVideo, even if that call fails, so later channel
        /// updates do not retry playback.
        /// </summary>
        private bool isVideoPlaying;
        private Timer logTimer;
        /// <summary>
        /// Last source type reported by the video source; playPauseButton_Click reads it.
        /// </summary>
        private SourceType _sourceType;
        /// <summary>
        /// Filled by Helpers.LoadChannels on every ChannelsUpdated; channelNum is an index into
        /// this list.
        /// </summary>
        private readonly BindingList<IChannel> vmsChannels = new BindingList<IChannel>();
        /// <summary>
        /// The channel chosen by startMainVideo; the auto-iris and auto-focus handlers act on it.
        /// </summary>
        private IChannel channel;
        /// <summary>
        /// Passed to SoftBlink as the full blink period in milliseconds; a value of 0 turns
        /// blinking off.
        /// </summary>
        public int alert_blink_speed = Settings.Default.alert_blink_speed;
        private bool alertMode;
        public bool useHttps;
        private Logger log = new Logger(100u);
        private ScrollingRichTextBox richText = new ScrollingRichTextBox();
        private Label alertLabel = new Label();
        private bool liveStream = true;

        public PopUpForm(bool alertMode, bool liveStream)
        {
            // Both flags are stored before InitializeComponent because the layout code reads them.
            this.alertMode = alertMode;
            this.liveStream = liveStream;
            // The presenter and the playback control are created first because InitializeComponent
            // sizes, positions and links them.
            _playbackControl = new PlaybackControl();
            _videoPresenter = new VideoPresenter();
            InitializeComponent();
            this.Disposed += new EventHandler(PopUpForm_Disposed);
            this.Load += new EventHandler(PopUpForm_Load);
            this.Shown += new EventHandler(PopUpForm_Shown);
            _playbackControl.Load += new EventHandler(this._playbackControl_Load);
            rewindButton.Click += new EventHandler(rewindButton_Click);
            previousFrameButton.Click += new EventHandler(previousFrameButton_Click);
            playPauseButton.Click += new EventHandler(playPauseButton_Click);
            nextFrameButton.Click += new EventHandler(nextFrameButton_Click);
            fastForwardButton.Click += new EventHandler(fastForwardButton_Click);
            autoIrisButton.Click += new EventHandler(autoIrisButton_Click);
            autoFocusButton.Click += new EventHandler(autoFocusButton_Click);
            toggleLogButton.Click += new EventHandler(toggleLogButton_Click);
        }

        private void _playbackControl_Load(object sender, EventArgs e)
        {

        }

        private void PopUpForm_Load(object sender, EventArgs e)
        {
            // Every 200 ms the tick replaces the whole log view, so entries added from any handler
            // appear within that interval.
            logTimer = new Timer();
            logTimer.Interval = 200;
            logTimer.Enabled = true;
            logTimer.Tick += new EventHandler(logTimer_Tick);
            logTimer.Start();
            this.WindowState = FormWindowState.Normal;
            this.BringToFront();
            SystemSounds.Beep.Play();
            // Set again here because a caller may change alertMessage after construction, once
            // InitializeComponent has already used the default.
            alertLabel.Text = alertMessage;
            // Playback buttons stay disabled until VideoSourceStateUpdated reports video.
            rewindButton.Enabled = false;
            previousFrameButton.Enabled = false;
            playPauseButton.Enabled = false;
            nextFrameButton.Enabled = false;
            fastForwardButton.Enabled = false;
            log.AddToLog("VcPop has started.");
        }

        private void logTimer_Tick(object sender, EventArgs e)
        {
            // The log is rendered again from the start on each tick, then scrolled so the newest
            // line stays visible.
            richText.Rtf = log.GetLogAsRichText(true);
            richText.ScrollToBottom();
        }

        private void PopUpForm_Shown(object sender, EventArgs e)
        {
            // Connecting in Shown lets the window appear before any network work starts.
            Connect();
            if (alertMode)
            {
                // Fades the label text (BkClr false) between the background colour and red.
                SoftBlink(alertLabel, backGroundColor, Color.Red, (short)alert_blink_speed, false);
            }
        }

        private void Connect()
        {
            vmsClient = VmsClientFactory.Create();
            vmsClient.Host = this.host;
            // A port string that is not a number makes int.Parse throw here, inside the Shown
            // handler.
            vmsClient.Port = int.Parse(this.port);
            vmsClient.User = this.username;
            vmsClient.Password = this.password;
            if (this.useHttps == true)
            {
                vmsClient.IsHttps = true;
            }
            else
            {
                vmsClient.IsHttps = false;
            }

            // The handlers are attached before BeginConnect so that they receive the events the
            // connection raises.
            vmsClient.NotificationConnected += new EventHandler<NotificationConnectedEventArgs>(Client_NotificationConnected);
            vmsClient.NotificationDisconnected += new EventHandler<NotificationDisconnectedEventArgs>(Client_NotificationDisconnected);
            vmsClient.ChannelsUpdated += new EventHandler<ChannelsUpdatedEventArgs>(Client_ChannelsUpdated);
            vmsClient.UserButtonsUpdated += new EventHandler<UserButtonsUpdatedEventArgs>(Client_UserButtonsUpdated);

            log.AddToLog("-- Connection Parameters --", Color.White);
            log.AddToLog("Host:" + vmsClient.Host, Color.White);
            log.AddToLog("Port:" + vmsClient.Port.ToString(), Color.White);
            log.AddToLog("User:" + vmsClient.User, Color.White);
            // Only whether a password is set is logged, never its text.
            log.AddToLog("Password:" + (string.IsNullOrEmpty(vmsClient.Password) ? "" : "********"), Color.White);
            log.AddToLog("Channel:" + this.channelNum, Color.White);
            log.AddToLog("Secure(HTTPS) mode: " + this.useHttps.ToString(), Color.White);
            log.AddToLog("---------------------------", Color.White);
            // BeginConnect returns at once; connection progress arrives later through the
            // subscribed events.
            vmsClient.BeginConnect();
            log.AddToLog(string.Format("VMS Client ({0}) connecting....", vmsClient.GetHashCode()), Color.White);
        }

        private void Disconnect()
        {
            // The presenter's source is cleared before the client is terminated.
            _videoPresenter.VideoSource = null;
            if (vmsClient != null)
            {
                // The handlers are removed so that a terminated client cannot call back into this
                // form.
                vmsClient.NotificationConnected -= Client_NotificationConnected;
                vmsClient.NotificationDisconnected -= Client_NotificationDisconnected;
                vmsClient.ChannelsUpdated -= Client_ChannelsUpdated;
                vmsClient.UserButtonsUpdated -= Client_UserButtonsUpdated;
                vmsClient.Terminate();
                Helpers.DebugLine(string.Format("{0} Terminated", vmsClient.GetHashCode()));
                vmsClient = null;
            }
            vmsChannels.Clear();
        }

        /// <summary>
        /// Stops the log timer when the form is disposed, and releases the client if Disconnect has
        /// not already done so.
        /// </summary>
        private void PopUpForm_Disposed(object sender, EventArgs e)
        {
            // The timer is disposed first so that no tick redraws the log during teardown.
            logTimer?.Dispose();
            if (vmsClient != null) Disconnect();
        }

        private void StopVideo()
        {

        }

        private bool startMainVideo()
        {
            this.isVideoPlaying = true;
            this.StopVideo();
            // A channelNum that is not a number makes int.Parse throw; a negative number returns
            // false without logging.
            var selectedChannel = int.Parse(this.channelNum);
            if (selectedChannel < 0)
            {
                return false;
            }
            this.log.AddToLog(string.Format("Selected video channel: {0}", selectedChannel), Color.White);
            // With 3 channels loaded, channelNum "3" or higher is logged as not available and the
            // method returns false.
            if (selectedChannel >= this.vmsChannels.Count)
            {
                this.log.AddToLog(string.Format("Channel {0} is not available", selectedChannel), Color.White);
                return false;
            }            
            channel = this.vmsChannels[selectedChannel];
            if (channel == null)
            {
                log.AddToLog("Channel is null", Color.White);
                return false;
            }
            this.log.AddToLog(string.Format("Querying channel: {0} ({1})", selectedChannel, this.channel.Title), Color.White);            
            this.log.AddToLog(string.Format("{0} has AutoFocus: {1}", channel.Title, channel.CanAutoFocus), Color.White);
            this.log.AddToLog(string.Format("{0} has AutoIris: {1}", channel.Title, channel.CanAutoIris), Color.White);
            // The focus and iris buttons are enabled only when the chosen channel reports that
            // capability.
            this.autoFocusButton.Enabled = channel.CanAutoFocus;
            this.autoIrisButton.Enabled = channel.CanAutoIris;
            this._videoPresenter.PanTiltEnabled = channel.CanPanTilt;
            this._playbackControl.Stop();
            
            // A new video source is created only when the channel changes; the old source's state
            // handler is removed first so it no longer toggles the buttons.
            if (this._playbackControl.Channel != channel)
            {
                this._playbackControl.Channel = channel;
                if (this._playbackControl.VideoSource != null)
                {
                    _playbackControl.VideoSource.VideoSourceStateUpdated -= VideoSourceStateUpdated;
                }
                _playbackControl.VideoSource = channel.CreateVideoSource();  // VideoSource for channel
                _playbackControl.VideoSource.VideoSourceStateUpdated += VideoSourceStateUpdated;
            }            
            this._playbackControl.Play(true);
            this.log.AddToLog("Live stream started.", Color.White);
            // The log panel occupies the same rectangle as the video presenter, so it is hidden to
            // show the video.
            this.richText.Visible = false;
            this.richTextPad.Visible = false;
            return true;
        }

        private void VideoSourceStateUpdated(object sender, VideoSourceStateUpdatedEventArgs e)
        {
            // The source reports from its own thread, so the buttons are set on the form's thread.
            if (InvokeRequired)
            {
                // The video source raises this event off the UI thread, so the same handler is
                // posted back through BeginInvoke and this call returns.
                BeginInvoke(new EventHandler<VideoSourceStateUpdatedEventArgs>(VideoSourceStateUpdated), sender, e);
                return;
            }
            _sourceType = e.Type;
            // Playback buttons are enabled while the source reports video, live or archive, and
            // disabled for SourceType.None.
            if (_sourceType != SourceType.None)
            {
                this.rewindButton.Enabled = true;
                this.previousFrameButton.Enabled = true;
                this.playPauseButton.Enabled = true;
                this.nextFrameButton.Enabled = true;
                this.fastForwardButton.Enabled = true;
            }
            else
            {
                this.rewindButton.Enabled = false;
                this.previousFrameButton.Enabled = false;
                this.playPauseButton.Enabled = false;
                this.nextFrameButton.Enabled = false;
                this.fastForwardButton.Enabled = false;
            }
        }

        private void Client_NotificationConnected(object sender, NotificationConnectedEventArgs e)
        {
            IVmsClient client = (IVmsClient)sender;
            this.log.AddToLog(string.Format("{0} Connected", client.GetHashCode()), Color.White);
        }

        private void Client_NotificationDisconnected(object sender, NotificationDisconnectedEventArgs e)
        {
            IVmsClient vmsClient = (IVmsClient)sender;
            // Events from any client other than the current one are ignored, for example one
            // already replaced or terminated.
            if (this.vmsClient != vmsClient)
            {
                return;
            }

            // An aborted connection tears down the client and the channel list; any other
            // disconnect is only logged.
            if (e.ConnectionAborted)
            {
                this.Disconnect();
            }
            else
            {
                this.log.AddToLog(string.Format("({0}) Disconnected - ({1})", vmsClient.GetHashCode(), e.Reason), Color.White);
            }
        }

        private void Client_ChannelsUpdated(object sender, ChannelsUpdatedEventArgs e)
        {
            // channelNum is a position in this title-sorted list, not a channel Id.
            Helpers.LoadChannels(vmsChannels, e.Values.Values);
            this.log.AddToLog(string.Format("Server responded with {0} channels.", vmsChannels.Count), Color.White);
            // Each channel is logged with its list index, which is the value channelNum expects.
            for (int i = 0; i < vmsChannels.Count; i++)
            {
                this.log.AddToLog(string.Format("Channel Num: {0} (ID: {1}, Title: {2})", i, vmsChannels[i].Id, vmsChannels[i].Title), Color.White);
            }
            // Only the first channel update starts video, because startMainVideo sets
            // isVideoPlaying.
            if (!this.isVideoPlaying)
            {
                if (!this.startMainVideo())
                {
                    this.log.AddToLog("Failed to start live video stream on: " + this.channelNum);                                 
                }
            }
        }

        private void Client_UserButtonsUpdated(object sender, UserButtonsUpdatedEventArgs e)
        {
            
        }

        private void rewindButton_Click(object sender, EventArgs e)
        {
            // Passes -4 where fast forward passes 4 and plain play passes 1, and shows the pause
            // icon because playback is now running.
            this._playbackControl.Play(true, -4);
            this.playPauseButton.Image = Properties.Resources.control_pause;
        }

        private void fastForwardButton_Click(object sender, EventArgs e)
        {
            this._playbackControl.Play(true, 4);
            playPauseButton.Image = Properties.Resources.control_pause;
        }

        private void playPauseButton_Click(object sender, EventArgs e)
        {
            // Stopped starts playback at 1, Paused resumes, and any other state pauses; the icon
            // always shows the action the next click will take.
            if (_playbackControl.PlaybackStatus == PlaybackControl.Status.Stopped)
            {
                this._playbackControl.Play(true, 1);
                this.playPauseButton.Image = Properties.Resources.control_pause;
            }
            else if (_playbackControl.PlaybackStatus == PlaybackControl.Status.Paused)
            {
                this._playbackControl.Resume();
                this.playPauseButton.Image = Properties.Resources.control_pause;
            }
            else
            {                      
                if (_sourceType == SourceType.Archive)
                {
                    this._playbackControl.Pause();
                    this.playPauseButton.Image = Properties.Resources.control_play;
                }
                else
                {
                    this._playbackControl.Pause();
                    this.playPauseButton.Image = Properties.Resources.control_play;
                }
            }            
        }

        private void nextFrameButton_Click(object sender, EventArgs e)
        {
            // Pauses first and steps only if the control then reports Paused.
            this._playbackControl.Pause();
            this.playPauseButton.Image = Properties.Resources.control_play;
            if (_playbackControl.PlaybackStatus == PlaybackControl.Status.Paused)
            {
                this._playbackControl.Next();
            }
        }

        private void previousFrameButton_Click(object sender, EventArgs e)
        {
            this._playbackControl.Pause();
            this.playPauseButton.Image = Properties.Resources.control_play;
            if (_playbackControl.PlaybackStatus == PlaybackControl.Status.Paused)
            {
                this._playbackControl.Previous();
            }
        }

        private void autoIrisButton_Click(object sender, EventArgs e)
        {
            log.AddToLog("AutoIris request on channel: " + channelNum);
            // The request is started and not awaited; the button is enabled only after
            // startMainVideo has set channel, and only when the channel supports auto iris.
            this.channel.AutoIrisAsync();
        }

        private void autoFocusButton_Click(object sender, EventArgs e)
        {
            log.AddToLog("AutoFocus request on channel: " + channelNum);
            this.channel.AutoFocusAsync();
        }

        private void toggleLogButton_Click(object sender, EventArgs e)
        {
            // Switches between the log and the video, which share one rectangle, and changes the
            // icon to show the other view.
            if (richText.Visible)
            {
                richText.Visible = false;
                richTextPad.Visible = false;
                this.toggleLogButton.Image = Properties.Resources.blue_document_attribute_l;
            }
            else
            {
                richText.Visible = true;
                richTextPad.Visible = true;
                this.toggleLogButton.Image = Properties.Resources.surveillance_camera;
            }
        }

        /// <summary>
        /// Created in InitializeComponent; added to the form only when liveStream is false.
        /// </summary>
        public FlowLayoutPanel PlayBackButtons { get; private set; }

        /// <summary>
        /// Created in InitializeComponent and always added; holds the log toggle, focus and iris
        /// buttons.
        /// </summary>
        public FlowLayoutPanel ChannelButtons { get; private set; }

        public int window_width = Settings.Default.window_width;

        public int window_height = Settings.Default.window_width;

        /// <summary>
        /// Used for the form, panels and labels, and as the resting colour of the alert blink.
        /// </summary>
        public Color backGroundColor = Color.FromArgb(40, 42, 54);

        public Color fontColor = Color.FromArgb(248, 248, 242);

        public string host = "localhost";

        public string port = "8080";

        public string username = "admin";

        public string password = "";

        /// <summary>
        /// A position in the title-sorted channel list, parsed as an int by startMainVideo.
        /// </summary>
        public string channelNum = "0";

        public string alertMessage = "Alert!";
 
        
        /// <summary>
        /// Fades one colour of ctrl back and forth between c1 and c2 along a triangle wave of
        /// period CycleTime_ms; BkClr picks the background colour over the foreground. It runs on
        /// the UI thread without blocking it.
        /// </summary>
        private async void SoftBlink(Control ctrl, Color c1, Color c2, short CycleTime_ms, bool BkClr)
        {

            if (CycleTime_ms == 0) return; // bail-early conditions: bail out quickly without getting trapped in the infinite loop

            Stopwatch sw = new Stopwatch();
            sw.Start();


            // Half the period; the wave reaches c1 at each half-cycle point and c2 at each whole
            // cycle.
            short halfCycle = (short)(Math.Round(CycleTime_ms * 0.5));

            // The loop has no exit condition; each pass awaits Task.Delay(1), which returns
            // control to the message loop so the form stays responsive.
            while (true)
            {
                await Task.Delay(1);
                //___ Equilateral wave function ________
                double pos = Math.Abs((sw.ElapsedMilliseconds % CycleTime_ms) - halfCycle) / (double)halfCycle;
                // Each channel is c1 plus pos times the gap to c2. At pos 0.5 from (40,42,54) to
                // red, the result is (148,21,27).
                int r = (short)Math.Round((c2.R - c1.R) * pos, 0) + c1.R;
                int g = (short)Math.Round((c2.G - c1.G) * pos, 0) + c1.G;
                int b = (short)Math.Round((c2.B - c1.B) * pos, 0) + c1.B;
                Color c = Color.FromArgb(r, g, b);
                if (BkClr == true) ctrl.BackColor = c; else ctrl.ForeColor = c;
                

            }
        }

        #region Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Button nextFrameButton;
        private Button playPauseButton;
        private Button previousFrameButton;
        private Button rewindButton;
        private Button fastForwardButton;
        private Button toggleLogButton;
        private Button autoFocusButton;
        private Button autoIrisButton;
        private Panel richTextPad;
        private ToolTip ToolTip;
        private Label versionLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out the controls by hand from top to bottom, with tabOffset as a running y
        /// position. The order is the optional alert label, then the log panel and the video
        /// presenter in the same rectangle, then the 100-pixel playback control, then the 40-pixel
        /// button row. If the client width comes out at 600, padding is 12 and the video height is
        /// 480. In alert mode the offset then runs 54, 534, 634 and 674, and 674 becomes the client
        /// height.
        /// </summary>
        private void InitializeComponent()
        {
            this.Icon = Properties.Resources.Icon_VMS;
            this.Width = window_width;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox= false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "VcPop.exe";
            this.WindowState = FormWindowState.Normal;
            this.BackColor = backGroundColor;
            this.window_width = this.ClientSize.Width;
            var padding = window_width / 50;
            int tabOffset = 0;
            var richTextPadHeight = window_width / 5 * 4;
            
            this.SuspendLayout();            
            if (alertMode)
            {
                alertLabel.Size = new Size(window_width - padding * 2, 30);
                alertLabel.Location = new Point((window_width - alertLabel.Width) / 2, padding);                
                alertLabel.Text = alertMessage;
                alertLabel.ForeColor = Color.Red;
                alertLabel.Font = new Font("Arial", 16, alertLabel.Font.Style | FontStyle.Bold);
                alertLabel.BackColor = backGroundColor;
                tabOffset = padding + alertLabel.Size.Height + padding;
            }
                        
            richTextPad = new Panel();
            richTextPad.Size = new Size(window_width, richTextPadHeight);
            richTextPad.Location = new Point(0, tabOffset);
            richTextPad.BackColor = backGroundColor;
            if (alertMode)
            {
                richTextPad.Padding = new Padding(padding, 0, padding, padding);
            }
            else
            {
                richTextPad.Padding = new Padding(padding, padding, padding, padding);
            }            
            richText.BackColor = backGroundColor;
            richText.ForeColor = fontColor;
            richText.Dock = DockStyle.Fill;
            richText.BorderStyle = BorderStyle.None;
            richTextPad.Controls.Add(richText);

            // 
            // _videoPresenter
            // 

            this._videoPresenter.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right;
            this._videoPresenter.Margin = new Padding(4);
            this._videoPresenter.Name = "_videoPresenter";
            this._videoPresenter.BackColor = backGroundColor;
            this._videoPresenter.Size = new Size(window_width, richTextPadHeight);
            this._videoPresenter.Text = "videoPresenter1";
            this._videoPresenter.Location = new Point(0, tabOffset);
            this._videoPresenter.VideoSource = null;
            tabOffset += this._videoPresenter.Size.Height;


            // 
            // playbackControl1
            // 
            this._playbackControl.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right);
            this._playbackControl.BackColor = Color.Black;
            this._playbackControl.Bookmarks = null;
            this._playbackControl.Channel = null;
            this._playbackControl.Name = "_playbackControl";
            this._playbackControl.Size = new Size(window_width, 100);
            this._playbackControl.VideoPresenter = this._videoPresenter;
            this._playbackControl.Location = new Point(0, tabOffset);
            this._playbackControl.VideoSource = null;
            tabOffset += this._playbackControl.Size.Height;

                      
            //initialize ChannelButtons

            this.toggleLogButton = new System.Windows.Forms.Button();
            this.toggleLogButton.Image = global::VmsCommandline.Properties.Resources.blue_document_attribute_l;
            this.toggleLogButton.Name = "toggleLogBtn";
            this.toggleLogButton.Anchor = AnchorStyles.None;
            this.toggleLogButton.Size = new Size(30, 30);            
            this.toggleLogButton.ResetBackColor();            
            this.toggleLogButton.UseVisualStyleBackColor = true;
            this.toggleLogButton.Enabled = true;

            this.autoFocusButton = new System.Windows.Forms.Button();
            this.autoFocusButton.Image = global::VmsCommandline.Properties.Resources.camera_lens;
            this.autoFocusButton.Name = "autoFocusBtn";
            this.autoFocusButton.Anchor = AnchorStyles.None;
            this.autoFocusButton.Size = new Size(30, 30);
            this.autoFocusButton.ResetBackColor();
            this.autoFocusButton.UseVisualStyleBackColor = true;
            this.autoFocusButton.Enabled = false;

            this.autoIrisButton = new System.Windows.Forms.Button();
            this.autoIrisButton.Image = global::VmsCommandline.Properties.Resources.eye;
            this.autoIrisButton.Name = "autoIrisBtn";
            this.autoIrisButton.Anchor = AnchorStyles.None;
            this.autoIrisButton.Size = new Size(30, 30);
            this.autoIrisButton.ResetBackColor();
            this.autoIrisButton.UseVisualStyleBackColor = true;
            this.autoIrisButton.Enabled = false;

            this.ChannelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.ChannelButtons.ForeColor = this.fontColor;
            this.ChannelButtons.BackColor = Color.Black;
            this.ChannelButtons.Size = new Size(113, 40);
            this.ChannelButtons.Name = "Channel Buttons";
            this.ChannelButtons.FlowDirection = FlowDirection.LeftToRight;
            this.ChannelButtons.Anchor = AnchorStyles.None;
            this.ChannelButtons.WrapContents = false;
            this.ChannelButtons.Location = new Point(0, tabOffset);
            this.ChannelButtons.SuspendLayout();
            this.ChannelButtons.BorderStyle = BorderStyle.Fixed3D;
            this.ChannelButtons.Controls.Add(this.toggleLogButton);
            this.ChannelButtons.Controls.Add(this.autoFocusButton);
            this.ChannelButtons.Controls.Add(this.autoIrisButton);
            this.ChannelButtons.ResumeLayout(false);

            //initialize playback tools

            this.rewindButton = new System.Windows.Forms.Button();
            this.rewindButton.Image = global::VmsCommandline.Properties.Resources.control_rewind;
            this.rewindButton.Name = "rewindBtn";
            this.rewindButton.Anchor = AnchorStyles.None;
            this.rewindButton.Size = new Size(30, 30);
            this.rewindButton.ResetBackColor();
            this.rewindButton.UseVisualStyleBackColor = true;
            this.rewindButton.Enabled = false;

            this.nextFrameButton = new System.Windows.Forms.Button();
            this.nextFrameButton.Image = global::VmsCommandline.Properties.Resources.control_nextFrame;
            this.nextFrameButton.Name = "nextFrameBtn";
            this.nextFrameButton.Anchor = AnchorStyles.None;
            this.nextFrameButton.Size = new Size(30, 30);
            this.nextFrameButton.ResetBackColor();
            this.nextFrameButton.UseVisualStyleBackColor = true;
            this.nextFrameButton.Enabled = false;

            this.playPauseButton = new System.Windows.Forms.Button();
            this.playPauseButton.Image = global::VmsCommandline.Properties.Resources.control_play;
            this.playPauseButton.Name = "playPauseBtn";
            this.playPauseButton.Anchor = AnchorStyles.None;
            this.playPauseButton.Size = new Size(30, 30);
            this.playPauseButton.ResetBackColor();
            this.playPauseButton.UseVisualStyleBackColor = true;
            this.playPauseButton.Enabled = false;

            this.previousFrameButton = new System.Windows.Forms.Button();
            this.previousFrameButton.Image = global::VmsCommandline.Properties.Resources.control_previousFrame;
            this.previousFrameButton.Name = "previousFrameBtn";
            this.previousFrameButton.Anchor = AnchorStyles.None;
            this.previousFrameButton.Size = new Size(30, 30);
            this.previousFrameButton.ResetBackColor();
            this.previousFrameButton.UseVisualStyleBackColor = true;
            this.previousFrameButton.Enabled = false;

            this.fastForwardButton = new System.Windows.Forms.Button();
            this.fastForwardButton.Image = global::VmsCommandline.Properties.Resources.control_fastforward;
            this.fastForwardButton.Name = "fastForwardBtn";
            this.fastForwardButton.Anchor = AnchorStyles.None;
            this.fastForwardButton.Size = new Size(30, 30);
            this.fastForwardButton.ResetBackColor();
            this.fastForwardButton.UseVisualStyleBackColor = true;
            this.fastForwardButton.Enabled = false;

            this.PlayBackButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.PlayBackButtons.ForeColor = this.fontColor;
            this.PlayBackButtons.BackColor = Color.Black;
            this.PlayBackButtons.Size = new Size(185, 40);
            this.PlayBackButtons.Name = "Playback Buttons";
            this.PlayBackButtons.FlowDirection = FlowDirection.LeftToRight;
            this.PlayBackButtons.Anchor = AnchorStyles.None;
            this.PlayBackButtons.WrapContents = false;            
            this.PlayBackButtons.Location = new Point((window_width - this.PlayBackButtons.Width) / 2, tabOffset);
            this.PlayBackButtons.SuspendLayout();
            this.PlayBackButtons.BorderStyle = BorderStyle.Fixed3D;
            this.PlayBackButtons.Controls.Add(this.rewindButton);
            this.PlayBackButtons.Controls.Add(this.previousFrameButton);
            this.PlayBackButtons.Controls.Add(this.playPauseButton);
            this.PlayBackButtons.Controls.Add(this.nextFrameButton);
            this.PlayBackButtons.Controls.Add(this.fastForwardButton);
            
            this.PlayBackButtons.ResumeLayout(false);

            //initialize version label
            this.versionLabel = new Label();            
            this.versionLabel.ForeColor = this.fontColor;
            this.versionLabel.BackColor = backGroundColor;
            this.versionLabel.Size = new Size(113, 40);
            this.versionLabel.Name = "Version Label";
            this.versionLabel.Anchor = AnchorStyles.None;
            this.versionLabel.Text = Global.vcpop_version;
            this.versionLabel.Location = new Point(window_width - this.versionLabel.Width, tabOffset);
            this.versionLabel.TextAlign = ContentAlignment.BottomRight;


            tabOffset += this.PlayBackButtons.Size.Height;

            this.ResumeLayout(false);


            // 
            // PopUpForm
            // 
            
            this.ClientSize = new Size(window_width, tabOffset);
            if (alertMode)
            {
                this.Controls.Add(alertLabel);
            }
            
            this.Controls.Add(richTextPad);
            this.Controls.Add(this._playbackControl);
            this.Controls.Add(this._videoPresenter);            
            this.Controls.Add(this.ChannelButtons);
            this.Controls.Add(this.versionLabel);
            if (!liveStream)
            {
                this.Controls.Add(this.PlayBackButtons);
            }
            //add tooltips to buttons
            ToolTip t = new ToolTip();
            t.SetToolTip(this.toggleLogButton, "BootLog / LiveStream");
            t.SetToolTip(this.autoFocusButton, "Auto Focus");
            t.SetToolTip(this.autoIrisButton, "Auto Iris");
            if (!liveStream)
            {
                t.SetToolTip(this.rewindButton, "Rewind");
                t.SetToolTip(this.previousFrameButton, "Previous Frame");
                t.SetToolTip(this.playPauseButton, "Play/Pause");
                t.SetToolTip(this.nextFrameButton, "Next Frame");
                t.SetToolTip(this.fastForwardButton, "Fast Forward");
            }

            this.ToolTip = t;
            this.ToolTip.ShowAlways = true;
            

        }
        #endregion
        #endregion
    }
}
