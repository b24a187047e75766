/*
 * Runs the StreamArchive program on channel 1 of a StandInServer and drives its playback buttons.
 * Rewind must show earlier times, and after a pause, Next Frame must move the shown time by
 * exactly one second. The second test stops and restarts the video source directly, and the
 * playback buttons must follow whether video is shown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VmsCommandline;
using Xunit;

namespace VcPop.Tests
{
    public class StreamArchiveTests
    {
        private static ProgramWindow StreamArchive(StandInServer server)
        {
            return new ProgramWindow("StreamArchive", "-o", server.Port, "-u", "admin", "-p", "secret", "-c", "1");
        }

        private static DateTime ShownTime(ProgramWindow window)
        {
            return DateTime.Parse(window.Find("_timeLabel").Text);
        }

        private static void Click(ProgramWindow window, string button)
        {
            window.Read(form => { ((Button)form.Controls.Find(button, true).Single()).PerformClick(); return 0; });
        }

        [Fact]
        public void RewindPlaysTheRecordingBackAndNextFrameStepsOneFrame()
        {
            using (var server = new StandInServer())
            using (var window = StreamArchive(server))
            {
                window.WaitFor(form => form.Controls.Find("rewindBtn", true).Single().Enabled, "the playback buttons");
                // Waiting three seconds leaves some recording behind the live time to rewind into.
                Thread.Sleep(3000);
                var live = ShownTime(window);

                Click(window, "rewindBtn");
                // The live label turning gray is what marks archive video here.
                window.WaitFor(form => form.Controls.Find("_liveLabel", true).Single().ForeColor == Color.Gray, "archive video");
                ProgramWindow.Wait(() => ShownTime(window) < live, "the time to go back");

                Click(window, "playPauseBtn");
                Assert.Equal("PAUSE", window.Find("_statusLabel").Text);
                var paused = ShownTime(window);
                Click(window, "nextFrameBtn");
                // The server records one frame per second, so the next frame is one second later.
                ProgramWindow.Wait(() => ShownTime(window) == paused.AddSeconds(1), "the next frame");
            }
        }

        [Fact]
        public void ThePlaybackButtonsAreEnabledWhileTheSourceShowsVideo()
        {
            using (var server = new StandInServer())
            using (var window = StreamArchive(server))
            {
                var rewind = window.Find("rewindBtn");
                window.WaitFor(form => rewind.Enabled, "enabled for live video");
                var source = window.Read(form => form.Controls.OfType<PlaybackControl>().Single().VideoSource);

                window.Read(form => { source.Stop(); return 0; });
                window.WaitFor(form => !rewind.Enabled, "disabled for no video");
                // StartArchive(DateTime.UtcNow, true, 1) puts video back on the source after Stop,
                // so the buttons must be enabled again.
                window.Read(form => { source.StartArchive(DateTime.UtcNow, true, 1); return 0; });
                window.WaitFor(form => rewind.Enabled, "enabled for archive video");
            }
        }
    }
}
