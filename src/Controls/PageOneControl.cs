/*
 * Shows the main menu as a bold list with its first entry selected. It turns the list's
 * ListItemSelected event into PageOneItemSelected carrying the row index. The entries are fixed in
 * the constructor, so the meaning of each index rests on the order of that array.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Controls.Rendered_List_Handlers;

namespace DraraRex.Controls
{
    /// <summary>
    /// The main page. Enter or a tap on an entry raises PageOneItemSelected with its index:
    /// 0 Listings, 1 Search, 2 Watch List, 3 Hot List, 4 News, 5 Settings, 6 Help.
    /// </summary>
    public class PageOneControl : UserControl
    {
        #region Public Events
        public event PageOneItemSelected PageOneItemSelected;

        /// <summary>
        /// Does nothing when no listener is subscribed.
        /// </summary>
        protected virtual void OnPageOneItemSelected(int index)
        {
            if (PageOneItemSelected != null)
            {
                PageOneItemSelected(this, index);
            }
        }
        #endregion

        private IContainer components = null;
        private Label labelTitle;
        private RenderedListControl rlPageOne;
        protected ListItemHandler ItemHandler = new ListItemHandler();

        public PageOneControl()
        {
            InitializeComponent();

            // Inserting or reordering entries changes the index every listener receives for them.
            ItemHandler.Items = new List<string>(new string[] { "Listings", "Search", "Watch List", "Hot List", "News", "Settings", "Help" });
            ItemHandler.UseBoldFont = true;
            ItemHandler.SetSelectedIndex(0);
            rlPageOne.SupportRenderedListHandler = ItemHandler;
            rlPageOne.ListItemSelected += new ListItemSelected(rlPageOne_ListItemSelected);
        }

        /// <summary>
        /// Only focuses the list. The selected row is kept from the last visit rather than reset to
        /// 0.
        /// </summary>
        public void Initialize()
        {
            rlPageOne.Focus();
        }

        private void rlPageOne_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // The list's row index is passed on unchanged as the menu index.
            OnPageOneItemSelected(e.SelectedIndex);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.rlPageOne = new RenderedListControl();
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
            this.labelTitle.Text = "MAIN MENU";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // rlPageOne
            // 
            this.rlPageOne.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlPageOne.Location = new System.Drawing.Point(0, 15);
            this.rlPageOne.Name = "rlPageOne";
            this.rlPageOne.Size = new System.Drawing.Size(240, 225);
            this.rlPageOne.TabIndex = 0;
            // 
            // PageOneControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.rlPageOne);
            this.Controls.Add(this.labelTitle);
            this.Name = "PageOneControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
    }

    #region PageOneItemSelected event handler
    public delegate void PageOneItemSelected(object sender, int index);
    #endregion
}
