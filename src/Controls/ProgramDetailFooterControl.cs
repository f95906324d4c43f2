/*
 * A two-button footer for program details. It paints a remind button left of the centre and a
 * forward button right of it on a black double buffer, with a caption below naming the focused
 * action. SelectRemind and SelectForward switch which button uses its highlighted image and then
 * repaint. OnPaint records each button's bounds in rcRemind and rcForward so a parent can hit-test
 * taps. CurrentShow must be set before any paint where remind is focused, because its HasRemind
 * chooses between "CANCEL REMIND" and "REMIND".
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DraraRex.Data;
using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
	public class ProgramDetailFooterControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		public Show CurrentShow;
		public bool ForwardFocused;
		protected Image imgRemindFocused,imgRemind,imgForwardFocused,imgForward;
		protected DBGraphics _memGraphicsFooter=new DBGraphics();
		public Rectangle rcRemind=new Rectangle();
		public Rectangle rcForward=new Rectangle();

		public ProgramDetailFooterControl()
		{
			InitializeComponent();
			imgRemindFocused=Utility.LoadImage("DraraRexResources.Images.remindh.png");
			imgRemind=Utility.LoadImage("DraraRexResources.Images.remindf.png");
			imgForwardFocused=Utility.LoadImage("DraraRexResources.Images.forwardh.png");
			imgForward=Utility.LoadImage("DraraRexResources.Images.forwardf.png");
			// LineSize and DesiredHeight are static, so only the first instance measures text.
			// DesiredHeight is the remind image height plus one text line plus a scaled 4 pixels,
			// and parents can use it to size the footer.
			if(LineSize==-1)
			{
				Graphics g=CreateGraphics();
				LineSize=g.MeasureString("AaYy",Constants.FontNormal).ToSize().Height;
				DesiredHeight=imgRemind.Height+LineSize+Utility.ScaleY(4);
				g.Dispose();
			}
		}

		protected static int LineSize=-1;
		public static int DesiredHeight=-1;

		/// <summary>
		/// Left empty because OnPaint clears and redraws the whole client area through the buffer.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{}

		public void SelectRemind()
		{
			ForwardFocused=false;
			Invalidate();
		}

		public void SelectForward()
		{
			ForwardFocused=true;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			_memGraphicsFooter.CreateDoubleBuffer(e.Graphics,ClientRectangle.Width,ClientRectangle.Height);
			Graphics g=_memGraphicsFooter.g;
			StringFormat sf=new StringFormat();
			g.Clear(Color.Black);
			string text=string.Empty;
			Image remindImage,forwardImage;
			if(ForwardFocused)
			{
				forwardImage=imgForwardFocused;
				remindImage=imgRemind;
				text="FORWARD TO FRIEND";
			}
			else
			{
				forwardImage=imgForward;
				remindImage=imgRemindFocused;
				if(CurrentShow.HasRemind)
					text="CANCEL REMIND";
				else
					text="REMIND";
			}
			int y=ClientRectangle.Top+Utility.ScaleY(2);
			// Buttons sit on either side of the centre with a scaled 1-pixel gap each. For
			// example, with width 240, a 100-wide remind image and ScaleX(1)=1, remind goes at
			// x=19 (120-1-100) and forward at x=121.
			int x=ClientRectangle.Width/2-Utility.ScaleX(1)-remindImage.Width;
			g.DrawImage(remindImage,x,y);
			rcRemind=new Rectangle(x,y,remindImage.Width,remindImage.Height);
			x=ClientRectangle.Width/2+Utility.ScaleX(1);
			g.DrawImage(forwardImage,x,y);
			rcForward=new Rectangle(x,y,forwardImage.Width,forwardImage.Height);
			Rectangle rc=ClientRectangle;
			// The caption band runs from just below the images to the bottom edge, and the text is
			// centred both ways. The band's top uses the remind image's height for both buttons.
			rc.Y=y+remindImage.Height+Utility.ScaleY(1);
			rc.Height=ClientRectangle.Bottom-rc.Y;
			sf.Alignment=StringAlignment.Center;
			sf.LineAlignment=StringAlignment.Center;
			g.DrawString(text,Constants.FontNormal,Constants.WhiteBrush,rc,sf);

			_memGraphicsFooter.Render(e.Graphics);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
		#endregion
	}
}
