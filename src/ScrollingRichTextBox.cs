/*
 * A RichTextBox that jumps to its last line on ScrollToBottom by sending itself the Win32
 * WM_VSCROLL message with SB_BOTTOM.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace VmsCommandline
{
    public class ScrollingRichTextBox : RichTextBox
    {
        const int _WM_VSCROLL = 277;
        const int _SB_BOTTOM = 7;

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr LParam);

        public void ScrollToBottom()
        {
            SendMessage(Handle, _WM_VSCROLL, (IntPtr)_SB_BOTTOM, IntPtr.Zero);
        }
    }
}
