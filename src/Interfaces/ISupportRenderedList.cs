using System.Drawing;
using System.Windows.Forms;

namespace DraraRex.Interfaces
{
    /// <summary>
    /// The items, selection and drawing behind a RenderedListControl. Move and Action return true
    /// when something changed.
    /// </summary>
    public interface ISupportRenderedList
    {
        void SetSelectedIndex(int ndx);
        int GetSelectedIndex();
        object GetSelectedItem();
        int GetNumItems();
        int GetItemSize();
        void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus);
        void MouseDown(object sender, MouseEventArgs e);
        bool MoveDown();
        bool MoveUp();
        bool Action();
    }
}
