using System;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Miscellaneous;
using DraraRex.Interfaces;

namespace DraraRex.Controls
{
    /// <summary>
    /// Owner-drawn vertical list. The items, the selection and the drawing of each row belong to
    /// SupportRenderedListHandler; this control scrolls, passes on keys and taps, and raises
    /// ListItemSelected when an item is chosen.
    /// </summary>
    public class RenderedListControl : UserControl
    {
        #region Public Events
        public event ListItemSelected ListItemSelected;

        protected virtual void OnListItemSelected()
        {
            if (ListItemSelected != null)
            {
                ListItemSelected(this, new RenderedListEventArgs(SupportRenderedListHandler.GetSelectedItem(), SupportRenderedListHandler.GetSelectedIndex()));
            }
        }
        #endregion

        public ISupportRenderedList SupportRenderedListHandler = null;

        /// <summary>
        /// Gets Up past the first item and Down past the last, so the focus can leave the list.
        /// </summary>
        public ISupportTabbing RCParent = null;

        protected DBGraphics _memGraphics = new DBGraphics();

        /// <summary>
        /// How far the list is scrolled, in pixels from the top of the first item.
        /// </summary>
        protected int ScrollOffset = 0;

        public RenderedListControl()
        {
            this.BackColor = Color.White;
        }

        /// <summary>
        /// Scrolls just enough to show the selected item whole, then redraws.
        /// </summary>
        public void EnsureSelectedItemVisible()
        {
            int ndx = SupportRenderedListHandler.GetSelectedIndex();
            int size = SupportRenderedListHandler.GetItemSize();

            if (ndx <= 0)
            {
                ScrollOffset = 0;
            }
            else if (ndx * size < ScrollOffset)
            {
                ScrollOffset = ndx * size;
            }
            else if ((ndx + 1) * size > ScrollOffset + ClientRectangle.Height)
            {
                ScrollOffset = (ndx + 1) * size - ClientRectangle.Height;
            }

            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Enter:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (SupportRenderedListHandler != null)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        if (SupportRenderedListHandler.MoveUp())
                            EnsureSelectedItemVisible();
                        else if (RCParent != null)
                            RCParent.MoveUp();
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        if (SupportRenderedListHandler.MoveDown())
                            EnsureSelectedItemVisible();
                        else if (RCParent != null)
                            RCParent.MoveDown();
                        e.Handled = true;
                        break;
                    case Keys.Enter:
                        SupportRenderedListHandler.Action();
                        Invalidate();
                        OnListItemSelected();
                        e.Handled = true;
                        break;
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// The handler gets the press in list coordinates, so its row is Y / item size; a press on
        /// an item also chooses it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (SupportRenderedListHandler != null)
            {
                int y = e.Y + ScrollOffset;
                SupportRenderedListHandler.MouseDown(this, new MouseEventArgs(e.Button, e.Clicks, e.X, y, e.Delta));
                Invalidate();

                if (y / SupportRenderedListHandler.GetItemSize() < SupportRenderedListHandler.GetNumItems())
                {
                    OnListItemSelected();
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = _memGraphics.g;
            g.Clear(BackColor);

            if (SupportRenderedListHandler != null)
            {
                int size = SupportRenderedListHandler.GetItemSize();
                int count = SupportRenderedListHandler.GetNumItems();

                for (int ndx = ScrollOffset / size; ndx < count; ndx++)
                {
                    Rectangle rc = new Rectangle(0, ndx * size - ScrollOffset, ClientRectangle.Width, size);
                    if (rc.Y >= ClientRectangle.Height)
                        break;

                    SupportRenderedListHandler.DrawItem(g, rc, ndx, Focused);
                }
            }

            _memGraphics.Render(e.Graphics);
        }
    }

    /// <summary>
    /// The item chosen in a RenderedListControl.
    /// </summary>
    public class RenderedListEventArgs : EventArgs
    {
        public object SelectedItem;
        public int SelectedIndex;

        public RenderedListEventArgs(object selectedItem, int selectedIndex)
        {
            SelectedItem = selectedItem;
            SelectedIndex = selectedIndex;
        }
    }

    #region ListItemSelected event handler
    public delegate void ListItemSelected(object sender, RenderedListEventArgs e);
    #endregion
}
