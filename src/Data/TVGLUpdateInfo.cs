using System;
using DraraRex.Controls;

namespace DraraRex.Data
{
    /// <summary>
    /// What the grid asks to load: the category, the time on view and the channel to start from.
    /// SearchUpdate marks a new page of the current search.
    /// </summary>
    public class TVGLUpdateInfo
    {
        public DateTime Date;
        public string Channel = string.Empty;
        public GARLATOGridControl.Categories Category;
        public bool SearchUpdate;
    }
}
