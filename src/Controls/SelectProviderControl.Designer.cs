#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Miscellaneous;
using DraraRex.Data;

#endregion

namespace DraraRex.Controls
{
    public partial class SelectProviderControl : UserControl
    {
        private IContainer components;
        private Label labelTitle;
        private GARLATOComboBox comboBoxProvider;
        private ImageTextControl imageTextPrompt;
        protected ProfileDetail _detail;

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
            this.imageTextPrompt = new ImageTextControl();
            this.comboBoxProvider = new GARLATOComboBox();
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
            this.labelTitle.Text = "TV SERVICE PROVIDER";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // imageTextPrompt
            // 
            this.imageTextPrompt.Dock = System.Windows.Forms.DockStyle.Top;
            this.imageTextPrompt.Location = new System.Drawing.Point(0, 15);
            this.imageTextPrompt.Name = "imageTextPrompt";
            this.imageTextPrompt.Size = new System.Drawing.Size(240, 27);
            this.imageTextPrompt.TabIndex = 2;
            this.imageTextPrompt.TabStop = false;
            // 
            // comboBoxProvider
            // 
            this.comboBoxProvider.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxProvider.Font = new System.Drawing.Font("Tahoma", 8.5F, System.Drawing.FontStyle.Regular);
            this.comboBoxProvider.Location = new System.Drawing.Point(3, 42);
            this.comboBoxProvider.Name = "comboBoxProvider";
            this.comboBoxProvider.Size = new System.Drawing.Size(234, 21);
            this.comboBoxProvider.TabIndex = 10;
            // 
            // SelectProviderControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.comboBoxProvider);
            this.Controls.Add(this.imageTextPrompt);
            this.Controls.Add(this.labelTitle);
            this.Name = "SelectProviderControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
        #endregion
    }

}
