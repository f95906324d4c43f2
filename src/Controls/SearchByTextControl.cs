/*
 * Shows a heading, a prompt and one text box, and switches the heading and prompt between title
 * search and keyword search. Initialize sets the wording, then focuses the box and selects its
 * text, so the first keystroke replaces any earlier query.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DraraRex.Controls
{
    /// <summary>
    /// The text to search listings for, by title or by keyword.
    /// </summary>
    public class SearchByTextControl : UserControl
    {
        private IContainer components = null;
        private Label labelTitle;
        private Label labelPrompt;
        public GARLATOTextBox textSearchBy;

        public SearchByTextControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// searchBy is "TITLE" or "KEYWORD"; the box keeps the text it was given.
        /// </summary>
        public void Initialize(string searchBy)
        {
            // Any other value, null included, gets the keyword wording.
            if (searchBy == "TITLE")
            {
                labelTitle.Text = "SEARCH BY TITLE";
                labelPrompt.Text = "Enter all or part of a title";
            }
            else
            {
                labelTitle.Text = "SEARCH BY KEYWORD";
                labelPrompt.Text = "Enter a keyword";
            }
            textSearchBy.Focus();
            textSearchBy.SelectAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The labels are docked top in reverse order of Controls.Add, so labelTitle, added last,
        /// sits above labelPrompt. The box is placed at a fixed point below them and stretches with
        /// the width.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelPrompt = new System.Windows.Forms.Label();
            this.textSearchBy = new GARLATOTextBox();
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
            // labelPrompt
            // 
            this.labelPrompt.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPrompt.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelPrompt.Location = new System.Drawing.Point(0, 15);
            this.labelPrompt.Name = "labelPrompt";
            this.labelPrompt.Size = new System.Drawing.Size(240, 20);
            this.labelPrompt.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // textSearchBy
            // 
            this.textSearchBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textSearchBy.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textSearchBy.Location = new System.Drawing.Point(3, 38);
            this.textSearchBy.Name = "textSearchBy";
            this.textSearchBy.Size = new System.Drawing.Size(234, 20);
            this.textSearchBy.TabIndex = 0;
            // 
            // SearchByTextControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.textSearchBy);
            this.Controls.Add(this.labelPrompt);
            this.Controls.Add(this.labelTitle);
            this.Name = "SearchByTextControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
    }
}
