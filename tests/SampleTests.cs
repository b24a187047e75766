/*
 * Drives the Sample program through its own controls against a StandInServer: it connects, checks
 * the four channel titles, plays Warehouse, and drags the zoom slider. It then watches the
 * server's output for the zoom speeds. A second test checks VCTrackBar on its own: dragged, it
 * reports 100 or -100 at its ends, and released, it reports 0.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VmsCommandline;
using Xunit;

namespace VcPop.Tests
{
    public class SampleTests
    {
        /// <summary>
        /// Sends the mouse event to the control as a person's mouse would.
        /// </summary>
        private static void Mouse(Control control, string name, MouseButtons buttons, int y)
        {
            // Control's OnMouse methods are protected, so they are called through reflection,
            // always at the control's horizontal middle, with one click and no wheel movement.
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(buttons, 1, control.Width / 2, y, 0) });
        }

        [Fact]
        public void PlaysTheChosenChannelAndZoomsWhileTheSliderIsDragged()
        {
            using (var server = new StandInServer())
            using (var window = new ProgramWindow("Sample"))
            {
                window.Read(form =>
                {
                    form.Controls.Find("portText", true).Single().Text = server.Port;
                    form.Controls.Find("passwordText", true).Single().Text = "secret";
                    ((Button)form.Controls.Find("connectButton", true).Single()).PerformClick();
                    return 0;
                });
                var channels = (ListBox)window.Find("channelList");
                // The server answers asynchronously, so the test waits for the four items rather
                // than reading them at once.
                window.WaitFor(form => channels.Items.Count == 4, "the channels");
                Assert.Equal(new[] { "Back Door", "Entrance", "Parking Lot", "Warehouse" },
                    window.Read(form => channels.Items.Cast<object>().Select(channels.GetItemText).ToArray()));

                // Index 3 is Warehouse, which the server knows as channel 1.
                window.Read(form => channels.SelectedIndex = 3);
                window.WaitFor(form => form.Controls.Find("_liveLabel", true).Single().Visible, "the live video");
                var slider = window.Find("zoomTrackBar");
                Assert.True(slider.Enabled);
                window.Read(form =>
                {
                    // Pressing at the middle and moving to the top makes the server print speed 1;
                    // releasing makes it print speed 0.
                    Mouse(slider, "OnMouseDown", MouseButtons.Left, slider.Height / 2);
                    Mouse(slider, "OnMouseMove", MouseButtons.Left, 0);
                    return 0;
                });
                ProgramWindow.Wait(() => server.Output.Contains("zoom on channel 1 (Warehouse) at speed 1"), "zooming in");
                window.Read(form => { Mouse(slider, "OnMouseUp", MouseButtons.Left, 0); return 0; });
                ProgramWindow.Wait(() => server.Output.Contains("zoom on channel 1 (Warehouse) at speed 0"), "the zoom to stop");
            }
        }

        [Fact]
        public void TheSliderGivesItsLimitsWhileDraggedAndSpringsBackToTheMiddle()
        {
            var slider = new VCTrackBar { Size = new System.Drawing.Size(20, 220) };
            var values = new System.Collections.Generic.List<int>();
            slider.SelectedValueChanged += (sender, e) => values.Add(e.Value);

            // Trace for height 220: press at 110, then move to 5, which gives 100. Moving to 0
            // raises nothing, because the value is still 100. Moving to 215 gives -100, and
            // release gives 0. The final move after release raises nothing.
            Mouse(slider, "OnMouseDown", MouseButtons.Left, 110);
            Mouse(slider, "OnMouseMove", MouseButtons.Left, 5);
            Mouse(slider, "OnMouseMove", MouseButtons.Left, 0);
            Mouse(slider, "OnMouseMove", MouseButtons.Left, 215);
            Mouse(slider, "OnMouseUp", MouseButtons.Left, 215);
            Mouse(slider, "OnMouseMove", MouseButtons.Left, 5);

            Assert.Equal(new[] { 100, -100, 0 }, values);
        }
    }
}
