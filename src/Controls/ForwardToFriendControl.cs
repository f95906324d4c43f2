/*
 * Form page that collects a friend's phone number and a short message in two text boxes under a
 * title. Initialize resets both boxes, focuses the phone box and makes this control their
 * RCParent, so Up and Down pressed in either box come back to MoveUp and MoveDown, which pass
 * focus to the previous or next control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Miscellaneous;
using DraraRex.Interfaces;
using DraraRex.Data;

namespace DraraRex.Controls
{
    public class ForwardToFriendControl : UserControl, ISupportTabbing
    {
        private IContainer components;

        private Label labelTitle;
        private Label labelPhone;
        private Label labelMessage;
        public GARLATOTextBox textPhone;
        public GARLATOTextBox textMessage;
        private Label labelPrompt;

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
            this.labelPhone = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.textPhone = new GARLATOTextBox();
            this.textMessage = new GARLATOTextBox();
            this.labelPrompt = new System.Windows.Forms.Label();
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
            this.labelTitle.Text = "FORWARD TO FRIEND";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelPhone
            // 
            this.labelPhone.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPhone.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelPhone.Location = new System.Drawing.Point(0, 15);
            this.labelPhone.Name = "labelPhone";
            this.labelPhone.Size = new System.Drawing.Size(240, 15);
            this.labelPhone.Text = "Phone Number";
            this.labelPhone.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelMessage
            // 
            this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMessage.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelMessage.Location = new System.Drawing.Point(0, 50);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(240, 15);
            this.labelMessage.Text = "Message";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // textPhone
            // 
            this.textPhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textPhone.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textPhone.Location = new System.Drawing.Point(3, 30);
            this.textPhone.MaxLength = 10;
            this.textPhone.Name = "textPhone";
            this.textPhone.Size = new System.Drawing.Size(234, 20);
            this.textPhone.TabIndex = 6;
            // 
            // textMessage
            // 
            this.textMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textMessage.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textMessage.Location = new System.Drawing.Point(3, 68);
            this.textMessage.MaxLength = 118;
            this.textMessage.Multiline = true;
            this.textMessage.Name = "textMessage";
            this.textMessage.Size = new System.Drawing.Size(234, 135);
            this.textMessage.TabIndex = 10;
            // 
            // labelPrompt
            // 
            this.labelPrompt.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelPrompt.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.labelPrompt.Location = new System.Drawing.Point(0, 206);
            this.labelPrompt.Name = "labelPrompt";
            this.labelPrompt.Size = new System.Drawing.Size(240, 34);
            this.labelPrompt.Text = "Please enter your friend\'s mobile phone number and a message.";
            this.labelPrompt.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ForwardToFriendControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelPrompt);
            this.Controls.Add(this.textMessage);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.textPhone);
            this.Controls.Add(this.labelPhone);
            this.Controls.Add(this.labelTitle);
            this.Name = "ForwardToFriendControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);

        }
        #region Public Functions

        public ForwardToFriendControl()
        {
            InitializeComponent();
            // Set after InitializeComponent creates the box; in Numeric mode it drops typed
            // characters other than digits, control characters and, since AllowDecimal defaults to
            // true, the period.
            textPhone.Numeric = true;
        }

        public void Initialize()
        {
            this.textMessage.Text = "You might like this show";
            this.textPhone.Text = string.Empty;
            this.textPhone.Focus();

            this.textMessage.RCParent = this;
            this.textPhone.RCParent = this;
        }

        #endregion

        #region ISupportTabbing Members

        public void MoveUp()
        {
            Utility.SelectNextControl(this, false);
        }

        public void MoveDown()
        {
            Utility.SelectNextControl(this, true);
        }

        #endregion

    }
}
