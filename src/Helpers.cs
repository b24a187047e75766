using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Vms.Client;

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

        /// <summary>
        /// Replaces the list with the server's channels, sorted by Title.
        /// </summary>
        public static void LoadChannels(BindingList<IChannel> list, IEnumerable<IChannel> channels)
        {
            // Suppresses a change notification per item while the list is rebuilt; ResetBindings
            // then raises a single reset.
            list.RaiseListChangedEvents = false;
            list.Clear();
            foreach (IChannel channel in channels
                                             .OrderBy(x => x.Title))
            {
                list.Add(channel);
            }
            list.RaiseListChangedEvents = true;
            list.ResetBindings();
        }
    }
}
