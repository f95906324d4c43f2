using System;
using System.IO;
using System.Text;
using DraraRex.Interfaces;
using DraraRex.Miscellaneous;
using DraraRex.Server;

namespace DraraRex.Data
{
    /// <summary>
    /// Contains results data for a guide request. This will
    /// include all channels and shows for that response.
    /// </summary>
    public class ListingResults : ListingResultsBase, ISupportProxyServerRequest
    {
        #region Public Enumerations
        /// <summary>
        /// Represents how to filter the Channels.
        /// </summary>
        public enum ChannelFilters
        {
            /// <summary>
            /// No Channel Filtering
            /// </summary>
            All,

            /// <summary>
            /// Filtered for favorite channels only.
            /// </summary>
            Favorite,
            
            /// <summary>
            /// SingleChannel
            /// </summary>
            SingleChannel
        }

        /// <summary>
        /// Represents the mode of playing the grid.
        /// </summary>
        public enum ChannelModes
        {
            /// <summary>
            /// Each mode is sent to the server as its position (0, 1, 2), so reordering or
            /// inserting values changes the request.
            /// </summary>
            DownwardFromChannelSrcID,

            UpwardFromChannelSrcID,

            DownwardFromBeginning
        }

        /// <summary>
        /// Represents the HomeAwayMode for the request.
        /// </summary>
        public enum HomeAwayModes
        {
            /// <summary>
            /// Sent to the server as its position, home = 0 and away = 1, so the order must stay as
            /// it is.
            /// </summary>
            home,

            away
        }
        #endregion

        #region Public Member Variables
        /// <summary>
        /// Represents the mode for the guide grid.
        /// </summary>
        public ChannelModes ChannelMode = ChannelModes.DownwardFromBeginning;

        /// <summary>
        /// Source ID for a channel.
        /// </summary>
        public string ChannelSourceID = String.Empty;

        /// <summary>
        /// Represents the HomeMode for the search.
        /// </summary>
        public HomeAwayModes HomeAwayMode;

        /// <summary>
        /// Filter for the shows.
        /// </summary>
        public ChannelFilters ChannelFilter;
        #endregion

        #region Protected Member Variables
        /// <summary>
        /// This is a static reference to the instance of ListingResults for the singleton pattern.
        /// </summary>
        protected static ListingResults _instance;
        #endregion

        #region Properties
        /// <summary>
        /// This is a public read-only reference to an instance of ListingResults for the singleton pattern.
        /// </summary>
        public static ListingResults Instance
        {
            get
            {
                // Created on first access, and every later call returns the same object, so state
                // set by InitializeLineup carries over to later requests.
                if (_instance == null)
                {
                    _instance = new ListingResults();
                }
                return _instance;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the state for the current object.
        /// </summary>
        /// <param name="dateTicks">Ticks for the current date.</param>
        /// <param name="channelMode">How to travel up and down the guide.</param>
        /// <param name="channelSourceID">Starting Channel Number.</param>
        /// <param name="homeAwayMode">Are we searching Home zip or Away zip.</param>
        /// <param name="channelFilter">Channel Filter for the request.</param>
        public void InitializeLineup(long dateTicks, 
                ChannelModes channelMode,
                string channelSourceID,
                HomeAwayModes homeAwayMode,
                ChannelFilters channelFilter)
        {
            // Only these five fields change; RowNumber and Channels keep whatever the previous
            // request left in them.
            DateTicks = dateTicks;
            ChannelMode = channelMode;
            ChannelSourceID = channelSourceID;
            HomeAwayMode = homeAwayMode;
            ChannelFilter = channelFilter;
        }

        /// <summary>
        /// Returns the URL for the specified class.
        /// </summary>
        /// <returns>The string URL for the object.</returns>
        public StringBuilder GetURL()
        {
            StringBuilder sb = new StringBuilder();

            // The page name is appended directly, so baseurl must already end with the path
            // separator.
            sb.Append(Utility.Properties[Constants.BaseURLLabel]);
            sb.Append("entry.asp");

            return sb;
        }

        /// <summary>
        /// Returns the HTTP Post Data for the specified class.
        /// </summary>
        /// <returns>The string representation of the HTTP POST DATA.</returns>
        public StringBuilder GetPostData()
        {
            // The fields are positional and comma separated, and follow the default prefix as
            // ",0,<ticks>,<mode>,<sourceID>,<homeAway>,<filter>,0,0". Adding, removing or
            // reordering a field shifts every field after it.
            StringBuilder sb = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);

            // Add For Search/Speed
            sb.Append(",0,");
            sb.Append(this.DateTicks).Append(",");

            // Add Filter Fields
            sb.Append((int)this.ChannelMode).Append(",");
            // Appended as is, so a source ID containing a comma would split into two fields. An
            // empty ID leaves an empty field.
            sb.Append(this.ChannelSourceID).Append(",");
            sb.Append((int)this.HomeAwayMode).Append(",");
            sb.Append((int)this.ChannelFilter).Append(",0,0");

            return sb;
        }

        /// <summary>
        /// Processes the resulting bytes from the server.
        /// </summary>
        /// <param name="data">The byte representation of the queried data.</param>
        /// <returns>An error string indicating an error or empty string for no error.</returns>
        public string ProcessResults(MemoryStream data)
        {
            // Parsing is shared with the other listing types through the base class.
            return ProcessListingResults(data);
        }
        #endregion
    }
}
