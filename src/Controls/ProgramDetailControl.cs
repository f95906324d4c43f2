/*
 * Draws Info's program as a stack of wrapped text lines into an off-screen buffer, between the
 * title bar and a footer with Remind and Forward buttons. The footer holds focus, and its key and
 * mouse events are handled here. Left and Right choose a button, and Enter or a click raises the
 * matching event with Info.CurrentProgram. Initialize and both events read Info without a null
 * check, so it must be set first; only OnPaint tolerates a null Info.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DraraRex.Data;
using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
    /// <summary>
    /// A program's details above the Remind / Forward footer. Left and Right move between the two
    /// footer buttons; Enter or a tap on one raises its event with the program.
    /// </summary>
    public class ProgramDetailControl : UserControl
    {
        #region Public Events
        public event GARLATORemindOrCancel GARLATORemindOrCancel;

        /// <summary>
        /// The hook is stopped meanwhile: the listener may ask the series question, and the Back
        /// key should answer that box rather than leave the screen.
        /// </summary>
        protected virtual void OnGARLATORemindOrCancel()
        {
            if (GARLATORemindOrCancel != null)
            {
                if (Hook != null) Hook.Stop();
                GARLATORemindOrCancel(this, Info.CurrentProgram);
                if (Hook != null) Hook.Start();
            }
        }

        public event GARLATOForwardToFriend GARLATOForwardToFriend;

        protected virtual void OnGARLATOForwardToFriend()
        {
            if (GARLATOForwardToFriend != null)
            {
                GARLATOForwardToFriend(this, Info.CurrentProgram);
            }
        }
        #endregion

        private IContainer components = null;
        private Label labelTitle;
        public ProgramDetailFooterControl panelFooter;
        protected DBGraphics _memGraphics = new DBGraphics();

        /// <summary>
        /// The program on view and its channel; set before Initialize.
        /// </summary>
        public TVGLCurrentInfo Info;

        /// <summary>
        /// The form's Back key hook.
        /// </summary>
        public HookKeys Hook;

        public ProgramDetailControl()
        {
            InitializeComponent();
            // The designer gives the footer no size. It is docked Bottom, so only its height needs
            // setting.
            panelFooter.Height = ProgramDetailFooterControl.DesiredHeight;
            // Marking Left, Right and Enter as input keys in PreviewKeyDown makes them arrive at
            // the footer's KeyDown instead of being used for dialog navigation.
            panelFooter.PreviewKeyDown += new PreviewKeyDownEventHandler(panelFooter_PreviewKeyDown);
            panelFooter.KeyDown += new KeyEventHandler(panelFooter_KeyDown);
            panelFooter.MouseUp += new MouseEventHandler(panelFooter_MouseUp);
        }

        /// <summary>
        /// Shows Info's program with Remind focused.
        /// </summary>
        public void Initialize()
        {
            panelFooter.CurrentShow = Info.CurrentProgram;
            // Every opening starts with Remind focused, whichever button was used last time.
            panelFooter.SelectRemind();
            Invalidate();
            panelFooter.Focus();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = _memGraphics.g;
            g.Clear(Color.White);

            // Nothing but the white background is drawn until Info is set.
            if (Info != null)
            {
                Show show = Info.CurrentProgram;
                Channel channel = Info.CurrentChannel;
                int margin = Utility.ScaleX(3);
                // The text area runs from 2 scaled pixels below the title bar down to the top of
                // the footer. At 1x scale, a title bottom of 15 and a footer top of 200 give a
                // height of 183.
                Rectangle rc = new Rectangle(margin, labelTitle.Bottom + Utility.ScaleY(2), ClientRectangle.Width - 2 * margin, panelFooter.Top - labelTitle.Bottom - Utility.ScaleY(2));

                DrawLine(g, ref rc, show.Name, Constants.FontBold);
                // The episode line appears only when the title is non-empty. EpisodeTitle must not
                // be null.
                if (show.EpisodeTitle.Length > 0)
                    DrawLine(g, ref rc, show.EpisodeTitle, Constants.FontItalic);

                StringBuilder sb = new StringBuilder();
                // The end time is StartDate plus Duration minutes, so a 30-minute show starting at
                // 8:00 reads 8:00-8:30. The attribute text follows directly, with no separator
                // added here.
                sb.Append(show.StartDate.ToShortTimeString()).Append("-").Append(show.StartDate.AddMinutes(show.Duration).ToShortTimeString());
                sb.Append(show.GetAttributeValue());
                DrawLine(g, ref rc, sb.ToString(), Constants.FontNormal);

                // The channel line is skipped when the program has no channel.
                if (channel != null)
                    DrawLine(g, ref rc, channel.Number.ToString() + " " + channel.Name, Constants.FontNormal);

                // Leaves an extra 4-pixel gap above the description and shrinks the area to match.
                rc.Y += Utility.ScaleY(4);
                rc.Height -= Utility.ScaleY(4);
                DrawLine(g, ref rc, show.Description, Constants.FontNormal);
            }

            _memGraphics.Render(e.Graphics);
        }

        /// <summary>
        /// Draws text wrapped to rc's width and moves rc below it.
        /// </summary>
        private void DrawLine(Graphics g, ref Rectangle rc, string text, Font font)
        {
            // Once the area is used up, every later line is skipped. A line that starts with some
            // room left is drawn clipped to rc, so rc.Height can end up negative.
            if (rc.Height <= 0)
                return;

            // Measured at rc's width so the height matches the wrapped text that is drawn. The
            // height is rounded up, for example 27.3 to 28, so that lines don't overlap.
            int height = (int)Math.Ceiling(g.MeasureString(text, font, rc.Width).Height);
            g.DrawString(text, font, Constants.BlackBrush, rc);
            rc.Y += height;
            rc.Height -= height;
        }

        private void panelFooter_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Enter:
                    e.IsInputKey = true;
                    break;
            }
        }

        private void panelFooter_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                    panelFooter.SelectRemind();
                    e.Handled = true;
                    break;
                case Keys.Right:
                    panelFooter.SelectForward();
                    e.Handled = true;
                    break;
                case Keys.Enter:
                    e.Handled = true;
                    // Enter acts on the focused button. Anything other than Forward is treated as
                    // Remind.
                    if (panelFooter.ForwardFocused)
                        OnGARLATOForwardToFriend();
                    else
                        OnGARLATORemindOrCancel();
                    break;
            }
        }

        private void panelFooter_MouseUp(object sender, MouseEventArgs e)
        {
            // The event comes from panelFooter, so the coordinates are footer-relative, like
            // rcRemind and rcForward. A click outside both rectangles does nothing.
            if (panelFooter.rcRemind.Contains(e.X, e.Y))
            {
                // The button is selected before the event is raised, so it shows focus while the
                // listener runs.
                panelFooter.SelectRemind();
                OnGARLATORemindOrCancel();
            }
            else if (panelFooter.rcForward.Contains(e.X, e.Y))
            {
                panelFooter.SelectForward();
                OnGARLATOForwardToFriend();
            }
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
            this.panelFooter = new ProgramDetailFooterControl();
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
            this.labelTitle.Text = "PROGRAM DETAIL";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelFooter
            // 
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.TabIndex = 0;
            // 
            // ProgramDetailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelFooter);
            this.Controls.Add(this.labelTitle);
            this.Name = "ProgramDetailControl";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
    }

    #region GARLATORemindOrCancel / GARLATOForwardToFriend event handlers
    public delegate void GARLATORemindOrCancel(object sender, Show s);
    public delegate void GARLATOForwardToFriend(object sender, Show s);
    #endregion
}
