/*
 * Checks Logger: with a capacity of 2, the first of three entries is dropped.
 * GetLogAsRichText(false) writes an RTF colour table, and each entry refers to its colour by
 * index.
 */
using System.Drawing;
using VmsCommandline;
using Xunit;

namespace VcPop.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void DropsTheOldestEntriesPastItsCapacity()
        {
            var log = new Logger(2u);
            log.AddToLog("first");
            log.AddToLog("second");
            log.AddToLog("third");

            var rtf = log.GetLogAsRichText(false);

            Assert.DoesNotContain("first", rtf);
            Assert.Contains("second", rtf);
            Assert.Contains("third", rtf);
        }

        [Fact]
        public void WritesEachEntryInItsColour()
        {
            var log = new Logger(10u);
            log.AddToLog("plain");
            log.AddToLog("white", Color.White);
            log.AddToLog("again", Color.White);

            var rtf = log.GetLogAsRichText(false);

            // In RTF, the empty first slot of \colortbl is colour 0. So the yellow given to the
            // entry without a colour is \cf1, and White, used twice, appears once in the table as
            // \cf2.
            Assert.Contains("{\\colortbl ;\\red255\\green255\\blue0;\\red255\\green255\\blue255;}", rtf);
            Assert.Contains("\\cf1 plain\\par", rtf);
            Assert.Contains("\\cf2 white\\par", rtf);
            Assert.Contains("\\cf2 again\\par", rtf);
        }
    }
}
