// Stand-in for the listings server that the program talks to: the per-user state it keeps in memory.
using System;
using System.Collections.Generic;

namespace ListingsServer
{
    /// <summary>One reminder as the client sent it to reserve.asp.</summary>
    public class Reminder
    {
        public string SourceID;
        public int ProgramID, SeriesID;
        public long StartMs, EndMs;
        /// <summary>True for a series reminder: every airing of SeriesID.</summary>
        public bool All;
        public bool AllEpisodes;
        public int LeadMinutes;
        public string Title;

        /// <summary>A series reminder only counts when the series ID names a series (not -1).</summary>
        public bool IsSeries
        {
            get { return All && SeriesID > 0; }
        }
    }

    /// <summary>A phone's configuration, favourites and reminders.</summary>
    public class User
    {
        public string Phone;
        public string HomeZip = "", AwayZip = "";
        public int HomeServiceID, AwayServiceID;
        /// <summary>Current profile: 0 home, 1 away.</summary>
        public int Location;
        public int ChannelsPerPage = 15;
        /// <summary>Every key=value line saved except the favourite lines; keys are case-insensitive.</summary>
        public Dictionary<string, string> Config = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> HomeFavorites = new HashSet<string>();
        public HashSet<string> AwayFavorites = new HashSet<string>();
        public List<Reminder> Reminders = new List<Reminder>();

        public User(string phone)
        {
            Phone = phone;
        }

        /// <summary>The favourite source IDs of profile 0 (home) or 1 (away).</summary>
        public HashSet<string> Favorites(int profile)
        {
            return profile == 0 ? HomeFavorites : AwayFavorites;
        }

        /// <summary>True when the airing itself or its series is reminded.</summary>
        public bool HasReminder(Airing a)
        {
            foreach (Reminder r in Reminders)
            {
                if (r.ProgramID == a.ProgramID || (r.IsSeries && r.SeriesID == a.Entry.SeriesID))
                    return true;
            }
            return false;
        }
    }
}
