/*
 * Lets the user pick a date, a half-hour time, AM or PM and a channel to search by, using arrow
 * keys or taps on the arrows beside each field. OnPaint stacks the four fields in a column.
 * FocusWindow names the focused field, which gets an orange border and highlighted arrows. Up and
 * Down move the focus, and Left and Right change the focused value. Each paint stores every
 * field's arrow rectangles, and MouseDown hit-tests against them, so taps only work after a first
 * paint. Callers read the result from SearchDate, ChannelIndex, ChannelString and ChannelSourceID
 * after calling Initialize.
 */
using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

using DraraRex.Miscellaneous;
using DraraRex.Data;

namespace DraraRex.Controls
{
	public class SearchByDateTimeControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelTitle;
		protected DBGraphics _memGraphics=new DBGraphics();
		/// <summary>
		/// Holds both the date and the time of day. Time steps of 30 minutes can roll the date
		/// over.
		/// </summary>
		public System.DateTime SearchDate=System.DateTime.Now;
		/// <summary>
		/// -1 means all channels. Otherwise it is a position in the enumeration order of the
		/// selected provider's Channels.Values.
		/// </summary>
		public int ChannelIndex=-1;
		public string ChannelString="ALL";
		public string ChannelSourceID=string.Empty;
		private FocusWindows FocusWindow;
		/// <summary>
		/// MoveUp and MoveDown walk these in declared order and stop at either end without
		/// wrapping.
		/// </summary>
		private enum FocusWindows{Date,Time,TimeSuffix,Channel};
		private Image LeftArrow,RightArrow;
		private Image LeftArrowFocused,RightArrowFocused;
		/// <summary>
		/// In each pair, index 0 is the left arrow and index 1 is the right arrow, both filled by
		/// DrawSelectableField.
		/// </summary>
		private Rectangle[] rcDateArrows=new Rectangle[2];
		private Rectangle[] rcTimeArrows=new Rectangle[2];
		private Rectangle[] rcAMPMArrows=new Rectangle[2];
		private Rectangle[] rcChannelArrows=new Rectangle[2];

