/*
 * Turns the Up and Down arrow keys into calls on RCParent's MoveUp and MoveDown instead of the
 * check box's own handling, and passes every other key to the base CheckBox.
 */
using System.Windows.Forms;

using DraraRex.Interfaces;

namespace DraraRex.Controls
{
    /// <summary>
    /// CheckBox that hands Up and Down to RCParent, like GARLATOTextBox.
    /// </summary>
    public class GARLATOCheckBox : CheckBox
    {
        public ISupportTabbing RCParent;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                if (RCParent != null)
                    RCParent.MoveDown();
                // Marked handled and returned before the base handler even when RCParent is null,
                // so with no parent the arrow key does nothing at all.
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
