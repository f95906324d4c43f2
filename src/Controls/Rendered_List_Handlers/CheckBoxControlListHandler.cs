/*
 * Two check box list handlers built on BaseControlListHandler. Each supplies its own on and off
 * images and toggles the focused row on action. The second one also sets up a flatter look:
 * separators, filled focus, left alignment, a normal font and taller rows.
 */
using System.Drawing;
using System.Windows.Forms;

using DraraRex.Miscellaneous;
using DraraRex.Interfaces;

namespace DraraRex.Controls.Rendered_List_Handlers
{
	#region CheckBoxControlHandler class...
	public class CheckBoxControlHandler : BaseControlListHandler
	{
		#region ctor...
		public CheckBoxControlHandler()
			: base()
		{
		}
		#endregion

		#region Virtual function overrides...
		protected override bool OnLoadImages()
		{
			// Only a missing image is loaded, so an image that failed to load is retried on the
			// next draw while a loaded one is kept.
			if (this.ImageOn == null) this.ImageOn = Utility.LoadImage("DraraRexResources.Images.Check-sel.png");
			if (this.ImageOff == null) this.ImageOff = Utility.LoadImage("DraraRexResources.Images.Check-unsel.png");

			return (this.ImageOn != null && this.ImageOff != null);
		}

		/// <summary>
		/// The toggle acts on the focused row. Example: a checked row becomes unchecked and the
		/// method returns true.
		/// </summary>
		protected override bool OnAction()
		{
			// toggle...
			this.SetItemChecked(this._Index, !this.IsChecked(this._Index));
			return true;
		}
		#endregion
	}
	#endregion

	#region SimpleCheckBoxControlHandler class...
	public class SimpleCheckBoxControlHandler : BaseControlListHandler
	{
		#region ctor...
		public SimpleCheckBoxControlHandler()
			: base()
		{
			this.DrawSeparator = true;
			this.RenderFocusAs = BaseControlListHandler.RenderFocusType.Fill;
			// Because ItemOffset is still 0 here, the AlignItems setter also gives a 2 pixel
			// indent.
			this.AlignItems = StringAlignment.Near;
			this.Font = Constants.FontNormal;
			// 20 is unscaled; GetItemSize scales it.
			this.ItemSize = 20;
		}
		#endregion

		#region Virtual function overrides...
		protected override bool OnLoadImages()
		{
			if (this.ImageOn == null) this.ImageOn = Utility.LoadImage("DraraRexResources.Images.Check_on.png");
			if (this.ImageOff == null) this.ImageOff = Utility.LoadImage("DraraRexResources.Images.Check_off.png");

			return (this.ImageOn != null && this.ImageOff != null);
		}

		protected override bool OnAction()
		{
			// toggle...
			this.SetItemChecked(this._Index, !this.IsChecked(this._Index));
			return true;
		}
		#endregion
	}
	#endregion
}
