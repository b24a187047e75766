using System;
using System.Diagnostics;

namespace VmsCommandline
{
    internal static class Helpers
    {
        /// <summary>
        /// Writes the text to the debug output, after the time to the millisecond.
        /// </summary>
        public static void DebugLine(string text)
        {
            Debug.WriteLine(string.Format("{0:HH:mm:ss.fff} {1}", DateTime.Now, text));
        }
    }
}
