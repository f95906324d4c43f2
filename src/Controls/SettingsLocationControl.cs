/*
 * Draws the home and away profiles as two rows, each with a radio image, a location image, ZIP and
 * provider text, and an Edit button, and lets the user move a focus among these four items with
 * the arrow keys or the mouse. OnPaint calls DrawProfile once per row, and DrawProfile stores each
 * item's hit rectangle in RCItems, indexed by the ControlTypes value. The mouse handlers read
 * those rectangles, so clicks only register after a paint has run. Enter, or a press and release
 * on the same item, goes to ActionSelectedItem. That method switches the current profile and, for
 * Edit buttons, raises ProfileEditSelected.
 */
#region Using directives

using System;
using System.Drawing;
using System.Text;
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
        #region Public event handler

        /// <summary>
        /// Raised when the user selects to edit either the home or away profile.
        /// </summary>
        public event ProfileEditSelected ProfileEditSelected;

        /// <summary>
        /// Raises the ProfileEditSelected event.
        /// </summary>
        /// <param name="homeProfile">True if the home profile is edited, false if the away profile is edited.</param>
        protected virtual void OnProfileEditSelected(bool homeProfile)
        {
            // Without subscribers the event field is null, so it is checked before the call.
            if (ProfileEditSelected != null)
                ProfileEditSelected(this, homeProfile);
        }

        #endregion

        // GDI+ members for Double-Buffering
        protected DBGraphics _memGraphics = new DBGraphics();
        protected StringFormat _sf = new StringFormat();

        // True if home profile currently selected, false if away profile currently selected.
        private bool HomeProfileSelected = true;

        /// <summary>
        /// The numeric values 0 to 3 double as indices into RCItems: DrawProfile writes those
        /// slots, and the mouse handlers cast the loop index back to ControlTypes. Reordering these
        /// members breaks hit-testing. ControlType starts as RadioHome because that is the zero
        /// value.
        /// </summary>
        enum ControlTypes
        {
            RadioHome = 0,
            ButtonHome,
            RadioAway,
            ButtonAway,
        }

        // Selected item
        private ControlTypes ControlType;
        // Selected item rectangles
        private Rectangle[] RCItems = new Rectangle[4];

        // Drawing stuff
        protected int XMargin = Utility.ScaleX(5);
        protected int YMargin = Utility.ScaleY(10);
        /// <summary>
        /// Vertical space between the bottom of the home row's location image and the top of the
        /// away row.
        /// </summary>
        protected int Gap = Utility.ScaleY(40);
        protected int ButtonWidth = Utility.ScaleX(45);
        protected int ButtonHeight = Utility.ScaleY(17);

        // Drawing images
        Image RadioSelected;
        Image RadioUnselected;
        Image imgHome;
        Image imgAway;

        /// <summary>
        /// Initializes a new instance of the SettingsLocationControl control.
        /// </summary>
        public SettingsLocationControl()
        {
            InitializeComponent();

            // Load images
            RadioSelected = Utility.LoadImage("DraraRexResources.Images.Radio-sel.png");
            RadioUnselected = Utility.LoadImage("DraraRexResources.Images.Radio-unsel.png");
            imgHome = Utility.LoadImage("DraraRexResources.Images.LocationHome.png");
            imgAway = Utility.LoadImage("DraraRexResources.Images.LocationAway.png");

            // Compares CurrentProfile with HomeDetail using ==; any other result marks the away
            // radio as selected.
            HomeProfileSelected = DraraRex.Data.Profile.Instance.CurrentProfile == DraraRex.Data.Profile.Instance.HomeDetail;
        }

        /// <summary>
        /// Performs any initialization for the control.
        /// </summary>
        /// <remarks>
        /// This method should be called once to initialize the control once all
        /// data members have been set.
        /// </remarks>
        public void Initialize()
        {
            this.Focus();
        }

        /// <summary>
        /// Draws the control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do nothing
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = _memGraphics.g;

            // Clear
            g.Clear(BackColor);

            Rectangle drawRect = this.ClientRectangle;
            // Moves the drawing area below the title label docked at the top, so the rows never
            // overlap it.
            drawRect.Y += labelTitle.Height;
            drawRect.Height -= labelTitle.Height;

            // Init values
            int startX = XMargin;
            int startY = drawRect.Y + YMargin;

            // Draw Home
            DrawProfile(g, startX, startY, Profile.Instance.HomeDetail, HomeProfileSelected, true);
            // The away row starts below the home row by imgHome's height plus Gap. For example,
            // with a 15-pixel label, YMargin 10, a 32-pixel image and Gap 40, the home row is at Y
            // 25 and the away row at Y 97.
            startY += imgHome.Height + Gap;

            // Draw Away
            DrawProfile(g, startX, startY, Profile.Instance.AwayDetail, !HomeProfileSelected, false);


            _memGraphics.Render(e.Graphics);
        }

        /// <summary>
        /// Draws the specified home or away profile
        /// </summary>
        /// <param name="g"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="profile"></param>
        /// <param name="selected"></param>
        /// <param name="isHome"></param>
        protected void DrawProfile(Graphics g, int startX, int startY, ProfileDetail profile, bool selected, bool isHome)
        {
            Image img;
            if (selected)
                img = RadioSelected;
            else
                img = RadioUnselected;

            // The provider may be null; the text below then shows a placeholder instead of a name.
            DraraRex.Data.ServiceProvider provider = profile.SelectedServiceProvider;

            Image imgSide;
            string locationPrefix;
            if (isHome)
            {
                imgSide = imgHome;
                locationPrefix = "Home location is ";
            }
            else
            {
                imgSide = imgAway;
                locationPrefix = "Away location is ";
            }

            // Draw left side block
            g.DrawImage(img, startX, startY);
            // Save item rectangle
            bool drawSelected = false;
            if (isHome)
            {
                if (ControlType == ControlTypes.RadioHome)
                    drawSelected = true;
                // The radio hit rectangle is a square that uses the image width for both sides,
                // matching the focus outline drawn below.
                RCItems[0].X = startX;
                RCItems[0].Y = startY;
                RCItems[0].Width = img.Width;
                RCItems[0].Height = img.Width;
            }
            else
            {
                if (ControlType == ControlTypes.RadioAway)
                    drawSelected = true;
                RCItems[2].X = startX;
                RCItems[2].Y = startY;
                RCItems[2].Width = img.Width;
                RCItems[2].Height = img.Width;
            }

            // The orange outline marks keyboard or mouse focus. It is separate from the selected
            // or unselected radio image, which reflects HomeProfileSelected.
            if (drawSelected)
                g.DrawRectangle(Constants.OrangePen, startX, startY, img.Width, img.Width);

            // Advances past the radio image plus a margin, so the location image sits to its
            // right.
            startX += img.Width + XMargin;
            // Draw location image
            g.DrawImage(imgSide, startX, startY);

            // Draw information
            startX += imgSide.Width + XMargin;

            // Draw location
            StringBuilder sb = new StringBuilder(locationPrefix);
            sb.Append(profile.ProfileZIP).Append("\r\n");
            // Draw Provider
            if (provider != null)
                sb.Append(provider.Name);
            else
                sb.Append("<Not Specified>");

            // _sf is shared, and the previous DrawProfile call left both alignments Center, so
            // they are reset to Near before the text is drawn.
            _sf.Alignment = StringAlignment.Near;
            _sf.LineAlignment = StringAlignment.Near;
            // The width leaves room for the button and two margins. For example, with a
            // 240-pixel-wide client, startX 60, ButtonWidth 45 and XMargin 5, the text gets 240 -
            // 60 - 45 - 10 = 125 pixels.
            Rectangle textRect = new Rectangle(startX, startY, ClientRectangle.Right - startX - ButtonWidth - XMargin * 2, ClientRectangle.Bottom - startY);
            g.DrawString(sb.ToString(), Constants.FontNormal, Constants.BlackBrush, textRect, _sf);

            // Draw button
            startX = ClientRectangle.Right - XMargin - ButtonWidth;
            // The button is right-aligned XMargin from the control's right edge and shares the
            // row's top Y.
            Rectangle rcButton = new Rectangle(startX, startY, ButtonWidth, ButtonHeight);
            g.DrawRectangle(Constants.BlackPen, rcButton);

            drawSelected = false;
            if (isHome)
            {
                if (this.ControlType == ControlTypes.ButtonHome)
                    drawSelected = true;
                RCItems[1].X = rcButton.X;
                RCItems[1].Y = rcButton.Y;
                RCItems[1].Width = rcButton.Width;
                RCItems[1].Height = rcButton.Height;
            }
            else
            {
                if (this.ControlType == ControlTypes.ButtonAway)
                    drawSelected = true;
                RCItems[3].X = rcButton.X;
                RCItems[3].Y = rcButton.Y;
                RCItems[3].Width = rcButton.Width;
                RCItems[3].Height = rcButton.Height;
            }

            if (drawSelected)
            {
                // The fill is shifted one pixel right and down so it starts inside the black
                // outline's top and left edges, leaving the outline visible.
                rcButton.X += 1;
                rcButton.Y += 1;
                rcButton.Width -= 1;
                rcButton.Height -= 1;
                g.FillRectangle(Constants.OrangeBrush, rcButton);
            }

            // The label is centred in rcButton, which may already be inset by the fill step above.
            _sf.LineAlignment = StringAlignment.Center;
            _sf.Alignment = StringAlignment.Center;
            g.DrawString("Edit", Constants.FontNormal, Constants.BlackBrush, rcButton, _sf);
        }

        /// <summary>
        /// The arrow keys move the focus around a 2x2 grid. Up and Down change the row and keep the
        /// column; Left and Right change the column and keep the row. A key that would leave the
        /// grid changes nothing but still repaints. Enter acts on the focused item.
        /// </summary>
        private void SettingsLocationControl_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Down:
                    if (ControlType == ControlTypes.RadioHome)
                        ControlType = ControlTypes.RadioAway;
                    else if (ControlType == ControlTypes.ButtonHome)
                        ControlType = ControlTypes.ButtonAway;
                    Invalidate();
                    break;

                case Keys.Up:
                    if (ControlType == ControlTypes.RadioAway)
                        ControlType = ControlTypes.RadioHome;
                    else if (ControlType == ControlTypes.ButtonAway)
                        ControlType = ControlTypes.ButtonHome;
                    Invalidate();
                    break;

                case Keys.Right:
                    if (ControlType == ControlTypes.RadioHome)
                        ControlType = ControlTypes.ButtonHome;
                    else if (ControlType == ControlTypes.RadioAway)
                        ControlType = ControlTypes.ButtonAway;
                    Invalidate();
                    break;

                case Keys.Left:
                    if (ControlType == ControlTypes.ButtonHome)
                        ControlType = ControlTypes.RadioHome;
                    else if (ControlType == ControlTypes.ButtonAway)
                        ControlType = ControlTypes.RadioAway;
                    Invalidate();
                    break;

                case Keys.Enter:
                    ActionSelectedItem(ControlType);
                    break;
            }
        }

        /// <summary>
        /// Either item in a row makes that row's profile current by setting CurrentProfileName.
        /// Only the Edit button also raises ProfileEditSelected, and it does so after the switch,
        /// so handlers already see the new current profile.
        /// </summary>
        private void ActionSelectedItem(ControlTypes ctNew)
        {
            switch (ctNew)
            {
                case ControlTypes.RadioHome:
                case ControlTypes.ButtonHome:
                    HomeProfileSelected = true;
                    Profile.Instance.CurrentProfileName = Profile.Instance.HomeDetail.ProfileName;
                    if (ctNew == ControlTypes.ButtonHome)
                        OnProfileEditSelected(true);
                    break;

                case ControlTypes.RadioAway:
                case ControlTypes.ButtonAway:
                    HomeProfileSelected = false;
                    Profile.Instance.CurrentProfileName = Profile.Instance.AwayDetail.ProfileName;
                    if (ctNew == ControlTypes.ButtonAway)
                        OnProfileEditSelected(false);
                    break;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Moves the focus to the first rectangle containing the point. Before the first paint all
        /// rectangles are empty, so Contains fails and nothing changes.
        /// </summary>
        private void SettingsLocationControl_MouseDown(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < RCItems.Length; i++)
            {
                if (RCItems[i].Contains(e.X, e.Y))
                {
                    ControlType = (ControlTypes)i;
                    Invalidate();
                    break;
                }
            }
        }

        /// <summary>
        /// Acts only when the release lands on the item that already has the focus, set by
        /// MouseDown or the keyboard. A press on one item and a release on another does nothing.
        /// </summary>
        private void SettingsLocationControl_MouseUp(object sender, MouseEventArgs e)
        {
            ControlTypes? ct;

            ct = null;
            for (int i = 0; i < RCItems.Length; i++)
            {
                if (RCItems[i].Contains(e.X, e.Y))
                {
                    ct = (ControlTypes)i;
                    // Compares the nullable ct with ControlType; a match means the press and
                    // release hit the same item.
                    if (ct == ControlType)
                        ActionSelectedItem((ControlTypes)ct);
                    break;
                }
            }
        }
    }
}
