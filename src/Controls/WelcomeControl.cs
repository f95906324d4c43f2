/*
 * Collects the user's mobile number on the first setup screen. The constructor loads the welcome
 * text and limits the box to whole numbers. Initialize fills the box from the device number,
 * locked, or else from the stored profile number. Validate reduces the entry with
 * Utility.FormatPhoneNumberRaw and stores it in Profile.Instance only when ten characters remain.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Miscellaneous;
using DraraRex.Data;

namespace DraraRex.Controls
{
    /// <summary>
    /// First setup screen: a welcome text and the mobile phone number, read-only when the device
    /// gives it.
    /// </summary>
    public class WelcomeControl : UserControl
    {
        private IContainer components = null;
        private Label labelTitle;
        private Label labelWelcome;
        private Label labelPhone;
        public GARLATOTextBox textPhone;

        public WelcomeControl()
        {
            InitializeComponent();
            labelWelcome.Text = Utility.LoadString("Welcome");
            textPhone.Numeric = true;
            textPhone.AllowDecimal = false;
        }

        /// <summary>
        /// Shows the device's own number read-only; without one, the stored number to edit.
        /// </summary>
        public void Initialize()
        {
            string devicePhone = Utility.PhoneNumber;

            // An empty device number falls through to the profile value, and the box stays
            // editable so the user can type one.
            if (devicePhone.Length > 0)
            {
                textPhone.Text = devicePhone;
                textPhone.ReadOnly = true;
            }
            else
            {
                textPhone.Text = Profile.Instance.PhoneNumber;
                textPhone.ReadOnly = false;
            }
            textPhone.Focus();
        }

        /// <summary>
        /// The number must have 10 digits once a leading 1 and any separators are dropped; it is
        /// then kept in the profile.
        /// </summary>
        public bool Validate()
        {
            string number = Utility.FormatPhoneNumberRaw(textPhone.Text);

            // The box allows 11 characters, room for a leading 1 before ten digits. Such an entry
            // passes only if formatting leaves exactly ten.
            if (number.Length != 10)
            {
                Utility.DisplayError("Please enter your 10 digit mobile phone number.");
                textPhone.Focus();
                return false;
            }

            // The profile is written only on success, so a rejected entry leaves the stored number
            // as it was.
            Profile.Instance.PhoneNumber = number;
            return true;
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
            this.labelWelcome = new System.Windows.Forms.Label();
            this.labelPhone = new System.Windows.Forms.Label();
            this.textPhone = new GARLATOTextBox();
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
            this.labelTitle.Text = "WELCOME";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelWelcome
            // 
            this.labelWelcome.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWelcome.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.labelWelcome.Location = new System.Drawing.Point(0, 15);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new System.Drawing.Size(240, 60);
            this.labelWelcome.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelPhone
            // 
            this.labelPhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPhone.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelPhone.Location = new System.Drawing.Point(0, 80);
            this.labelPhone.Name = "labelPhone";
            this.labelPhone.Size = new System.Drawing.Size(240, 15);
            this.labelPhone.Text = "Mobile Phone Number";
            this.labelPhone.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // textPhone
            // 
            this.textPhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textPhone.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textPhone.Location = new System.Drawing.Point(3, 95);
            this.textPhone.MaxLength = 11;
            this.textPhone.Name = "textPhone";
            this.textPhone.Size = new System.Drawing.Size(234, 20);
            this.textPhone.TabIndex = 0;
            // 
            // WelcomeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.textPhone);
            this.Controls.Add(this.labelPhone);
            this.Controls.Add(this.labelWelcome);
            this.Controls.Add(this.labelTitle);
            this.Name = "WelcomeControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
    }
}
