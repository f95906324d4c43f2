/*
 * A single-choice list: OnAction checks the focused row, and the SetItemChecked override clears
 * every other row. The radio images are nudged 4 pixels down relative to their text.
 */
using System.Windows.Forms;

using DraraRex.Miscellaneous;
using DraraRex.Interfaces;

namespace DraraRex.Controls.Rendered_List_Handlers
{
	#region RadioButtonControlHandler class...
	public class RadioButtonControlHandler : BaseControlListHandler
	{
		#region ctor...
		public RadioButtonControlHandler()
			: base()
		{
            this._ImageYOffset = 4;
		}
		#endregion

		#region Virtual function overrides...
		protected override bool OnLoadImages()
		{
			if (this.ImageOn == null) this.ImageOn = Utility.LoadImage("DraraRexResources.Images.Radio-sel.png");
			if (this.ImageOff == null) this.ImageOff = Utility.LoadImage("DraraRexResources.Images.Radio-unsel.png");

			return (this.ImageOn != null && this.ImageOff != null);
		}

		protected override bool OnAction()
		{
			// select...
			this.SetItemChecked(this._Index, true);
			return true;
		}
		#endregion

		/// <summary>
		/// Only true has an effect. Example: three items and ndx 1 give false, true, false. An ndx
		/// outside the list clears every row.
		/// </summary>
		public override void SetItemChecked(int ndx, bool bChecked)
		{
            // we only set true for radio buttons...
			if (bChecked)
			{
				// deselect all others...
                for (int i = 0; i < this.Items.Count; i++)
                {
					if (i == ndx)
					{
						this.Selected[i] = true;
					}
					else
					{
						this.Selected[i] = false;
					}
                }
			}
		}
	}
	#endregion
}
