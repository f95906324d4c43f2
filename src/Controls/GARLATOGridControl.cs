/*
 * Draws and drives an on-screen TV listings guide built from stacked bands: selected-program info,
 * category bar, time header, page-up bar, listings grid, advertisement and page-down bar, all
 * painted into an off-screen buffer on each OnPaint. Keyboard and mouse handlers move a focus
 * among those bands and a selection within the grid by changing shared state such as FocusWindow,
 * SelectionRow, TimeSelection and DateCurrentView, then call Invalidate so the next paint shows
 * the change. The grid painters choose the highlighted program during paint and report it through
 * the current-info event. Actions that need new data raise the update-listings event with the view
 * date, category and a channel, and leave reloading Listings to the handler. Rectangles recorded
 * during paint are what the mouse handlers hit-test against.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

using DraraRex.Data;
using DraraRex.Miscellaneous;

namespace DraraRex.Controls
{
	/// <summary>
	/// User control whose public fields (Category, DataCategory, Listings, SelectionRow,
	/// DateCurrentView and others) are the shared state that the painters read and the navigation
	/// methods write; InitializeSettings sets category, data and date together.
	/// </summary>
	public class GARLATOGridControl : System.Windows.Forms.UserControl
	{
		#region Public Events
		/// <summary>
		/// Raised when the control needs a different set of listings: paging across time, changing
		/// day or category, paging channels or jumping to a channel. Nothing in this control
		/// reloads Listings in response; that is left to the handler.
		/// </summary>
		public event GARLATOUpdateListings GARLATOUpdateListings;
		/// <summary>
		/// Packs the current view date and Category together with the given channel into a
		/// TVGLUpdateInfo. Callers pass an empty channel when stepping days in list categories or
		/// when no channel is listed, and searchUpdate is true only for a day change while Category
		/// is Search.
		/// </summary>
		protected virtual void OnGARLATOUpdateListings(string channel, bool searchUpdate)
		{
			TVGLUpdateInfo ui = new TVGLUpdateInfo();
			// The date sent is DateCurrentView, the left edge of the time window, not
			// TimeSelection.
			ui.Date = DateCurrentView;
			ui.Channel = channel;
			ui.Category = Category;
			ui.SearchUpdate = searchUpdate;

			if(GARLATOUpdateListings!=null)
			{
				GARLATOUpdateListings(this, ui);
			}
		}
		/// <summary>
		/// Shorthand for an update that is not a search-date change.
		/// </summary>
		protected virtual void OnGARLATOUpdateListings(string channel)
		{
			OnGARLATOUpdateListings(channel, false);
		}

		/// <summary>
		/// Carries the channel and program that a grid painter highlighted; it is raised from
		/// inside paint.
		/// </summary>
		public event GARLATOCurrentInfo GARLATOCurrentInfo;
		/// <summary>
		/// The info is stored after listeners run, so OnGARLATOOpenShow later passes whatever program
		/// was last highlighted.
		/// </summary>
		protected virtual void OnGARLATOCurrentInfo(TVGLCurrentInfo info)
		{
			if(GARLATOCurrentInfo!=null)
			{
				GARLATOCurrentInfo(this, info);
			}
			CurrentInfo = info;
		}

		public event GARLATOOpenShow GARLATOOpenShow;
		/// <summary>
		/// Sends the last highlighted program's info. CurrentInfo is cleared at the start of every
		/// DrawGrid, so the handler receives null if the most recent paint highlighted nothing.
		/// </summary>
		protected virtual void OnGARLATOOpenShow()
		{
			if(GARLATOOpenShow!=null)
			{
				GARLATOOpenShow(this, CurrentInfo);
			}
		}
		#endregion
		#region Public Enumerations
		/// <summary>
		/// Values 0 through 6 are also indexes into CategoryNames and bound the category-bar cycle;
		/// SingleChannel and WatchList have no name entry, and the bar draws a fixed title for them
		/// instead.
		/// </summary>
		public enum Categories
		{
			All = 0,
			Favorites = 1,
			Search = 2,
			Movies = 3,
			Sports = 4,
			News = 5,
			Kids = 6,
			SingleChannel = 7,
			WatchList = 8
		}

		/// <summary>
		/// Listed in screen order from top to bottom; MoveUp and MoveDown step through them with
		/// explicit cases rather than by the numeric values.
		/// </summary>
		public enum FocusWindows
		{
			CategoryBar = 0,	//This window must be first
			PageUp,				
			Grid,				
			Ad,
			PageDown
		}
		#endregion

		private int X_HEADER_END = -1;
		private int Y_HEADER_END = -1;

		/// <summary>
		/// Off-screen buffer, recreated at client size on every paint and copied to the screen at
		/// the end of OnPaint, so each frame appears all at once.
		/// </summary>
		private DBGraphics memGraphics = new DBGraphics();

		//Globals for current grid state
		public Categories Category = Categories.All;
		//This is the DataCategory and determines how the Listings data is structured
		public Categories DataCategory = Categories.All;
		/// <summary>
		/// Pages of channels with their shows. RowNumber is the offset of the first row drawn.
		/// Within this control only InitializeSettings assigns it.
		/// </summary>
		protected ListingResultsBase _listings = null;
		public ListingResultsBase Listings
		{
			get { return _listings; }
			set { _listings = value;}
		}

		/// <summary>
		/// Band that receives arrow keys and Enter. The painters use it to pick which band gets the
		/// orange focus colour and whether the grid selection is shaded.
		/// </summary>
		public FocusWindows FocusWindow = FocusWindows.Grid;

		/// <summary>
		/// Index into the service provider's ChannelSources for the page the All grid shows. Paging
		/// and channel jumps move it, and InitializeSettings resets it to 0.
		/// </summary>
		public int ChannelIndex = 0;

		protected DateTime _dateCurrentView = Utility.GARLATORoundDateTime(DateTime.Now);
		/// <summary>
		/// Setting the view date also moves TimeSelection to the new left edge, so any assignment
		/// here discards the previous in-grid selection time.
		/// </summary>
		public DateTime DateCurrentView
		{
			get { return _dateCurrentView; }
			set {
				_dateCurrentView = value;
				TimeSelection = _dateCurrentView;
			}
		}

		/// <summary>
		/// Width of the time window in minutes. The constructor derives ViewableSegments from it
		/// once as 60/30 = 2 half-hour columns, and that count is not recomputed if this field
		/// changes later.
		/// </summary>
		public int ViewDuration = 60;
		/// <summary>
		/// Pixel width of one half-hour column. It stays -1 until DrawGridNormal computes it from
		/// the client width, and DrawTimeHeader uses whatever value the latest grid paint left.
		/// </summary>
		public int SegmentSize = -1;

		/// <summary>
		/// Number of whole grid rows that fit, recomputed on every OnPaint as grid height /
		/// CellHeight (for example 200 / 14 = 14). It is -1 before the first paint. Paging and
		/// channel-jump code step by this count.
		/// </summary>
		public int RowsPerPage = -1;
		public int ViewableSegments = -1;
		/// <summary>
		/// Zero-based row on the current page that holds the selection. Painters compare it with
		/// the loop row, not with an absolute channel index.
		/// </summary>
		public int SelectionRow = 0;

		protected int ProgramInfoHeight = Miscellaneous.Utility.ScaleY(30);
		protected int CategoryBarHeight = Miscellaneous.Utility.ScaleY(10);
		protected int TimeHeaderHeight = Miscellaneous.Utility.ScaleY(10);
		protected int PageUpHeight = Miscellaneous.Utility.ScaleY(10);
		/// <summary>
		/// Overwritten with DefaultAdv.Height in CalcGridHeight, so the ad band is always as tall
		/// as the current ad image.
		/// </summary>
		public int AdHeight = Miscellaneous.Utility.ScaleY(0);
		protected int PageDownHeight = Miscellaneous.Utility.ScaleY(10);

		/// <summary>
		/// Instant the grid selection sits on. The highlighted program is the one whose [start,
		/// start+duration) contains it.
		/// </summary>
		public DateTime TimeSelection = DateTime.Now;
		/// <summary>
		/// Digits typed for a channel jump. While the text is non-empty, it is shown as an overlay
		/// box on the grid until the timer fires.
		/// </summary>
		private string JumpToChannel = string.Empty;
		/// <summary>
		/// Number of rows drawn on the last paint. MoveDown and GetProgramFromLocation treat it as
		/// the exclusive upper bound for row selection.
		/// </summary>
		public int LastRow = -1;

		/// <summary>
		/// Entries line up with Categories 0 to 6. The letter in parentheses is the shortcut
		/// handled in the KeyDown handler, with P for sports.
		/// </summary>
		public string[] CategoryNames = new string[]{"(A)LL CHANS", "(F)AVORITES", "(S)EARCH", "(M)OVIES", "S(P)ORTS", "(N)EWS", "(K)IDS"};

		//Generic Layout Sizes
		//height of a single grid row
		private int CellHeight = Miscellaneous.Utility.ScaleY(14);

		/// <summary>
		/// Fixed widths of the channel-number and call-sign columns. ColumnsStart is their sum and
		/// marks where the time columns begin (40 + 50 = 90 before scaling).
		/// </summary>
		private int ChannelNumSize = Miscellaneous.Utility.ScaleX(40);
		private int CallSignSize = Miscellaneous.Utility.ScaleX(50);
		private int ColumnsStart = -1;
		private string Ellipses = "...";

		//Detail information for current selection
		public Show SelectedProgram = null;
		/// <summary>
		/// Program under the pointer at mouse-down. MouseUp opens a show only if the same program
		/// is under the pointer on release, then clears this.
		/// </summary>
		public Show MouseDownProgram = null;

		/// <summary>
		/// Info of the program highlighted during the latest paint. DrawGrid clears it before
		/// drawing rows, and OnGARLATOCurrentInfo sets it.
		/// </summary>
		private TVGLCurrentInfo CurrentInfo = null;

		//Objects managed in the GUI
		public System.Drawing.Bitmap ImageRemind = null;

		/// <summary>
		/// Created lazily by the grid painters on first use and kept for the life of the control.
		/// </summary>
		private SolidBrush darkGrayBrush = null;
		private SolidBrush lightGrayBrush = null;

		/// <summary>
		/// Image drawn in the ad band. OnPaint swaps in the downloaded advertisement when one is
		/// available, and its height sets AdHeight.
		/// </summary>
		protected System.Drawing.Bitmap DefaultAdv = null;

		/// <summary>
		/// Band rectangles recorded during OnPaint for mouse hit-testing. They are empty until the
		/// first paint, so earlier clicks hit nothing. rcCategoryCenter is set only when the
		/// three-part category bar is drawn.
		/// </summary>
		private Rectangle rcCategoryBar;
		private Rectangle rcGrid;
		private Rectangle rcPageUp;
		private Rectangle rcPageDown;
		private Rectangle rcAd;
		private Rectangle rcCategoryCenter;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Fires 2000 ms after the last digit key and runs the channel jump.
		/// </summary>
		private System.Windows.Forms.Timer timerJumpToChannel;

		/// <summary>
		/// Order matters: ColumnsStart and DefaultAdv must be set before CalcGridHeight runs,
		/// because it reads DefaultAdv.Height.
		/// </summary>
		public GARLATOGridControl(System.Windows.Forms.MainMenu menuListings)
		{
			ViewableSegments = ViewDuration/30;

			X_HEADER_END = Miscellaneous.Utility.ScaleX(45);
			Y_HEADER_END = Miscellaneous.Utility.ScaleY(30);

			InitializeComponent();

			ColumnsStart = ChannelNumSize + CallSignSize;
			DefaultAdv = DraraRex.Miscellaneous.Utility.LoadImage("DraraRexResources.Images.defaultAdv.png");
			CalcGridHeight();
		}

		/// <summary>
		/// Takes keyboard focus and loads the reminder check mark once. The grid painters read
		/// ImageRemind.Width for any show with a reminder, so this must run before such shows are
		/// drawn.
		/// </summary>
		public void Initialize()
		{
			this.Focus();

			if(ImageRemind==null)
			{
				ImageRemind = Utility.LoadImage("DraraRexResources.Images.Check.png");
			}
		}

		/// <summary>
		/// The only method that sets both Category and DataCategory. It also resets the selection
		/// to the top row, the channel index to 0 and focus to the grid, and through
		/// DateCurrentView moves TimeSelection to the given date.
		/// </summary>
		public void InitializeSettings(Categories c, ListingResultsBase l, DateTime d)
		{
			Category = c;
			DataCategory = c;
			Listings = l;
			DateCurrentView = d;

			SelectionRow = 0;
			ChannelIndex = 0;
			FocusWindow = FocusWindows.Grid;
		}

		/// <summary>
		/// Returns the names on each side of the current category, wrapping around the seven names:
		/// All gives Kids / All / Favorites, and Kids gives News / Kids / All. It is only called
		/// when Category is one of those seven.
		/// </summary>
		private void GetCategoryStrings(ref string left, ref string center, ref string right)
		{
			int maxIndex = CategoryNames.Length-1;
			int myIndex = (int)Category;
			if(myIndex==0)
			{
				left = CategoryNames[maxIndex];
				center = CategoryNames[0];
				right = CategoryNames[1];
			}
			else if(myIndex==maxIndex)
			{
				left = CategoryNames[maxIndex-1];
				center = CategoryNames[maxIndex];
				right = CategoryNames[0];
			}
			else
			{
				left = CategoryNames[myIndex-1];
				center = CategoryNames[myIndex];
				right = CategoryNames[myIndex+1];
			}
		}

		/// <summary>
		/// Left empty so the background is not erased before OnPaint, which fills every band from
		/// the buffer anyway.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// The grid gets whatever height the client area leaves after the fixed bands; for example,
		/// a 320-pixel client with bands of 30+10+10+10+60+10 leaves 190. As a side effect it also
		/// refreshes AdHeight.
		/// </summary>
		public int CalcGridHeight()
		{
			AdHeight = DefaultAdv.Height;
			return ClientRectangle.Height - (ProgramInfoHeight + CategoryBarHeight + TimeHeaderHeight + PageUpHeight + AdHeight + PageDownHeight);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// A non-null image from the advertisement updater replaces the default on every paint.
			if(UpdateDefaultAdvertisement.Instance.Image!=null)
			{
				DefaultAdv = (Bitmap)UpdateDefaultAdvertisement.Instance.Image;
			}

			//Should take into account of graphics
			memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width,ClientRectangle.Height);
			Graphics g = memGraphics.g;

			Rectangle rc = ClientRectangle;

			int gridHeight = CalcGridHeight();
			RowsPerPage = gridHeight/CellHeight;

			// Bands are laid out from top to bottom by advancing rc.Y by each band's height in
			// turn.
			rc.Height = ProgramInfoHeight;
			Rectangle rcPI = rc;

			rc.Y += ProgramInfoHeight;
			rc.Height = CategoryBarHeight;
			rcCategoryBar = rc;

			rc.Y += CategoryBarHeight;
			rc.Height = TimeHeaderHeight;
			Rectangle rcTH = rc;

			rc.Y += TimeHeaderHeight;
			rc.Height = PageUpHeight;
			rcPageUp = rc;
			DrawPageUp(g, rc);

			rc.Y += PageUpHeight;
			rc.Height = gridHeight;
			rcGrid = rc;
			DrawGrid(g, rc);

			rc.Y += gridHeight;
			rc.Height = AdHeight;
			rcAd = rc;
			DrawAd(g, rc);

			rc.Y += AdHeight;
			rc.Height = PageDownHeight;
			rcPageDown = rc;
			DrawPageDown(g, rc);
			rc.Y += PageDownHeight;

			// These three are drawn last, after DrawGrid has chosen the highlighted program and
			// raised OnGARLATOCurrentInfo, so they show this paint's selection rather than the
			// previous one.
			DrawProgramInfo(g, rcPI);
			DrawCategoryBar(g, rcCategoryBar);
			DrawTimeHeader(g, rcTH);

			memGraphics.Render(e.Graphics);
		}

		/// <summary>
		/// Fills the top band black. If a program is selected, it then draws the channel logo at
		/// the left, the program name, and below the name the time and attribute line. The logo and
		/// name need CurrentInfo from this paint; with only an older SelectedProgram, the info line
		/// also comes out empty.
		/// </summary>
		private void DrawProgramInfo(Graphics g, Rectangle rc)
		{
			g.FillRectangle(Constants.BlackBrush, rc);

			if(SelectedProgram!=null)
			{
				if(CurrentInfo!=null)
				{
					Image img=null;
					int imgTop;
					// Any exception while resolving or drawing the logo is ignored, so the text
					// still draws. An empty logo name and default.png are skipped.
					try
					{
						if(CurrentInfo.CurrentChannel.LogoFilename.Length>0 && CurrentInfo.CurrentChannel.LogoFilename.Equals("default.png")==false)
						{
							img = Utility.LoadImage("DraraRexResources.Images.logo." + CurrentInfo.CurrentChannel.LogoFilename, false);
							if(img!=null)
							{
								// Centres the logo vertically within the band.
								imgTop = rc.Y + (rc.Height-img.Height)/2;
								g.DrawImage(img, rc.X, imgTop);
							}
						}
					}
					catch
					{
					}
				}

				// The text area starts to the right of the logo slot, inset by a small margin on
				// each side.
				rc.X += Miscellaneous.Utility.ScaleX(31);
				rc.Y += Miscellaneous.Utility.ScaleY(2);
				rc.Width -= Miscellaneous.Utility.ScaleX(33);
				rc.Height -= Miscellaneous.Utility.ScaleY(4);

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Near;
				sf.FormatFlags = StringFormatFlags.NoWrap;

				if(CurrentInfo!=null)
				{
					g.DrawString(SelectedProgram.Name, Constants.FontNormal, Constants.ShadingBrush, rc, sf);
				}

				//Move down a line
				int lineHeight = g.MeasureString("Ag", Constants.FontNormal).ToSize().Height;
				rc.Y += lineHeight;
				rc.Height -= lineHeight;

				g.DrawString(ProgramInfoLine(), Constants.FontNormal, Constants.ShadingBrush, rc);
			}
		}

		/// <summary>
		/// Builds the start and end times in short time format joined by a dash, with the end
		/// computed as start plus Duration minutes. It then appends the program's attribute value
		/// and the channel's AltName when that is non-empty. The result is empty when nothing is
		/// highlighted.
		/// </summary>
		protected string ProgramInfoLine()
		{
			if(CurrentInfo==null)
				return string.Empty;

			StringBuilder sb = new StringBuilder();

			DateTime dtStart;
			DateTime dtEnd;

			dtStart = SelectedProgram.StartDate;
			dtEnd = dtStart + TimeSpan.FromMinutes(SelectedProgram.Duration);
			sb.Append(dtStart.ToShortTimeString()).Append("-").Append(dtEnd.ToShortTimeString());

			if(CurrentInfo!=null)
			{
				sb.Append(" ").Append(CurrentInfo.CurrentProgram.GetAttributeValue());

				if(CurrentInfo.CurrentChannel.AltName.Length>0)
					sb.Append(" ").Append(CurrentInfo.CurrentChannel.AltName);
			}

			return sb.ToString();
		}

		/// <summary>
		/// SingleChannel and WatchList get a solid title bar. Other categories get three thirds
		/// with the current category in the middle, orange while the bar has focus. The middle
		/// third is stored in rcCategoryCenter for the mouse handler.
		/// </summary>
		private void DrawCategoryBar(Graphics g, Rectangle rc)
		{
			StringFormat sf = new StringFormat();

			if(Category==Categories.SingleChannel || Category==Categories.WatchList)
			{
				//draw solid
				g.FillRectangle(Constants.GrayBrush, rc);

				StringBuilder sb = new StringBuilder();
				if(Category==Categories.WatchList)
				{
					sb.Append("WATCH LIST");
				}
				else
				{
					sb.Append("CHANNEL ");
					if(CurrentInfo!=null)
					{
						sb.Append(CurrentInfo.CurrentChannel.Number.ToString()).Append(" ").Append(CurrentInfo.CurrentChannel.AltName);
					}
				}

				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(sb.ToString(), Constants.FontSmall, Constants.BlackBrush, rc, sf);
			}
			else
			{
				sf.LineAlignment = StringAlignment.Center;

				Brush backBrush = Constants.DimGrayBrush;
				Brush middleBrush;
				if(FocusWindow==FocusWindows.CategoryBar)
					middleBrush = Constants.OrangeBrush;
				else
					middleBrush = Constants.GrayBrush;

				// Example: a 240-pixel bar gives thirds of 80, so the left name is right-aligned
				// in 0–80 and the middle cell spans 80–160.
				int segment = rc.Width/3;

				string leftText = string.Empty;
				string middleText = string.Empty;
				string rightText = string.Empty;
				GetCategoryStrings(ref leftText, ref middleText, ref rightText);

				g.FillRectangle(backBrush, rc);

				Rectangle part = rc;
				rc.X -= Miscellaneous.Utility.ScaleX(2);
				part.Width = segment;
				sf.Alignment = StringAlignment.Far;
				g.DrawString(leftText, Constants.FontSmallBold, Constants.BlackBrush, part, sf);

				part.X = segment;
				g.FillRectangle(middleBrush, part);
				rcCategoryCenter = part;
				sf.Alignment = StringAlignment.Center;
				g.DrawString(middleText, Constants.FontSmallBold, Constants.BlackBrush, part, sf);

				part.X += segment + Miscellaneous.Utility.ScaleX(2);
				sf.Alignment = StringAlignment.Near;
				g.DrawString(rightText, Constants.FontSmallBold, Constants.BlackBrush, part, sf);
			}
		}

		/// <summary>
		/// For All and Favorites, draws the date over the channel columns and two half-hour labels:
		/// the left at DateCurrentView and the right 30 minutes later, with dividers at
		/// ColumnsStart and ColumnsStart+SegmentSize. Other data categories get the date centred
		/// alone. OnPaint draws this after the grid, so it uses the SegmentSize computed in the
		/// same paint.
		/// </summary>
		private void DrawTimeHeader(Graphics g, Rectangle rc)
		{
			StringFormat sf;

			if(DataCategory==Categories.All || DataCategory==Categories.Favorites)
			{
				g.FillRectangle(Constants.DimGrayBrush, rc);

				sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Near;
				sf.FormatFlags = StringFormatFlags.NoWrap;

				//Draw lines dividing the top column
				g.DrawLine(Constants.WhitePen, ColumnsStart, rc.Top, ColumnsStart, rc.Bottom);
				g.DrawLine(Constants.WhitePen, ColumnsStart+SegmentSize, rc.Top, ColumnsStart+SegmentSize, rc.Bottom);

				//First Date Info
				sf = new StringFormat();
				rc.Width = ColumnsStart;
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(ShortDateGridHeader(), Constants.FontSmallBold, Constants.WhiteBrush, rc, sf);

				//Left Time
				rc.X = ColumnsStart + Miscellaneous.Utility.ScaleX(2);
				rc.Width = SegmentSize-Miscellaneous.Utility.ScaleX(4);
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(this.DateCurrentView.ToShortTimeString(), Constants.FontSmallBold, Constants.WhiteBrush, rc, sf);

				//Right time
				DateTime dt = this.DateCurrentView + TimeSpan.FromMinutes(30);
				rc.X = ColumnsStart+SegmentSize + Miscellaneous.Utility.ScaleX(2);
				rc.Width = ClientRectangle.Right-ColumnsStart+SegmentSize-Miscellaneous.Utility.ScaleX(4);
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(dt.ToShortTimeString(), Constants.FontSmallBold, Constants.WhiteBrush, rc, sf);
			}
			else
			{
				g.FillRectangle(Constants.BlackBrush, rc);

				sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(ShortDateGridHeader(), Constants.FontSmallBold, Constants.WhiteBrush, rc, sf);
			}
		}

		/// <summary>
		/// Builds a three-letter English day abbreviation, a space, then month/day as plain numbers
		/// without leading zeros.
		/// </summary>
		protected string ShortDateGridHeader()
		{
			StringBuilder sb = new StringBuilder();

			switch(DateCurrentView.DayOfWeek)
			{
				case DayOfWeek.Sunday:
					sb.Append("Sun ");
					break;
				case DayOfWeek.Monday:
					sb.Append("Mon ");
					break;
				case DayOfWeek.Tuesday:
					sb.Append("Tue ");
					break;
				case DayOfWeek.Wednesday:
					sb.Append("Wed ");
					break;
				case DayOfWeek.Thursday:
					sb.Append("Thu ");
					break;
				case DayOfWeek.Friday:
					sb.Append("Fri ");
					break;
				case DayOfWeek.Saturday:
					sb.Append("Sat ");
					break;
			}

			sb.Append(DateCurrentView.Month).Append("/").Append(DateCurrentView.Day);

			return sb.ToString();
		}

		private void DrawPageUp(Graphics g, Rectangle rc)
		{
			DrawPageBar(g, rc, (FocusWindow==FocusWindows.PageUp), "PAGE UP");
		}

		private void DrawPageDown(Graphics g, Rectangle rc)
		{
			DrawPageBar(g, rc, (FocusWindow==FocusWindows.PageDown), "PAGE DOWN");
		}

		/// <summary>
		/// A focused bar is orange with black text; an unfocused bar is black with gray text.
		/// </summary>
		private void DrawPageBar(Graphics g, Rectangle rc, bool focused, string text)
		{
			Brush focusBrush = null;
			Brush textBrush = null;

			if(focused)
			{
				focusBrush = Constants.OrangeBrush;
				textBrush = Constants.BlackBrush;
			}
			else
			{
				focusBrush = Constants.BlackBrush;
				textBrush = Constants.GrayBrush;
			}

			g.FillRectangle(focusBrush, rc);

			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			g.DrawString(text, Constants.FontSmallBold, textBrush, rc, sf);
		}

		/// <summary>
		/// Picks the grid layout by DataCategory, not Category, so choosing a category on the bar
		/// does not change the layout until InitializeSettings supplies matching data. Clearing
		/// CurrentInfo first means only a program highlighted in this paint is reported.
		/// </summary>
		private void DrawGrid(Graphics g, Rectangle rc)
		{
			//Reset the current info
			CurrentInfo = null;

			//We're drawing the real grid when our dataset is really all/favorites
			if(DataCategory==Categories.All || DataCategory==Categories.Favorites)
			{
				DrawGridNormal(g, rc);
			}
			else if(DataCategory==Categories.SingleChannel)
			{
				DrawGridSingleChannel(g, rc);
			}
			else
			{
				DrawGridSpecial(g, rc);
			}
		}

		/// <summary>
		/// Time grid: each row shows the channel number, the call sign, then every show of that
		/// channel that overlaps the window, placed by IsProgramVisible. While the grid has focus,
		/// the show on SelectionRow that contains TimeSelection is shaded, becomes SelectedProgram
		/// and is reported through OnGARLATOCurrentInfo.
		/// </summary>
		private void DrawGridNormal(Graphics g, Rectangle rc)
		{
			g.FillRectangle(Constants.WhiteBrush, rc);
			Rectangle rcProgram;

			int top = rc.Y;

			if(Listings!=null)
			{
				if(darkGrayBrush==null)
				{
					darkGrayBrush = new SolidBrush(Color.DarkGray);
					lightGrayBrush = new SolidBrush(Color.LightGray);
				}

				StringFormat format = new StringFormat();
				format.FormatFlags = StringFormatFlags.NoWrap;

				int left;

				//Determine how many rows to load.
				//For Favorites, as many as we get, we're appending a page at a time to it
				//For Normal view, Listings will return as many as a page.  anymore than that, upaging will fail

				int rows = Listings.Channels.Count-Listings.RowNumber;
				// Example: 30 channels with RowNumber 20 leave 10 rows. With RowsPerPage 14 all 10
				// are drawn, and LastRow becomes 10.
				if(rows > RowsPerPage)
					rows = RowsPerPage;

				LastRow = rows;

				for (int row=0;row<rows;row++)
				{
					left = 0;

					// Rows are offset by RowNumber so a page can start part-way into Channels.
					// GetChannel falls back to Channel.NullChannel for unknown source ids.
					ChannelSourceID csi = Listings.Channels[row+Listings.RowNumber];
					Channel channel = GetChannel(csi);

					//Selections move faster than we can draw.  If the end
					//of our line is less than 0, we can't see it, don't draw it
					if(top+CellHeight < 0)
					{
						top += CellHeight;
						continue;
					}
					else if(top > rc.Bottom)
						break;

					rcProgram = new Rectangle(left, top, ChannelNumSize, CellHeight);
					g.FillRectangle(Constants.BlackBrush, rcProgram);
					rcProgram.X += Miscellaneous.Utility.ScaleX(2);
					rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
					// sf is the same StringFormat object as format, so each draw below sets its
					// alignment again rather than relying on an earlier value.
					StringFormat sf = format;
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(channel.Number.ToString(), Constants.FontSmallBold, Constants.WhiteBrush, rcProgram, sf);
					left += ChannelNumSize;

					rcProgram = new Rectangle(left, top, CallSignSize, CellHeight);
					g.FillRectangle(darkGrayBrush, rcProgram);
					rcProgram.X += Miscellaneous.Utility.ScaleX(2);
					rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(channel.AltName, Constants.FontSmallBold, Constants.WhiteBrush, rcProgram, sf);
					left += CallSignSize;

					// Splits the time area into ViewableSegments columns, e.g. (600 - 90) / 2 =
					// 255 pixels per half hour. It is recomputed on each row with the same result.
					SegmentSize = (ClientRectangle.Right - left)/ViewableSegments;

					for (int e = 0; e < csi.Shows.Count; e++)
					{
						Show s = csi.Shows[e];

						// startLocation starts at ColumnsStart; IsProgramVisible overwrites both
						// positions only when the show overlaps the window.
						int startLocation = ColumnsStart;
						int endLocation = 0;

						if(IsProgramVisible(s, ref startLocation, ref endLocation))
						{
							rcProgram = new Rectangle(startLocation,top, (endLocation-startLocation),CellHeight);

							bool highlight = false;
							if (row == SelectionRow && IsProgramSelected(s, TimeSelection) && FocusWindow==FocusWindows.Grid)
							{
								highlight = true;
								SelectedProgram = s;
								TVGLCurrentInfo info = new TVGLCurrentInfo();
								info.CurrentChannel = channel;
								info.CurrentProgram = s;
								OnGARLATOCurrentInfo(info);
								g.FillRectangle(Constants.ShadingBrush, rcProgram);
							}
							else
							{
								g.FillRectangle(lightGrayBrush, rcProgram);
							}

							// A divider marks the right edge of each show that ends inside the
							// control.
							if(endLocation < ClientRectangle.Right)
								g.DrawLine(Constants.WhitePen, endLocation-1, rcProgram.Top, endLocation-1, rcProgram.Bottom);

							rcProgram.X += Miscellaneous.Utility.ScaleX(2);
							rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
							// Reserves room on the right for the reminder icon so the name does
							// not run under it.
							if (s.HasRemind)
							{
								rcProgram.Width -= ImageRemind.Width;
							}

							sf.Alignment = StringAlignment.Near;
							sf.LineAlignment = StringAlignment.Center;
							g.DrawString(s.Name, Constants.FontSmall, Constants.BlackBrush, rcProgram, sf);

							SizeF sizef = g.MeasureString(s.Name, Constants.FontSmall);
							Size size = sizef.ToSize();
							// When the measured name is wider than the cell, its right end is
							// covered by a patch as wide as "..." in the cell's own background
							// colour, and the ellipsis is drawn right-aligned over it.
							if (size.Width > rcProgram.Width)
							{
								Rectangle fadeOut = rcProgram;
								SizeF ellipsisSizeF = g.MeasureString(Ellipses, Constants.FontSmall);
								Size ellipsisSize = ellipsisSizeF.ToSize();
								fadeOut.Width = ellipsisSize.Width;
								fadeOut.X = rcProgram.Right-fadeOut.Width;
								if(highlight)
									g.FillRectangle(Constants.ShadingBrush, fadeOut);
								else
									g.FillRectangle(lightGrayBrush, fadeOut);
								sf.Alignment = StringAlignment.Far;
								g.DrawString(Ellipses, Constants.FontSmall, Constants.BlackBrush, rcProgram, sf);
							}

							if (s.HasRemind)
							{
								// The icon goes into the space reserved to the right of the
								// narrowed text rectangle.
								Miscellaneous.Utility.DrawImageTransparent(g, ImageRemind, rcProgram.Right, rcProgram.Y);
							}
						}
					}

					// Keeps each row exactly CellHeight tall: the white separator is drawn on the
					// row's last pixel line, then top moves to the next row.
					top += CellHeight-1;
					g.DrawLine(Constants.WhitePen, ClientRectangle.Left, top, ClientRectangle.Right, top);
					top += 1;
				}

				// Typed channel digits appear in a half-width box, centred horizontally at the top
				// of the grid and one bold line high, drawn over the rows.
				if(JumpToChannel.Length>0)
				{
					Rectangle rcJump = rc;
					rcJump.Width = rcJump.Width/2;
					rcJump.X = rc.Left + (rc.Width/2-rcJump.Width/2);
					rcJump.Height = g.MeasureString("Ay", Constants.FontBold).ToSize().Height;

					g.FillRectangle(Constants.WhiteBrush, rcJump);
					g.DrawRectangle(Constants.OrangePen, rcJump);

					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					g.DrawString(JumpToChannel, Constants.FontBold, Constants.BlackBrush, rcJump, format);
				}
			}
		}

		/// <summary>
		/// List layout in which each row is a single show (Shows[0] of the row's entry): a
		/// start-time cell in h:mmt form (e.g. 8:30P) and a program cell that runs to the right
		/// edge. The SelectionRow entry is reported as current info even when the grid lacks focus,
		/// so the info band and channel title stay filled; only the shading depends on focus.
		/// </summary>
		private void DrawGridSingleChannel(Graphics g, Rectangle rc)
		{
			g.FillRectangle(Constants.WhiteBrush, rc);
			Rectangle rcProgram;

			int top = rc.Y;

			if(Listings!=null)
			{
				if(darkGrayBrush==null)
				{
					darkGrayBrush = new SolidBrush(Color.DarkGray);
					lightGrayBrush = new SolidBrush(Color.LightGray);
				}

				StringFormat format = new StringFormat();
				format.FormatFlags = StringFormatFlags.NoWrap;

				int left;

				int rows = Listings.Channels.Count-Listings.RowNumber;
				if(rows > RowsPerPage)
					rows = RowsPerPage;

				LastRow = rows;

				for (int row=0;row<rows;row++)
				{
					left = 0;

					ChannelSourceID csi = Listings.Channels[row+Listings.RowNumber];
					Channel channel = GetChannel(csi);

					//Selections move faster than we can draw.  If the end
					//of our line is less than 0, we can't see it, don't draw it
					if(top+CellHeight < 0)
					{
						top += CellHeight;
						continue;
					}
					else if(top > rc.Bottom)
						break;

					Show s;
					//Time Control
					s = csi.Shows[0];
					rcProgram = new Rectangle(left, top, CallSignSize, CellHeight);
					g.FillRectangle(Constants.BlackBrush, rcProgram);
					rcProgram.X += Miscellaneous.Utility.ScaleX(2);
					rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
					StringFormat sf = format;
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(s.StartDate.ToString("h:mmt"), Constants.FontSmallBold, Constants.WhiteBrush, rcProgram, sf);
					left += CallSignSize;

					//Program
					rcProgram = new Rectangle(left, top, ClientRectangle.Right-left, CellHeight);

					bool bHighlight = false;
					bool bSelected = false;

					if (row == SelectionRow && FocusWindow==FocusWindows.Grid)
					{
						bHighlight = true;
						bSelected = true;
						g.FillRectangle(Constants.ShadingBrush, rcProgram);
					}
					else
					{
						if(row==SelectionRow)
							bSelected = true;
						g.FillRectangle(lightGrayBrush, rcProgram);
					}

					if(bSelected)
					{
						SelectedProgram = s;
						TVGLCurrentInfo info = new TVGLCurrentInfo();
						info.CurrentChannel = channel;
						info.CurrentProgram = s;
						OnGARLATOCurrentInfo(info);
					}

					rcProgram.X += Miscellaneous.Utility.ScaleX(2);
					rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
					if (s.HasRemind)
					{
						rcProgram.Width -= ImageRemind.Width;
					}

					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(s.Name, Constants.FontSmall, Constants.BlackBrush, rcProgram, sf);

					SizeF sizef = g.MeasureString(s.Name, Constants.FontSmall);
					Size size = sizef.ToSize();
					if (size.Width > rcProgram.Width)
					{
						Rectangle fadeOut = rcProgram;
						fadeOut.Width = g.MeasureString(Ellipses, Constants.FontSmall).ToSize().Width;
						fadeOut.X = rcProgram.Right-fadeOut.Width;
						if(bHighlight)
							g.FillRectangle(Constants.ShadingBrush, fadeOut);
						else
							g.FillRectangle(lightGrayBrush, fadeOut);
						sf.Alignment = StringAlignment.Far;
						g.DrawString(Ellipses, Constants.FontSmall, Constants.BlackBrush, rcProgram, sf);
					}

					if (s.HasRemind)
					{
						Miscellaneous.Utility.DrawImageTransparent(g, ImageRemind, rcProgram.Right, rcProgram.Y);
					}

					top += CellHeight-1;
					g.DrawLine(Constants.WhitePen, ClientRectangle.Left, top, ClientRectangle.Right, top);
					top += 1;
				}
			}
		}
		
		/// <summary>
		/// Looks up the row's channel by SourceID in the selected service provider. An id missing
		/// there yields Channel.NullChannel, so drawing continues.
		/// </summary>
		private Channel GetChannel(ChannelSourceID csi)
		{
			if(Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.ContainsKey(csi.SourceID))
				return Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels[csi.SourceID];
			else
				return Channel.NullChannel;
		}

		/// <summary>
		/// Result-list layout for search and the other list categories: channel number, call sign,
		/// an orange start-time cell and the program name, one show per row. Unlike the
		/// single-channel view, current info is raised only while the grid has focus; without focus
		/// the SelectionRow show still becomes SelectedProgram.
		/// </summary>
		private void DrawGridSpecial(Graphics g, Rectangle rc)
		{
			g.FillRectangle(Constants.WhiteBrush, rc);

			Rectangle rcProgram;

			int top = rc.Y;

			if(Listings!=null)
			{
				if(darkGrayBrush==null)
				{
					darkGrayBrush = new SolidBrush(Color.DarkGray);
					lightGrayBrush = new SolidBrush(Color.LightGray);
				}

				StringFormat format = new StringFormat();
				format.FormatFlags = StringFormatFlags.NoWrap;

				int left;

				int gridLeft = ClientRectangle.Left;

				int rows = Listings.Channels.Count-Listings.RowNumber;
				if(rows > RowsPerPage)
					rows = RowsPerPage;

				LastRow = rows;

				//Handle the special case where there are no rows
				if(rows==0)
				{
					// The "No Results" bar spans the full width and takes the selection shading
					// when the grid has focus. LastRow is 0, so MoveDown passes straight on to the
					// ad band.
					rcProgram = new Rectangle(gridLeft, top, this.ClientRectangle.Width, CellHeight);

					if(FocusWindow==FocusWindows.Grid)
						g.FillRectangle(Constants.ShadingBrush, rcProgram);
					else
						g.FillRectangle(lightGrayBrush, rcProgram);

					StringFormat sf = format;
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString("No Results", Constants.FontSmall, Constants.BlackBrush, rcProgram, sf);
				}

				for (int row=0;row<rows;row++)
				{
					left = 0;

					ChannelSourceID csi = Listings.Channels[row+Listings.RowNumber];
					Channel channel = GetChannel(csi);

					//Selections move faster than we can draw.  If the end
					//of our line is less than 0, we can't see it, don't draw it
					if(top+CellHeight < 0)
					{
						top += CellHeight;
						continue;
					}
					else if(top > rc.Bottom)
						break;

					rcProgram = new Rectangle(left, top, ChannelNumSize, CellHeight);
					g.FillRectangle(Constants.BlackBrush, rcProgram);
					rcProgram.X += Miscellaneous.Utility.ScaleX(2);
					rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
					StringFormat sf = format;
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(channel.Number.ToString(), Constants.FontSmallBold, Constants.WhiteBrush, rcProgram, sf);
					left += ChannelNumSize;

					rcProgram = new Rectangle(left, top, CallSignSize, CellHeight);
					g.FillRectangle(darkGrayBrush, rcProgram);
					rcProgram.X += Miscellaneous.Utility.ScaleX(2);
					rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(channel.AltName, Constants.FontSmallBold, Constants.WhiteBrush, rcProgram, sf);
					left += CallSignSize;

					Show s;
					//Time Control
					s = csi.Shows[0];
					rcProgram = new Rectangle(left, top, CallSignSize, CellHeight);
					g.FillRectangle(Constants.OrangeBrush, rcProgram);
					rcProgram.X += Miscellaneous.Utility.ScaleX(2);
					rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(s.StartDate.ToString("h:mmt"), Constants.FontSmallBold, Constants.WhiteBrush, rcProgram, sf);
					left += CallSignSize;

					//Program
					rcProgram = new Rectangle(left, top, ClientRectangle.Right-left, CellHeight);

					bool bHighlight = false;

					if (row == SelectionRow && FocusWindow==FocusWindows.Grid)
					{
						bHighlight = true;
						SelectedProgram = s;
						TVGLCurrentInfo info = new TVGLCurrentInfo();
						info.CurrentChannel = channel;
						info.CurrentProgram = s;
						OnGARLATOCurrentInfo(info);
						g.FillRectangle(Constants.ShadingBrush, rcProgram);
					}
					else
					{
						if(row == SelectionRow)
							SelectedProgram = s;

						g.FillRectangle(lightGrayBrush, rcProgram);
					}

					rcProgram.X += Miscellaneous.Utility.ScaleX(2);
					rcProgram.Width -= Miscellaneous.Utility.ScaleX(4);
					if (s.HasRemind)
					{
						rcProgram.Width -= ImageRemind.Width;
					}

					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(s.Name, Constants.FontSmall, Constants.BlackBrush, rcProgram, sf);

					SizeF sizef = g.MeasureString(s.Name, Constants.FontSmall);
					Size size = sizef.ToSize();
					if (size.Width > rcProgram.Width)
					{
						Rectangle fadeOut = rcProgram;
						fadeOut.Width = g.MeasureString(Ellipses, Constants.FontSmall).ToSize().Width;
						fadeOut.X = rcProgram.Right-fadeOut.Width;
						if(bHighlight)
							g.FillRectangle(Constants.ShadingBrush, fadeOut);
						else
							g.FillRectangle(lightGrayBrush, fadeOut);
						sf.Alignment = StringAlignment.Far;
						g.DrawString(Ellipses, Constants.FontSmall, Constants.BlackBrush, rcProgram, sf);
					}

					if (s.HasRemind)
					{
						Miscellaneous.Utility.DrawImageTransparent(g, ImageRemind, rcProgram.Right, rcProgram.Y);
					}

					top += CellHeight-1;
					g.DrawLine(Constants.WhitePen, ClientRectangle.Left, top, ClientRectangle.Right, top);
					top += 1;
				}
			}
		}

		/// <summary>
		/// Centres the image horizontally at the top of the band. The focus outline is shrunk by
		/// one pixel because DrawRectangle paints one pixel past Width and Height.
		/// </summary>
		private void DrawAd(Graphics g, Rectangle rc)
		{
			g.FillRectangle(Constants.WhiteBrush, rc);

			//Draw the ad
			int adLeft = rc.X + (rc.Width-DefaultAdv.Width)/2;
			g.DrawImage(DefaultAdv, adLeft, rc.Y);

			if(FocusWindow==FocusWindows.Ad)
			{
				rc.Width -= 1;
				rc.Height -= 1;
				g.DrawRectangle(Constants.OrangePen, rc);
			}
		}

		/// <summary>
		/// Half-open test: a 30-minute show starting at 8:00 contains 8:00 and 8:29 but not 8:30,
		/// which belongs to the next show.
		/// </summary>
		private bool IsProgramSelected(Show s, DateTime dt)
		{
			DateTime startTime = s.StartDate;
			DateTime stopTime = startTime.AddMinutes(s.Duration);

			if(dt>=startTime && dt<stopTime)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Tests overlap with [DateCurrentView, +ViewDuration), then maps start and end to pixels
		/// as minutes from view start / ViewDuration × total column width + ColumnsStart, clamped
		/// to the window edges. Example: with ColumnsStart 90, two 255-pixel segments and a view at
		/// 8:00, a show from 8:15 to 8:45 maps to 15/60×510+90 = 217 and 45/60×510+90 = 472.
		/// </summary>
		private bool IsProgramVisible(Show s, ref int startLocation, ref int endLocation)
		{
			//Determine if the program needs to be drawn.  If the start falls withing our time range, or
			//the end time of the program exceeds our start time, we need to draw somethin.
			DateTime startTime = s.StartDate;
			DateTime stopTime = startTime.AddMinutes(s.Duration);

			DateTime start = DateCurrentView;
			DateTime end = start + TimeSpan.FromMinutes(ViewDuration);

			if((startTime < end) && (stopTime > start))
			{
				if(startTime <= start)
				{
					//Our program start starts before the current view start
					startLocation = ColumnsStart;
				}
				else
				{
					//Our program starts before the current view stop
					TimeSpan ts = startTime-start;
					// ts.Minutes is the minutes component of the difference. Inside this branch
					// the difference is under ViewDuration, so at the default 60 it equals the
					// whole minutes elapsed.
					startLocation = (int)((((double)ts.Minutes)/(double)ViewDuration) * (ViewableSegments*SegmentSize)) + ColumnsStart;
				}

				if(stopTime >= end)
				{
					endLocation = (ViewableSegments*SegmentSize) + ColumnsStart;
				}
				else
				{
					TimeSpan ts = stopTime-start;
					endLocation = (int)((((double)ts.Minutes)/(double)ViewDuration) * (ViewableSegments*SegmentSize)) + ColumnsStart;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// In the grid, moves the selection down until the last drawn row, then hands focus to the
		/// ad band. PageDown is the bottom stop, and every call repaints.
		/// </summary>
		public void MoveDown()
		{
			switch(FocusWindow)
			{
				case FocusWindows.CategoryBar:
					FocusWindow = FocusWindows.PageUp;
					break;
				case FocusWindows.PageUp:
					FocusWindow = FocusWindows.Grid;
					break;
				case FocusWindows.Grid:
					// LastRow - 1 is the last drawn row; with LastRow 10, rows 0 to 9 can be
					// selected.
					if(SelectionRow < LastRow-1)
						SelectionRow++;
					else
						FocusWindow = FocusWindows.Ad;
					break;
				case FocusWindows.Ad:
					FocusWindow = FocusWindows.PageDown;
					break;
				case FocusWindows.PageDown:
					//Do nothing, there's no more windows left
					break;
			}
			Invalidate();
		}

		/// <summary>
		/// Mirror of MoveDown: moving up from row 0 goes to PageUp, and CategoryBar is the top
		/// stop.
		/// </summary>
		public void MoveUp()
		{
			switch(FocusWindow)
			{
				case FocusWindows.PageUp:
					FocusWindow = FocusWindows.CategoryBar;
					break;
				case FocusWindows.Grid:
					if(SelectionRow>0)
						SelectionRow--;
					else
						FocusWindow = FocusWindows.PageUp;
					break;
				case FocusWindows.Ad:
					FocusWindow = FocusWindows.Grid;
					break;
				case FocusWindows.PageDown:
					FocusWindow = FocusWindows.Ad;
					break;
				case FocusWindows.CategoryBar:
					//Do nothing, there's no more windows left
					break;
			}
			Invalidate();
		}

		/// <summary>
		/// For All and Favorites, moves TimeSelection to the start of the next show on the selected
		/// row. It pages the whole view forward by ViewDuration instead when the current show
		/// reaches the window end, has no successor, or its successor starts beyond the window. If
		/// no show contains TimeSelection nothing changes. Other categories jump to midnight of the
		/// next day. Returns false only when SelectionRow is beyond the channel list.
		/// </summary>
		public bool GridMoveRight()
		{
			if(Category==Categories.All || Category==Categories.Favorites)
			{
				//Finds the program which overlaps the current time selection
				if(SelectionRow>=Listings.Channels.Count)
					return false;

				ChannelSourceID csi = Listings.Channels[SelectionRow];
				if(csi!=null)
				{
					int showIndex = -1;
					for (int i=0;i<csi.Shows.Count;i++)
					{
						//We're in the correct program if our current time lies between this
						// program's start and stop time.
						Show s = csi.Shows[i];

						if(IsProgramSelected(s, TimeSelection))
						{
							showIndex = i;
							break;
						}
					}

					if(showIndex!=-1)
					{
						DateTime start = DateCurrentView;
						DateTime end = start + TimeSpan.FromMinutes(ViewDuration);

						Show s = csi.Shows[showIndex];
						DateTime startTime = s.StartDate;
						DateTime stopTime = startTime.AddMinutes(s.Duration);

						// Example: with the view at 8:00–9:00 and the selection in a show ending
						// at 9:00, stopTime >= end, so the view pages to 9:00.
						bool bPage = false;
						if(stopTime >= end)
						{
							bPage = true;
						}
						else if(showIndex < csi.Shows.Count-1)
						{
							//If the next program starts on or after the end of the view area, we'll page
							Show next = csi.Shows[showIndex+1];
							if(next.StartDate>=end)
							{
								bPage = true;
							}
							else
							{
								TimeSelection = next.StartDate;
								Invalidate();
							}
						}
						else
						{
							bPage = true;
						}

						if(bPage)
						{
							// The update carries the new view date and the source id of
							// Listings.Channels[0].
							DateCurrentView = DateCurrentView.AddMinutes(ViewDuration);
							TimeSelection = DateCurrentView;
							OnGARLATOUpdateListings(Listings.Channels[0].SourceID);
						}
					}
				}
			}
			else
			{
				// List categories step by whole days. .Date drops the time so the new day starts
				// at midnight, and Search also gets its results date set before the reload.
				DateCurrentView = (DateCurrentView + TimeSpan.FromDays(1)).Date;
				if(Category == Categories.Search)
				{
					SearchResults.Instance.SetDate(Utility.GARLATODateTime(DateCurrentView, false));
				}

				OnGARLATOUpdateListings(string.Empty, (Category == Categories.Search));
			}

			return true;
		}

		/// <summary>
		/// For All and Favorites, moves to the previous show's start, clamped to the view start,
		/// while the selection is past the view start. Otherwise it pages back one ViewDuration,
		/// refusing with false when that would start before the rounded current time. Other
		/// categories step back one day: days before today are refused, and today uses the rounded
		/// current time.
		/// </summary>
		public bool GridMoveLeft()
		{
			//Handle the special case, we want to change behavior if we're viewing the All Grid
			if(Category==Categories.All || Category==Categories.Favorites)
			{
				//Finds the program which overlaps the current time selection
				if(SelectionRow>=Listings.Channels.Count)
					return false;

				ChannelSourceID csi = Listings.Channels[SelectionRow];
				if(csi!=null)
				{
					int showIndex = -1;
					for (int i=0;i<csi.Shows.Count;i++)
					{
						//We're in the correct program if our current time lies between this
						// program's start and stop time.
						Show s = csi.Shows[i];

						if(IsProgramSelected(s, TimeSelection))
						{
							showIndex = i;
							break;
						}
					}

					// At the view start nothing further left is on screen, so the view pages
					// back instead.
					if(showIndex>0 && TimeSelection>DateCurrentView)
					{
						Show s = csi.Shows[showIndex-1];
						// A previous show that began before the window would put the selection off
						// screen, so the selection stops at DateCurrentView.
						if(s.StartDate < DateCurrentView)
						{
							TimeSelection = DateCurrentView;
						}
						else
						{
							TimeSelection = s.StartDate;
						}
						Invalidate();
					}
					else
					{
						//We can't move back in time past the current time
						//We only need to check this when we view all programs
						DateTime prev = DateCurrentView-TimeSpan.FromMinutes(ViewDuration);
						// Example: at view 9:00 with the rounded current time also 9:00, prev is
						// 8:00, which is earlier, so the move is refused.
						if(prev<Miscellaneous.Utility.GARLATORoundDateTime(DateTime.Now))
						{
							return false;
						}

						DateCurrentView = prev;
						TimeSelection = DateCurrentView;
						OnGARLATOUpdateListings(Listings.Channels[0].SourceID);
					}
				}
			}
			else
			{
				DateTime prev = DateCurrentView - TimeSpan.FromDays(1);
				DateTime prevDate = prev.Date;

				// Example: stepping back from tomorrow gives today, so the view becomes the
				// rounded current time rather than today's midnight.
				if(prevDate.Date < DateTime.Now.Date)
				{
					return false;
				}
				else if(prevDate.Date == DateTime.Now.Date)
				{
					DateCurrentView = Utility.GARLATORoundDateTime(DateTime.Now);
				}
				else
				{
					DateCurrentView = prevDate;
				}

				if(Category == Categories.Search)
				{
					SearchResults.Instance.SetDate(Utility.GARLATODateTime(DateCurrentView, false));
				}

				OnGARLATOUpdateListings(string.Empty, (Category == Categories.Search));
			}

			return true;
		}

		/// <summary>
		/// Left arrow acts only on the category bar and the grid. A refusal from GridMoveLeft is
		/// not passed on, and true is always returned.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			switch (FocusWindow)
			{
				case FocusWindows.CategoryBar:
					CategoryMoveLeft();
					break;
				case FocusWindows.Grid:
					GridMoveLeft();
					break;
			}

			return true;
		}

		/// <summary>
		/// The tab cycle covers All through Kids only; Kids, SingleChannel and WatchList wrap to
		/// All, so SingleChannel and WatchList are never reached from here.
		/// </summary>
		public void CategoryMoveRight()
		{
			int i = (int)Category;
			if(Category>=Categories.Kids)
			{
				Category = Categories.All;
			}
			else
			{
				Category = (Categories)(++i);
			}
			Invalidate();
		}

		/// <summary>
		/// Decrements the category, wrapping All to Kids. It only changes Category and repaints;
		/// nothing is reloaded until Action runs ActionCategoryBar.
		/// </summary>
		public void CategoryMoveLeft()
		{
			int i = (int)Category;
			if(Category==Categories.All)
				Category = Categories.Kids;
			else
				Category = (Categories)(--i);
			Invalidate();
		}

		/// <summary>
		/// Right-arrow counterpart of MoveLeft; it also always returns true.
		/// </summary>
		public bool MoveRight(bool bRocker)
		{
			switch (FocusWindow)
			{
				case FocusWindows.CategoryBar:
					CategoryMoveRight();
					break;
				case FocusWindows.Grid:
					GridMoveRight();
					break;
			}

			return true;
		}

		/// <summary>
		/// Requests listings for the newly chosen Category, naming the first listed channel when
		/// there is one, and returns focus to the top grid row.
		/// </summary>
		protected void ActionCategoryBar()
		{
			//Category bar navigation causes use to view a new category
			//Default to reg grid with a new channel source
			if(Listings.Channels.Count==0)
			{
				OnGARLATOUpdateListings(string.Empty);
			}
			else
			{
				OnGARLATOUpdateListings(Listings.Channels[0].SourceID);
			}
			FocusWindow = FocusWindows.Grid;
			SelectionRow = 0;
		}

		/// <summary>
		/// All pages by channel: GetPageUpChannel moves ChannelIndex back one page, and the reload
		/// starts there. SingleChannel and Favorites page the shared ListingResults instance; other
		/// categories page their own Listings object. Those two cases repaint at once, while All
		/// waits for the listener.
		/// </summary>
		protected void ActionPageUp()
		{
			if(Category==Categories.All)
			{
				string csi = GetPageUpChannel();
				if(csi.Length>0)
				{
					OnGARLATOUpdateListings(csi);
				}
			}
			else if(Category==Categories.SingleChannel || Category==Categories.Favorites)
			{
				ListingResults.Instance.GetPreviousPage(RowsPerPage);
				Invalidate();
			}
			else
			{
				//If we're viewing search results or the watch list page better
				Listings.GetPreviousPage(RowsPerPage);
				Invalidate();
			}
		}

		/// <summary>
		/// Forward counterpart of ActionPageUp, with the same three cases.
		/// </summary>
		protected void ActionPageDown()
		{
			if(Category==Categories.All)
			{
				string csi = GetPageDownChannel();
				if(csi.Length>0)
				{
					OnGARLATOUpdateListings(csi);
				}
			}
			else if(Category==Categories.SingleChannel || Category==Categories.Favorites)
			{
				ListingResults.Instance.GetNextPage(RowsPerPage);
				Invalidate();
			}
			else
			{
				//If we're viewing search results or the watch list page better
				Listings.GetNextPage(RowsPerPage);
				Invalidate();
			}
		}
		/// <summary>
		/// Runs the focused band's action, from Enter or a category-bar click; on the grid it opens
		/// the last highlighted show.
		/// </summary>
		public bool Action()
		{
			switch(FocusWindow)
			{
				case FocusWindows.CategoryBar:
					ActionCategoryBar();
					break;
				case FocusWindows.PageUp:
					ActionPageUp();
					break;
				case FocusWindows.Grid:
					OnGARLATOOpenShow();
					break;
				case FocusWindows.Ad:
					ActionAd();
					break;
				case FocusWindows.PageDown:
					ActionPageDown();
					break;
			}

			return true;
		}

		/// <summary>
		/// Opens the advertisement's URL in a browser only when a downloaded ad image and a
		/// non-empty URL both exist.
		/// </summary>
		private void ActionAd()
		{
			if(UpdateDefaultAdvertisement.Instance.Image!=null && UpdateDefaultAdvertisement.Instance.URL.Length>0)
			{
				Utility.BrowseToURL(UpdateDefaultAdvertisement.Instance.URL);
				return;
			}
		}

		/// <summary>
		/// Steps ChannelIndex back one page, wrapping from the end of ChannelSources. Example: 100
		/// sources, index 5, RowsPerPage 14 → 5 - 14 = -9 → 100 - 9 = 91. Returns that source id,
		/// or empty when the index is not below the count.
		/// </summary>
		public string GetPageUpChannel()
		{
			int nNewIndex = ChannelIndex - RowsPerPage;
			if (nNewIndex < 0)
				nNewIndex = Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources.Count + nNewIndex;

			if (nNewIndex < Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources.Count)
			{
				ChannelIndex = nNewIndex;
				return Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources[ChannelIndex];
			}

			return string.Empty;
		}

		/// <summary>
		/// Steps forward one page; past the end it restarts at 0 instead of carrying the remainder.
		/// Example: 100 sources, index 91, RowsPerPage 14 → 105 ≥ 100 → 0. The result is empty only
		/// when there are no sources.
		/// </summary>
		public string GetPageDownChannel()
		{
			int nNewIndex = ChannelIndex + RowsPerPage;

			if (nNewIndex >= Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources.Count)
				nNewIndex = 0;

			if (nNewIndex < Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources.Count)
			{
				ChannelIndex = nNewIndex;
				return Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources[ChannelIndex];
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns a fixed result; focus changes are not tracked here.
		/// </summary>
		public bool SetFocus()
		{
			return true;
		}

		public bool LoseFocus()
		{
			return true;
		}

		/// <summary>
		/// Reports every key as unhandled; keys are processed in the KeyDown handler instead.
		/// </summary>
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#region UserControl Events
		//mouse events
		private Show GetProgramFromLocation(int x, int y, ref int line)
		{
			//Which channel did we move down on? The row number is in the number of CellHeight
			//using the distance of y from drawn grid starting point we can get the row value
			line = (y-rcGrid.Y)/CellHeight;

			if(line>=LastRow)
			{
				//Invalid row clicked, they're beyond the num of channels
				return null;
			}

			ChannelSourceID csi = Listings.Channels[line+Listings.RowNumber];

			// In list layouts each row holds one show, so any x on the row returns Shows[0]. In
			// the time grid, a click over the channel columns returns null.
			if(DataCategory==Categories.All || DataCategory==Categories.Favorites)
			{
				DateTime current = DateCurrentView;
				//Which program are they on? start by checking for the x coord.  They clicked past the
				//channel list so we're checking programs
				if(x > ColumnsStart)
				{
					// Integer pixels per minute: (600 - 90) / 60 truncates 8.5 to 8, so an x of 90
					// + 120 maps to 15 minutes into the view, and the show containing that instant
					// is returned.
					int pixelsPerMinute = (ClientRectangle.Right-ColumnsStart)/ViewDuration;
					//((600-40)/60) == 9.33, that's autoscaled
					int programLocation = (x-ColumnsStart)/pixelsPerMinute;

					//Minutes program starts in the view range
					current = current + TimeSpan.FromMinutes(programLocation);

					//We found the corresponding Programs for our x, y.  Determine if the program's start date
					// plus duration includes the start time
					for(int lpPrograms=0;lpPrograms<csi.Shows.Count;lpPrograms++)
					{
						Show s = csi.Shows[lpPrograms];
						if(IsProgramSelected(s, current))
						{
							return s;
						}
					}
				}
			}
			else
			{
				//This is easy.
				return csi.Shows[0];
			}

			return null;
		}

		/// <summary>
		/// Clicking a grid show selects it, moves TimeSelection to its start and remembers it for
		/// MouseUp. Page bars and the ad only take focus here; their action runs on a MouseUp
		/// inside the same band.
		/// </summary>
		private void GARLATOGridControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(rcGrid.Contains(e.X, e.Y))
			{
				FocusWindow = FocusWindows.Grid;

				int row = -1;
				Show s = GetProgramFromLocation(e.X, e.Y, ref row);
				if(s!=null)
				{
					SelectionRow = row;
					TimeSelection = s.StartDate;
					SelectedProgram = s;
					MouseDownProgram = s;
				}
				Invalidate();
			}
			else if(rcPageUp.Contains(e.X, e.Y))
			{
				FocusWindow = FocusWindows.PageUp;
				Invalidate();
			}
			else if(rcPageDown.Contains(e.X, e.Y))
			{
				FocusWindow = FocusWindows.PageDown;
				Invalidate();
			}
			else if(rcCategoryBar.Contains(e.X, e.Y))
			{
				// A click left or right of the middle third rotates the category once. Any click
				// then runs Action, which, with focus on the bar, reloads for that category and
				// returns focus to the grid.
				if(Category!=Categories.SingleChannel && Category!=Categories.WatchList)
				{
					FocusWindow = FocusWindows.CategoryBar;
					//Left, center, right?
					if(e.X < rcCategoryCenter.Left)
						CategoryMoveLeft();
					else if(e.X > rcCategoryCenter.Right)
						CategoryMoveRight();
					Action();
					Invalidate();
				}
			}
			else if(rcAd.Contains(e.X, e.Y))
			{
				FocusWindow = FocusWindows.Ad;
				Invalidate();
			}
		}

		/// <summary>
		/// A show opens only when press and release land on the same ProgramID. Bar and ad actions
		/// need focus set by the matching MouseDown.
		/// </summary>
		private void GARLATOGridControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(FocusWindow==FocusWindows.Grid && rcGrid.Contains(e.X, e.Y))
			{
				int row = -1;
				Show s = GetProgramFromLocation(e.X, e.Y, ref row);
				if(s!=null && MouseDownProgram!=null && s.ProgramID == MouseDownProgram.ProgramID)
				{
					OnGARLATOOpenShow();
				}
				MouseDownProgram = null;
			}
			else if(FocusWindow==FocusWindows.PageUp && rcPageUp.Contains(e.X, e.Y))
			{
				ActionPageUp();
			}
			else if(FocusWindow==FocusWindows.PageDown && rcPageDown.Contains(e.X, e.Y))
			{
				ActionPageDown();
			}
			else if(FocusWindow==FocusWindows.Ad && rcAd.Contains(e.X, e.Y))
			{
				ActionAd();
			}
		}

		/// <summary>
		/// Every key is marked handled except those that reach the default case. Down on the
		/// PageDown bar pages instead of moving, since no band lies below it.
		/// </summary>
		private void GARLATOGridControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			e.Handled = true;
			switch(e.KeyCode)
			{
				case Keys.Up:
					MoveUp();
					break;
				case Keys.Down:
					if(FocusWindow==FocusWindows.PageDown)
						Action();
					else
						MoveDown();
					break;
				case Keys.Left:
					MoveLeft(false);
					break;
				case Keys.Right:
					MoveRight(false);
					break;
				case Keys.Enter:
					Action();
					break;
				//Fast Track
				case Keys.A:
					// Letter shortcuts only choose the category and focus the bar; Enter then
					// loads it through ActionCategoryBar.
					Category = Categories.All;
					FocusWindow = FocusWindows.CategoryBar;
					Invalidate();
					break;
				case Keys.F:
					Category = Categories.Favorites;
					FocusWindow = FocusWindows.CategoryBar;
					Invalidate();
					break;
				case Keys.S:
					Category = Categories.Search;
					FocusWindow = FocusWindows.CategoryBar;
					Invalidate();
					break;
				case Keys.M:
					Category = Categories.Movies;
					FocusWindow = FocusWindows.CategoryBar;
					Invalidate();
					break;
				case Keys.P:
					Category = Categories.Sports;
					FocusWindow = FocusWindows.CategoryBar;
					Invalidate();
					break;
				case Keys.N:
					Category = Categories.News;
					FocusWindow = FocusWindows.CategoryBar;
					Invalidate();
					break;
				case Keys.K:
					Category = Categories.Kids;
					FocusWindow = FocusWindows.CategoryBar;
					Invalidate();
					break;
				case Keys.Back:
				case Keys.D0:
				case Keys.D1:
				case Keys.D2:
				case Keys.D3:
				case Keys.D4:
				case Keys.D5:
				case Keys.D6:
				case Keys.D7:
				case Keys.D8:
				case Keys.D9:
					HandleNumberKey(ref e);
					break;
				default:
					e.Handled = false;
					break;
			}
		}

		/// <summary>
		/// Each digit is appended to JumpToChannel, and the 2-second timer restarts by being
		/// disabled and re-enabled, so typing 1 then 2 within the interval jumps to 12. Backspace
		/// removes the last digit; if that empties the text, the timer stays off and no jump
		/// happens.
		/// </summary>
		public void HandleNumberKey(ref KeyEventArgs e)
		{
			timerJumpToChannel.Enabled = false;
			switch(e.KeyCode)
			{
				case Keys.D0:
					JumpToChannel += "0";
					break;
				case Keys.D1:
					JumpToChannel += "1";
					break;
				case Keys.D2:
					JumpToChannel += "2";
					break;
				case Keys.D3:
					JumpToChannel += "3";
					break;
				case Keys.D4:
					JumpToChannel += "4";
					break;
				case Keys.D5:
					JumpToChannel += "5";
					break;
				case Keys.D6:
					JumpToChannel += "6";
					break;
				case Keys.D7:
					JumpToChannel += "7";
					break;
				case Keys.D8:
					JumpToChannel += "8";
					break;
				case Keys.D9:
					JumpToChannel += "9";
					break;
				case Keys.Back:
					if(JumpToChannel.Length>0)
						JumpToChannel = JumpToChannel.Remove(JumpToChannel.Length-1, 1);
					break;
			}
			
			if(JumpToChannel.Length>0)
			{
				timerJumpToChannel.Enabled = true;
			}

			Invalidate();
		}

		/// <summary>
		/// First looks for the typed number among the rows at the start of Listings.Channels, at
		/// most RowsPerPage of them, and only moves SelectionRow if found there. Otherwise it scans
		/// the provider's ChannelSources from ChannelIndex+1 to the end, then from 0 through
		/// ChannelIndex, and reloads starting at the match. An error is shown if nothing matches.
		/// </summary>
		private void timerJumpToChannel_Tick(object sender, System.EventArgs e)
		{
			timerJumpToChannel.Enabled = false;

			//Search the local window first
			int maxSearch = Listings.Channels.Count;
			if(maxSearch>RowsPerPage)
				maxSearch = RowsPerPage;

			// The text holds only digits and is non-empty here, because the timer is enabled only
			// while text remains. It is cleared before the search so the overlay disappears on the
			// next paint.
			int searchFor = int.Parse(JumpToChannel);
			JumpToChannel = string.Empty;

			for(int pass=0;pass<maxSearch;pass++)
			{
				ChannelSourceID csi = Listings.Channels[pass];
				Channel channel = GetChannel(csi);

				if(channel.Number==searchFor)
				{
					SelectionRow = pass;
					this.Invalidate();
					return;
				}
			}

			//Started after our current position
			for(int pass=ChannelIndex+1;pass<Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources.Count;pass++)
			{
				Channel channel = Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels[Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources[pass]];

				if(channel.Number==searchFor)
				{
					ChannelIndex = pass;
					OnGARLATOUpdateListings(channel.SourceID);
					return;
				}
			}
			//Start from the beginning to our current position
			for(int pass=0;pass<=ChannelIndex;pass++)
			{
				Channel channel = Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels[Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources[pass]];

				if(channel.Number==searchFor)
				{
					ChannelIndex = pass;
					OnGARLATOUpdateListings(channel.SourceID);
					return;
				}
			}
			//No channel found
			Utility.DisplayError("Channel not found.");
			this.Focus();
		}
		#endregion

		/// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not from a finalizer.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.timerJumpToChannel = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// timerJumpToChannel
			// 
			this.timerJumpToChannel.Interval = 2000;
			this.timerJumpToChannel.Tick += new System.EventHandler(this.timerJumpToChannel_Tick);
			// 
			// GARLATOGridControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "GARLATOGridControl";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GARLATOGridControl_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GARLATOGridControl_MouseUp);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GARLATOGridControl_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
