/*
 * Paints an optional image at the left and wrapped text in the width that remains, both centred
 * vertically, into an off-screen buffer that is then copied to the screen. Setting either property
 * invalidates the control so the next paint shows it.
 */
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
    /// <summary>
    /// An image at the left with text wrapped beside it.
    /// </summary>
    public class ImageTextControl : UserControl
    {
        protected DBGraphics _memGraphics = new DBGraphics();
        protected StringFormat _sf = new StringFormat();
        protected Image _displayImage = null;
        protected string _displayText = string.Empty;

        public Image DisplayImage
        {
            get { return _displayImage; }
            set
            {
                _displayImage = value;
                Invalidate();
            }
        }

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                _displayText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Left empty because OnPaint clears the whole buffer with BackColor itself, so nothing
        /// needs painting here.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = _memGraphics.g;
            g.Clear(BackColor);

            int x = Utility.ScaleX(2);
            if (_displayImage != null)
            {
                // Centres the image vertically. For example, a 40-high control with a 32-high
                // image draws it at y 4.
                g.DrawImage(_displayImage, x, (ClientRectangle.Height - _displayImage.Height) / 2);
                // The text starts 4 scaled units right of the image. At 1x scale, a 32-wide image
                // drawn at x 2 puts the text at x 38.
                x += _displayImage.Width + Utility.ScaleX(4);
            }

            Rectangle rcText = new Rectangle(x, 0, ClientRectangle.Width - x, ClientRectangle.Height);
            _sf.Alignment = StringAlignment.Near;
            _sf.LineAlignment = StringAlignment.Center;
            g.DrawString(_displayText, Constants.FontNormal, Constants.BlackBrush, rcText, _sf);

            // Copies the finished frame onto the screen in one step.
            _memGraphics.Render(e.Graphics);
        }
    }
}
