/*
 * Connects to a VMS server using the host, port, user, password and HTTPS choice typed into the
 * window, lists the server's channels, and plays the chosen one live in a VideoPresenter driven by
 * a PlaybackControl. Each Connect click first runs Disconnect, which stops the video, unhooks and
 * terminates the old client and empties the channel list. It then builds a new client and starts
 * connecting. The client's ChannelsUpdated event refills the list that channelList is bound to,
 * choosing a channel restarts playback on it, and the zoom slider sends zoom speeds to that
 * channel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vms.Client;
using Vms.Controls;

namespace VmsCommandline
{
    /// <summary>
    /// The VMS sample window: connects to a server, lists its channels by title, plays the chosen
    /// one live, and zooms a pan/tilt camera with the VCTrackBar beside the video.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The current client: null before the first Connect and after Disconnect. The disconnect
        /// handler compares each sender with it.
        /// </summary>
        private IVmsClient vmsClient;
        private PlaybackControl _playbackControl;
        private VideoPresenter _videoPresenter;
        /// <summary>
        /// This is channelList's DataSource, so clearing or loading it changes the list on screen.
        /// A field initializer runs before the constructor body, so the list exists when
        /// InitializeComponent binds it.
        /// </summary>
        private readonly BindingList<IChannel> vmsChannels = new BindingList<IChannel>();
        private IChannel channel;

        public MainForm()
        {
            // These two are created before InitializeComponent because it only sets their
            // properties and links the presenter to the playback control; if they were null, it
            // would throw.
            _playbackControl = new PlaybackControl();
            _videoPresenter = new VideoPresenter();
            InitializeComponent();
            this.Disposed += new EventHandler(MainForm_Disposed);
            connectButton.Click += new EventHandler(connectButton_Click);
            channelList.SelectedIndexChanged += new EventHandler(channelList_SelectedIndexChanged);
            zoomTrackBar.SelectedValueChanged += new EventHandler<SelectedValueEventArgs>(zoomTrackBar_SelectedValueChanged);
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            // Running Disconnect first means a second click terminates the previous client and
            // empties the list before the new client is made.
            Disconnect();
            vmsClient = VmsClientFactory.Create();
            vmsClient.Host = hostText.Text;
            // int.Parse throws FormatException for a port that is not a whole number.
            vmsClient.Port = int.Parse(portText.Text);
            vmsClient.User = userText.Text;
            vmsClient.Password = passwordText.Text;
            vmsClient.IsHttps = httpsCheck.Checked;
            // The handlers are attached before BeginConnect starts the connection, so the
            // connection's notifications have somewhere to go.
            vmsClient.NotificationConnected += new EventHandler<NotificationConnectedEventArgs>(Client_NotificationConnected);
            vmsClient.NotificationDisconnected += new EventHandler<NotificationDisconnectedEventArgs>(Client_NotificationDisconnected);
            vmsClient.ChannelsUpdated += new EventHandler<ChannelsUpdatedEventArgs>(Client_ChannelsUpdated);
            vmsClient.BeginConnect();
            stateLabel.Text = "Connecting....";
        }

        private void Disconnect()
        {
            // The video is stopped and the presenter cleared even when there is no client yet.
            _playbackControl.Stop();
            _videoPresenter.VideoSource = null;
            if (vmsClient != null)
            {
                // The handlers are removed before Terminate, so events that the old client raises
                // no longer reach this window.
                vmsClient.NotificationConnected -= Client_NotificationConnected;
                vmsClient.NotificationDisconnected -= Client_NotificationDisconnected;
                vmsClient.ChannelsUpdated -= Client_ChannelsUpdated;
                vmsClient.Terminate();
                Helpers.DebugLine(string.Format("{0} Terminated", vmsClient.GetHashCode()));
                vmsClient = null;
            }
            // Emptying the bound list can raise SelectedIndexChanged with no item selected; that
            // handler then returns early.
            vmsChannels.Clear();
        }

        private void MainForm_Disposed(object sender, EventArgs e)
        {
            if (vmsClient != null) Disconnect();
        }

        private void Client_NotificationConnected(object sender, NotificationConnectedEventArgs e)
        {
            stateLabel.Text = "Connected";
        }

        private void Client_NotificationDisconnected(object sender, NotificationDisconnectedEventArgs e)
        {
            // A notification from a client other than the current one is ignored. This stops a
            // replaced client from tearing down the new one or overwriting the label.
            IVmsClient vmsClient = (IVmsClient)sender;
            if (this.vmsClient != vmsClient)
            {
                return;
            }
            // Only an aborted connection is torn down; otherwise just the label changes, for
            // example to "Disconnected - (401 Unauthorized)".
            if (e.ConnectionAborted)
            {
                this.Disconnect();
            }
            stateLabel.Text = string.Format("Disconnected - ({0})", e.Reason);
        }

        private void Client_ChannelsUpdated(object sender, ChannelsUpdatedEventArgs e)
        {
            Helpers.LoadChannels(vmsChannels, e.Values.Values);
        }

        private void channelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The as-cast gives null when nothing is selected, for instance after the list has
            // been cleared.
            channel = channelList.SelectedItem as IChannel;
            if (channel == null)
            {
                return;
            }
            // A channel that cannot pan or tilt gets neither presenter pan/tilt nor the zoom
            // slider.
            this._videoPresenter.PanTiltEnabled = channel.CanPanTilt;
            this.zoomTrackBar.Enabled = channel.CanPanTilt;
            // The previous stream is stopped before the Channel and VideoSource are replaced and
            // play starts again.
            this._playbackControl.Stop();
            this._playbackControl.Channel = channel;
            this._playbackControl.VideoSource = channel.CreateVideoSource();
            this._playbackControl.Play(true);
        }

        /// <summary>
        /// The sample test shows that dragging the slider to its top end reaches the server as
        /// speed 1, and releasing it reaches the server as speed 0.
        /// </summary>
        private void zoomTrackBar_SelectedValueChanged(object sender, SelectedValueEventArgs e)
        {
            // While the slider is dragged its value is the zoom speed; released, it springs back
            // to the middle, 0, and the zoom stops.
            this.channel.ZoomAsync(e.NormalisedValue);
        }

        /// <summary>
        /// These are built in InitializeComponent, and the tests find them by the Name each one is
        /// given there.
        /// </summary>
        private TextBox hostText;
        private TextBox portText;
        private TextBox userText;
        private TextBox passwordText;
        private CheckBox httpsCheck;
        private Button connectButton;
        private Label stateLabel;
        private ListBox channelList;
        private VCTrackBar zoomTrackBar;

        /// <summary>
        /// Field initializers run before the constructor, so both colours are already set when
        /// InitializeComponent applies them.
        /// </summary>
        public Color backGroundColor = Color.FromArgb(40, 42, 54);

        public Color fontColor = Color.FromArgb(248, 248, 242);

        /// <summary>
        /// The connection row on top, the state under it, then the channel list, the video with
        /// the playback control under it, and the zoom slider beside the video.
        /// </summary>
        private void InitializeComponent()
        {
            this.Icon = Properties.Resources.Icon_VMS;
            this.Text = "VMS Sample";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = backGroundColor;
            this.ForeColor = fontColor;
            var padding = 8;

            var connectionRow = new FlowLayoutPanel();
            connectionRow.Location = new Point(padding, padding);
            connectionRow.Size = new Size(900, 30);
            connectionRow.WrapContents = false;
            this.hostText = AddField(connectionRow, "Host", "localhost", 120);
            this.portText = AddField(connectionRow, "Port", "8080", 60);
            this.userText = AddField(connectionRow, "User", "admin", 100);
            this.passwordText = AddField(connectionRow, "Password", "", 100);
            this.passwordText.UseSystemPasswordChar = true;
            this.httpsCheck = new CheckBox();
            this.httpsCheck.Name = "httpsCheck";
            this.httpsCheck.Text = "HTTPS";
            this.httpsCheck.AutoSize = true;
            connectionRow.Controls.Add(this.httpsCheck);
            this.connectButton = new Button();
            this.connectButton.Name = "connectButton";
            this.connectButton.Text = "Connect";
            this.connectButton.ForeColor = Color.Black;
            this.connectButton.BackColor = SystemColors.Control;
            connectionRow.Controls.Add(this.connectButton);

            this.stateLabel = new Label();
            this.stateLabel.Name = "stateLabel";
            this.stateLabel.Location = new Point(padding, 44);
            this.stateLabel.Size = new Size(900, 20);
            this.stateLabel.Text = "Not connected";

            var top = 72;
            this.channelList = new ListBox();
            this.channelList.Name = "channelList";
            this.channelList.Location = new Point(padding, top);
            this.channelList.Size = new Size(180, 580);
            this.channelList.DataSource = vmsChannels;
            this.channelList.DisplayMember = "Title";

            this._videoPresenter.Name = "_videoPresenter";
            this._videoPresenter.BackColor = Color.Black;
            this._videoPresenter.Location = new Point(196, top);
            this._videoPresenter.Size = new Size(640, 480);

            this._playbackControl.Name = "_playbackControl";
            this._playbackControl.BackColor = Color.Black;
            this._playbackControl.Location = new Point(196, top + 480);
            this._playbackControl.Size = new Size(640, 100);
            this._playbackControl.VideoPresenter = this._videoPresenter;

            this.zoomTrackBar = new VCTrackBar();
            this.zoomTrackBar.Name = "zoomTrackBar";
            this.zoomTrackBar.Location = new Point(844, top);
            this.zoomTrackBar.Size = new Size(20, 480);
            this.zoomTrackBar.Enabled = false;

            this.ClientSize = new Size(872, top + 580 + padding);
            this.Controls.Add(connectionRow);
            this.Controls.Add(this.stateLabel);
            this.Controls.Add(this.channelList);
            this.Controls.Add(this._videoPresenter);
            this.Controls.Add(this._playbackControl);
            this.Controls.Add(this.zoomTrackBar);
        }

        /// <summary>
        /// Appends a caption label and a text box to the row and returns the box. The box is named
        /// from the caption, so "Password" gives "passwordText", the name the tests look up. The
        /// label's top margin of 6 lines its text up with the box.
        /// </summary>
        private static TextBox AddField(FlowLayoutPanel row, string name, string text, int width)
        {
            var label = new Label();
            label.Text = name;
            label.AutoSize = true;
            label.Margin = new Padding(3, 6, 0, 0);
            var field = new TextBox();
            field.Name = name.ToLowerInvariant() + "Text";
            field.Text = text;
            field.Width = width;
            row.Controls.Add(label);
            row.Controls.Add(field);
            return field;
        }
    }
}
