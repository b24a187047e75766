using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace VmsCommandline
{
    /// <summary>
    /// Keeps the newest log entries, each with its time and colour, and renders them as RTF. Client
    /// events add entries while the UI timer renders them, so every access takes the lock.
    /// </summary>
    public class Logger
    {
        private struct Entry
        {
            public DateTime Time;
            public string Text;
            public Color Color;
        }

        private readonly Queue<Entry> entries = new Queue<Entry>();
        private readonly object sync = new object();
        private readonly uint capacity;

        public Color defaultColor = Color.Yellow;

        /// <summary>
        /// Past capacity entries, the oldest are dropped.
        /// </summary>
        public Logger(uint capacity)
        {
            this.capacity = capacity;
        }

        public void AddToLog(string text)
        {
            AddToLog(text, defaultColor);
        }

        public void AddToLog(string text, Color color)
        {
            lock (sync)
            {
                entries.Enqueue(new Entry { Time = DateTime.Now, Text = text, Color = color });
                while (entries.Count > capacity)
                {
                    entries.Dequeue();
                }
            }
        }

        /// <summary>
        /// One line an entry, oldest first, each in its colour from the colour table; with showTime
        /// each line starts with the entry's time.
        /// </summary>
        public string GetLogAsRichText(bool showTime)
        {
            var colors = new List<int>();
            var body = new StringBuilder();
            lock (sync)
            {
                foreach (var entry in entries)
                {
                    var index = colors.IndexOf(entry.Color.ToArgb());
                    if (index < 0)
                    {
                        index = colors.Count;
                        colors.Add(entry.Color.ToArgb());
                    }
                    body.Append("\\cf").Append(index + 1).Append(' ');
                    if (showTime)
                    {
                        body.Append(entry.Time.ToString("HH:mm:ss")).Append(' ');
                    }
                    body.Append(Escape(entry.Text)).Append("\\par\r\n");
                }
            }

            var rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\colortbl ;");
            foreach (var argb in colors)
            {
                var color = Color.FromArgb(argb);
                rtf.AppendFormat("\\red{0}\\green{1}\\blue{2};", color.R, color.G, color.B);
            }
            return rtf.Append("}\r\n").Append(body).Append('}').ToString();
        }

        private static string Escape(string text)
        {
            var escaped = new StringBuilder();
            foreach (var c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                {
                    escaped.Append('\\').Append(c);
                }
                else if (c > 127)
                {
                    escaped.Append("\\u").Append((short)c).Append('?');
                }
                else
                {
                    escaped.Append(c);
                }
            }
            return escaped.ToString();
        }
    }
}
