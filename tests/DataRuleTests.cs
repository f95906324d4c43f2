/*
 * Checks the data layer against hand-built inputs: the profile cache file round trip, paging
 * bounds, the reminder post line, binary listing and error replies, whole-reply reading over HTTP,
 * show attribute text, and the time and phone helpers in Utility. Binary replies are written with
 * BinaryWriter through Reply and WriteShow in the field order the readers consume. Serve answers
 * exactly one HTTP request on a loopback port so ProxyServerBase can be tested with and without a
 * Content-Length header. Tests touching Profile.Instance reset it before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DraraRex.Data;
using DraraRex.Miscellaneous;
using DraraRex.Server;
using Xunit;

namespace DraraRex.Tests
{
    /// <summary>
    /// The rules and error paths of the data layer.
    /// </summary>
    [Collection("ui")]
    public class DataRuleTests
    {
        [Fact]
        public void ProfileCacheRoundTripAndATruncatedFileFailsToLoad()
        {
            Profile profile = new Profile();
            profile.Initialized = true;
            profile.PhoneNumber = "5551234567";
            profile.Name = "Pat Doe";
            // Saved as "3" but asserted back as "03", so the month comes back zero-padded to two
            // digits.
            profile.BirthMonth = "3";
            profile.Female = true;
            profile.HomeDetail.ProfileZIP = "90210";
            profile.HomeDetail.ProfileServiceType = "Cable";
            ServiceProvider provider = new ServiceProvider();
            provider.ServiceID = "501";
            provider.Name = "Metro Cable";
            Channel channel = new Channel();
            channel.SourceID = "10003";
            channel.Number = 21;
            channel.AltName = "KCL";
            channel.Favorite = true;
            provider.Channels.Add(channel.SourceID, channel);
            provider.ChannelSources.Add(channel.SourceID);
            profile.HomeDetail.Providers.Add(provider);
            profile.HomeDetail.SelectedServiceID = "501";
            // After loading, CurrentProfile must be the same object as HomeDetail, not a copy.
            profile.CurrentProfileName = "HOME";
            profile.NotifyBeforeEpisodeStartsPrefs = Profile.NotifyBeforeEpisodeStartsPreferences.SixtyMinutesBefore;
            profile.LastSearchKeyword = "lighthouse";

            string file = Path.GetTempFileName();
            try
            {
                Assert.True(new CacheFileTool(file).Save(profile));
                Profile loaded = new Profile();
                Assert.True(new CacheFileTool(file).Load(loaded));
                Assert.True(loaded.Initialized);
                Assert.Equal("5551234567", loaded.PhoneNumber);
                Assert.Equal("03", loaded.BirthMonth);
                Assert.True(loaded.Female);
                Assert.Same(loaded.HomeDetail, loaded.CurrentProfile);
                Assert.Equal("Cable", loaded.HomeDetail.ProfileServiceType);
                Channel kept = loaded.HomeDetail.SelectedServiceProvider.Channels["10003"];
                Assert.Equal(21, kept.Number);
                Assert.True(kept.Favorite);
                Assert.Equal(new[] { "10003" }, loaded.HomeDetail.SelectedServiceProvider.ChannelSources);
                Assert.Equal(Profile.NotifyBeforeEpisodeStartsPreferences.SixtyMinutesBefore, loaded.NotifyBeforeEpisodeStartsPrefs);
                Assert.Equal("lighthouse", loaded.LastSearchKeyword);

                // Keeps only the first 30 bytes; Load must then return false rather than throw.
                File.WriteAllBytes(file, File.ReadAllBytes(file).Take(30).ToArray());
                Assert.False(new CacheFileTool(file).Load(new Profile()));
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static List<ChannelSourceID> Rows(int count)
        {
            // Empty rows are enough, since paging only looks at how many rows are loaded.
            return Enumerable.Range(0, count).Select(i => new ChannelSourceID()).ToList();
        }

        [Fact]
        public void PagingStaysWithinTheLoadedRows()
        {
            ListingResults listings = new ListingResults();
            listings.Channels = Rows(25);
            listings.RowNumber = 10;
            // 10 + 10 = 20 is still within the 25 rows; a further step to 30 would pass the end,
            // so the position stays at 20.
            listings.GetNextPage(10);
            Assert.Equal(20, listings.RowNumber);
            listings.GetNextPage(10);
            Assert.Equal(20, listings.RowNumber);
            // Stepping back 30 from 20 clamps at row 0.
            listings.GetPreviousPage(30);
            Assert.Equal(0, listings.RowNumber);

            SearchResults search = new SearchResults();
            search.Channels = Rows(12);
            // With 12 rows the second step to 20 is refused; stepping back 4 from 10 gives 6 and
            // leaves the mode at EndRow.
            search.GetNextPage(10);
            Assert.Equal(10, search.RowNumber);
            search.GetNextPage(10);
            Assert.Equal(10, search.RowNumber);
            search.GetPreviousPage(4);
            Assert.Equal(6, search.RowNumber);
            Assert.Equal(SearchResults.RowModes.EndRow, search.RowMode);
        }

        [Fact]
        public void ReserveRemindSendsTheReminderPreferences()
        {
            App.ResetProfile();
            Profile.Instance.PhoneNumber = "5551234567";
            // Arguments are reason, source ID, program ID, series ID, start, end, the all-episodes
            // flag and the title.
            ReserveRemind.Instance.Initialize(ReserveRemind.Reasons.Remind, "10003", "208010302", "124", "1000", "2000", true, "Zebra Patrol");

            // Lead minutes the four notify preferences must map to, indexed by the preference
            // value.
            string[] leads = { "0", "15", "30", "60" };
            for (int pref = 0; pref < leads.Length; pref++)
            {
                Profile.Instance.NotifyBeforeEpisodeStartsPrefs = (Profile.NotifyBeforeEpisodeStartsPreferences)pref;
                Profile.Instance.RemindAllPrefs = (Profile.RemindAllPreferences)(pref % 2);
                // After the reason code (2 for Remind) come the Initialize values in order, the
                // all-episodes flag as 1, then the remind-all preference (0 or 1) and the lead
                // minutes.
                Assert.Equal("V1D10,wmppc-StandInDevice^5551234567,,2,10003,208010302,124,1000,2000,1," + (pref % 2) + "," + leads[pref] + ",,Zebra Patrol",
                    ReserveRemind.Instance.GetPostData().ToString());
            }

            ReserveRemind.Instance.Initialize(ReserveRemind.Reasons.CancelRemind, "10003", "208010302", "124", "1000", "2000", false, "Zebra Patrol");
            // Cancelling sends reason code 3 and the all-episodes flag as 0.
            Assert.Contains(",,3,10003,208010302,124,1000,2000,0,", ReserveRemind.Instance.GetPostData().ToString());
            App.ResetProfile();
        }

        private static MemoryStream Reply(Action<BinaryWriter> body)
        {
            // Writes the body, then hands back a fresh stream over the bytes so readers start at
            // position 0.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            body(w);
            w.Flush();
            return new MemoryStream(ms.ToArray());
        }

        private static void WriteShow(BinaryWriter w, string name, int programID, DateTime start, int minutes)
        {
            // Field order of one show in a listing reply: name, episode title, program ID, series
            // ID, start in milliseconds, duration in milliseconds, attribute bits, reminder flag.
            w.Write(name);
            w.Write("Episode " + programID);
            w.Write(programID);
            w.Write(-1);
            w.Write(Utility.GARLATODateTime(start));
            w.Write(minutes * 60000L);
            w.Write(0x8010u);
            w.Write(true);
        }

        [Fact]
        public void ListingRepliesReplaceTheRowsAndFilterOldResultsDropsEndedShows()
        {
            // Round-tripped through milliseconds so start times compare exactly with what the
            // parser returns.
            DateTime now = Utility.GARLATODateTimeFromMilliseconds(Utility.GARLATODateTime(DateTime.Now));
            Func<MemoryStream> reply = () => Reply(w =>
            {
                // Status 0, then two channels, each written as name, source ID, number and show
                // count followed by its shows.
                w.Write(0);
                w.Write(2);
                w.Write("Channel 8 Newsdesk");
                w.Write("10001");
                w.Write(8);
                w.Write(2);
                // Channel one has a show that ended two hours ago and one that began 30 minutes
                // ago and runs 30 more; channel two has only an ended show.
                WriteShow(w, "Ended", 1, now.AddHours(-3), 60);
                WriteShow(w, "On Now", 2, now.AddMinutes(-30), 60);
                w.Write("Metro Sports One");
                w.Write("10002");
                w.Write(31);
                w.Write(1);
                WriteShow(w, "Also Ended", 3, now.AddHours(-2), 30);
            });

            ListingResultsBase all = new ListingResultsBase();
            all.RowNumber = 5;
            // A successful parse resets RowNumber from 5 to 0 and keeps all three shows.
            Assert.Equal("", all.ProcessListingResults(reply()));
            Assert.Equal(0, all.RowNumber);
            Assert.Equal(new[] { 2, 1 }, all.Channels.Select(c => c.Shows.Count));

            ListingResultsBase current = new ListingResultsBase();
            current.FilterOldResults = true;
            // With filtering the ended shows go, and channel two, left with none, is dropped
            // entirely.
            Assert.Equal("", current.ProcessListingResults(reply()));
            Show show = current.Channels.Single().Shows.Single();
            Assert.Equal("On Now", show.Name);
            Assert.Equal("Episode 2", show.EpisodeTitle);
            Assert.Equal("2", show.ProgramID);
            Assert.Equal("-1", show.SeriesID);
            Assert.Equal(now.AddMinutes(-30), show.StartDate);
            Assert.Equal(60, show.Duration);
            Assert.Equal(0x8010u, show.Attributes);
            Assert.True(show.HasRemind);
            Assert.Equal("10001", show.ChannelSourceID);

            // A cut-off reply leaves the rows as they were.
            byte[] bytes = reply().ToArray();
            // Cutting the last five bytes gives the general error and the previous rows stay in
            // place.
            Assert.Equal("General Error Processing Results", current.ProcessListingResults(new MemoryStream(bytes, 0, bytes.Length - 5)));
            Assert.Single(current.Channels);
        }

        [Fact]
        public void AnErrorStatusReturnsTheServersMessageAndKeepsTheData()
        {
            // A bare status 0 validates with an empty message.
            Assert.Equal("", new GARLATOBinaryReader(Reply(w => w.Write(0))).ValidateServerResponse(false));

            ProfileDetail detail = new ProfileDetail();
            detail.Providers.Add(new ServiceProvider());
            // A non-zero status is followed by the server's message, which is returned as is while
            // the existing provider list is kept.
            Assert.Equal("No provider configured", detail.ProcessResults(Reply(w => { w.Write(1); w.Write("No provider configured"); })));
            Assert.Single(detail.Providers);
            // A null stream yields the general error rather than an exception.
            Assert.Equal("General Error Processing Results", detail.ProcessResults(null));
        }

        /// <summary>
        /// A one-request HTTP server that answers with the body, with or without a length.
        /// </summary>
        private static string Serve(byte[] body, bool withLength, out Thread thread)
        {
            // Port 0 asks the system for any free port; the real port is read back to build the
            // returned address.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            thread = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    int length = 0;
                    string line;
                    // Reads header lines up to the blank line, taking the request length from the
                    // text after the 15 characters of "Content-Length:".
                    while ((line = reader.ReadLine()).Length > 0)
                    {
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(line.Substring(15).Trim());
                    }
                    // Consumes the request body before answering.
                    reader.Read(new char[length], 0, length);
                    // Without a length header the client can only find the end of the body by the
                    // connection closing.
                    string head = "HTTP/1.1 200 OK\r\n" + (withLength ? "Content-Length: " + body.Length + "\r\n" : "") + "Connection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(body, 0, body.Length);
                }
                // Stops listening after the single request.
                listener.Stop();
            });
            thread.Start();
            return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/feed.xml";
        }

        [Fact]
        public void AReplyIsReadWholeWithAndWithoutAContentLength()
        {
            StringBuilder rss = new StringBuilder("<rss version=\"2.0\"><channel>");
            for (int i = 0; i < 700; i++)
                rss.Append("<item><title>Story ").Append(i).Append("</title><description>&lt;p&gt;Text ").Append(i).Append("&lt;/p&gt;</description></item>");
            byte[] body = Encoding.UTF8.GetBytes(rss.Append("</channel></rss>").ToString());
            // Keeps the body above 3 × 16384 = 49152 bytes so the reply spans more than one read
            // of that size.
            Assert.True(body.Length > 3 * 16384);

            foreach (bool withLength in new[] { true, false })
            {
                Thread thread;
                string url = Serve(body, withLength, out thread);
                ProxyServerBase server = new ProxyServerBase();
                // The URL points at the one-shot server; the join makes sure the server thread
                // finished before the result is checked.
                Assert.True(server.Process(url, "V1D10,x^5551234567"));
                thread.Join();
                Assert.True(server.Success);
                Assert.Equal(body, server.dataStream.ToArray());

                // The same bytes parse as RSS; the escaped description text comes back as markup,
                // "&lt;p&gt;" as "<p>".
                Assert.Equal("", HotListTVShows.Instance.ProcessResults(server.dataStream));
                Assert.Equal(700, HotListTVShows.Instance.Titles.Count);
                Assert.Equal("<p>Text 699</p>", HotListTVShows.Instance.Stories[699]);
            }
        }

        [Fact]
        public void AttributeBitsGiveTheRatingThenRerunAndHDTV()
        {
            Func<uint, string> attributes = bits => { Show s = new Show(); s.Attributes = bits; return s.GetAttributeValue(); };
            // Each part starts with a space: the rating first, then RERUN, then HDTV. 0x8 and 0x18
            // give the same rating.
            Assert.Equal(" TV-NR", attributes(0));
            Assert.Equal(" TV-Y7", attributes(0x8));
            Assert.Equal(" TV-Y7", attributes(0x18));
            Assert.Equal(" MM-PA", attributes(0x400));
            Assert.Equal(" TV-14 RERUN HDTV", attributes(0xC040));
        }

        [Fact]
        public void TimesRoundToTheHalfHourAndPhoneNumbersAreCleaned()
        {
            DateTime dt = new DateTime(2026, 3, 5, 14, 47, 33, DateTimeKind.Local);
            // 14:47:33 rounds down to 14:30; 35 minutes earlier, 14:12:33, rounds down to 14:00.
            Assert.Equal(new DateTime(2026, 3, 5, 14, 30, 0), Utility.GARLATORoundDateTime(dt));
            Assert.Equal(new DateTime(2026, 3, 5, 14, 0, 0), Utility.GARLATORoundDateTime(dt.AddMinutes(-35)));
            Assert.Equal(dt, Utility.GARLATODateTimeFromMilliseconds(Utility.GARLATODateTime(dt)));
            // Passing true rounds to the half hour before converting to milliseconds.
            Assert.Equal(Utility.GARLATODateTime(Utility.GARLATORoundDateTime(dt)), Utility.GARLATODateTime(dt, true));
            // 90000 ms is a minute and a half, truncated to one whole minute after the epoch.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 1, 0), Utility.GARLATODateTimeFromMillisecondsToMinute(90000L));

            // The raw form drops the leading 1 and all punctuation; the display form groups ten
            // digits 3-3-4 and seven digits 3-4.
            Assert.Equal("5551234567", Utility.FormatPhoneNumberRaw("1 (555) 123-4567"));
            Assert.Equal("555-123-4567", Utility.FormatPhoneNumberDisplay("15551234567"));
            Assert.Equal("555-1234", Utility.FormatPhoneNumberDisplay("555.1234"));
        }
    }
}
