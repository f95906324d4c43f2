using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DraraRex.Miscellaneous;
using DraraRex.Interfaces;

namespace DraraRex.Controls.Rendered_List_Handlers
{
    #region ListItemHandler class...
    /// <summary>
    /// Plain text list over a caller-owned Items list that may be null or replaced at any time, so
    /// every accessor clamps Index again.
    /// </summary>
    public class ListItemHandler : ISupportRenderedList
    {
        // we have a List<string> of items, an index, an item height, and bold or not...
        public List<string> Items;
        public bool UseBoldFont;
        /// <summary>
        /// -1 means nothing selected; also used when Items is null.
        /// </summary>
        public int Index = -1;
        public int ItemHeight = Utility.ScaleY(17);
        public StringFormat stringFormat = new StringFormat();

        #region ctor...
        public ListItemHandler()
            : base()
        {
            this.stringFormat.Alignment = StringAlignment.Near;
            this.stringFormat.LineAlignment = StringAlignment.Center;
        }
        #endregion

        #region ISupportRenderedList Members

        /// <summary>
        /// Set the current selected index within our Items list...
        /// </summary>
        /// <param name="ndx"></param>
        public void SetSelectedIndex(int ndx)
        {
            this.Index = ndx;
        }

        /// <summary>
        /// This function gets called whenever the user hits the action button on the device
        /// when our control has focus...
        /// </summary>
        /// <returns></returns>
        public bool Action()
        {
            // do nothing for this one...
            return true;
        }

        /// <summary>
        /// Return the selected index...
        /// </summary>
        /// <returns></returns>
        public int GetSelectedIndex()
        {
            if (this.Items == null)
            {
                this.Index = -1;
                return this.Index;
            }

            // Pulls a stale index back inside the list after Items shrinks; on an empty list this
            // yields -1.
            if (this.Index > this.Items.Count - 1)
            {
                this.Index = this.Items.Count - 1;
            }

            return this.Index;
        }

        /// <summary>
        /// Return the currently selected item...
        /// </summary>
        /// <returns></returns>
        public object GetSelectedItem()
        {
            if (this.Items == null)
            {
                this.Index = -1;
                return null;
            }

            if (this.Index > this.Items.Count - 1)
            {
                this.Index = this.Items.Count - 1;
            }

            if (this.Index == -1) return null;

            return this.Items[this.Index];
        }

        /// <summary>
        /// Return the total number of items in the list...
        /// </summary>
        /// <returns></returns>
        public int GetNumItems()
        {
            if (this.Items == null)
            {
                this.Index = -1;
                return 0;
            }

            if (this.Index > this.Items.Count - 1)
            {
                this.Index = this.Items.Count - 1;
            }

            return this.Items.Count;
        }

        /// <summary>
        /// This returns the total height or width (depending on the list control type (vertical or horizontal))
        /// of each item in the list...
        /// </summary>
        /// <returns></returns>
        public int GetItemSize()
        {
            return this.ItemHeight;
        }

        /// <summary>
        /// Your control code should call this function whenever the list control wants to draw some item...
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rc"></param>
        /// <param name="ndx"></param>
        /// <param name="controlHasFocus"></param>
        public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
        {
            if (this.Items == null) return;

            string drawString = null;

            // A negative ndx draws only the row background and separator.
            if (ndx >= 0) drawString = this.Items[ndx];

            Font font = Constants.FontNormal;

            // Always uses fill shading; there is no focus rectangle mode here.
            if (ndx == this.Index)
            {
                // shade the selection...
                if (controlHasFocus) g.FillRectangle(Constants.ShadingBrush, rc);
                else g.FillRectangle(Constants.InactiveShadingBrush, rc);
            }

            rc.X += 5; // indent a little...

            if (this.UseBoldFont)
            {
                font = Constants.FontBold;
            }

            if (drawString != null) g.DrawString(drawString, font, Constants.BlackBrush, rc, this.stringFormat);

            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        /// <summary>
        /// This is called by the control when it wants to handle mouse down events...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseDown(object sender, MouseEventArgs e)
        {
            // No lower bound check; the control is expected to pass only non-negative Y within the
            // list.
            int ndx = (e.Y / this.GetItemSize());
            if (ndx >= this.GetNumItems()) return; // out of range

            // select...
            if (ndx != this.Index)
            {
                this.Index = ndx;
            }
        }

        /// <summary>
        /// The control will call this function whenever it needs to move down an item (user hit the
        /// 'down' button on the device when the control had focus)...
        /// </summary>
        /// <returns></returns>
        public bool MoveDown()
        {
            // if the index is -1, then we're really at 0 for some strange reason...
            if (this.Index < 0)
            {
                this.Index = 0;
                return true; // moved...
            }

            if (this.Index < this.GetNumItems() - 1)
            {
                this.Index++;
                return true; // moved...
            }

            return false; // did not move...
        }

        /// <summary>
        /// The control will call this function whenever it needs to move up an item (user hit the
        /// 'up' button on the device when the control had focus)...
        /// </summary>
        /// <returns></returns>
        public bool MoveUp()
        {
            if (this.Index > 0)
            {
                this.Index--;
                return true;
            }

            return false;
        }
        #endregion
    }
    #endregion
}
