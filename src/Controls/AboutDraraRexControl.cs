/*
 * Draws a fixed about screen with two images loaded at construction, a version string and two
 * centered text lines. Everything is painted into an off-screen buffer that is copied to the
 * screen at the end of each paint. Background painting is suppressed, so that buffer alone fills
 * the client area. The lower image and the two text lines are anchored to the bottom edge, and the
 * upper image is centered in the space left above them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
    public class AboutDraraRexControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        protected Image DraraRexLogo;
        protected Image DranerelLogo;
        /// <summary>
        /// Each OnPaint first calls CreateDoubleBuffer with the current client size, then draws
        /// through its g, and calls Render last to copy the result to the screen.
        /// </summary>
        protected DBGraphics _memGraphics = new DBGraphics();
        /// <summary>
        /// Shared by every DrawString in OnPaint, so its alignment is set again before each group
        /// of strings that needs a different one.
        /// </summary>
        protected StringFormat _sf = new StringFormat();

        public AboutDraraRexControl()
        {
            InitializeComponent();
            DraraRexLogo = Utility.LoadImage("DraraRexResources.Images.DraraRex.png");
            DranerelLogo = Utility.LoadImage("DraraRexResources.Images.Dranerel.png");
        }

        /// <summary>
        /// Left empty so the control is not erased before OnPaint. OnPaint clears its own buffer to
        /// white and covers the whole client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
            Graphics g = _memGraphics.g;
            g.Clear(Color.White);

            // Insets the drawing area by 2 pixels on each side. For example, a 240x240 client
            // gives a rectangle at (2,2) that is 236x236.
            Rectangle r = this.ClientRectangle;
            r.Y += 2;
            r.Height -= 4;
            r.X += 2;
            r.Width -= 4;

            // Kept as a copy because r is moved below the lower image later, while the version
            // text needs the full inset area.
            Rectangle verPtRect = r;

            // now get a fixed point based on font height
            int fh = g.MeasureString("Ag", Constants.FontNormal).ToSize().Height;

            // First get a fixed point based on the logo height and the two text lines below it
            int fixedPt = r.Bottom - (2 * fh + DranerelLogo.Height);

            //
            // Now position the TV Guide image
            int y1 = r.Top + fh;
            // Centers the upper image between one text line below the top and fixedPt. For
            // example, with fh 13, r.Top 2, fixedPt 172 and an image 100 tall: 15 + 157/2 - 50 =
            // 43, so its bottom lands at 143, above 172.
            int logoTop = y1 + (fixedPt - y1) / 2 - DraraRexLogo.Height / 2;
            // If the image is too tall to fit, it is moved up so its bottom ends one scaled unit
            // above the lower image. It may then reach above y1.
            if (logoTop + DraraRexLogo.Height >= fixedPt)
                logoTop = fixedPt - DraraRexLogo.Height - Utility.ScaleY(1);

            // Draw
            g.DrawImage(DraraRexLogo, this.ClientRectangle.Width / 2 - DraraRexLogo.Width / 2, logoTop);
            // Far with Near puts the version string right-aligned on the top line of the inset
            // area.
            _sf.Alignment = StringAlignment.Far;
            _sf.LineAlignment = StringAlignment.Near;
            g.DrawString("Version " + Constants.AppVersion, Constants.FontNormal, Constants.RedBrush, verPtRect, _sf);
            g.DrawImage(DranerelLogo, this.ClientRectangle.Width / 2 - DranerelLogo.Width / 2, fixedPt);

            // Moves to one line-height band just under the lower image. fixedPt reserved two such
            // bands, so both text lines fit above r.Bottom.
            r.Y = fixedPt + DranerelLogo.Height;
            r.Height = fh;
            _sf.Alignment = StringAlignment.Center;
            _sf.LineAlignment = StringAlignment.Center;
            g.DrawString("2008 Dranerel, Inc.", Constants.FontNormal, Constants.BlackBrush, r, _sf);
            r.Y += fh;
            g.DrawString("Dortania TV-Guide International, Inc.", Constants.FontNormal, Constants.BlackBrush, r, _sf);

            _memGraphics.Render(e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AboutDraraRexControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "AboutDraraRexControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
    }
}
