/*
 * TextBox for a Windows CE device that can restrict typing to digits and forwards the Up and Down
 * keys to a parent for focus movement. Setting Numeric to true also switches the native edit
 * window to number input through coredll calls. RCParent must be assigned for the arrow keys to
 * move focus; without it they are still swallowed.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using DraraRex.Miscellaneous;
using DraraRex.Interfaces;

namespace DraraRex.Controls
{
    public class GARLATOTextBox : TextBox
    {
        private const int GW_CHILD = 5;
        private const uint EM_SETINPUTMODE = 0xDE;
        private const int WM_SETFOCUS = 0x0007;
        public bool AllowDecimal = true;

        private enum InputMode : int
        {
            Spell,
            T9,
            Numbers,
            Text
        }

        [DllImport("coredll.dll")]
        private static extern int SendMessage(IntPtr hWnd, uint Message, uint wParam, uint lParam);

        [DllImport("coredll.dll")]
        private static extern IntPtr GetCapture();

        [DllImport("coredll.dll")]
        private static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

        /// <summary>
        /// Captures the mouse briefly so that GetCapture returns this control's window handle,
        /// takes that window's first child as the edit window, and sends EM_SETINPUTMODE to it.
        /// </summary>
        private void SetInputMode(Control ctrl, InputMode mode)
        {
            // Get the HWND of the PocketPC native edit box
            ctrl.Capture = true;
            IntPtr hWnd = GetCapture();
            ctrl.Capture = false;
            IntPtr hWndEdit = GetWindow(hWnd, GW_CHILD);

            // And set the input mode for the edit box
            SendMessage(hWndEdit, GARLATOTextBox.EM_SETINPUTMODE, 0, (uint)mode);
        }

        public ISupportTabbing RCParent;

        protected bool _numeric;
        public bool Numeric
        {
            get { return _numeric; }
            set
            {
                _numeric = value;
                // Only turning Numeric on changes the input mode; setting it to false leaves the
                // current mode as it is.
                if (_numeric)
                {
                    // Numeric keypad is a big surprise on WM6, so call this method to force phone mode.
                    SetInputMode(this, InputMode.Numbers);
                }
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Characters below space, such as backspace, always pass. In Numeric mode digits pass,
            // a period passes only while AllowDecimal is set, and anything else is marked handled
            // so it is dropped.
            if (e.KeyChar >= ' ' && this.Numeric)
            {
                if (e.KeyChar < '0' || e.KeyChar > '9')
                {
                    if (!AllowDecimal || e.KeyChar != '.')
                    {
                        // We don't want someone typing letters into a number masked textbox
                        e.Handled = true;
                        return;
                    }
                }
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up and Down are consumed even when RCParent is null, so they never reach the base
            // TextBox, even in a multiline box.
            if (e.KeyCode == Keys.Down)
            {
                if (RCParent != null)
                    RCParent.MoveDown();
                e.Handled = true;
                return;
            }
            else if (e.KeyCode == Keys.Up)
            {
                if (RCParent != null)
                    RCParent.MoveUp();
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
