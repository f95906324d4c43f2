/*
 * Paints the Message text inside a double orange border on a white background, drawing into an
 * off-screen buffer and copying it to the screen in one step. OnPaintBackground is left empty so
 * the background is not erased just before OnPaint covers it. Message is read only during
 * painting, so assigning the field does not repaint the control by itself.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Data;
using DraraRex.Miscellaneous;

#endregion

namespace DraraRex.Controls
{
    /// <summary>
    /// Provides a message box control.
    /// </summary>
    public partial class MessageControl : UserControl
    {
        // message
        public string Message = string.Empty;

        // GDI+ members for Double-Buffering
        protected DBGraphics _memGraphics = new DBGraphics();
        protected StringFormat _sf = new StringFormat();

        /// <summary>
        /// Initializes a new instance of the MessageControl.
        /// </summary>
        public MessageControl()
        {
            InitializeComponent();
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
            _memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width,ClientRectangle.Height);
            Graphics g = _memGraphics.g;
            g.Clear(Color.White);

            Rectangle rcWorking = this.ClientRectangle;
            // Each negative Inflate shrinks the rectangle by one pixel on every side. For a
            // 240x240 client area, the outer border is drawn at (1,1) 238x238, the inner border at
            // (2,2) 236x236, and the text is laid out in (7,7) 226x226.
            rcWorking.Inflate(-1,-1);
            g.DrawRectangle(Constants.OrangePen, rcWorking);
            rcWorking.Inflate(-1, -1);
            g.DrawRectangle(Constants.OrangePen, rcWorking);
            rcWorking.Inflate(-5, -5);

            _sf.Alignment = StringAlignment.Center; 
            g.DrawString(Message, Constants.FontNormal, Constants.OrangeBrush, rcWorking, _sf);


            _memGraphics.Render(e.Graphics);
        }
    }
}
