/*
 * Edits the user's profile entries (name, phone, two-digit birth month, day and year, and gender)
 * and writes them back to the shared Profile.Instance. Initialize must run first: it copies
 * profile values into the fields and sets each field's RCParent. Validate later copies the fields
 * back, checks the birth date, and saves through Profile.SaveToCache only when the profile reports
 * itself dirty. The two gender check boxes drive each other through their change handlers, and
 * Resize keeps the birth-date and gender groups centred.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DraraRex.Interfaces;
using DraraRex.Miscellaneous;
using DraraRex.Data;


namespace DraraRex.Controls
{
    public class PersonalInformationControl : System.Windows.Forms.UserControl, DraraRex.Interfaces.ISupportTabbing
	{
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelName;
        private GARLATOTextBox textName;
        private System.Windows.Forms.Label labelPhone;
        private GARLATOTextBox textPhone;
        private System.Windows.Forms.Label labelBirthDate;
        private GARLATOCheckBox checkBoxFemale;
        private GARLATOCheckBox checkBoxMale;
        /// <summary>
        /// Month, day and year are separate fields limited to two characters, so the year is held
        /// as two digits and given a century in Validate.
        /// </summary>
        private GARLATOTextBox textBirthMonth;
        private System.Windows.Forms.Label labelSlash1;
        private GARLATOTextBox textBirthDay;
        private System.Windows.Forms.Label labelSlash2;
        private GARLATOTextBox textBirthYear;
    
        /// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelPhone = new System.Windows.Forms.Label();
            this.labelBirthDate = new System.Windows.Forms.Label();
            this.labelSlash1 = new System.Windows.Forms.Label();
            this.labelSlash2 = new System.Windows.Forms.Label();
            this.textBirthYear = new DraraRex.Controls.GARLATOTextBox();
            this.textBirthDay = new DraraRex.Controls.GARLATOTextBox();
            this.textBirthMonth = new DraraRex.Controls.GARLATOTextBox();
            this.checkBoxMale = new DraraRex.Controls.GARLATOCheckBox();
            this.checkBoxFemale = new DraraRex.Controls.GARLATOCheckBox();
            this.textPhone = new DraraRex.Controls.GARLATOTextBox();
            this.textName = new DraraRex.Controls.GARLATOTextBox();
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
            this.labelTitle.Text = "PERSONAL INFORMATION";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelName
            // 
            this.labelName.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelName.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelName.Location = new System.Drawing.Point(0, 15);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(240, 15);
            this.labelName.Text = "Name";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelPhone
            // 
            this.labelPhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPhone.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelPhone.Location = new System.Drawing.Point(0, 56);
            this.labelPhone.Name = "labelPhone";
            this.labelPhone.Size = new System.Drawing.Size(240, 15);
            this.labelPhone.Text = "Phone Number";
            this.labelPhone.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelBirthDate
            // 
            this.labelBirthDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBirthDate.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelBirthDate.Location = new System.Drawing.Point(0, 97);
            this.labelBirthDate.Name = "labelBirthDate";
            this.labelBirthDate.Size = new System.Drawing.Size(240, 15);
            this.labelBirthDate.Text = "Date of Birth (mm/dd/yy)";
            this.labelBirthDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelSlash1
            // 
            this.labelSlash1.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.labelSlash1.Location = new System.Drawing.Point(93, 115);
            this.labelSlash1.Name = "labelSlash1";
            this.labelSlash1.Size = new System.Drawing.Size(10, 20);
            this.labelSlash1.Text = "/";
            // 
            // labelSlash2
            // 
            this.labelSlash2.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.labelSlash2.Location = new System.Drawing.Point(135, 115);
            this.labelSlash2.Name = "labelSlash2";
            this.labelSlash2.Size = new System.Drawing.Size(10, 20);
            this.labelSlash2.Text = "/";
            // 
            // textBirthYear
            // 
            this.textBirthYear.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textBirthYear.Location = new System.Drawing.Point(147, 113);
            this.textBirthYear.MaxLength = 2;
            this.textBirthYear.Name = "textBirthYear";
            this.textBirthYear.Size = new System.Drawing.Size(26, 20);
            this.textBirthYear.TabIndex = 4;
            // 
            // textBirthDay
            // 
            this.textBirthDay.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textBirthDay.Location = new System.Drawing.Point(105, 113);
            this.textBirthDay.MaxLength = 2;
            this.textBirthDay.Name = "textBirthDay";
            this.textBirthDay.Size = new System.Drawing.Size(26, 20);
            this.textBirthDay.TabIndex = 3;
            // 
            // textBirthMonth
            // 
            this.textBirthMonth.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textBirthMonth.Location = new System.Drawing.Point(63, 113);
            this.textBirthMonth.MaxLength = 2;
            this.textBirthMonth.Name = "textBirthMonth";
            this.textBirthMonth.Size = new System.Drawing.Size(26, 20);
            this.textBirthMonth.TabIndex = 2;
            // 
            // checkBoxMale
            // 
            this.checkBoxMale.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.checkBoxMale.Location = new System.Drawing.Point(132, 137);
            this.checkBoxMale.Name = "checkBoxMale";
            this.checkBoxMale.Size = new System.Drawing.Size(58, 20);
            this.checkBoxMale.TabIndex = 6;
            this.checkBoxMale.Text = "Male";
            this.checkBoxMale.CheckStateChanged += new System.EventHandler(this.checkBoxMale_CheckStateChanged);
            // 
            // checkBoxFemale
            // 
            this.checkBoxFemale.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.checkBoxFemale.Location = new System.Drawing.Point(55, 137);
            this.checkBoxFemale.Name = "checkBoxFemale";
            this.checkBoxFemale.Size = new System.Drawing.Size(70, 20);
            this.checkBoxFemale.TabIndex = 5;
            this.checkBoxFemale.Text = "Female";
            this.checkBoxFemale.CheckStateChanged += new System.EventHandler(this.checkBoxFemale_CheckStateChanged);
            // 
            // textPhone
            // 
            this.textPhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.textPhone.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textPhone.Location = new System.Drawing.Point(3, 71);
            this.textPhone.Name = "textPhone";
            this.textPhone.ReadOnly = true;
            this.textPhone.Size = new System.Drawing.Size(234, 20);
            this.textPhone.TabIndex = 1;
            this.textPhone.TabStop = false;
            // 
            // textName
            // 
            this.textName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.textName.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textName.Location = new System.Drawing.Point(3, 30);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(234, 20);
            this.textName.TabIndex = 0;
            // 
            // PersonalInformationControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.textBirthYear);
            this.Controls.Add(this.labelSlash2);
            this.Controls.Add(this.textBirthDay);
            this.Controls.Add(this.labelSlash1);
            this.Controls.Add(this.textBirthMonth);
            this.Controls.Add(this.checkBoxMale);
            this.Controls.Add(this.checkBoxFemale);
            this.Controls.Add(this.labelBirthDate);
            this.Controls.Add(this.textPhone);
            this.Controls.Add(this.labelPhone);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelTitle);
            this.Name = "PersonalInformationControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.Resize += new System.EventHandler(this.PersonalInformationControl_Resize);
            this.ResumeLayout(false);
        }
		#endregion
        public PersonalInformationControl()
        {
            InitializeComponent();

            // IsPocketPC stays true until Utility.Initialize has run, so the phone field stays
            // read-only if this control is built before that call; the designer's TabStop false
            // still applies either way.
            if (Utility.IsPocketPC == false)
            {
                textPhone.ReadOnly = false;
            }

            // setup birthdate fields
            textBirthDay.Numeric = true;
            textBirthMonth.Numeric = true;
            textBirthYear.Numeric = true;
        }

        /// <summary>
        /// Centres each group by shifting it from where it is now, so repeated resizes settle on
        /// the same layout. At width 240 the date group spans 63 to 173, so centerPoint = 120 - 55
        /// = 65 and offset = 2. The gender pair spans 55 to 190, so centerPoint = 120 - 67 = 53 and
        /// offset = -2.
        /// </summary>
        private void PersonalInformationControl_Resize(object sender, System.EventArgs e)
        {
            // determine the offset to center align
            int controlWidth = textBirthYear.Right - textBirthMonth.Left;
            int centerPoint;
            int offset;

            centerPoint = ClientRectangle.Width / 2 - controlWidth / 2;
            offset = centerPoint - textBirthMonth.Left;

            // adjust the controls
            AdjustControlLocation(textBirthMonth, offset);
            AdjustControlLocation(textBirthDay, offset);
            AdjustControlLocation(textBirthYear, offset);
			
            AdjustControlLocation(labelSlash1, offset);
            AdjustControlLocation(labelSlash2, offset);

            // adjust male/female
            controlWidth = checkBoxMale.Right - checkBoxFemale.Left;
            centerPoint = ClientRectangle.Width / 2 - controlWidth / 2;
            offset = centerPoint - checkBoxFemale.Left;

            AdjustControlLocation(checkBoxFemale, offset);
            AdjustControlLocation(checkBoxMale, offset);
        }

        protected void AdjustControlLocation(Control c, int offset)
        {
            c.Location = new Point(c.Location.X + offset, c.Location.Y);
        }

        public void Initialize()
        {
            textName.Focus();

            textPhone.Text = Profile.Instance.PhoneNumber;

            // setup birthday validation
			textBirthMonth.Numeric = true;
			textBirthMonth.AllowDecimal = false;

			textBirthDay.Numeric = true;
			textBirthDay.AllowDecimal = false;

			textBirthYear.Numeric = true;
			textBirthYear.AllowDecimal = false;

            textName.Text = Profile.Instance.Name;
            textBirthMonth.Text = Profile.Instance.BirthMonth;
            textBirthDay.Text = Profile.Instance.BirthDay;
            textBirthYear.Text = Profile.Instance.BirthYear;

            // The check-box handlers keep the two boxes opposite, so the Female assignment runs
            // last and decides the result; a profile with both true ends with only Female checked.
            checkBoxMale.Checked = Profile.Instance.Male;
            checkBoxFemale.Checked = Profile.Instance.Female;

			textName.RCParent = this;
			textPhone.RCParent = this;
			textBirthMonth.RCParent = this;
			textBirthDay.RCParent = this;
			textBirthYear.RCParent = this;
			checkBoxMale.RCParent = this;
			checkBoxFemale.RCParent = this;
        }

    
        /// <summary>
        /// Returns false when the birth date is partial or invalid, after showing an error and
        /// moving focus to a field; otherwise it returns true. The profile fields are assigned
        /// before the check, so even on false Profile.Instance holds the new text but is not saved.
        /// </summary>
        public bool Validate()
        {
            // user name
            Profile.Instance.Name = textName.Text;

            // phone number, which the user may edit only off a Pocket PC
            if (Utility.IsPocketPC == false)
            {
                Profile.Instance.PhoneNumber = Utility.FormatPhoneNumberRaw(textPhone.Text);
            }

            // birthdate
            Profile.Instance.BirthMonth = textBirthMonth.Text;
            Profile.Instance.BirthDay = textBirthDay.Text;
            Profile.Instance.BirthYear = textBirthYear.Text;
			
            // gender
            Profile.Instance.Male = checkBoxMale.Checked;
            Profile.Instance.Female = checkBoxFemale.Checked;

            // if the date has been specified, validate it
            if (textBirthDay.Text.Trim().Length > 0 || textBirthMonth.Text.Trim().Length > 0 || textBirthYear.Text.Trim().Length > 0)
            {
                // Once any date field has text, all three must parse; an empty field makes
                // int.Parse throw into the outer catch, which shows the generic birth-date
                // message.
                try
                {
                    int month = int.Parse(textBirthMonth.Text);
                    int day = int.Parse(textBirthDay.Text);
                    int year = int.Parse(textBirthYear.Text);

                    if (month < 1 || month > 12)
                    {
                        Utility.DisplayError("Invalid Month Specified");
                        textBirthMonth.Focus();
                        return false;
                    }
                    else if (day < 1 || day > 31)
                    {
                        Utility.DisplayError("Invalid Day");
                        textBirthDay.Focus();
                        return false;
                    }

                    // The two-digit year is tried in the 1900s first, then in the 2000s if that
                    // date does not exist. For 02/29/00, 1900-02-29 fails and 2000-02-29 succeeds.
                    // For 04/31/85 both attempts fail, so the second constructor throws into the
                    // outer catch. The computed year is not stored; the profile keeps the typed
                    // text.
                    year += 1900;

                    try
                    {

                        DateTime dt = new DateTime(year, month, day);

                    }
                    catch
                    {
                        year += 100;

                        DateTime dt = new DateTime(year, month, day);
                    }




                }
                catch (Exception )
                {
                    Utility.DisplayError("Invalid Birth Date specified");
                    textBirthDay.Focus();
                    return false;
                }
            }

            // save changes, if any
            if (Profile.Instance.IsDirty())
            {
                Profile.SaveToCache();
            }

            return true;
        }

		/// <summary>
		/// Steps focus backward through the tab stops and wraps at the ends; nothing happens if no
		/// direct child has focus.
		/// </summary>
		public void MoveUp()
		{
			Utility.SelectNextControl(this, false);
		}

		public void MoveDown()
		{
			Utility.SelectNextControl(this, true);
		}

        /// <summary>
        /// Setting the other box raises its handler, which assigns this box the value it already
        /// has, so the chain stops after one round. After any change exactly one box is checked,
        /// and unchecking one checks the other.
        /// </summary>
        private void checkBoxMale_CheckStateChanged(object sender, System.EventArgs e)
        {
            checkBoxFemale.Checked = !checkBoxMale.Checked;
        }

        private void checkBoxFemale_CheckStateChanged(object sender, System.EventArgs e)
        {
            checkBoxMale.Checked = !checkBoxFemale.Checked;
        }
	}
}
