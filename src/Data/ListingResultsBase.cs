using System;
using System.Collections.Generic;
using System.IO;
using DraraRex.Miscellaneous;

namespace DraraRex.Data
{
    /// <summary>
    /// The channels and shows of a listing reply, shared by the guide, search and watch list
    /// requests.
    /// </summary>
    public class ListingResultsBase
    {
        #region Public Member Variables
        /// <summary>
        /// The requested time, in milliseconds since 1970 local time.
        /// </summary>
        public long DateTicks;

        /// <summary>
        /// The first of Channels that the grid shows.
        /// </summary>
        public int RowNumber;

        public List<ChannelSourceID> Channels = new List<ChannelSourceID>();

        /// <summary>
        /// When set, shows that have already ended are left out of a reply, and so are channels
        /// left with none.
        /// </summary>
        public bool FilterOldResults;
        #endregion

        #region Public Methods
        /// <summary>
        /// Reads a listing reply: the channel count, then per channel its name, source ID, number
        /// and show count, then per show its name, episode title, program and series IDs, start and
        /// duration in milliseconds, attributes and reminder flag. The reply replaces Channels and
        /// puts RowNumber back to 0.
        /// </summary>
        /// <returns>An empty string, the server's message or a generic error message.</returns>
        public string ProcessListingResults(MemoryStream data)
        {
            GARLATOBinaryReader reader = null;
            string err = String.Empty;

            try
            {
                reader = new GARLATOBinaryReader(data);
                err = reader.ValidateServerResponse(false);
                if (err.Length == 0)
                {
                    int numberOfChannels = reader.ReadInt32();
                    List<ChannelSourceID> channels = new List<ChannelSourceID>(Math.Max(numberOfChannels, 0));
                    DateTime now = DateTime.Now;

                    for (int channelCtr = 0; channelCtr < numberOfChannels; ++channelCtr)
                    {
                        ChannelSourceID channel = new ChannelSourceID();
                        channel.Name = reader.ReadString();
                        channel.SourceID = reader.ReadString();
                        channel.Number = reader.ReadInt32();

                        int shows = reader.ReadInt32();
                        for (int showCounter = 0; showCounter < shows; ++showCounter)
                        {
                            Show show = new Show();
                            show.ChannelSourceID = channel.SourceID;
                            show.Name = reader.ReadString();
                            show.EpisodeTitle = reader.ReadString();
                            show.ProgramID = reader.ReadInt32().ToString();
                            show.SeriesID = reader.ReadInt32().ToString();
                            show.StartDate = Utility.GARLATODateTimeFromMilliseconds(reader.ReadInt64());
                            show.Duration = reader.ReadInt64() / 1000 / 60; // ms to s to m
                            show.Attributes = reader.ReadUInt32();
                            show.HasRemind = reader.ReadBoolean();

                            if (FilterOldResults && show.StartDate.AddMinutes(show.Duration) <= now)
                                continue;

                            channel.Shows.Add(show);
                        }

                        if (FilterOldResults && shows > 0 && channel.Shows.Count == 0)
                            continue;

                        channels.Add(channel);
                    }

                    Channels = channels;
                    RowNumber = 0;
                }
            }
            catch (Exception)
            {
                err = "General Error Processing Results";
            }

            if (reader != null)
            {
                reader.Close();
            }
            return err;
        }

        /// <summary>
        /// Updates the row number so that the next group
        /// of rows is retrieved from the server.
        /// </summary>
        /// <param name="rows">The number of rows in the 
        /// current grid configuration.</param>
        public virtual void GetNextPage(int rows)
        {
            // Move forward only while the new start row stays inside the loaded Channels list. For
            // example, RowNumber 10, rows 5 and 15 channels gives 15 >= 15, so RowNumber stays at
            // 10.
            if ((RowNumber + rows) >= Channels.Count)
            {
                return;
            }
            
            RowNumber += rows;
        }

        /// <summary>
        /// Updates the row number so that the server response
        /// is the previous group of rows.
        /// </summary>
        /// <param name="rows">The number of rows in the current grid.</param>
        public virtual void GetPreviousPage(int rows)
        {
            // Clamped so the start row never goes below zero. For example, RowNumber 3 with rows 5
            // gives -2, which becomes 0.
            RowNumber -= rows;

            if (RowNumber < 0)
            {
                RowNumber = 0;
            }
        }
        #endregion
    }
}
