/*
 * Runs the StreamLive program against a StandInServer with a chosen password, a channel argument
 * and extra arguments. It checks the live display and what reaches the log, a failed login, loss
 * of the server, a channel past the list, the auto focus and auto iris commands, and a saved
 * snapshot.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vms.Controls;
using VmsCommandline;
using Xunit;

namespace VcPop.Tests
{
    public class StreamLiveTests
    {
        /// <summary>
        /// The channel argument is the position in the channel list, not the server ID. For
        /// example, "1" picks Entrance, which the server knows as channel 2.
        /// </summary>
        private static ProgramWindow StreamLive(StandInServer server, string password, string channel, params string[] more)
        {
            return new ProgramWindow(new[] { "StreamLive", "-o", server.Port, "-u", "admin", "-p", password, "-c", channel }.Concat(more).ToArray());
        }

        [Fact]
        public void ShowsTheLiveVideoOfTheAskedChannelAndHidesTheLog()
        {
            using (var server = new StandInServer())
            using (var window = StreamLive(server, "secret", "1", "-a", "Door forced"))
            {
                window.WaitForLog("Live stream started.");
                window.WaitFor(form => form.Controls.Find("_liveLabel", true).Single().Visible, "the LIVE label");

                var log = window.Log;
                // The password is written to the log masked.
                Assert.Contains("Password:********", log);
                Assert.Contains("Channel Num: 0 (ID: 4, Title: Back Door)", log);
                Assert.Contains("Querying channel: 1 (Entrance)", log);
                // The exact type check picks the one plain Panel on the form, leaving out
                // subclasses, and that panel must be hidden.
                Assert.False(window.Read(form => form.Controls.OfType<Panel>().Single(panel => panel.GetType() == typeof(Panel)).Visible));
                Assert.Equal(Color.Red, window.Find("_liveLabel").ForeColor);
                Assert.Equal("PLAY", window.Find("_statusLabel").Text);
                Assert.Contains(window.Form.Controls.OfType<Label>(), label => label.Text == "Door forced");
                // In live mode, none of the playback buttons sit directly on the form.
                Assert.DoesNotContain(((PopUpForm)window.Form).PlayBackButtons, window.Form.Controls.Cast<Control>());
            }
        }

        [Fact]
        public void AWrongPasswordLogsTheDisconnection()
        {
            using (var server = new StandInServer())
            using (var window = StreamLive(server, "wrong", "1"))
            {
                // The server answers 401 to the wrong password, and that reason reaches the log.
                window.WaitForLog("Disconnected - (401 Unauthorized)");
            }
        }

        [Fact]
        public void LosingTheServerReleasesTheClient()
        {
            // The server is not in a using block because it is disposed in the middle of the test,
            // while the window is still open.
            var server = new StandInServer();
            using (var window = StreamLive(server, "secret", "1"))
            {
                var presenter = (VideoPresenter)window.Find("_videoPresenter");
                window.WaitFor(form => presenter.VideoSource != null, "the video");

                server.Dispose();

                // Once the server is gone, the program must release its client, which leaves the
                // presenter without a video source.
                window.WaitFor(form => presenter.VideoSource == null, "the client to be released");
            }
        }

        [Fact]
        public void AChannelPastTheListIsNotAvailable()
        {
            // Only four channels exist, so position 9 fails twice in the log: the channel is not
            // found, and live video cannot start.
            using (var server = new StandInServer())
            using (var window = StreamLive(server, "secret", "9"))
            {
                window.WaitForLog("Channel 9 is not available");
                window.WaitForLog("Failed to start live video stream on: 9");
            }
        }

        [Fact]
        public void AutoFocusAndAutoIrisReachTheCamera()
        {
            using (var server = new StandInServer())
            using (var window = StreamLive(server, "secret", "1"))
            {
                window.WaitForLog("Live stream started.");
                window.Read(form => { ((Button)form.Controls.Find("autoFocusBtn", true).Single()).PerformClick(); return 0; });
                window.Read(form => { ((Button)form.Controls.Find("autoIrisBtn", true).Single()).PerformClick(); return 0; });

                // Each button click reaches the server as its own command, which the server prints
                // with the channel's ID and title.
                ProgramWindow.Wait(() => server.Output.Contains("autofocus on channel 2 (Entrance)"), "auto focus at the server");
                ProgramWindow.Wait(() => server.Output.Contains("autoiris on channel 2 (Entrance)"), "auto iris at the server");
            }
        }

        [Fact]
        public void SnapshotSavesTheFrameAsPngIntoTheSnapshotFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            using (var server = new StandInServer())
            using (var window = StreamLive(server, "secret", "1"))
            {
                var snapshot = (Button)window.Find("_snapshotButton");
                window.WaitFor(form => snapshot.Enabled, "the Snapshot button");
                // snapshot_dir is set on the window's thread, so the snapshot is written into the
                // temporary folder.
                window.Read(form => form.Controls.OfType<PlaybackControl>().Single().snapshot_dir = folder);
                // The click is posted with BeginInvoke rather than run through Read, because it
                // opens a message box that blocks until it is closed.
                window.Form.BeginInvoke(new MethodInvoker(snapshot.PerformClick));

                ProgramWindow.Wait(() => Directory.GetFiles(folder, "Snapshot_*.png").Length == 1, "the snapshot");
                // Two open forms means the program window plus the message box.
                ProgramWindow.Wait(() => Application.OpenForms.Count == 2, "the message box");
                using (var image = Image.FromFile(Directory.GetFiles(folder).Single()))
                {
                    // The server draws every frame at 640 by 480, so the snapshot must have that
                    // size.
                    Assert.Equal(new Size(640, 480), image.Size);
                }
            }
            Directory.Delete(folder, true);
        }
    }
}
