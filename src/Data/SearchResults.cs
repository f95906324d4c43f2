using System;
using System.IO;
using System.Text;
using DraraRex.Interfaces;
using DraraRex.Miscellaneous;
using DraraRex.Server;

namespace DraraRex.Data
{
    /// <summary>
    /// Contains search condition parameters.
    /// </summary>
    public class SearchResults : ListingResultsBase, ISupportProxyServerRequest
    {
        #region Public Enumerations
        /// <summary>
        /// Represents the search mode.
        /// </summary>
        public enum SearchModes
        {
            /// <summary>
            /// Kids Search
            /// </summary>
            Kids = 2,

            /// <summary>
            /// Movie Search
            /// </summary>
            Movies = 64,

            /// <summary>
            /// News Search
            /// </summary>
            News = 256,

            /// <summary>
            /// Sports Search
            /// </summary>
            Sports = 1024,

            /// <summary>
            /// Generic Keyword Search.
            /// This is used for both Keyword Search and Limitation Search.
            /// If you are only using Limitation search then the other Search
            /// modes should just be used because this will pull in partial
            /// results.
            /// </summary>
            Keyword = 100,

            /// <summary>
            /// Search by Title.
            /// </summary>
            Title = 101
        }

        /// <summary>
        /// SearchResults RowModes
        /// </summary>
        public enum RowModes
        {
            StartRow,

            EndRow,
            
            ServerDecide
        }
        #endregion

        #region Public Member Variables
        /// <summary>
        /// Represents the search mode. Modes that are less than 100 are
        /// considered filter searches / short searches, while 100 or greater
        /// is a long running search (keyword/title).
        /// </summary>
        public SearchModes SearchMode = SearchModes.Title;

        /// <summary>
        /// Represents the keyword requested.
        /// </summary>
        public string Keyword = String.Empty;

        /// <summary>
        /// Represents the rounding of the rows at the beginning or end row when
        /// paging.
        /// </summary>
        public RowModes RowMode;
        #endregion

        #region Protected Member Variables
        /// <summary>
        /// This is a static reference to the instance of SearchResults for the singleton pattern.
        /// </summary>
        protected static SearchResults _instance;
        #endregion

        #region Properties
        /// <summary>
        /// This is a public read-only reference to an instance of SearchResults for the singleton pattern.
        /// </summary>
        public static SearchResults Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Created on first access. Every search reuses this one object, so
                    // InitializeSearch must run before a new search.
                    _instance = new SearchResults();
                }
                return _instance;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the state for the current object.
        /// </summary>
        /// <param name="searchMode">Which search mode are we going to search for.</param>
        /// <param name="dateTicks">Ticks representing the current UTC time.</param>
        /// <param name="rowNumber">Row Number to start at.</param>
        /// <param name="keyword">Keyword that you want to search for.</param>
        public void InitializeSearch(
                SearchModes searchMode,
                long dateTicks,
                int rowNumber,
                string keyword)
        {
            // A new search always restarts forward paging (StartRow) and turns FilterOldResults
            // on, whatever the previous search left.
            SearchMode = searchMode;
            DateTicks = dateTicks;
            RowNumber = rowNumber;
            Keyword = keyword;
            RowMode = RowModes.StartRow;
            FilterOldResults = true;
        }

        /// <summary>
        /// Sets a new date for paging.
        /// </summary>
        /// <param name="dateTicks">The ticks to the new date.</param>
        public void SetDate(long dateTicks)
        {
            // Only the date changes. SearchMode, Keyword and RowNumber stay as they were, so
            // paging continues on the new day.
            DateTicks = dateTicks;
        }

        /// <summary>
        /// Updates the row number so that the server response
        /// is the previous group of rows.
        /// </summary>
        /// <param name="rows">The number of rows in the current grid.</param>
        public override void GetPreviousPage(int rows)
        {
            base.GetPreviousPage(rows);

            // When paging backwards the server fills the grid up to the end row.
            RowMode = RowModes.EndRow;
        }

        /// <summary>
        /// Returns the URL for the specified class.
        /// </summary>
        /// <returns>The string URL for the object.</returns>
        public StringBuilder GetURL()
        {
            StringBuilder sb = new StringBuilder();

            // baseurl is used as a prefix with no separator added, so it must end with one.
            sb.Append(Utility.Properties[Constants.BaseURLLabel]);
            sb.Append("search.asp");

            return sb;
        }

        /// <summary>
        /// Returns the HTTP Post Data for the specified class.
        /// </summary>
        /// <returns>The string representation of the HTTP POST DATA.</returns>
        public StringBuilder GetPostData()
        {
            // Layout after the default prefix is ",<mode>,0,<ticks>,0,<row>,<keyword>". For
            // example, Movies at row 20 with keyword "abc" gives ",64,0,<ticks>,0,20,abc".
            StringBuilder sb = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);

            // Add Search Fields
            sb.Append(",");
            // The explicit enum value is sent (2, 64, 256, 1024, 100 or 101), not the position, so
            // those numbers must not be changed.
            sb.Append((int)this.SearchMode).Append(",0,");
            sb.Append(this.DateTicks.ToString()).Append(",0,");
            sb.Append(this.RowNumber.ToString()).Append(",");
            // Keyword is the last field and is appended without escaping. An empty keyword leaves
            // a trailing comma.
            sb.Append(this.Keyword);

            return sb;
        }

        /// <summary>
        /// Processes the resulting bytes from the server.
        /// </summary>
        /// <param name="data">The byte representation of the queried data.</param>
        /// <returns>An error string indicating an error or empty string for no error.</returns>
        public string ProcessResults(MemoryStream data)
        {
            return ProcessListingResults(data);
        }
        #endregion
    }
}
