using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Miscellaneous;
using MyRoutines = DraraRex.Miscellaneous.Utility;
using DraraRex.Interfaces;
using DraraRex.Data;

namespace DraraRex.Controls
{
    /// <summary>
    /// Screen holding a phone box and a message box. Up and Down pressed in either box come back
    /// here through ISupportTabbing.
    /// </summary>
    public class ForwardToFriendControl : UserControl, ISupportTabbing
    {
        private IContainer components;

        private Label labelTitle;
        private Label label3;
        private Label label4;
        public GARLATOTextBox textPhone;
        public GARLATOTextBox textMessage;
        private Label label1;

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
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textPhone = new GARLATOTextBox();
            this.textMessage = new GARLATOTextBox();
            this.label1 = new System.Windows.Forms.Label();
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
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(0, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(240, 15);
            this.label3.Text = "Phone Number";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(0, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(240, 15);
            this.label4.Text = "Message";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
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
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(0, 206);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 34);
            this.label1.Text = "Please enter your friend\'s mobile phone number and a message.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ForwardToFriendControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textMessage);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textPhone);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelTitle);
            this.Name = "ForwardToFriendControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);

        }
        #region Public Functions

        public ForwardToFriendControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates textPhone. The setter also switches
            // the native input mode to numbers.
            textPhone.Numeric = true;
        }

        public void Initialize()
        {
            this.textMessage.Text = "You might like this show";
            this.textPhone.Text = string.Empty;
            this.textPhone.Focus();

            // Without these, Up and Down in the boxes are swallowed and focus never moves.
            this.textMessage.RCParent = this;
            this.textPhone.RCParent = this;
        }

        #endregion

        #region ISupportTabbing Members

        public void MoveUp()
        {
            MyRoutines.SelectNextControl(this, false);
        }

        public void MoveDown()
        {
            MyRoutines.SelectNextControl(this, true);
        }

        #endregion

    }
}
