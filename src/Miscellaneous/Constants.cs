/*
 * Shared static values for the application: version strings, setting label names with their
 * default endpoint values, fonts sized by platform, and the colors, brushes and pens that the list
 * renderers draw with. Static fields are initialized in textual order, so the sizes and colors
 * must stay above the fonts and brushes built from them.
 */
using System;
using System.Drawing;

using DraraRex.Miscellaneous;

namespace DraraRex.Miscellaneous
{
    public class Constants
    {
        #region App Version String...
        /// <summary>
        /// ****** IMPORTANT ******* IMPORTANT ******* IMPORTANT *******
        /// DO NOT FORGET TO UPDATE THE VERSION NUMBER IN THE ASSEMBLYINFO.CS FILE
        /// **** (filevery, productVersion & assemblyversion) ********
        /// ****** IMPORTANT ******* IMPORTANT ******* IMPORTANT *******
        /// </summary>
        public const string AppVersion = "2.0.24";

        /// <summary>
        /// If you change any of the objects that can be serialized to/from the cache,
        /// update this string. If you change the data file, update this string...
        /// </summary>
        public const string CacheVersion = "1";

        // base url...
        public const string BaseURLLabel = "baseurl";
        public const string HotListMoviesLabel = "hotlist_movies_url";
        public const string HotListShowsLabel = "hotlist_shows_url";

        public const string NewsInsiderLabel = "news_insider_url";
        public const string NewsEntertainmentLabel = "news_entertainment_url";
        public const string NewsSoapNewsLabel = "news_soapnews_url";
        public const string NewsWaterCoolerLabel = "news_watercooler_url";
        #endregion

        #region Default Url strings...
        /// <summary>
        /// These are fallback endpoint values; each one shares its name stem with a Label constant
        /// above.
        /// </summary>
        public const string DefaultBaseURL = "http://mobiletest.listings.example/microguideD11/";
        public const string DefaultHotListMoviesURL = "http://content.listings.example/movies/ontv/rss.xml?id=partner";
        public const string DefaultHotListShowsURL = "http://content.listings.example/tv/hotlist/rss.xml?id=partner";

        public const string DefaultNewsInsiderURL = "http://content.listings.example/news/insider/rss.xml?id=partner";
        public const string DefaultNewsEntertainmentURL = "http://community.listings.example/rssthreads.jspa?forumID=700000044&fulltext=showall";
        public const string DefaultNewsSoapNewsURL = "http://community.listings.example/rssthreads.jspa?forumID=700000047&fulltext=showall";
        public const string DefaultNewsWaterCoolerURL = "http://community.listings.example/rssthreads.jspa?categoryID=700000007&fulltext=showall";
        #endregion


        #region static Fonts...
        /// <summary>
        /// On Pocket PC the small and normal sizes are 7 and 8 points, and elsewhere 6.25 and 6.75.
        /// The large size is 12 points everywhere.
        /// </summary>
        protected static float smallSize = Utility.IsPocketPC ? 7f : 6.25f;
        protected static float normalSize = Utility.IsPocketPC ? 8f : 6.75f;
        protected static float largeSize = 12f;
        public static Font FontSmall = new Font("Arial", smallSize, FontStyle.Regular);
        public static Font FontSmallBold = new Font("Arial", smallSize, FontStyle.Bold);

        public static Font FontBold = new Font("Arial", normalSize, FontStyle.Bold);
        public static Font FontBoldItalic = new Font("Arial", normalSize, FontStyle.Bold|FontStyle.Italic);
        public static Font FontBoldUnderline = new Font("Arial", normalSize, FontStyle.Bold|FontStyle.Underline);

        public static Font FontNormal = new Font("Arial", normalSize, FontStyle.Regular);
        public static Font FontNormalUnderline = new Font("Arial", normalSize, FontStyle.Underline);
        /// <summary>
        /// Same settings as FontNormal, but a separate Font object.
        /// </summary>
        public static Font FontNormalEdit = new Font("Arial", normalSize, FontStyle.Regular);
        public static Font FontItalic = new Font("Arial", normalSize, FontStyle.Italic);

        public static Font FontTallBold = new Font("Arial", largeSize, FontStyle.Bold);
        #endregion

        #region Color constants...
        public static Color ColorInactiveShading = Color.LightGray;
        /// <summary>
        /// ShadingBrush is built from this color. Fill focus and ListItemHandler use it for the
        /// focused row.
        /// </summary>
        public static Color ColorShading = Color.Orange;
        public static Color ColorSeparatorLine = Color.LightGray;
        #endregion

        #region static Colors/Brushes/Pens...
        /// <summary>
        /// These brush and pen objects are shared by every caller that draws with them.
        /// </summary>
        public static SolidBrush BlackBrush = new SolidBrush(Color.Black);
        public static SolidBrush DimGrayBrush = new SolidBrush(Color.DimGray);
        public static SolidBrush WhiteBrush = new SolidBrush(Color.White);
        public static SolidBrush RedBrush = new SolidBrush(Color.Red);
        public static SolidBrush BlueBrush = new SolidBrush(Color.Blue);
        public static SolidBrush GreenBrush = new SolidBrush(Color.DarkGreen);
        public static SolidBrush DkGreenBrush = new SolidBrush(Color.Green);
        public static SolidBrush DkBluBrush = new SolidBrush(Color.DarkBlue);
        public static SolidBrush OrangeBrush = new SolidBrush(Color.Orange);
        public static SolidBrush GrayBrush = new SolidBrush(Color.FromArgb(192, 192, 192));
        public static SolidBrush ShadingBrush = new SolidBrush(ColorShading);
        public static SolidBrush InactiveShadingBrush = new SolidBrush(ColorInactiveShading);
        public static Pen BlackPen = new Pen(Color.Black);
        public static Pen WhitePen = new Pen(Color.White);
        /// <summary>
        /// Draws the focus outline for RenderFocusType.Rectangle.
        /// </summary>
        public static Pen OrangePen = new Pen(Color.Orange);
        /// <summary>
        /// Draws the separator line on a row's bottom pixel line.
        /// </summary>
        public static Pen SeparatorLinePen = new Pen(ColorSeparatorLine);
        #endregion
    }
}
