/*
 * Shows a title bar above a RenderedListControl whose rows come from a ListItemHandler. Initialize
 * sets the title and items, marks the starting row, scrolls it into view and gives the list focus.
 * The handler is attached once in the constructor, so each later Initialize only swaps its
 * contents.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Controls.Rendered_List_Handlers;

namespace DraraRex.Controls
{
    /// <summary>
    /// A titled list of text items; MainForm listens to rlItemList for the chosen item.
    /// </summary>
    public class ListSelectionControl : UserControl
    {
        private IContainer components = null;
        private Label labelTitle;
        public RenderedListControl rlItemList;
        protected ListItemHandler ItemHandler = new ListItemHandler();

        public ListSelectionControl()
        {
            InitializeComponent();
            rlItemList.SupportRenderedListHandler = ItemHandler;
        }

        /// <summary>
        /// Shows items under title with selectedIndex chosen. The list is used as given, not
        /// copied.
        /// </summary>
        public void Initialize(string title, List<string> items, int selectedIndex)
        {
            labelTitle.Text = title;
            ItemHandler.Items = items;
            ItemHandler.SetSelectedIndex(selectedIndex);
            // Runs after SetSelectedIndex so that the newly chosen row, not the old one, is
            // scrolled into view.
            rlItemList.EnsureSelectedItemVisible();
            rlItemList.Focus();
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
            this.rlItemList = new RenderedListControl();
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
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // rlItemList
            // 
            this.rlItemList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlItemList.Location = new System.Drawing.Point(0, 15);
            this.rlItemList.Name = "rlItemList";
            this.rlItemList.Size = new System.Drawing.Size(240, 225);
            this.rlItemList.TabIndex = 0;
            // 
            // ListSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.rlItemList);
            this.Controls.Add(this.labelTitle);
            this.Name = "ListSelectionControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
    }
}
