using System.Collections.Generic;

namespace DraraRex.Data
{
    /// <summary>
    /// The entries of the fixed list screens. MainForm acts on the selected index, so the order
    /// here is the order its switches use.
    /// </summary>
    public class MenuListItems
    {
        public static List<string> HotListItems = new List<string>(new string[] { "TV Shows", "Movies" });
        public static List<string> NewsListItems = new List<string>(new string[] { "Entertainment", "Watercooler", "Insider", "Soaps" });
        public static List<string> SettingsListItems = new List<string>(new string[] { "Personal Information", "Location", "Favorite Channels", "Reminder Preferences" });
        public static List<string> SearchListItems = new List<string>(new string[] { "By Title", "By Keyword", "By Date/Time" });
    }
}
