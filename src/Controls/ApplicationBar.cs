/*
 * Draws a strip with the current date, time and a time-zone abbreviation on a white-to-silver
 * gradient, with a logo at the right edge and a home or away profile icon just left of it.
 * Painting is composed off-screen and redrawn every 15 seconds by the timer and whenever the
 * profile detail changed event fires. A press records whether it started inside either image
 * rectangle, and a release inside the same rectangle raises AppBarIconClicked. Those rectangles
 * are set only during painting, so hit testing depends on an earlier paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
    /// <summary>
    /// Summary description for ApplicationBar.
    /// </summary>
    public class ApplicationBar : UserControl
    {
        protected   DBGraphics  _memGraphics = new DBGraphics();
        protected   StringFormat _sf = new StringFormat();
        private     System.ComponentModel.IContainer components;
        private     System.Windows.Forms.Timer timerUpdateTime;
        /// <summary>
        /// Hit-test area for the profile icon, set only when an icon is drawn; otherwise it keeps
        /// its last value, starting empty.
        /// </summary>
        protected   Rectangle RcIcon = Rectangle.Empty;
        protected   Rectangle RcIconGARLATO = Rectangle.Empty;
        protected   Image DraraRexLogo;
        protected   Image Home;
        protected   Image Away;
        /// <summary>
        /// Set on mouse down and checked on mouse up, so a click counts only when press and release
        /// both fall inside the same image.
        /// </summary>
        protected   bool MouseDownInIcon = false;
        protected   bool MouseDownInIconGARLATO = false;

//=============================================================================


        public ApplicationBar()
        {
            InitializeComponent();

            // Subscribes to the shared profile instance; the matching removal in Dispose works
            // with a new delegate because delegates compare equal by target and method.
            Data.Profile.Instance.GARLATOProfileDetailChanged += new DraraRex.Data.GARLATOProfileDetailChanged(Instance_GARLATOProfileDetailChanged);

            DraraRexLogo = Utility.LoadImage("DraraRexResources.Images.GARLATO_small.png");
            Home = Utility.LoadImage("DraraRexResources.Images.Home.png");
            Away = Utility.LoadImage("DraraRexResources.Images.Away.png");
        }

        private void Instance_GARLATOProfileDetailChanged(object sender)
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The timer is created without being added to components, so it is disposed here
                // on its own.
                timerUpdateTime.Dispose();
                Data.Profile.Instance.GARLATOProfileDetailChanged -= new DraraRex.Data.GARLATOProfileDetailChanged(Instance_GARLATOProfileDetailChanged);
            }
            base.Dispose(disposing);
        }
        //=============================================================================
        private void InitializeComponent()
        {
            this.timerUpdateTime = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // timerUpdateTime
            // 
            this.timerUpdateTime.Enabled = true;
            this.timerUpdateTime.Interval = 15000;
            this.timerUpdateTime.Tick += new System.EventHandler(this.timerUpdateTime_Tick);
            // 
            // ApplicationBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ApplicationBar";
            this.Size = new System.Drawing.Size(297, 21);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ApplicationBar_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ApplicationBar_MouseUp);
            this.ResumeLayout(false);

        }
        //=============================================================================
        #region Events

        public event AppBarIconClicked AppBarIconClicked;
        protected virtual void OnAppBarIconClicked()
        {
            if (AppBarIconClicked != null)
            {
                AppBarIconClicked(this);
            }
        }

        #endregion 
        //=============================================================================
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
//=============================================================================
        protected void  AddTimeZoneAbbreviation(StringBuilder sb)
        {
            // Takes the first letter of each space-separated word, so "Pacific Standard Time"
            // gives "PST"; empty pieces from doubled spaces are skipped by the length check.
            // StandardName is used, so the same letters show all year.
            string[] parts = System.TimeZone.CurrentTimeZone.StandardName.Split(' ');

            foreach (String s in parts)
            {
                if (s.Length >= 1)
                    sb.Append(s[0]);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The buffer is sized to the client area each paint and copied to the screen by Render
            // at the end.
            _memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
            Graphics g = _memGraphics.g;
                        
            // draw the background
            GradientFill.Fill(g, this.ClientRectangle, Color.White, Color.Silver, GradientFill.FillDirection.TopToBottom);

            // draw the time
            DateTime dt = DateTime.Now;

            _sf.Alignment = StringAlignment.Near;
            _sf.LineAlignment = StringAlignment.Center;

            // For Tuesday 5 March at 2:07 PM this gives "TUE 3/5    2:07P " because %t keeps only
            // the first character of the AM/PM designator; the abbreviation then follows the
            // trailing space.
            StringBuilder sbTime = new StringBuilder(dt.ToString("ddd %M/%d    %h:mm%t ").ToUpper());

            AddTimeZoneAbbreviation(sbTime);

            Rectangle rcTime = this.ClientRectangle;
            rcTime.X = rcTime.X + Utility.ScaleX(2);
            
            g.DrawString(sbTime.ToString(), Constants.FontNormal, Constants.BlackBrush, rcTime, _sf);

            // draw the logo

            if (DraraRexLogo != null)
            {
                // Right-aligned and vertically centred: with a client height of 21 and a logo
                // height of 16, the top is 10 - 8 = 2.
                RcIconGARLATO = new Rectangle(this.ClientRectangle.Right - DraraRexLogo.Width , this.ClientRectangle.Top + (this.ClientRectangle.Height / 2 - DraraRexLogo.Height / 2 ), DraraRexLogo.Width, DraraRexLogo.Height);

                Utility.DrawImageTransparent(g, DraraRexLogo, this.ClientRectangle.Right - DraraRexLogo.Width , this.ClientRectangle.Top + (this.ClientRectangle.Height / 2 - DraraRexLogo.Height / 2 ), Color.Black);
            }

            // draw the profile icon
            Image Icon = null;

            // Only the exact names "HOME" and "AWAY" pick an icon; any other name leaves the icon
            // undrawn.
            if (DraraRex.Data.Profile.Instance.CurrentProfileName.Equals("HOME"))
            {
                Icon = Home;
            }
            else if (DraraRex.Data.Profile.Instance.CurrentProfileName.Equals("AWAY"))
            {
                Icon = Away;
            }

            if (Icon != null)
            {
                // Placed left of the logo with a scaled two-pixel gap, centred vertically the same
                // way as the logo.
                RcIcon = new Rectangle(this.ClientRectangle.Right - DraraRexLogo.Width - Icon.Width - Utility.ScaleX(2), this.ClientRectangle.Top + (this.ClientRectangle.Height / 2 - Icon.Height / 2), Icon.Width, Icon.Height);

                Utility.DrawImageTransparent(g, Icon, RcIcon.X, RcIcon.Y);
            }
            _memGraphics.Render(e.Graphics);
        }
            //=============================================================================
            #region Event handlers
        private void timerUpdateTime_Tick(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void ApplicationBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Both flags are reset on every press so an earlier press cannot carry over to this
            // release.
            MouseDownInIcon = false;

            if (RcIcon.Contains(e.X, e.Y)) 
                MouseDownInIcon = true;

            MouseDownInIconGARLATO = false;

            if (RcIconGARLATO.Contains(e.X, e.Y)) 
                MouseDownInIconGARLATO = true;

        }

        private void ApplicationBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseDownInIcon && RcIcon.Contains(e.X, e.Y))
            {
                MouseDownInIcon = false;
                // Both images raise the same event, and the handler receives only the control, not
                // which image was clicked.
                OnAppBarIconClicked();
            }
            if (MouseDownInIconGARLATO && RcIconGARLATO.Contains(e.X, e.Y))
            {
                MouseDownInIconGARLATO = false;
                OnAppBarIconClicked();
            }
        }
        #endregion

        //=============================================================================

    }
}
