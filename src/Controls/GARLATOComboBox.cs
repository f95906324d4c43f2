using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DraraRex.Miscellaneous;
using DraraRex.Interfaces;

namespace DraraRex.Controls
{
    /// <summary>
    /// Combo box whose Up and Down keys move focus through RCParent instead of changing the
    /// selection, unless the list is open on a Pocket PC.
    /// </summary>
    public class GARLATOComboBox : ComboBox
    {
        #region win32 interop
        private const int CB_SHOWDROPDOWN = 0x14F;
        private const int CB_GETDROPPEDSTATE = 0x157;
        private const int WM_LBUTTONDOWN = 0x0201;

        /// <summary>
        /// The import is taken from coredll.dll. In this class it is reached only from the
        /// IsPocketPC branches of OnKeyDown.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        #endregion

        public ISupportTabbing RCParent = null;

        /// <summary>
        /// Hides the base property and asks the native control directly. Any nonzero result from
        /// CB_GETDROPPEDSTATE counts as dropped down.
        /// </summary>
        protected new bool DroppedDown
        {
            get
            {
                return (SendMessage(this.Handle, CB_GETDROPPEDSTATE, 0, 0).ToInt32() == 0) ? false : true;
            }

            set
            {
                SendMessage(this.Handle, CB_SHOWDROPDOWN, value ? 1 : 0, 0);
            }
        }

        public GARLATOComboBox()
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                // if we're using PPC and the box is already dropped down, then let the box change
                // selection (#2), otherwise we want to send the selection to the parent wizard
                // page to decide who gets focus.
                if (Utility.IsPocketPC)
                {
                    if (DroppedDown)
                    {
                        // With the list open, the key changes the selection inside the list.
                        base.OnKeyDown(e);
                    }
                    else if (RCParent != null)
                    {
                        RCParent.MoveDown();
                        e.Handled = true;
                    }
                }
                else
                {
                    // With no RCParent, base.OnKeyDown is skipped and e.Handled stays false.
                    if (RCParent != null)
                    {
                        RCParent.MoveDown();
                        e.Handled = true;
                    }
                }
                return;
            }
            else if(e.KeyCode == Keys.Up)
            {
                // if we're using PPC and the box is already dropped down, then let the box change
                // selection (#2), otherwise we want to send the selection to the parent wizard
                // page to decide who gets focus.
                 if (Utility.IsPocketPC)
                {
                    if (DroppedDown)
                    {
                        base.OnKeyDown(e);
                    }
                    else if (RCParent != null)
                    {
                        RCParent.MoveUp();
                        e.Handled = true;
                    }
                }
                else
                {
                    if (RCParent != null)
                    {
                        RCParent.MoveUp();
                        e.Handled = true;
                    }
                }
                return;
            }
            else if (e.KeyCode == Keys.Return)
            {
                // On Desktop versions, to drop down the selections we need to use only shift-down
                //
                // But on PPC, we need to actiate the box using the Return key, and then have the
                // Return key press again inside of the box get eaten so that it doesn't propogate
                // up to any containing form..(ie. so the nav bar action code doesn't now fire) 
                if (Utility.IsPocketPC)
                {
                    // activate the box
                    if (DroppedDown)
                        DroppedDown = false;
                    else
                        DroppedDown = true;
                }

                // Return is always marked handled and base.OnKeyDown is never called, so KeyDown
                // subscribers never see it. On the desktop this is all Return does.
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GARLATOComboBox
            // 
            this.Size = new System.Drawing.Size(100, 22);
            this.ResumeLayout(false);
        }

        private void GARLATOComboBox_GotFocus(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void GARLATOComboBox_LostFocus(object sender, EventArgs e)
        {
            Invalidate();
        }
    }
}
