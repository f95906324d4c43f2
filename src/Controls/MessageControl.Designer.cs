#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Miscellaneous;

#endregion

namespace DraraRex.Controls
{
    /// <summary>
    /// A Message box control.
    /// </summary>
    public partial class MessageControl : UserControl
    {
        private IContainer components;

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
            this.SuspendLayout();
            // 
            // MessageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "MessageControl";
            this.ResumeLayout(false);
        }
        #endregion

    }
}
