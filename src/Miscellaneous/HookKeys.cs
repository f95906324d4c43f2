using System;
using System.Windows.Forms;

namespace DraraRex.Miscellaneous
{
    /// <summary>
    /// Watches for the device's Back key (Keys.Escape) while started and raises HookEvent for it
    /// instead of passing the key on. A message filter on the program's message loop does the
    /// watching, so every window of the program is covered.
    /// </summary>
    public class HookKeys : IMessageFilter
    {
        public delegate void HookEventHandler(HookEventArgs e, KeyBoardInfo keyBoardInfo);
        public event HookEventHandler HookEvent;

        private const int WM_KEYDOWN = 0x0100;
        private bool started = false;

        public void Start()
        {
            if (!started)
            {
                Application.AddMessageFilter(this);
                started = true;
            }
        }

        public void Stop()
        {
            if (started)
            {
                Application.RemoveMessageFilter(this);
                started = false;
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN && ((Keys)m.WParam.ToInt32() & Keys.KeyCode) == Keys.Escape && HookEvent != null)
            {
                HookEvent(new HookEventArgs(), new KeyBoardInfo());
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Raised with HookEvent for the hooked key.
    /// </summary>
    public class HookEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The key data that comes with HookEvent.
    /// </summary>
    public class KeyBoardInfo
    {
    }
}