		public SearchByDateTimeControl()
		{
			InitializeComponent();
			LeftArrow=Utility.LoadImage("DraraRexResources.Images.leftarrow.png");
			LeftArrowFocused=Utility.LoadImage("DraraRexResources.Images.leftarrowh.png");
			RightArrow=Utility.LoadImage("DraraRexResources.Images.rightarrow.png");
			RightArrowFocused=Utility.LoadImage("DraraRexResources.Images.rightarrowh.png");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			this.labelTitle.Text = "BY TIME AND CHANNEL";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// SearchByDateTimeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;					   
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.labelTitle);
			this.Name = "SearchByDateTimeControl";
			this.Size = new System.Drawing.Size(240, 240);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SearchByDateTimeControl_MouseDown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchByDateTimeControl_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		public void Initialize()
		{
			SearchDate=Utility.GARLATORoundDateTime(System.DateTime.Now);
			FocusWindow=FocusWindows.Date;
			ChannelIndex=-1;
			UpdateChannelString();
			// Focus lets the arrow keys reach the KeyDown handler.
			Focus();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{}

		protected override void OnPaint(PaintEventArgs e)
		{
			_memGraphics.CreateDoubleBuffer(e.Graphics,ClientRectangle.Width,ClientRectangle.Height);
			Graphics g=_memGraphics.g;
			StringFormat sf=new StringFormat();
			g.Clear(Color.White);

			Rectangle rcLine=ClientRectangle;
			// Each line is ScaleY(15) tall. If ScaleY(n) is n and the title ends at 15, the lines
			// start at 17 ("Date"), 32 (date field), 62 ("Time"), 77 (time), 94 (AM/PM), 124
			// ("Channel") and 139 (channel field).
			int y=labelTitle.Bottom;
			y+=Utility.ScaleY(2);
			rcLine.Y=y;
			rcLine.Height=Utility.ScaleY(15);
			sf.Alignment=StringAlignment.Center;
			sf.LineAlignment=StringAlignment.Center;
			g.DrawString("Date",Constants.FontBold,Constants.BlackBrush,rcLine,sf);
			rcLine.Y+=rcLine.Height;
			DrawSelectableField(g,rcLine,Utility.ScaleX(60),GetDateString(),FocusWindow==FocusWindows.Date,rcDateArrows);
			rcLine.Y+=rcLine.Height;
			rcLine.Y+=Utility.ScaleY(15);
			g.DrawString("Time",Constants.FontBold,Constants.BlackBrush,rcLine,sf);
			rcLine.Y+=rcLine.Height;
			// "h:mm" is 12-hour time, and "tt" gives the current culture's AM/PM designator.
			DrawSelectableField(g,rcLine,Utility.ScaleX(45),SearchDate.ToString("h:mm"),FocusWindow==FocusWindows.Time,rcTimeArrows);
			rcLine.Y+=rcLine.Height;
			rcLine.Y+=Utility.ScaleY(2);
			DrawSelectableField(g,rcLine,Utility.ScaleX(30),SearchDate.ToString("tt"),FocusWindow==FocusWindows.TimeSuffix,rcAMPMArrows);
			rcLine.Y+=rcLine.Height;
			rcLine.Y+=Utility.ScaleY(15);
			g.DrawString("Channel",Constants.FontBold,Constants.BlackBrush,rcLine,sf);
			rcLine.Y+=rcLine.Height;
			DrawSelectableField(g,rcLine,Utility.ScaleX(60),ChannelString,FocusWindow==FocusWindows.Channel,rcChannelArrows);
			sf.Dispose();
			
			_memGraphics.Render(e.Graphics);
		}

		/// <summary>
		/// Centres a box fieldWidth wide, draws the text centred in it, and places arrows 1 pixel
		/// to the left and 2 pixels to the right, vertically centred plus 1 pixel. It writes their
		/// bounds into rcArrows so taps match what was drawn.
		/// </summary>
		private void DrawSelectableField(Graphics g,Rectangle rcLine,int fieldWidth,string data,bool focused,Rectangle[] rcArrows)
		{
			Pen p;
			Image imgLeft,imgRight;
			if(focused)
			{
				p=Constants.OrangePen;
				imgLeft=LeftArrowFocused;
				imgRight=RightArrowFocused;
			}
			else
			{
				p=Constants.BlackPen;
				imgLeft=LeftArrow;
				imgRight=RightArrow;
			}
			Rectangle rc=rcLine;
			rc.X=ClientRectangle.Width/2-fieldWidth/2;
			rc.Width=fieldWidth;
			g.DrawRectangle(p,rc);
			StringFormat sf=new StringFormat();
			sf.LineAlignment=StringAlignment.Center;
			sf.Alignment=StringAlignment.Center;
			g.DrawString(data,Constants.FontNormal,Constants.BlackBrush,rc,sf);
			sf.Dispose();
			int y=rc.Top+(rc.Height/2-imgLeft.Height/2)+Utility.ScaleY(1);
			rcArrows[0].X=rc.Left-imgLeft.Width-Utility.ScaleX(1);
			rcArrows[0].Y=y;
			rcArrows[0].Width=imgLeft.Width;
			rcArrows[0].Height=imgLeft.Height;
			g.DrawImage(imgLeft,rc.Left-imgLeft.Width-Utility.ScaleX(1),y);
			rcArrows[1].X=rc.Right+Utility.ScaleX(2);
			rcArrows[1].Y=y;
			rcArrows[1].Width=imgLeft.Width;
			rcArrows[1].Height=imgLeft.Height;
			g.DrawImage(imgRight,rc.Right+Utility.ScaleX(2),y);
		}

		/// <summary>
		/// A day abbreviation followed by month/day. For example, a Thursday on March 7 gives "TH
		/// 3/7", where "/" becomes the current culture's date separator.
		/// </summary>
		private string GetDateString()
		{
			System.Text.StringBuilder sb=new StringBuilder();
			switch(SearchDate.DayOfWeek)
			{
				case DayOfWeek.Sunday:
					sb.Append("SU ");
					break;
				case DayOfWeek.Monday:
					sb.Append("M ");
					break;
				case DayOfWeek.Tuesday:
					sb.Append("T ");
					break;
				case DayOfWeek.Wednesday:
					sb.Append("W ");
					break;
				case DayOfWeek.Thursday:
					sb.Append("TH ");
					break;
				case DayOfWeek.Friday:
					sb.Append("F ");
					break;
				case DayOfWeek.Saturday:
					sb.Append("SA ");
					break;
			}
			sb.Append(SearchDate.ToString("M/d"));
			return sb.ToString();
		}

		private void SearchByDateTimeControl_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Up:
					MoveUp();
					break;
				case Keys.Down:
					MoveDown();
					break;
				case Keys.Left:
					MoveLeft();
					break;
				case Keys.Right:
					MoveRight();
					break;
			}
		}

		public void MoveUp()
		{
			switch(FocusWindow)
			{
				case FocusWindows.Time:
					FocusWindow=FocusWindows.Date;
					Invalidate();
					break;
				case FocusWindows.TimeSuffix:
					FocusWindow=FocusWindows.Time;
					Invalidate();
					break;
				case FocusWindows.Channel:
					FocusWindow=FocusWindows.TimeSuffix;
					Invalidate();
					break;
			}
		}

		public void MoveDown()
		{
			switch(FocusWindow)
			{
				case FocusWindows.Date:
					FocusWindow=FocusWindows.Time;
					Invalidate();
					break;
				case FocusWindows.Time:
					FocusWindow=FocusWindows.TimeSuffix;
					Invalidate();
					break;
				case FocusWindows.TimeSuffix:
					FocusWindow=FocusWindows.Channel;
					Invalidate();
					break;
			}
		}

		/// <summary>
		/// Date moves forward a day with no upper limit. Time adds 30 minutes, so 11:30 PM becomes
		/// 12:00 AM on the next day. A Channel index past the end is clamped by
		/// UpdateChannelString.
		/// </summary>
		public void MoveRight()
		{
			switch(FocusWindow)
			{
				case FocusWindows.Date:
					SearchDate+=new System.TimeSpan(24,0,0);
					break;
				case FocusWindows.Time:
					SearchDate+=new System.TimeSpan(0,30,0);
					break;
				case FocusWindows.TimeSuffix:
					// Toggles AM and PM while keeping the date: hours below 12 gain 12, others
					// lose 12, so 9:30 AM becomes 9:30 PM on the same day.
					if(SearchDate.Hour<12) SearchDate+=new System.TimeSpan(12,0,0);
					else SearchDate-=new System.TimeSpan(12,0,0);
					break;
				case FocusWindows.Channel:
					ChannelIndex++;
					UpdateChannelString();
					break;
			}
			Invalidate();
		}

		public void MoveLeft()
		{
			switch(FocusWindow)
			{
				case FocusWindows.Date:
					// A step back is refused if it would go before today, so from today the date
					// stays put. Time steps have no such floor.
					System.DateTime dt=SearchDate-new System.TimeSpan(24,0,0);
					if(dt.Date>=System.DateTime.Now.Date)
						SearchDate=dt;
					break;
				case FocusWindows.Time:
					SearchDate-=new System.TimeSpan(0,30,0);
					break;
				case FocusWindows.TimeSuffix:
					// Same toggle as in MoveRight, so either arrow flips AM and PM.
					if(SearchDate.Hour<12) SearchDate+=new System.TimeSpan(12,0,0);
					else SearchDate-=new System.TimeSpan(12,0,0);
					break;
				case FocusWindows.Channel:
					ChannelIndex--;
					UpdateChannelString();
					break;
			}
			Invalidate();
		}

		/// <summary>
		/// Keeps ChannelIndex between -1 and Count-1. When the index is clamped below, it returns
		/// without changing ChannelString; clamped above, it shows the last channel again. A found
		/// channel is shown as its number, a space and AltName.
		/// </summary>
		public void UpdateChannelString()
		{
			// Cleared first so it stays empty for ALL, for the clamp-below case and when no
			// channel is found.
			ChannelSourceID=string.Empty;
			if(ChannelIndex<-1)
			{
				ChannelIndex=-1;
				return;
			}
			if(ChannelIndex==-1)
			{
				ChannelString="ALL";
				return;
			}
			// With zero channels, the index becomes -1 and the loop finds nothing, so
			// ChannelString keeps its previous text.
			if(ChannelIndex>=Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.Count)
			{
				ChannelIndex=Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.Count-1;
			}
			int i=0;
			// The channel is found by counting entries in Values, so the index follows that
			// collection's enumeration order.
			foreach(Channel channel in Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.Values)
			{
				if(i==ChannelIndex)
				{
					ChannelString=channel.Number.ToString()+" "+channel.AltName;
					ChannelSourceID=channel.SourceID;
					return;
				}
				i++;
			}
		}

		private void SearchByDateTimeControl_MouseDown(object sender, MouseEventArgs e)
		{
			// A tap on an arrow first moves the focus to that field, then applies the step. Taps
			// outside every arrow are ignored.
			if(rcDateArrows[0].Contains(e.X,e.Y))
			{
				FocusWindow=FocusWindows.Date;
				MoveLeft();
			}
			else if(rcDateArrows[1].Contains(e.X,e.Y))
			{
				FocusWindow=FocusWindows.Date;
				MoveRight();
			}
			else if(rcTimeArrows[0].Contains(e.X,e.Y))
			{
				FocusWindow=FocusWindows.Time;
				MoveLeft();
			}
			else if(rcTimeArrows[1].Contains(e.X,e.Y))
			{
				FocusWindow=FocusWindows.Time;
				MoveRight();
			}
			else if(rcAMPMArrows[0].Contains(e.X,e.Y))
			{
				FocusWindow=FocusWindows.TimeSuffix;
				MoveLeft();
			}
			else if(rcAMPMArrows[1].Contains(e.X,e.Y))
			{
				FocusWindow=FocusWindows.TimeSuffix;
				MoveRight();
			}
			else if(rcChannelArrows[0].Contains(e.X,e.Y))
			{
				FocusWindow=FocusWindows.Channel;
				MoveLeft();
			}
			else if(rcChannelArrows[1].Contains(e.X,e.Y))
			{
				FocusWindow=FocusWindows.Channel;
				MoveRight();
			}
		}
	}
}
