/*
 * Runs searches through the main form and checks the shared SearchResults and ListingResults
 * singletons and the grid that shows them. SearchFor is the common path for text searches: it
 * opens the search menu, picks title or keyword by list index, and types into the text search
 * control. It then runs the search and asserts that the grid switched to search results. The
 * date/time test drives its control by key presses. It checks the listings request that results,
 * the refusal of a past time, and that the channel stops at the last one.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DraraRex.Controls;
using DraraRex.Data;
using DraraRex.Forms;
using DraraRex.Miscellaneous;
using Xunit;

namespace DraraRex.Tests
{
    /// <summary>
    /// Search by title, keyword and date/time.
    /// </summary>
    [Collection("ui")]
    public class SearchTests
    {
        private static void SearchFor(App app, int byIndex, string text)
        {
            app.Click("menuListingsSearch");
            Assert.Equal(MainForm.ViewModes.Search, app.View);
            // Index 0 is by title, 1 by keyword and 2 by date/time.
            app.Choose(byIndex);
            app.Field<SearchByTextControl>("ctrlSearchByText").textSearchBy.Text = text;
            app.Click("menuSearchSearch");
            Assert.Equal(MainForm.ViewModes.GridListings, app.View);
            // SearchFor asserts only the screen change, and callers check what was found.
            Assert.Equal(GARLATOGridControl.Categories.Search, app.Grid.DataCategory);
        }

        [Fact]
        public void SearchByTitleAndKeywordWithNextDayAndNoResults()
        {
            using (App app = new App())
            {
                app.SetUp();
                SearchFor(app, 0, "zebra");
                Assert.All(SearchResults.Instance.Channels, c => Assert.Equal("Zebra Patrol", c.Shows[0].Name));
                // The last title searched is kept on the profile singleton.
                Assert.Equal("zebra", Profile.Instance.LastSearchTitle);

                // Next Day searches the whole next day: six airings on three channels.
                app.Click("menuListingsNextDay");
                // Next Day moves the grid to midnight tomorrow, since the expected value is
                // DateTime.Today plus one day, not now plus one day.
                Assert.Equal(DateTime.Today.AddDays(1), app.Grid.DateCurrentView);
                // Each entry in Channels holds one airing, so six entries come from only three
                // distinct source IDs.
                Assert.Equal(6, SearchResults.Instance.Channels.Count);
                Assert.All(SearchResults.Instance.Channels, c => Assert.Equal("Zebra Patrol", c.Shows[0].Name));
                Assert.Equal(new[] { "10003", "10006", "10015" }, SearchResults.Instance.Channels.Select(c => c.SourceID).Distinct().OrderBy(id => id));

                // A keyword matches episode titles and descriptions too. A new search shows today.
                SearchFor(app, 1, "lighthouse");
                // A new search resets the date to now, rounded by the app's own helper, instead of
                // keeping the next day left by the previous search.
                Assert.Equal(Utility.GARLATORoundDateTime(DateTime.Now), app.Grid.DateCurrentView);
                Assert.Equal(SearchResults.SearchModes.Keyword, SearchResults.Instance.SearchMode);
                app.Click("menuListingsNextDay");
                Assert.Equal(3, SearchResults.Instance.Channels.Count);
                // Names are compared lower-cased, so none of the three keyword hits has the word
                // in its show name in any case.
                Assert.DoesNotContain(SearchResults.Instance.Channels, c => c.Shows[0].Name.ToLower().Contains("lighthouse"));

                SearchFor(app, 0, "lighthouse");
                app.Click("menuListingsNextDay");
                // A title search for the same word finds nothing that day, which confirms the
                // keyword hits matched on other text.
                Assert.Empty(SearchResults.Instance.Channels);
            }
        }

        [Fact]
        public void SearchByDateTimeOpensTheGridThereAndRefusesAPastTime()
        {
            using (App app = new App())
            {
                app.SetUp();
                app.Click("menuListingsSearch");
                app.Choose(2);
                Assert.Equal(MainForm.ViewModes.SearchByDateTime, app.View);
                SearchByDateTimeControl search = app.Field<SearchByDateTimeControl>("ctrlSearchDateTime");
                // The control's starting date is the reference for every later date check, instead
                // of the clock.
                DateTime start = search.SearchDate;

                // Tomorrow, same time, from the second channel.
                app.Press(search, Keys.Right, Keys.Down, Keys.Down, Keys.Down, Keys.Right, Keys.Right);
                Assert.Equal("10006", search.ChannelSourceID);
                app.Click("menuSearchSearch");
                Assert.Equal(MainForm.ViewModes.GridListings, app.View);
                Assert.Equal(start.AddDays(1), app.Grid.DateCurrentView);
                // The listings request's date ticks must be the app's encoded form of the chosen
                // time, so the grid and the request agree.
                Assert.Equal(Utility.GARLATODateTime(start.AddDays(1)), ListingResults.Instance.DateTicks);
                Assert.Equal("10006", ListingResults.Instance.Channels[0].SourceID);
                Show first = ListingResults.Instance.Channels[0].Shows[0];
                // The first show must be the one airing at the chosen time: it started at or
                // before it, and start plus Duration minutes is after it. For example, a 21:30
                // start with 60 minutes covers 22:00.
                Assert.True(first.StartDate <= start.AddDays(1) && first.StartDate.AddMinutes(first.Duration) > start.AddDays(1));

                // A new visit starts over on all channels.
                app.Click("menuListingsSearch");
                app.Choose(2);
                // Reopening resets the channel to ALL with an empty source ID, so the earlier pick
                // of 10006 is not kept.
                Assert.Equal("ALL", search.ChannelString);
                Assert.Equal("", search.ChannelSourceID);
                app.Press(search, Keys.Down, Keys.Left);
                app.Click("menuSearchSearch");
                // The refused time leaves the user on the same screen, with a message and focus on
                // the control.
                Assert.Equal("Please select a valid date and time.", app.Messages.Last());
                Assert.Equal(MainForm.ViewModes.SearchByDateTime, app.View);
                Assert.True(search.Focused);

                // Right on the last channel keeps it.
                Channel last = Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.Values.Last();
                app.Press(search, Keys.Down, Keys.Down);
                // Presses Right once more than there are channels, so from ALL it reaches the last
                // channel and then tries to go past it. With 15 channels that is 16 presses.
                for (int i = 0; i <= Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.Count; i++)
                    app.Press(search, Keys.Right);
                // The channel text is the number, a space and the alternate name.
                Assert.Equal(last.Number + " " + last.AltName, search.ChannelString);
                Assert.Equal(last.SourceID, search.ChannelSourceID);
            }
        }
    }
}
