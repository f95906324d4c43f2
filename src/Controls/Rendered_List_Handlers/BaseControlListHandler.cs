/*
 * Draws a vertical list of text rows, each with an on or off image beside it, and tracks which row
 * has focus and which rows are checked. Text and checked state are kept in two parallel lists.
 * DrawItem loads the images the first time it succeeds, then OnDrawItem lays out each row.
 * OnMouseDown repeats the same horizontal layout math, using the width recorded by the last draw,
 * to decide whether a click landed on the image. Subclasses supply the images through OnLoadImages
 * and the click or action behaviour through OnAction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


using DraraRex.Miscellaneous;
using DraraRex.Interfaces;

namespace DraraRex.Controls.Rendered_List_Handlers
{
	public class BaseControlListHandler : ISupportRenderedList
	{
		#region Public Enums...
		/// <summary>
		/// None draws no focus mark. Rectangle outlines the focused row's text, but only while the
		/// control has focus. Fill shades the whole focused row, with a different brush when the
		/// control lacks focus.
		/// </summary>
		public enum RenderFocusType
		{
			None,
			Rectangle,
			Fill
		}
		#endregion

		#region Variables/Properties...
		// internal
		protected Image ImageOn = null;
		protected Image ImageOff = null;
		/// <summary>
		/// DrawItem calls OnLoadImages again on every draw until it returns true.
		/// </summary>
		protected bool ImagesLoaded = false;

		/// <summary>
		/// AddString sets this and RecalcMaxStringWidth clears it, so the text is remeasured on the
		/// next draw only after items were added.
		/// </summary>
		protected bool RecalcMaxString = true;
		/// <summary>
		/// Selected[i] holds the checked state of Items[i]. AddString and RemoveAllItems change
		/// both lists together to keep them the same length.
		/// </summary>
		protected List<string> Items = new List<string>();
		protected List<bool> Selected = new List<bool>();

		/// <summary>
		/// This is the focused row, not a checked row. It starts at 0 even when the list is empty.
		/// </summary>
		protected int _Index = 0;

		/// <summary>
		/// This value is unscaled; GetItemSize passes it through Utility.ScaleY.
		/// </summary>
		protected int _ItemSize = 18;
		public int ItemSize
		{
			get { return _ItemSize; }
			set { _ItemSize = value; }
		}

        /// <summary>
        /// This is the widest measured text. Centering uses it, so every row puts its image at the
        /// same x.
        /// </summary>
        protected int _MaxStringWidth = 0;

		/// <summary>
		/// These pixels are added to the x position after alignment, and only when the value is
		/// above zero.
		/// </summary>
		protected int _ItemOffset = 0;
		public int ItemOffset
		{
            get { return _ItemOffset; }
            set { _ItemOffset = value; }
		}

		protected StringAlignment _AlignItems = StringAlignment.Center;
		public StringAlignment AlignItems
		{
			get { return _AlignItems; }
            set 
			{
				// With Near alignment the image would start at the row's left edge, so an unset
				// offset becomes a 2 pixel indent. Setting ItemOffset afterwards replaces it.
				if (value == StringAlignment.Near && _ItemOffset == 0)
				{
					_ItemOffset = 2;
				}
				_AlignItems = value; 
			}
		}

		protected Font _Font = Constants.FontBold ;
		public Font Font
		{
			get { return _Font; }
            set { _Font = value; }
		}

		/// <summary>
		/// This shifts only the image vertically; the text stays centered on its own height.
		/// </summary>
		protected int _ImageYOffset = 0;


		protected bool _DrawSeparator = false;
		public bool DrawSeparator
		{
			get { return _DrawSeparator; }
            set { _DrawSeparator = value; }
		}

		protected RenderFocusType _RenderFocusAs = RenderFocusType.Rectangle;
		public RenderFocusType RenderFocusAs
		{
			get { return _RenderFocusAs; }
			set { _RenderFocusAs = value; }
		}


		//calc'ed
		public int ClientRectangleWidth = -1;

		#endregion

		#region Virtual Functions...
		/// <summary>
		/// Return true once both images are usable; returning false makes DrawItem retry on the
		/// next draw.
		/// </summary>
		protected virtual bool OnLoadImages() { return false; }
		protected virtual bool OnAction() { return false; }
		/// <summary>
		/// Hit test follows the layout of OnDrawItem: for 18-pixel items a click at Y=40 picks
		/// index 2, and only a click on the image itself toggles through OnAction.
		/// </summary>
		protected virtual void OnMouseDown(object sender, MouseEventArgs e)
		{
			// handle mouse down to change selection...
			int ndx = (e.Y / GetItemSize());
			// A click below the last row changes nothing.
			if (ndx >= GetNumItems()) return; // out of range

			// now check if we're on an image...
			if (ndx != this._Index)
			{
				// The click moves focus to the row even when it lands on the text rather than the
				// image.
				this._Index = ndx;
			}

			// The width of the hit area comes from whichever image the clicked row currently
			// shows.
			Image imageToUse = this.IsChecked(this._Index) ? this.ImageOn : this.ImageOff;

			// calc how much width each item needs...
			int width = imageToUse.Width + this._MaxStringWidth + 4;
			int xLeft = 0;
			// adjust for center alignment
			if (this.AlignItems == StringAlignment.Center)
			{
				// Example: with a client width of 200, a 16 pixel image and a widest text of 100,
				// the width is 120 and xLeft is 100 - 60 = 40, so the image spans x 40 to 56. With
				// Near alignment xLeft stays 0 before the offset is added.
				xLeft = (this.ClientRectangleWidth / 2) - (width / 2);
			}
			if (this._ItemOffset > 0)
			{
				xLeft += this._ItemOffset;
			}
			// Both edges count as hits.
			if (e.X >= xLeft && e.X <= (xLeft + imageToUse.Width)) // on the image?
			{
				// The repaint shows the image changed by OnAction. It only happens when the sender
				// is a RenderedListControl.
				OnAction();
				RenderedListControl ctrl = sender as RenderedListControl;
				if (ctrl != null)
				{
					ctrl.Invalidate();
				}
			}
		}

		protected virtual void OnDrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			if (this.RecalcMaxString)
			{
				// Measuring needs a Graphics, so it waits until draw time.
				this.RecalcMaxStringWidth(g);
			}

			Image image = this.IsChecked(ndx) ? this.ImageOn : this.ImageOff;
			string text = this.Items[ndx];

			// A missing image skips the whole row, including the focus fill and the separator.
			if (image == null) return;

			// Records the row width for OnMouseDown's centering math.
			this.ClientRectangleWidth = rc.Width;

			SizeF size = g.MeasureString(text, this._Font);

			int xl = rc.X, yt;
			// center image with text...
			yt = rc.Y + (rc.Height / 2) - (image.Height / 2) + this._ImageYOffset;

			if (this.AlignItems == StringAlignment.Center)
			{
				// The +4 matches the gap left between the image and the text below.
				int width = image.Width + this._MaxStringWidth + 4;
				// adjust for center alignment
				xl = (rc.Width / 2) - (width / 2);
			}

			// The fill is painted first so that the image and text are drawn on top of it.
			if (ndx == this._Index && this._RenderFocusAs == RenderFocusType.Fill)
			{
				// shade the selection...
				if (controlHasFocus) g.FillRectangle(Constants.ShadingBrush, rc);
				else g.FillRectangle(Constants.InactiveShadingBrush, rc);
			}

			if (this._ItemOffset > 0)
			{
				xl += this._ItemOffset;
			}

			g.DrawImage(image, xl, yt);
			// The text starts 4 pixels right of the image.
			xl += image.Width + 4;

			// The text is centered on its own measured height, independently of the image offset.
			yt = rc.Y + (rc.Height / 2) - ((int)size.Height / 2);

			Rectangle rcString = new Rectangle(xl, yt, (int)size.Width, (int)size.Height);
			g.DrawString(text, this._Font, Constants.BlackBrush, rcString);

			if (controlHasFocus && ndx == this._Index && this._RenderFocusAs == RenderFocusType.Rectangle)
			{
				// The outline sits 2 pixels outside the text on every side.
				rcString.Inflate(2, 2);
				Pen p = Constants.OrangePen;
				g.DrawRectangle(p, rcString);
			}

			if (this._DrawSeparator)
			{
				// The separator is drawn on the row's last pixel line, from x 0 to the row's right
				// edge.
				g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
			}
		}
		#endregion

		#region AddString/RemoveAllItems...
		/// <summary>
		/// Each item is compared with the current maximum, so the result is the largest width
		/// measured so far.
		/// </summary>
		public void RecalcMaxStringWidth(Graphics g)
		{
			int width;
            foreach (string item in this.Items)
            {
				width = (int)g.MeasureString(item, this._Font).Width;
                if (width > this._MaxStringWidth)
                {
                    this._MaxStringWidth = width;
                }
            }

            RecalcMaxString = false;
		}

		/// <summary>
		/// Returns the new item's index and flags the text for remeasuring on the next draw.
		/// </summary>
		public int AddString(string text, bool selected)
		{
			this.Items.Add(text);
			this.Selected.Add(selected);

			this.RecalcMaxString = true;
			return this.Items.Count - 1;
		}

		public int AddString(string text)
		{
			return AddString(text, false);
		}

		public virtual void RemoveAllItems()
		{
			this.Items.Clear();
			this.Selected.Clear();
			// Focus returns to row 0, the same value used for an empty list.
			this._Index = 0;
		}

		public virtual void SetItemChecked(int ndx, bool bChecked)
		{
			// An index out of range is ignored without error.
			if (ndx >= 0 && ndx < this.Items.Count) 
			{
				this.Selected[ndx] = bChecked;
			}
		}

		public virtual void SetItemText(int ndx, string text)
		{
			if (ndx >= 0 && ndx < this.Items.Count)
			{
				this.Items[ndx] = text;
			}
		}

		public virtual string GetItemText(int ndx)
		{
			// An index out of range gives an empty string.
			string ret = string.Empty;
			if (ndx >= 0 && ndx < this.Items.Count)
			{
				ret = this.Items[ndx];
			}

			return ret;
		}

		public bool IsChecked(int ndx)
		{
			if (ndx >= 0 && ndx < this.Items.Count) return this.Selected[ndx];
			return false;
		}
		#endregion

		#region ISupportRenderedList Members

		/// <summary>
		/// No range check is made here; GetSelectedItem returns null while the index is out of
		/// range.
		/// </summary>
		public void SetSelectedIndex(int ndx)
		{
			this._Index = ndx;
		}

		public int GetSelectedIndex()
		{
			return this._Index;
		}

		public object GetSelectedItem()
		{
			if (this._Index >= 0 && this._Index < this.Items.Count)
			{
				return this.Items[this._Index];
			}

			return null;
		}

		public int GetNumItems()
		{
			return this.Items.Count;
		}

		/// <summary>
		/// This one scaled height is used by both the hit test and the layout.
		/// </summary>
		public int GetItemSize()
		{
			return Utility.ScaleY(this._ItemSize);
		}

		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			if (!ImagesLoaded)
			{
				ImagesLoaded = OnLoadImages();
			}

			OnDrawItem(g, rc, ndx, controlHasFocus);
		}

		public void MouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(sender, e);
		}

		/// <summary>
		/// At the last row the index stays put and false is returned. At the first row, MoveUp does
		/// the same.
		/// </summary>
		public bool MoveDown()
		{
			if (this._Index < GetNumItems() - 1)
			{
				this._Index++;
				return true;
			}

			return false;
		}

		public bool MoveUp()
		{
			if (this._Index > 0)
			{
				this._Index--;
				return true;
			}

			return false;
		}

		/// <summary>
		/// These members do nothing and return false.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		public bool Action()
		{
			return OnAction();
		}

		public bool SetFocus()
		{
			return false;
		}

		public bool LoseFocus()
		{
			return false;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion
	}
}
