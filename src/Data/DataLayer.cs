/*
 * Holds five request types for a proxy server: saving or registering a profile configuration,
 * forwarding a program to a friend, reserve/remind/bookmark actions, and fetching two kinds of
 * advertisement. Each type is a singleton created on first access, and its fields keep their
 * values between requests. A caller first calls Initialize to store the request values, then
 * GetURL and GetPostData to build the request, and then ProcessResults with the response stream.
 * SaveConfiguration writes newline-separated key=value pairs, while the other types append
 * comma-separated positional fields after the default post data. Each ProcessResults reads the
 * response with GARLATOBinaryReader and returns a fixed error text if reading throws.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DraraRex.Interfaces;
using DraraRex.Miscellaneous;
using DraraRex.Server;


namespace DraraRex.Data
{
    #region SaveConfiguration

    /// <summary>
    /// Builds a profile configuration as key=value lines. Register chooses both the endpoint and
    /// which identity keys are written.
    /// </summary>
    public class SaveConfiguration : ISupportProxyServerRequest
    {
        protected static SaveConfiguration _instance;
        /// <summary>
        /// Set by Initialize and read by GetURL, so Initialize must run before the URL is built.
        /// </summary>
        public bool Register = false;
        /// <summary>
        /// Holds the same builder the caller passed to Initialize, not a copy, so any later change
        /// the caller makes to that builder also changes what GetPostData returns.
        /// </summary>
        public StringBuilder ConfigString;

        public static SaveConfiguration Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SaveConfiguration();
                return _instance;
            }
        }

        public void Initialize(StringBuilder sbConfig, bool register)
        {
            Register = register;
            // When the caller's builder already has content, a newline goes first so the added
            // pairs still start on their own line.
            if (sbConfig.Length > 0)
            {
                sbConfig.Append("\n");
            }
            sbConfig.Append("channel_per_page=15\n");
            sbConfig.Append("carrier=").Append(Profile.Instance.Carrier).Append("\n");
            // Year, month and day are appended one after another with no separator between them.
            sbConfig.Append("DOB=").Append(Profile.Instance.BirthYear).Append(Profile.Instance.BirthMonth).Append(Profile.Instance.BirthDay).Append("\n");
            // The newline is part of each literal, so M or F ends its own line.
            sbConfig.Append("Sex=").Append(Profile.Instance.Male ? "M\n" : "F\n");
            sbConfig.Append("homezipcode=").Append(Profile.Instance.HomeDetail.ProfileZIP).Append("\n");
            sbConfig.Append("homeserviceid=").Append(Profile.Instance.HomeDetail.SelectedServiceID).Append("\n");
            // Registration sends Name. A save sends username, a location flag and, when possible,
            // the away details.
            if (Register)
            {
                sbConfig.Append("Name=").Append(Profile.Instance.Name).Append("\n");
            }
            else
            {
                sbConfig.Append("username=").Append(Profile.Instance.Name).Append("\n");
                // The location is 0 when the current profile is the home profile and 1 otherwise.
                sbConfig.Append("location=").Append(Profile.Instance.CurrentProfile.IsHomeProfile ? "0" : "1").Append("\n");
                // The away pair is written only when both the ZIP and the service ID are
                // non-empty, so having one without the other writes neither.
                if (Profile.Instance.AwayDetail.ProfileZIP.Length > 0 &&
                    Profile.Instance.AwayDetail.SelectedServiceID.Length > 0)
                {
                    sbConfig.Append("awayzipcode=").Append(Profile.Instance.AwayDetail.ProfileZIP).Append("\n");
                    sbConfig.Append("awayserviceid=").Append(Profile.Instance.AwayDetail.SelectedServiceID).Append("\n");
                }
            }
            // The default pairs for this phone number go after all the profile keys.
            ProxyServerBase.AppendDefaultServerPostKeyValuePairs(sbConfig, Profile.Instance.PhoneNumber);
            ConfigString = sbConfig;
        }

        /// <summary>
        /// Returns a new builder on each call: the base URL from Utility.Properties followed by
        /// register.asp or saveConfig.asp, depending on Register.
        /// </summary>
        public StringBuilder GetURL()
        {
            StringBuilder s = new StringBuilder();
            s.Append(Utility.Properties[Constants.BaseURLLabel]);
            if (Register)
                s.Append("register.asp");
            else
                s.Append("saveConfig.asp");
            return s;
        }

        public StringBuilder GetPostData()
        {
            // Returns null until Initialize has stored a builder.
            return ConfigString;
        }

        /// <summary>
        /// Returns the string from ValidateServerResponse(false), or the fixed error text if any
        /// exception occurs. The null check is needed because the reader's constructor itself may
        /// have thrown.
        /// </summary>
        public string ProcessResults(MemoryStream data)
        {
            GARLATOBinaryReader br = null;
            string s = String.Empty;
            try
            {
                br = new GARLATOBinaryReader(data);
                s = br.ValidateServerResponse(false);
            }
            catch (Exception)
            {
                s = "General Error Processing Results";
            }

            if (br != null)
                br.Close();

            return s;
        }
    }

    #endregion

    #region ForwardToFriend

    /// <summary>
    /// Sends a program's details and a message to a phone number through friend.asp.
    /// </summary>
    public class ForwardToFriend : ISupportProxyServerRequest
    {
        protected static ForwardToFriend _instance;
        public string Phone = String.Empty;
        public string Message = String.Empty;
        public string ChannelSourceID = String.Empty;
        public string ProgramID = String.Empty;
        public string SeriesID = String.Empty;
        public string StartDateTime = String.Empty;
        public string EndDateTime = String.Empty;
        public string Title = String.Empty;

        public static ForwardToFriend Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ForwardToFriend();
                return _instance;
            }
        }

        /// <summary>
        /// Only stores the values. GetPostData reads them later, so the two calls must use the same
        /// instance state.
        /// </summary>
        public void Initialize(string phone, string message, string channelSourceID, string programID, string seriesID, string startDateTime, string endDateTime, string title)
        {
            Phone = phone;
            Message = message;
            ChannelSourceID = channelSourceID;
            ProgramID = programID;
            SeriesID = seriesID;
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
            Title = title;
        }

        public StringBuilder GetURL()
        {
            StringBuilder s = new StringBuilder();
            s.Append(Utility.Properties[Constants.BaseURLLabel]);
            s.Append("friend.asp");
            return s;
        }

        public StringBuilder GetPostData()
        {
            // The field order is phone, channel, program, series, start, end, a literal 0, message
            // and title. The IDs and times are appended as given, without escaping.
            StringBuilder s = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
            // Fields are positional, so the free-text message and title are escaped to keep any
            // comma in them from shifting the fields. Each value here becomes one field.
            s.Append(",");
            s.Append(Phone).Append(",");
            s.Append(ChannelSourceID).Append(",");
            s.Append(ProgramID).Append(",");
            s.Append(SeriesID).Append(",");
            s.Append(StartDateTime).Append(",");
            s.Append(EndDateTime).Append(",0,");
            s.Append(ProxyServerBase.EscapePostField(Message)).Append(",");
            s.Append(ProxyServerBase.EscapePostField(Title));
            return s;
        }

        public string ProcessResults(MemoryStream data)
        {
            GARLATOBinaryReader br = null;
            string s = String.Empty;
            try
            {
                br = new GARLATOBinaryReader(data);
                s = br.ValidateServerResponse(false);
            }
            catch (Exception)
            {
                s = "General Error Processing Results";
            }

            if (br != null)
                br.Close();

            return s;
        }
    }

    #endregion

    #region ReserveRemind

    /// <summary>
    /// Sends a reserve, remind or bookmark action for one program to reserve.asp, together with the
    /// profile's reminder preferences.
    /// </summary>
    public class ReserveRemind : ISupportProxyServerRequest
    {
        /// <summary>
        /// The integer value of the member is what gets sent: CancelReserved is 0 and
        /// CancelBookmark is 5. Reordering or inserting members changes the values sent.
        /// </summary>
        public enum Reasons
        {
            CancelReserved,
            Reserve,
            Remind,
            CancelRemind,
            AddBookmark,
            CancelBookmark
        }

        protected static ReserveRemind _instance;
        public Reasons Reason;
        public string ChannelSourceID = String.Empty;
        public string ProgramID = String.Empty;
        public string SeriesID = String.Empty;
        public string StartDateTime = String.Empty;
        public string EndDateTime = String.Empty;
        public bool RemindAll = false;
        public string ProgramTitle = String.Empty;

        public static ReserveRemind Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReserveRemind();
                return _instance;
            }
        }

        public void Initialize(Reasons reason, string channelSourceID, string programID, string seriesID, string startTime, string endTime, bool remindAll, string programTitle)
        {
            Reason = reason;
            ChannelSourceID = channelSourceID;
            ProgramID = programID;
            SeriesID = seriesID;
            StartDateTime = startTime;
            EndDateTime = endTime;
            RemindAll = remindAll;
            ProgramTitle = programTitle;
        }

        public StringBuilder GetURL()
        {
            StringBuilder s = new StringBuilder();
            s.Append(Utility.Properties[Constants.BaseURLLabel]);
            s.Append("reserve.asp");
            return s;
        }

        public StringBuilder GetPostData()
        {
            StringBuilder s = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
            // The two commas leave an empty field between the default data and the reason code.
            s.Append(",,");
            // For example, Reasons.Remind is sent as "2".
            s.Append(((int)Reason).ToString()).Append(",");
            s.Append(ChannelSourceID).Append(",");
            s.Append(ProgramID).Append(",");
            s.Append(SeriesID).Append(",");
            s.Append(StartDateTime).Append(",");
            s.Append(EndDateTime);
            // This flag comes from Initialize, while the next flag comes from the profile's
            // RemindAllPrefs, so each call sends both.
            if (RemindAll)
                s.Append(",1,");
            else
                s.Append(",0,");
            if (Profile.Instance.RemindAllPrefs == Profile.RemindAllPreferences.AllEpisodes)
                s.Append("1,");
            else
                s.Append("0,");
            // Maps the notice preference to minutes: EpisodeBegins gives 0, SixtyMinutesBefore
            // gives 60, ThirtyMinutesBefore gives 30, and any other value gives 15.
            if (Profile.Instance.NotifyBeforeEpisodeStartsPrefs == Profile.NotifyBeforeEpisodeStartsPreferences.EpisodeBegins)
                s.Append("0");
            else if (Profile.Instance.NotifyBeforeEpisodeStartsPrefs == Profile.NotifyBeforeEpisodeStartsPreferences.SixtyMinutesBefore)
                s.Append("60");
            else if (Profile.Instance.NotifyBeforeEpisodeStartsPrefs == Profile.NotifyBeforeEpisodeStartsPreferences.ThirtyMinutesBefore)
                s.Append("30");
            else
                s.Append("15");
            // Leaves another empty field before the escaped title.
            s.Append(",,");
            s.Append(ProxyServerBase.EscapePostField(ProgramTitle));
            return s;
        }

        public string ProcessResults(MemoryStream data)
        {
            GARLATOBinaryReader br = null;
            string s = String.Empty;
            try
            {
                br = new GARLATOBinaryReader(data);
                s = br.ValidateServerResponse(false);
            }
            catch (Exception)
            {
                s = "General Error Processing Results";
            }

            if (br != null)
                br.Close();

            return s;
        }
    }

    #endregion

    #region UpdateDefaultAdvertisement Class

    /// <summary>
    /// Fetches a default advertisement image and its URL, reloading at most once every 24 hours.
    /// </summary>
    public class UpdateDefaultAdvertisement : ISupportProxyServerRequest
    {
        protected static UpdateDefaultAdvertisement _instance;
        /// <summary>
        /// Starts at MinValue, so the first Initialize always proceeds. Only ProcessResults updates
        /// it, after an image has been decoded.
        /// </summary>
        protected DateTime DateLastLoaded = DateTime.MinValue;
        public Image Image = null;
        public int Width = -1;
        public int Height = -1;
        public string URL = String.Empty;

        public static UpdateDefaultAdvertisement Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UpdateDefaultAdvertisement();
                return _instance;
            }
        }

        /// <summary>
        /// Returns false while fewer than 24 hours have passed since the last load. For example, a
        /// load 10 hours ago gives 10 &lt; 24, so the result is false and the size is left
        /// unchanged. When it returns true, it sets the size to request.
        /// </summary>
        public bool Initialize()
        {
            if ((DateTime.Now - DateLastLoaded).TotalHours < 24)
                return false;
            // A DPIx of 2 or more requests 215x34; anything lower requests 305x64.
            if (Utility.DPIx >= 2)
            {
                Width = 215;
                Height = 34;
            }
            else
            {
                Width = 305;
                Height = 64;
            }
            return true;
        }

        public StringBuilder GetURL()
        {
            StringBuilder s = new StringBuilder();
            s.Append(Utility.Properties[Constants.BaseURLLabel]);
            s.Append("defaultadv/defaultadv.aspx");
            return s;
        }

        public StringBuilder GetPostData()
        {
            StringBuilder s = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
            s.Append(",");
            // Width and Height stay at -1 if Initialize has never reached the size step. A
            // trailing comma follows the height.
            s.Append(Width.ToString()).Append(",");
            s.Append(Height.ToString()).Append(",");
            return s;
        }

        public string ProcessResults(MemoryStream data)
        {
            GARLATOBinaryReader br = null;
            string s = String.Empty;
            try
            {
                br = new GARLATOBinaryReader(data);
                s = br.ValidateServerResponse(false);
                // After validation the response holds a count, then for each entry an Int32 type,
                // five strings, an Int32 length and that many image bytes. Only URL and Image are
                // kept; the other values are read only to advance the stream. With several
                // entries, the last one wins.
                int Lines = br.ReadInt32();
                for (int i = 0; i < Lines; ++i)
                {
                    int Type = br.ReadInt32();
                    string Content = br.ReadString();
                    string Title = br.ReadString();
                    URL = br.ReadString();
                    string Duration = br.ReadString();
                    string Size = br.ReadString();
                    int ImageSize = br.ReadInt32();
                    // If the bytes cannot be decoded, the catch returns the error text, and Image
                    // and the timestamp keep their earlier values.
                    Image = new Bitmap(new MemoryStream(br.ReadBytes(ImageSize)));
                    // Set only after a successful decode, so a failed or empty response (count 0)
                    // lets the next Initialize try again.
                    DateLastLoaded = DateTime.Now;
                }
            }
            catch (Exception)
            {
                s = "General Error Processing Results";
            }

            if (br != null)
                br.Close();

            return s;
        }
    }

    #endregion

    #region DownloadAdvertisementV2 Class

    /// <summary>
    /// Requests an advertisement of a given size from dladv2.aspx.
    /// </summary>
    public class DownloadAdvertisementV2 : ISupportProxyServerRequest
    {
        protected static DownloadAdvertisementV2 _instance;
        private int Width, Height;

        public static DownloadAdvertisementV2 Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new DownloadAdvertisementV2();
                return _instance;
            }
        }

        /// <summary>
        /// The size must be set here before GetPostData, otherwise both values are sent as 0.
        /// </summary>
        public void Initialize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public StringBuilder GetURL()
        {
            StringBuilder s = new StringBuilder();
            s.Append(Utility.Properties[Constants.BaseURLLabel]);
            s.Append("dladv2/dladv2.aspx");
            return s;
        }

        public StringBuilder GetPostData()
        {
            // Uses the default post data overload that takes an extra string, then appends the
            // fields 1, width and height, with a trailing comma.
            StringBuilder s = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber, "V1@VZW");
            s.Append(",1,");
            s.Append(Width.ToString()).Append(",");
            s.Append(Height.ToString()).Append(",");
            return s;
        }

        public string ProcessResults(MemoryStream data)
        {
            GARLATOBinaryReader br = null;
            string s = String.Empty;
            try
            {
                br = new GARLATOBinaryReader(data);
                s = br.ValidateServerResponse(false);
                // Reads one Int32 after validation. If the stream ends before it, the exception
                // replaces the result with the error text, even when validation succeeded.
                int code = br.ReadInt32();
            }
            catch (Exception)
            {
                s = "General Error Processing Results";
            }

            if (br != null)
                br.Close();

            return s;
        }
    }

    #endregion
}
