/*
 * Defines the RSS feed readers used as proxy server requests. GetURL looks up the feed address in
 * the settings, GetPostData builds the default post data from the profile phone number, and
 * ProcessResults parses the reply into two parallel lists. Each of the six subclasses binds one
 * settings label and is a lazily created singleton. Its lists therefore persist between requests
 * until the next reply overwrites them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using DraraRex.Interfaces;
using DraraRex.Miscellaneous;
using DraraRex.Server;

namespace DraraRex.Data
{
    #region RssFeedBase

    /// <summary>
    /// An RSS 2.0 feed of hot list or news stories. The feed's whole address is the setting named
    /// by SettingsLabel; Titles and Stories hold the items' titles and descriptions, index for
    /// index.
    /// </summary>
    public class RssFeedBase : ISupportProxyServerRequest
    {
        /// <summary>
        /// Titles and Stories always have equal length, because each item adds one entry to both.
        /// </summary>
        public List<string> Titles = new List<string>();
        public List<string> Stories = new List<string>();
        /// <summary>
        /// A key into Utility.Properties, not the address itself.
        /// </summary>
        protected string SettingsLabel;

        protected RssFeedBase(string settingsLabel)
        {
            SettingsLabel = settingsLabel;
        }

        public StringBuilder GetURL()
        {
            // The setting is read on every call, so a changed address is used by the next request.
            return new StringBuilder(Utility.Properties[SettingsLabel]);
        }

        public StringBuilder GetPostData()
        {
            // The post data is the same for every feed; only the profile's phone number goes into
            // it.
            return ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
        }

        /// <summary>
        /// Refills Titles and Stories from the feed's items. A reply that is not a readable feed
        /// leaves both empty and returns the generic message.
        /// </summary>
        public string ProcessResults(MemoryStream data)
        {
            // An empty return means the reply was read.
            string s = String.Empty;

            // Cleared first, so items from an earlier reply never mix with this one.
            Titles.Clear();
            Stories.Clear();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(data);

                // Only items under /rss/channel are read. A well-formed document with another
                // shape gives zero items and an empty string, not an error.
                foreach (XmlNode item in doc.SelectNodes("/rss/channel/item"))
                {
                    XmlNode title = item.SelectSingleNode("title");
                    XmlNode description = item.SelectSingleNode("description");

                    // A missing title or description becomes an empty string, which keeps both
                    // lists aligned.
                    Titles.Add(title != null ? title.InnerText : String.Empty);
                    Stories.Add(description != null ? description.InnerText : String.Empty);
                }
            }
            catch (Exception)
            {
                // Clearing again means a failure never leaves a partial list behind.
                Titles.Clear();
                Stories.Clear();
                // Any exception, including unreadable XML from doc.Load, ends up here.
                s = "General Error Processing Results";
            }

            return s;
        }
    }

    #endregion

    #region HotListTVShows

    public class HotListTVShows : RssFeedBase
    {
        protected static HotListTVShows _instance;

        public static HotListTVShows Instance
        {
            get
            {
                // Created on first access; later calls return the same object, so its Titles and
                // Stories carry over between uses.
                if (_instance == null)
                    _instance = new HotListTVShows();
                return _instance;
            }
        }

        /// <summary>
        /// Protected, so outside code gets the feed only through Instance.
        /// </summary>
        protected HotListTVShows()
            : base(Constants.HotListShowsLabel)
        {
        }
    }

    #endregion

    #region HotListMovies

    public class HotListMovies : RssFeedBase
    {
        protected static HotListMovies _instance;

        public static HotListMovies Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new HotListMovies();
                return _instance;
            }
        }

        /// <summary>
        /// Each feed differs only in the settings label passed to the base class.
        /// </summary>
        protected HotListMovies()
            : base(Constants.HotListMoviesLabel)
        {
        }
    }

    #endregion

    #region NewsEntertainment

    public class NewsEntertainment : RssFeedBase
    {
        protected static NewsEntertainment _instance;

        public static NewsEntertainment Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new NewsEntertainment();
                return _instance;
            }
        }

        protected NewsEntertainment()
            : base(Constants.NewsEntertainmentLabel)
        {
        }
    }

    #endregion

    #region NewsWatercooler

    public class NewsWatercooler : RssFeedBase
    {
        protected static NewsWatercooler _instance;

        public static NewsWatercooler Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new NewsWatercooler();
                return _instance;
            }
        }

        protected NewsWatercooler()
            : base(Constants.NewsWaterCoolerLabel)
        {
        }
    }

    #endregion

    #region NewsInsider

    public class NewsInsider : RssFeedBase
    {
        protected static NewsInsider _instance;

        public static NewsInsider Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new NewsInsider();
                return _instance;
            }
        }

        protected NewsInsider()
            : base(Constants.NewsInsiderLabel)
        {
        }
    }

    #endregion

    #region NewsSoaps

    public class NewsSoaps : RssFeedBase
    {
        protected static NewsSoaps _instance;

        public static NewsSoaps Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new NewsSoaps();
                return _instance;
            }
        }

        /// <summary>
        /// Same pattern as the other feeds, with the soap news label.
        /// </summary>
        protected NewsSoaps()
            : base(Constants.NewsSoapNewsLabel)
        {
        }
    }

    #endregion
}
