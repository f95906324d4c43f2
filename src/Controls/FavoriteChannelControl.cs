/*
 * Shows the channels of the current profile's selected service provider as a paged grid of check
 * boxes between a PAGE UP and a PAGE DOWN bar, and turns the user's ticks into favorite add and
 * remove requests. Initialize fills Items from the channel list. OnPaint recomputes the layout
 * with CalcGridHeight, draws the bars and grid into an off-screen buffer, and caches the three
 * region rectangles that the mouse handlers hit-test against. Keys and taps move FocusWindow among
 * the three regions and SelectedIndex within the page, and Enter or a tap toggles an item or
 * changes page. Validate is called afterwards to write the ticks back into each channel and build
 * the update text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
    public class FavoriteChannelControl : UserControl
    {
        #region Member Variables

        private IContainer components;

        private Label labelTitle;

        /// <summary>
        /// FocusWindow names the region that holds the keyboard highlight; Enter and mouse-up act
        /// on that region, and the selected cell is painted orange only while it is Grid.
        /// </summary>
        public enum FocusWindows { PageUp, Grid, PageDown };
        public FocusWindows FocusWindow = FocusWindows.Grid;

        /// <summary>
        /// Off-screen buffer that OnPaint draws into before copying to the screen; this control
        /// disposes it.
        /// </summary>
        private DBGraphics memGraphics = new DBGraphics();

        /// <summary>
        /// One entry per channel, holding the on-screen tick apart from the channel's stored
        /// Favorite flag until Validate commits it.
        /// </summary>
        protected List<FavoriteChannelItem> Items = new List<FavoriteChannelItem>();


        /// <summary>
        /// Minimum bar heights; CalcGridHeight takes them off the space under the title before
        /// fitting whole rows, then gives the leftover back to the bars.
        /// </summary>
        protected int PageUpHeightBase = Utility.ScaleY(10);
        protected int PageDownHeightBase = Utility.ScaleY(10);

        protected int GridHeight = Utility.ScaleY(0); // calculated
        protected int PageUpHeight = Utility.ScaleY(10);
        protected int PageDownHeight = Utility.ScaleY(10);

        /// <summary>
        /// The constructor replaces this with the check image height plus a small margin, so each
        /// row fits its icon.
        /// </summary>
        protected int CellHeight = Utility.ScaleY(12);

        /// <summary>
        /// Stays -1 until the first paint runs CalcGridHeight, and the paging and page-bound checks
        /// in the Move methods use whatever value it holds.
        /// </summary>
        protected int RowsPerPage = -1; // calculated
        /// <summary>
        /// Recomputed on every DrawGrid: three columns when the grid is at least 320 pixels wide,
        /// otherwise two.
        /// </summary>
        protected int Cols = 2;

        /// <summary>
        /// Index in Items of the first cell on the current page; it moves in steps of RowsPerPage *
        /// Cols.
        /// </summary>
        protected int TopLeftIndex;
        /// <summary>
        /// Offset of the highlighted cell from TopLeftIndex, not an index into Items; 0 is the
        /// page's top-left cell.
        /// </summary>
        protected int SelectedIndex;

        /// <summary>
        /// Set by each OnPaint and read by the mouse handlers; while they are still Empty, before
        /// the first paint, no point is inside them.
        /// </summary>
        protected Rectangle rcPageUp = Rectangle.Empty;
        protected Rectangle rcPageDown = Rectangle.Empty;
        protected Rectangle rcGrid = Rectangle.Empty;

        protected Bitmap ImgCheckOn;
        protected Bitmap ImgCheckOff;

        #endregion

        #region Construct / Destruct

        public FavoriteChannelControl()
        {
            InitializeComponent();

            // Both images come from embedded resources and are owned by this control, which
            // disposes them.
            ImgCheckOff = Utility.LoadImage("DraraRexResources.Images.Check-unsel.png");
            ImgCheckOn = Utility.LoadImage("DraraRexResources.Images.Check-sel.png");
            // Overrides the field initializer so that a row is two scaled pixels taller than the
            // check icon.
            CellHeight = ImgCheckOn.Height + Utility.ScaleY(2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The buffer and both images were created by this control, so they are released here
            // on an explicit dispose, not on the finalizer path.
            if (disposing)
            {
                memGraphics.Dispose();
                ImgCheckOn.Dispose();
                ImgCheckOff.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the title label at the top, whose height OnPaint and CalcGridHeight subtract from
        /// the client area, and wires the mouse and key handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.Black;
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.Orange;
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(240, 15);
            this.labelTitle.Text = "FAVORITE CHANNELS";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // FavoriteChannelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.labelTitle);
            this.Name = "FavoriteChannelControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FavoriteChannelControl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FavoriteChannelControl_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FavoriteChannelControl_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        #region Paint Functions
        /// <summary>
        /// Will not paint the background
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // null statement as we will paint whole background in OnPaint().
        }

        /// <summary>
        /// Called when control has to be redrawn.
        /// Pagebar is drawn as per change in focus.
        /// Highlight grid as per focus
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Clamps the highlight to the last item on the page, since paging or moving down can
            // leave it past the end; for example, with 30 items, TopLeftIndex 24 and SelectedIndex
            // 9, it becomes 5. With no items the result is negative.
            if (TopLeftIndex + SelectedIndex >= Items.Count)
            {
                SelectedIndex = Items.Count - 1 - TopLeftIndex;
            }
            // Everything below is drawn into the buffer and reaches the screen in the single
            // Render call at the end.
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = memGraphics.g;
            Rectangle rc = this.ClientRectangle;

            // Layout starts under the docked title label.
            rc.Y += labelTitle.Height;
            rc.Height -= labelTitle.Height;

            // Recomputed on every paint, so a resize changes RowsPerPage and the bar heights.
            CalcGridHeight();

            // page up
            rc.Height = PageUpHeight;
            // Each region rectangle is stored before drawing, so the mouse handlers hit-test
            // against what was last shown.
            rcPageUp = rc;
            DrawPageUp(g, rc);
            rc.Y += PageUpHeight;

            // grid
            rc.Height = GridHeight;
            rcGrid = rc;
            DrawGrid(g, rc);
            rc.Y += GridHeight;

            // page down
            rc.Height = PageDownHeight;
            rcPageDown = rc;
            DrawPageDown(g, rc);
            rc.Y += PageDownHeight;

            memGraphics.Render(e.Graphics);

        }

        //
        // Private functions used in OnPaint()
        //
        /// <summary>
        /// Calculate the size of the page up and down bar
        /// Find out number of rows to be displayed in Items grid.
        /// </summary>
        public void CalcGridHeight()
        {
            // Example with client height 240, title 15, bases 10 and CellHeight 16: h = 225, and
            // 225 - 20 = 205 gives 12 rows and a GridHeight of 192. The 33 spare pixels split into
            // 16 for page up and 17 for page down, with the odd pixel going down.
            int h = this.ClientRectangle.Height - this.labelTitle.Height;
            GridHeight = h - (PageUpHeightBase + PageDownHeightBase);
            // Integer division keeps only whole rows; any remainder smaller than a cell goes to
            // the bars.
            RowsPerPage = GridHeight / CellHeight;
            GridHeight = RowsPerPage * CellHeight;

            int extra = h - GridHeight;
            PageUpHeight = extra / 2;
            PageDownHeight = h - GridHeight - PageUpHeight;
        }

        /// <summary>
        /// Draw the Pageup bar
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rc"></param>
        private void DrawPageUp(Graphics g, Rectangle rc)
        {
            DrawPageBar(g, rc, (FocusWindow == FocusWindows.PageUp) ? true : false, "PAGE UP");

            // White rule along the top edge of the page-up bar, where it meets the title.
            g.DrawLine(Constants.WhitePen, rc.X, rc.Y, rc.Right, rc.Y);
        }

        /// <summary>
        /// Draw the Pagedown bar
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rc"></param>
        private void DrawPageDown(Graphics g, Rectangle rc)
        {
            DrawPageBar(g, rc, (FocusWindow == FocusWindows.PageDown) ? true : false, "PAGE DOWN");
        }

        /// <summary>
        /// Actual Paging of the Page up / page down bar.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rc"></param>
        /// <param name="focused"></param>
        /// <param name="text"></param>
        private void DrawPageBar(Graphics g, Rectangle rc, bool focused, string text)
        {
            // A focused bar gets an orange background with black text; otherwise the background is
            // black with gray text.
            Brush bckBrush = null;
            Brush fontBrush = null;
            if (focused)
            {
                bckBrush = Constants.OrangeBrush;
                fontBrush = Constants.BlackBrush;
            }
            else
            {
                bckBrush = Constants.BlackBrush;
                fontBrush = Constants.GrayBrush;
            }
            g.FillRectangle(bckBrush, rc);
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            g.DrawString(text, Constants.FontSmallBold, fontBrush, rc, stringFormat);
            stringFormat.Dispose();
        }

        private void DrawGrid(Graphics g, Rectangle rc)
        {
            g.FillRectangle(Constants.WhiteBrush, rc);


            // The page size RowsPerPage * Cols used by paging and the Move methods depends on this
            // choice.
            if (rc.Width >= 320)
                Cols = 3;
            else
                Cols = 2;
            Rectangle rcCell = rc;
            rcCell.Height = CellHeight;

            int cellWidth = rc.Width / Cols;
            // The last column takes the pixels lost to integer division; for example, width 320
            // with 3 columns gives cells of 106, 106 and 108.
            int lastCellWidth = cellWidth + (ClientRectangle.Width % Cols);
            for (int r = 0; r < RowsPerPage; r++)
            {
                for (int c = 0; c < Cols; c++)
                {
                    // index is the page-relative slot compared with SelectedIndex; adding
                    // TopLeftIndex gives the position in Items.
                    int index = r * Cols + c;
                    // On a short last page, the first slot past the end stops that row and later
                    // rows stop at once, so empty slots keep the white grid fill.
                    if (TopLeftIndex + index >= Items.Count)
                        break;
                    FavoriteChannelItem item = Items[TopLeftIndex + index];

                    rcCell.X = c * cellWidth;
                    if (c == Cols - 1)
                        rcCell.Width = lastCellWidth;
                    else
                        rcCell.Width = cellWidth;

                    // paint background
                    bool isFocusedCell = false;
                    if (index == SelectedIndex)
                        isFocusedCell = true;
                    Brush bckBrush;
                    // The highlighted slot is orange while the grid has focus and gray while a
                    // page bar has it, so its position stays visible.
                    if (isFocusedCell)
                    {
                        if (FocusWindow == FocusWindows.Grid)
                            bckBrush = Constants.OrangeBrush;
                        else
                            bckBrush = Constants.GrayBrush;
                    }
                    else
                        bckBrush = Constants.WhiteBrush;
                    g.FillRectangle(bckBrush, rcCell);

                    // paint item
                    if (item.Selected)
                    {
                        g.DrawImage(ImgCheckOn, rcCell.X + Utility.ScaleX(1), rcCell.Y + Utility.ScaleY(1));
                    }
                    else
                    {
                        g.DrawImage(ImgCheckOff, rcCell.X + Utility.ScaleX(1), rcCell.Y + Utility.ScaleY(1));
                    }
                    Rectangle rcText = rcCell;
                    // Text starts three scaled pixels right of the check icon and runs to the
                    // cell's right edge; the string is the channel number, a space, then the name.
                    rcText.X = rcCell.X + Utility.ScaleX(3) + ImgCheckOff.Width;
                    rcText.Width = rcCell.Right - rcText.X;

                    StringBuilder sb = new StringBuilder();
                    sb.Append(item.Channel.Number).Append(" ").Append(item.Channel.Name);
                    g.DrawString(sb.ToString(), Constants.FontNormal, Constants.BlackBrush, rcText);
                }

                rcCell.Y += CellHeight;
            }
        }
        #endregion

        #region Public Functions

        
        /// <summary>
        /// Rebuilds Items from the current profile's selected service provider, with one item per
        /// channel in the order Channels.Values yields them and each tick starting from that
        /// channel's Favorite flag, then returns to the first page with the first cell highlighted.
        /// Calling it again discards any ticks not yet passed through Validate.
        /// </summary>
        public void Initialize()
        {
            this.Focus();
            FocusWindow = FocusWindows.Grid;
            Items.Clear();

            foreach (Data.Channel channel in DraraRex.Data.Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.Values)
            {
                FavoriteChannelItem item = new FavoriteChannelItem();
                item.Channel = channel;
                item.Selected = channel.Favorite;
                Items.Add(item);
            }

            TopLeftIndex = 0;
            SelectedIndex = 0;
        }

        /// <summary>
        /// Compares each tick with its channel's Favorite flag, collects the changed SourceIDs into
        /// comma-separated add and remove lists, and copies the tick into Favorite, so a second
        /// call straight after finds no change. Returns false and leaves updString untouched when
        /// nothing differs.
        /// </summary>
        public bool Validate(ref StringBuilder updString)
        {
            StringBuilder builderToAdd = new StringBuilder();
            StringBuilder builderToRemove = new StringBuilder();
            bool didChange = false;
            foreach (FavoriteChannelItem item in Items)
            {
                if (item.Channel.Favorite != item.Selected)
                {
                    didChange = true;
                    if (item.Channel.Favorite)
                    {
                        if (builderToRemove.Length > 0)
                            builderToRemove.Append(",");
                        builderToRemove.Append(item.Channel.SourceID);
                    }
                    else
                    {
                        if (builderToAdd.Length > 0)
                            builderToAdd.Append(",");
                        builderToAdd.Append(item.Channel.SourceID);
                    }
                    item.Channel.Favorite = item.Selected;
                }
            }

            

            // Example on a home profile with SourceID 5 ticked and 9 unticked: the lists become
            // add_home_fav=5 and rmv_home_fav=9, joined by a newline. With only removals, the
            // result is just the remove line.
            if (didChange)
            {
                if (builderToAdd.Length > 0)
                {
                    // IsHomeProfile picks between the home and away keys once per list.
                    if (Data.Profile.Instance.CurrentProfile.IsHomeProfile)
                        builderToAdd.Insert(0, "add_home_fav=");
                    else
                        builderToAdd.Insert(0, "add_away_fav=");
                }
                if (builderToRemove.Length > 0)
                {
                    if (Data.Profile.Instance.CurrentProfile.IsHomeProfile)
                        builderToRemove.Insert(0, "rmv_home_fav=");
                    else
                        builderToRemove.Insert(0, "rmv_away_fav=");
                }

                if (builderToAdd.Length > 0 && builderToRemove.Length > 0)
                    builderToAdd.Append("\n").Append(builderToRemove);
                else if (builderToRemove.Length > 0)
                    builderToAdd.Append(builderToRemove);

                // updString is replaced by this builder rather than appended to.
                updString = builderToAdd;
            }

            return didChange;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Arrow keys move the highlight between regions and cells, Enter acts on the focused
        /// region, and other keys are ignored.
        /// </summary>
        private void FavoriteChannelControl_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    MoveUp();
                    break;
                case Keys.Down:
                    MoveDown();
                    break;
                case Keys.Right:
                    MoveRight();
                    break;
                case Keys.Left:
                    MoveLeft();
                    break;
                case Keys.Enter:
                    Action();
                    break;
            }
        }

        private void Action()
        {
            switch (FocusWindow)
            {
                case FocusWindows.PageUp:
                    ActionPageUp();
                    break;
                case FocusWindows.PageDown:
                    ActionPageDown();
                    break;
                case FocusWindows.Grid:
                    ActionGrid();
                    break;
            }
        }

        /// <summary>
        /// A page holds RowsPerPage * Cols cells; with 12 rows and 2 columns, moving back from
        /// TopLeftIndex 24 to 0 is allowed, but from 0 the result would be -24, so it is not.
        /// </summary>
        private bool CanPageUp()
        {
            int newTopLeftIndex = TopLeftIndex - RowsPerPage * Cols;
            if (newTopLeftIndex >= 0)
                return true;
            else
                return false;
        }

        private void ActionPageUp()
        {
            if (CanPageUp())
            {
                // SelectedIndex is kept as it is; OnPaint pulls it back if the new page is
                // shorter.
                TopLeftIndex -= RowsPerPage * Cols;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Allowed while the next page would start on an existing item; with 30 items and 24 per
        /// page, 0 to 24 is allowed but 24 to 48 is not.
        /// </summary>
        private bool CanPageDown()
        {
            int newTopLeftIndex = TopLeftIndex + RowsPerPage * Cols;
            if (newTopLeftIndex < Items.Count)
                return true;
            else
                return false;
        }

        private void ActionPageDown()
        {
            if (CanPageDown())
            {
                TopLeftIndex += RowsPerPage * Cols;
                this.Invalidate();
            }
        }

        private void ActionGrid()
        {
            // A key can come before OnPaint pulls the selection back onto an item, and with no
            // items there is none to toggle.
            int index = TopLeftIndex + SelectedIndex;
            if (index < 0 || index >= Items.Count)
                return;
            FavoriteChannelItem item = Items[index];
            // Only the on-screen tick changes; the channel's Favorite flag waits for Validate.
            item.Selected = !item.Selected;
            this.Invalidate();
        }

        /// <summary>
        /// Up from the top row of the grid moves focus to the page-up bar and keeps SelectedIndex
        /// for the return; from PageDown it goes back to the grid, and from PageUp it does nothing.
        /// </summary>
        private void MoveUp()
        {
            switch (FocusWindow)
            {
                case FocusWindows.Grid:
                    int newIndex = this.SelectedIndex - Cols;
                    if (newIndex < 0)
                    {
                        FocusWindow = FocusWindows.PageUp;
                    }
                    else
                    {
                        SelectedIndex = newIndex;
                    }
                    this.Invalidate();
                    break;
                case FocusWindows.PageDown:
                    FocusWindow = FocusWindows.Grid;
                    this.Invalidate();
                    break;
            }
        }
        /// <summary>
        /// From a bottom-row slot, where the slot below would reach RowsPerPage * Cols, focus moves
        /// to the page-down bar; otherwise the highlight steps down one row, possibly onto an empty
        /// slot that OnPaint then clamps.
        /// </summary>
        private void MoveDown()
        {
            switch (FocusWindow)
            {
                case FocusWindows.PageUp:
                    FocusWindow = FocusWindows.Grid;
                    this.Invalidate();
                    break;
                case FocusWindows.Grid:
                    int newIndex = this.SelectedIndex + Cols;
                    if (newIndex >= RowsPerPage * Cols)
                    {

                        FocusWindow = FocusWindows.PageDown;

                    }
                    else
                    {
                        SelectedIndex = newIndex;
                    }
                    this.Invalidate();
                    break;
            }
        }
        /// <summary>
        /// Steps back one slot in row-major order, so leaving the first column lands on the
        /// previous row's last column; stepping left of slot 0 keeps it at 0 and focuses the
        /// page-up bar.
        /// </summary>
        private void MoveLeft()
        {
            switch (FocusWindow)
            {
                case FocusWindows.Grid:
                    SelectedIndex--;
                    if (SelectedIndex < 0)
                    {
                        SelectedIndex = 0;
                        FocusWindow = FocusWindows.PageUp;
                    }
                    this.Invalidate();
                    break;
                case FocusWindows.PageDown:
                    FocusWindow = FocusWindows.Grid;
                    this.Invalidate();
                    break;
            }
        }
        /// <summary>
        /// Steps forward one slot; past the page's last slot it stays on that slot and focus moves
        /// to the page-down bar. Right from PageDown does nothing.
        /// </summary>
        private void MoveRight()
        {
            switch (FocusWindow)
            {
                case FocusWindows.PageUp:
                    FocusWindow = FocusWindows.Grid;
                    this.Invalidate();
                    break;
                case FocusWindows.Grid:
                    SelectedIndex++;
                    if (SelectedIndex >= RowsPerPage * Cols)
                    {
                        SelectedIndex = RowsPerPage * Cols - 1;
                        FocusWindow = FocusWindows.PageDown;
                    }
                    this.Invalidate();
                    break;
            }
        }

        #endregion

        #region Mouse Support

        /// <summary>
        /// Maps a client point to a page-relative slot using the full client width; for example,
        /// with width 240, 2 columns, CellHeight 16 and rcGrid.Y 31, the point (130, 70) falls in
        /// column 1, row 2, which is slot 5.
        /// </summary>
        protected int CalculateIndexFromPoint(int x, int y)
        {
            int cellWidth = this.ClientRectangle.Width / Cols;
            int col = x / cellWidth;
            int row = (y - rcGrid.Y) / CellHeight;
            return row * Cols + col;
        }
        /// <summary>
        /// A press selects: on the grid it moves the highlight onto an existing item and focuses
        /// the grid, and on a bar it only focuses that bar.
        /// </summary>
        private void FavoriteChannelControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (rcGrid.Contains(e.X, e.Y))
            {
                int index = CalculateIndexFromPoint(e.X, e.Y);
                if (TopLeftIndex + index < Items.Count)
                {
                    SelectedIndex = index;
                    FocusWindow = FocusWindows.Grid;
                    this.Invalidate();
                }
            }
            else if (rcPageDown.Contains(e.X, e.Y))
            {
                FocusWindow = FocusWindows.PageDown;
                this.Invalidate();
            }
            else if (rcPageUp.Contains(e.X, e.Y))
            {
                FocusWindow = FocusWindows.PageUp;
                this.Invalidate();
            }
        }

        /// <summary>
        /// A release acts only where the press landed: releasing on the highlighted cell toggles
        /// it, and releasing on a bar pages only if the press gave that bar focus.
        /// </summary>
        private void FavoriteChannelControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (FocusWindow == FocusWindows.Grid && rcGrid.Contains(e.X, e.Y))
            {
                int index = CalculateIndexFromPoint(e.X, e.Y);
                if (TopLeftIndex + index < Items.Count)
                {
                    if (index == SelectedIndex)
                    {
                        ActionGrid();
                    }
                }
            }
            else if (rcPageDown.Contains(e.X, e.Y))
            {
                if (FocusWindow == FocusWindows.PageDown)
                {
                    ActionPageDown();
                }
            }
            else if (rcPageUp.Contains(e.X, e.Y))
            {
                if (FocusWindow == FocusWindows.PageUp)
                {
                    ActionPageUp();
                }
            }
        }

        #endregion
    }
}
