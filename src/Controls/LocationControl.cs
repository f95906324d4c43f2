/*
 * Edits the ZIP code and service type of a ProfileDetail. Initialize makes that profile current,
 * snapshots its values into the Saved fields, and fills a numeric ZIP box and a combo of the
 * BroadcastTypes service types. Validate checks both fields and writes them back into Detail. Up
 * and Down in the child controls come back here through RCParent and move focus with
 * Utility.SelectNextControl.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Data;
using DraraRex.Forms;
using DraraRex.Interfaces;
using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
    /// <summary>
    /// The ZIP code and TV service type of the home or away location. Detail and ReturnMode must be
    /// set before Initialize.
    /// </summary>
    public class LocationControl : UserControl, ISupportTabbing
    {
        private IContainer components = null;
        private Label labelTitle;
        private ImageTextControl imageTextPrompt;
        private Label labelZIP;
        private GARLATOTextBox textZIP;
        private Label labelServiceType;
        private GARLATOComboBox comboBoxServiceType;
        protected Image imgHome;
        protected Image imgAway;

        /// <summary>
        /// The screen Back returns to.
        /// </summary>
        public MainForm.ViewModes ReturnMode;

        /// <summary>
        /// The profile being edited; Validate writes into it.
        /// </summary>
        public ProfileDetail Detail;

        /// <summary>
        /// The profile as it was when the screen opened, so a declined change can be undone.
        /// </summary>
        public string SavedZIP = string.Empty;
        public string SavedServiceType = string.Empty;
        public string SavedServiceID = string.Empty;
        public List<ServiceProvider> SavedProviders = new List<ServiceProvider>();

        public LocationControl()
        {
            InitializeComponent();
            // Both images are loaded once per control. Initialize picks one of them according to
            // Detail.IsHomeProfile.
            imgHome = Utility.LoadImage("DraraRexResources.Images.LocationHome.png");
            imgAway = Utility.LoadImage("DraraRexResources.Images.LocationAway.png");
            // Only whole digits are allowed, and the designer sets MaxLength to 5. Validate still
            // checks the length and every character itself.
            textZIP.Numeric = true;
            textZIP.AllowDecimal = false;
        }

        /// <summary>
        /// Makes Detail's profile the current one, keeps its values for an undo and fills the
        /// fields from it. Shown again by Back from the provider screen, it keeps the values it
        /// took when it was opened.
        /// </summary>
        public void Initialize()
        {
            // Runs on every entry, including a return from a provider screen.
            Profile.Instance.CurrentProfileName = Detail.ProfileName;

            // MainForm's ViewMode is still the screen being left.
            MainForm.ViewModes previousMode = ((MainForm)this.Parent).ViewMode;
            // Parent must be the MainForm here. Otherwise the cast or the ViewMode read throws.
            if (previousMode != MainForm.ViewModes.SelectHomeProvider && previousMode != MainForm.ViewModes.SelectAwayProvider)
            {
                SavedZIP = Detail.ProfileZIP;
                SavedServiceType = Detail.ProfileServiceType;
                SavedServiceID = Detail.SelectedServiceID;
                // Copied into a new list so later changes to Detail.Providers don't alter the
                // snapshot. The list is shallow, so the ServiceProvider objects themselves are
                // shared.
                SavedProviders = new List<ServiceProvider>(Detail.Providers);
            }

            if (Detail.IsHomeProfile)
            {
                labelTitle.Text = "HOME LOCATION";
                imageTextPrompt.DisplayImage = imgHome;
                imageTextPrompt.DisplayText = Utility.LoadString("HomeLocation");
            }
            else
            {
                labelTitle.Text = "AWAY LOCATION";
                imageTextPrompt.DisplayImage = imgAway;
                imageTextPrompt.DisplayText = Utility.LoadString("AwayLocation");
            }

            textZIP.Text = Detail.ProfileZIP;

            comboBoxServiceType.Items.Clear();
            // Stays -1 when the profile's type isn't offered. The combo is then left with no
            // selection, which Validate rejects.
            int selected = -1;
            foreach (string serviceType in BroadcastTypes.Instance.ServiceTypes)
            {
                int ndx = comboBoxServiceType.Items.Add(serviceType);
                // The match ignores case. If several entries matched, the last one would be
                // selected.
                if (string.Compare(serviceType, Detail.ProfileServiceType, true) == 0)
                    selected = ndx;
            }
            comboBoxServiceType.SelectedIndex = selected;

            // Lets the ZIP box and the combo hand Up and Down back to this control.
            textZIP.RCParent = this;
            comboBoxServiceType.RCParent = this;
            textZIP.Focus();
        }

        /// <summary>
        /// Needs a 5-digit ZIP code and a service type; on success both are written into Detail.
        /// </summary>
        public bool Validate()
        {
            string zip = textZIP.Text.Trim();
            // For example, " 1234 " trims to "1234", which has length 4 and fails. "12a45" passes
            // the length check but fails the digit loop below.
            bool zipValid = (zip.Length == 5);

            foreach (char ch in zip)
            {
                // Only ASCII 0 to 9 count as digits. Other Unicode digits are rejected.
                if (ch < '0' || ch > '9')
                    zipValid = false;
            }

            if (!zipValid)
            {
                Utility.DisplayError("Please enter a 5 digit ZIP code.");
                textZIP.Focus();
                return false;
            }

            if (comboBoxServiceType.SelectedIndex < 0)
            {
                Utility.DisplayError("Please select your TV service type.");
                comboBoxServiceType.Focus();
                return false;
            }

            // Detail is changed only after both checks pass, so a failed Validate leaves it as it
            // was.
            Detail.ProfileZIP = zip;
            Detail.ProfileServiceType = (string)comboBoxServiceType.SelectedItem;
            return true;
        }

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
            this.imageTextPrompt = new ImageTextControl();
            this.labelZIP = new System.Windows.Forms.Label();
            this.textZIP = new GARLATOTextBox();
            this.labelServiceType = new System.Windows.Forms.Label();
            this.comboBoxServiceType = new GARLATOComboBox();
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
            // imageTextPrompt
            // 
            this.imageTextPrompt.Dock = System.Windows.Forms.DockStyle.Top;
            this.imageTextPrompt.Location = new System.Drawing.Point(0, 15);
            this.imageTextPrompt.Name = "imageTextPrompt";
            this.imageTextPrompt.Size = new System.Drawing.Size(240, 40);
            this.imageTextPrompt.TabIndex = 2;
            this.imageTextPrompt.TabStop = false;
            // 
            // labelZIP
            // 
            this.labelZIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelZIP.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelZIP.Location = new System.Drawing.Point(0, 58);
            this.labelZIP.Name = "labelZIP";
            this.labelZIP.Size = new System.Drawing.Size(240, 15);
            this.labelZIP.Text = "ZIP Code";
            this.labelZIP.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // textZIP
            // 
            this.textZIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textZIP.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.textZIP.Location = new System.Drawing.Point(3, 73);
            this.textZIP.MaxLength = 5;
            this.textZIP.Name = "textZIP";
            this.textZIP.Size = new System.Drawing.Size(234, 20);
            this.textZIP.TabIndex = 0;
            // 
            // labelServiceType
            // 
            this.labelServiceType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelServiceType.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Bold);
            this.labelServiceType.Location = new System.Drawing.Point(0, 98);
            this.labelServiceType.Name = "labelServiceType";
            this.labelServiceType.Size = new System.Drawing.Size(240, 15);
            this.labelServiceType.Text = "TV Service Type";
            this.labelServiceType.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // comboBoxServiceType
            // 
            this.comboBoxServiceType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxServiceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxServiceType.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.comboBoxServiceType.Location = new System.Drawing.Point(3, 113);
            this.comboBoxServiceType.Name = "comboBoxServiceType";
            this.comboBoxServiceType.Size = new System.Drawing.Size(234, 21);
            this.comboBoxServiceType.TabIndex = 1;
            // 
            // LocationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.comboBoxServiceType);
            this.Controls.Add(this.labelServiceType);
            this.Controls.Add(this.textZIP);
            this.Controls.Add(this.labelZIP);
            this.Controls.Add(this.imageTextPrompt);
            this.Controls.Add(this.labelTitle);
            this.Name = "LocationControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
    }
}
