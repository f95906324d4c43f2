/*
 * Drives the running program through App to open each hot list and news feed and one story of
 * each. The titles the program shows are compared with the item titles in the feed files under the
 * data folder, which are the files the program's feed URLs serve. The news test then points one
 * feed URL at a reply that is not RSS to check the error path. It restores the URLs afterwards
 * because Utility.Properties is static and shared with the other test classes of the "ui"
 * collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DraraRex.Controls;
using DraraRex.Data;
using DraraRex.Forms;
using DraraRex.Miscellaneous;
using Xunit;

namespace DraraRex.Tests
{
    /// <summary>
    /// The hot list and news feeds and their stories.
    /// </summary>
    [Collection("ui")]
    public class FeedTests
    {
        /// <summary>
        /// Reads the feed file straight from disk, so the expected list does not depend on the
        /// program. It takes the title element of each item in document order. An item with no
        /// title yields null, because the explicit string cast of a missing XElement gives null.
        /// </summary>
        private static List<string> FeedTitles(string file)
        {
            return XDocument.Load(Path.Combine(App.DataFolder, "feeds", file)).Descendants("item").Select(i => (string)i.Element("title")).ToList();
        }

        /// <summary>
        /// Chooses a list entry, checks the feed screen it opens and opens its last story.
        /// </summary>
        private static void OpenFeed(App app, int index, MainForm.ViewModes list, MainForm.ViewModes story, RssFeedBase feed, string file)
        {
            // The chosen entry must open the feed's own list view. Titles must match the file
            // exactly and in the same order, with one story per title.
            app.Choose(index);
            Assert.Equal(list, app.View);
            Assert.Equal(FeedTitles(file), feed.Titles);
            Assert.Equal(feed.Titles.Count, feed.Stories.Count);

            // The last story is opened, so an off-by-one at the end of the list shows up; with 10
            // items this chooses index 9.
            int last = feed.Titles.Count - 1;
            app.Choose(last);
            Assert.Equal(story, app.View);
            // The detail viewer's private title label must show the title that was chosen, and
            // that story's text must not be empty.
            DetailViewerControl viewer = app.Field<DetailViewerControl>("ctrlDetailViewer");
            Assert.Equal(feed.Titles[last], Reflect.Field<Label>(viewer, "labelTitle").Text);
            Assert.NotEqual("", feed.Stories[last]);

            // The first Back returns to the feed list. The second returns to the menu the feed was
            // chosen from, so the caller can choose the next entry there.
            app.Back();
            Assert.Equal(list, app.View);
            app.Back();
        }

        [Fact]
        public void HotListTVShowsAndMoviesOpenTheirStories()
        {
            using (App app = new App())
            {
                app.SetUp();
                app.Click("menuListingsMain");
                // Entry 3 of the main page is the hot list menu. Its entries 0 and 1 are the TV
                // show and movie feeds.
                app.Choose(3);
                Assert.Equal(MainForm.ViewModes.HotList, app.View);
                OpenFeed(app, 0, MainForm.ViewModes.HotListTVShows, MainForm.ViewModes.HotListTVShowDetail, HotListTVShows.Instance, "hotlist_shows.xml");
                // Both Backs in OpenFeed must land on the hot list menu again before the movies
                // entry can be chosen.
                Assert.Equal(MainForm.ViewModes.HotList, app.View);
                OpenFeed(app, 1, MainForm.ViewModes.HotListMovies, MainForm.ViewModes.HotListMovieDetail, HotListMovies.Instance, "hotlist_movies.xml");
            }
        }

        [Fact]
        public void NewsListsOpenTheirStoriesAndAnUnreadableFeedGivesNoList()
        {
            using (App app = new App())
            {
                app.SetUp();
                app.Click("menuListingsMain");
                // Entry 4 of the main page is the news menu. All four news feeds are opened from
                // it in turn.
                app.Choose(4);
                Assert.Equal(MainForm.ViewModes.News, app.View);
                OpenFeed(app, 0, MainForm.ViewModes.NewsEntertainment, MainForm.ViewModes.NewsEntertainmentDetail, NewsEntertainment.Instance, "news_entertainment.xml");
                OpenFeed(app, 1, MainForm.ViewModes.NewsWatercooler, MainForm.ViewModes.NewsWatercoolerDetail, NewsWatercooler.Instance, "news_watercooler.xml");
                OpenFeed(app, 2, MainForm.ViewModes.NewsInsider, MainForm.ViewModes.NewsInsiderDetail, NewsInsider.Instance, "news_insider.xml");
                OpenFeed(app, 3, MainForm.ViewModes.NewsSoaps, MainForm.ViewModes.NewsSoapsDetail, NewsSoaps.Instance, "news_soaps.xml");

                // The listings page is no feed: its reply is not RSS.
                Utility.Properties[Constants.NewsSoapNewsLabel] = App.BaseUrl + "service.asp";
                // The finally block puts every feed URL back, even when an assert fails, so later
                // tests do not fetch the listings page as the soaps feed.
                try
                {
                    app.Choose(3);
                    // With the unreadable reply, the program shows its general error, stays on the
                    // news menu and keeps no soaps titles.
                    Assert.Equal("General Error Processing Results", app.Messages.Last());
                    Assert.Equal(MainForm.ViewModes.News, app.View);
                    Assert.Empty(NewsSoaps.Instance.Titles);
                }
                finally
                {
                    App.PointAt(App.BaseUrl);
                }
            }
        }
    }
}
