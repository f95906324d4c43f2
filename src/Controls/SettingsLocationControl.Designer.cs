#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Data;
using DraraRex.Miscellaneous;

#endregion

namespace DraraRex.Controls
{
    /// <summary>
    /// Provides a control that displays Home and Away Profiles and 
    /// and allows the user to select and edit either.
    /// </summary>
    public partial class SettingsLocationControl : UserControl
    {
        private IContainer components;
        private Label labelTitle;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this.labelTitle.Text = "LOCATION";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // SettingsLocationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.labelTitle);
            this.Name = "SettingsLocationControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.MouseDown += new MouseEventHandler(SettingsLocationControl_MouseDown);
            this.MouseUp += new MouseEventHandler(SettingsLocationControl_MouseUp);
            this.KeyDown += new KeyEventHandler(SettingsLocationControl_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion

    }

    #region ProfileEditSelected event handler

    /// <summary>
    /// Handles the ProfileEditSelected event raised when the user selects to edit either the home or away profile.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="homeProfile">True if we are editing the home profile, false if we are editing the away profile.</param>
    public delegate void ProfileEditSelected(object sender, bool homeProfile);

    #endregion // ProfileEditSelected event handler
}
