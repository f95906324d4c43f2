using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using DraraRex.Interfaces;
using DraraRex.Miscellaneous;
using DraraRex.Server;

namespace DraraRex.Data
{
    /// <summary>
    /// This class encapsulates the results returned from the
    /// watch list query.
    /// </summary>
    public class WatchListResults : ListingResultsBase, ISupportProxyServerRequest
    {
        #region Protected Member Variables
        /// <summary>
        /// This is a static reference to the instance of WatchListResults for the singleton pattern.
        /// </summary>
        protected static WatchListResults _instance;

        /// <summary>
        /// Represents the current day for processing results.
        /// </summary>
        protected string Date = String.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// This is a public read-only reference to an instance of WatchListResults for the singleton pattern.
        /// </summary>
        public static WatchListResults Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Created on first access. The Date set by InitializeWatchResults stays for
                    // every later request until it is set again.
                    _instance = new WatchListResults();
                }
                return _instance;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the state for the current object.
        /// </summary>
        /// <param name="date">Watch List Date</param>
        public void InitializeWatchResults(string date)
        {
            Date = date;
        }

        /// <summary>
        /// Returns the URL for the specified class.
        /// </summary>
        /// <returns>The string URL for the object.</returns>
        public StringBuilder GetURL()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Utility.Properties[Constants.BaseURLLabel]);
            sb.Append("reserveList.asp");

            return sb;
        }

        /// <summary>
        /// Returns the HTTP Post Data for the specified class.
        /// </summary>
        /// <returns>The string representation of the HTTP POST DATA.</returns>
        public StringBuilder GetPostData()
        {
            // The date string is sent exactly as passed to InitializeWatchResults, after a fixed
            // ",3," field.
            StringBuilder sb = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
            sb.Append(",3,");
            sb.Append(this.Date);
            return sb;
        }

        /// <summary>
        /// Processes the resulting bytes from the server.
        /// </summary>
        /// <param name="data">The byte representation of the queried data.</param>
        /// <returns>An error string indicating an error or empty string for no error.</returns>
        public string ProcessResults(MemoryStream data)
        {
            // Starts as null so that the cleanup below only closes a reader that was actually
            // created.
            GARLATOBinaryReader reader = null;

            string err = String.Empty;
            try
            {
                reader = new GARLATOBinaryReader(data);
                // A non-empty string means the server reported an error, and nothing is parsed.
                err = reader.ValidateServerResponse(false);
                if (err.Length == 0)
                {
                    // The stream must be read in exactly this order: channel count, then for each
                    // channel its name, source ID, number and show count, then each show's fields.
                    int numberOfChannels = reader.ReadInt32();
                    if (numberOfChannels > 0)
                    {
                        // A positive count gets a fresh list. A zero or negative count empties the
                        // existing list and the loop below does not run.
                        Channels = new List<ChannelSourceID>(numberOfChannels);
                    }
                    else
                    {
                        Channels.Clear();
                    }

                    for (int channelCtr = 0; channelCtr < numberOfChannels; ++channelCtr)
                    {
                        ChannelSourceID channel = new ChannelSourceID();
                        channel.Name = reader.ReadString();
                        channel.SourceID = reader.ReadString();
                        channel.Number = reader.ReadInt32();
                        // The channel is added before its shows are read, so a failed read leaves
                        // a partly filled channel in Channels.
                        Channels.Add(channel);

                        int shows = reader.ReadInt32();
                        channel.Shows = new List<Show>(shows);
                        for (int showCounter = 0; showCounter < shows; ++showCounter)
                        {
                            Show show = new Show();
                            // Every show in this list is marked as having a reminder, since the
                            // whole list is the user's reminder list.
                            show.HasRemind = true;
                            show.ChannelSourceID = channel.SourceID;

                            show.Name = reader.ReadString();
                            // Both IDs arrive as 32-bit integers and are kept as decimal strings,
                            // for example 1234 becomes "1234".
                            show.ProgramID = reader.ReadInt32().ToString();
                            show.SeriesID = reader.ReadInt32().ToString();

                            long startDate = reader.ReadInt64();
                            long milliseconds = reader.ReadInt64();

                            show.StartDate = Utility.GARLATODateTimeFromMillisecondsToMinute(startDate);
                            // Integer division truncates. For example, 5,400,000 becomes 90
                            // minutes, but 89,999 becomes 1 minute.
                            show.Duration = milliseconds / 1000 / 60; // ms to s to m
                            show.CycleType = reader.ReadInt32();
                            // This value is read and discarded so the next show starts at the
                            // right byte.
                            reader.ReadInt32();
                            channel.Shows.Add(show);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a truncated stream, is reported with this one message,
                // and Channels may hold partial data.
                err = "General Error Processing Results";
            }
            // Placed after the catch so the reader is closed on both the success and the error
            // path.
            if (reader != null)
            {
                reader.Close();
            }
            return err;
        }
        #endregion
    }
}
