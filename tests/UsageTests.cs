/*
 * Checks that an unrecognised verb opens an invalid-usage window whose text box shows the usage
 * text with the real version.
 */
using System.Linq;
using System.Windows.Forms;
using VmsCommandline;
using Xunit;

namespace VcPop.Tests
{
    public class UsageTests
    {
        [Fact]
        public void AnUnknownVerbShowsTheUsageWithTheVersion()
        {
            using (var window = new ProgramWindow("Nonsense"))
            {
                // Single() fails the test unless the form holds exactly one rich text box.
                var text = window.Read(form => form.Controls.OfType<RichTextBox>().Single().Text);

                Assert.Equal("VcPop.exe - Invalid Usage", window.Read(form => form.Text));
                Assert.Contains(Global.vcpop_version, text);
                // The raw placeholder must be gone, so the version was substituted into the text.
                Assert.DoesNotContain("$Version$", text);
                Assert.Contains("StreamLive", text);
            }
        }
    }
}
