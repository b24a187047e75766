// Stand-in for the VMS maker's client SDK (Vms.Common): a recorded time range.
using System;

namespace Vms.Common
{
    public class Range
    {
        public Range(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }

        public DateTime From { get; }
        public DateTime To { get; }
    }
}
