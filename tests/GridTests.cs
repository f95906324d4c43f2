/*
 * Drives the listings grid the way a user would. Each test starts a fresh App, runs first-time
 * setup to reach the current listings, then sends key presses and menu clicks. It checks the
 * grid's state and the shared result singletons (ListingResults, SearchResults, WatchListResults).
 * It also checks the user's record on the listings server and the message box texts. These
 * singletons and the server are shared, so the tests sit in the "ui" collection, which xUnit runs
 * one at a time. Private fields such as rcGrid, JumpToChannel and DefaultAdv are read through
 * Reflect.
 */
using System;
using System.Drawing;
using System.IO;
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
    /// The listings grid and what is reached from it.
    /// </summary>
    [Collection("ui")]
    public class GridTests
    {
        /// <summary>
        /// Kids Cartoon Land: every show of it belongs to a series.
        /// </summary>
        private const int KidsRow = 4;

        [Fact]
        public void GridMovesPagesJumpsToChannelsAndSwitchesCategories()
        {
            using (App app = new App())
            {
                app.SetUp();
                GARLATOGridControl grid = app.Grid;
                Assert.True(grid.Focused);
                // After setup, the first row is channel 10001. Row 1 is 10006, so rows follow the
                // provider's lineup order, not the ID order.
                Assert.Equal("10001", app.Selected().ChannelSourceID);

                app.Press(grid, Keys.Down);
                Assert.Equal(1, grid.SelectionRow);
                Assert.Equal("10006", app.Selected().ChannelSourceID);

                // Right steps through the row's shows, then pages the view by an hour.
                DateTime view = grid.DateCurrentView;
                // Right is pressed at most four times, stopping as soon as the view date moves.
                // This lets the selection walk across the row's shows before the view pages.
                for (int i = 0; i < 4 && grid.DateCurrentView == view; i++)
                    app.Press(grid, Keys.Right);
                // Paging must move the view by exactly one hour and request listings for that
                // time. DateTicks must equal the GARLATO form of the new start.
                Assert.Equal(view.AddMinutes(60), grid.DateCurrentView);
                Assert.Equal(Utility.GARLATODateTime(view.AddMinutes(60)), ListingResults.Instance.DateTicks);
                // Up to eight Left presses are allowed back, because Left first walks back through
                // the shows it passed before paging the view.
                for (int i = 0; i < 8 && grid.DateCurrentView != view; i++)
                    app.Press(grid, Keys.Left);
                Assert.Equal(view, grid.DateCurrentView);

                // Down past the last row reaches the ad, then PAGE DOWN, which loads the next page.
                while (grid.FocusWindow != GARLATOGridControl.FocusWindows.PageDown)
                    app.Press(grid, Keys.Down);
                // Down on PAGE DOWN loads the next page. Its first channel is the lineup entry
                // right after the first page; if RowsPerPage were 7, that would be sources[7].
                app.Press(grid, Keys.Down);
                string[] sources = Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources.ToArray();
                Assert.Equal(sources[grid.RowsPerPage], grid.Listings.Channels[0].SourceID);

                // Digits jump to a channel two seconds after the last one.
                app.Press(grid, Keys.D3, Keys.D1);
                // The jump fires when the private JumpToChannel buffer empties, at most three
                // seconds are allowed for that. Wait then lets the listings request for the jump
                // finish, so the page now starts at 10002.
                App.Pump(3000, () => Reflect.Field<string>(grid, "JumpToChannel").Length == 0);
                app.Wait();
                Assert.Equal("10002", grid.Listings.Channels[0].SourceID);
                // Digits that match no channel give "Channel not found.", and the grid keeps
                // focus.
                app.Press(grid, Keys.D6, Keys.D1);
                App.Pump(3000, () => Reflect.Field<string>(grid, "JumpToChannel").Length == 0);
                Assert.Equal("Channel not found.", app.Messages.Last());
                Assert.True(grid.Focused);

                // M picks Movies on the category bar; Enter runs its search.
                app.Press(grid, Keys.M, Keys.Enter);
                Assert.Same(SearchResults.Instance, grid.Listings);
                Assert.Equal(GARLATOGridControl.Categories.Movies, grid.DataCategory);
                Assert.Equal(SearchResults.SearchModes.Movies, SearchResults.Instance.SearchMode);
                Assert.NotEmpty(grid.Listings.Channels);
                // Each result row's first show name must start with "Movie" once any leading
                // "Prime Time " is removed.
                Assert.All(grid.Listings.Channels, c => Assert.StartsWith("Movie", c.Shows[0].Name.Replace("Prime Time ", "")));

                // A tap on a row of a later page picks the show drawn there.
                app.Click("menuListingsNextDay");
                while (grid.FocusWindow != GARLATOGridControl.FocusWindows.PageDown)
                    app.Press(grid, Keys.Down);
                app.Press(grid, Keys.Enter);
                // After PAGE DOWN on the next day's movie results, the listings start at row
                // RowsPerPage.
                Assert.Equal(grid.RowsPerPage, grid.Listings.RowNumber);
                // Refresh paints the grid so rcGrid holds the drawn area. The mouse down 5 px
                // right of and 1 px below its corner hits the first drawn row, which is channel
                // RowsPerPage on this page. OnMouseDown is called through Reflect, since the
                // method is not public.
                grid.Refresh();
                Rectangle rcGrid = Reflect.Field<Rectangle>(grid, "rcGrid");
                Reflect.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, rcGrid.X + 5, rcGrid.Y + 1, 0));
                Assert.Same(grid.Listings.Channels[grid.RowsPerPage].Shows[0], grid.SelectedProgram);
            }
        }

        [Fact]
        public void SingleChannelViewAndNextDay()
        {
            using (App app = new App())
            {
                app.SetUp();
                // Two Downs select row 2. The single channel view must then hold only that show's
                // channel.
                app.Press(app.Grid, Keys.Down, Keys.Down);
                Show selected = app.Selected();
                app.Click("menuListingsViewPrograms");
                Assert.Equal(GARLATOGridControl.Categories.SingleChannel, app.Grid.DataCategory);
                Assert.NotEmpty(ListingResults.Instance.Channels);
                Assert.All(ListingResults.Instance.Channels, c => Assert.Equal(selected.ChannelSourceID, c.SourceID));

                // Selected repaints the grid so Next Day acts on the current selection.
                app.Selected();
                app.Click("menuListingsNextDay");
                DateTime tomorrow = DateTime.Today.AddDays(1);
                // Next day starts at midnight tomorrow, and the first show begins at that same
                // time.
                Assert.Equal(tomorrow, app.Grid.DateCurrentView);
                Assert.Equal(tomorrow, ListingResults.Instance.Channels[0].Shows[0].StartDate);
                Assert.All(ListingResults.Instance.Channels, c => Assert.Equal(selected.ChannelSourceID, c.SourceID));

                // Right on the category bar wraps from the channel to All, then Favorites.
                while (app.Grid.FocusWindow != GARLATOGridControl.FocusWindows.CategoryBar)
                    app.Press(app.Grid, Keys.Up);
                app.Press(app.Grid, Keys.Right, Keys.Right);
                // Refresh before reading Category, since the grid settles its state when painted.
                app.Grid.Refresh();
                Assert.Equal(GARLATOGridControl.Categories.Favorites, app.Grid.Category);
            }
        }

        [Fact]
        public void OpeningAShowFetchesItsDescriptionForTheDetailScreen()
        {
            using (App app = new App())
            {
                app.SetUp();
                Show selected = app.Selected();
                // Listings arrive with empty descriptions. Opening the show must fill in the same
                // Show object the detail screen and its footer hold.
                Assert.Equal("", selected.Description);
                app.Press(app.Grid, Keys.Enter);

                Assert.Equal(MainForm.ViewModes.ProgramDetail, app.View);
                ProgramDetailControl detail = app.Field<ProgramDetailControl>("ctrlProgramDetail");
                Assert.Same(selected, detail.Info.CurrentProgram);
                Assert.Same(selected, detail.panelFooter.CurrentShow);
                Assert.NotEqual("", selected.Description);
                Assert.Equal("10001", detail.Info.CurrentChannel.SourceID);
            }
        }

        [Fact]
        public void RemindingASeriesMarksTheGridFillsTheWatchListAndCancelsFromTheDetailFooter()
        {
            using (App app = new App())
            {
                app.SetUp();
                for (int i = 0; i < KidsRow; i++)
                    app.Press(app.Grid, Keys.Down);
                // Zebra Patrol airs three times a day, so its week fills more than one page.
                for (int i = 0; i < 60 && app.Selected().Name != "Zebra Patrol"; i++)
                    app.Press(app.Grid, Keys.Right);
                Show show = app.Selected();
                // The Yes is queued before the click, so the box asking whether to remind for the
                // whole series is answered Yes.
                app.Answer(DialogResult.Yes);
                app.Click("menuListingsRemind");
                Assert.Contains("for all programs within this series", app.Messages.Last());
                // The server must hold exactly one reminder for this user, for the show's numeric
                // program ID, covering the whole series.
                ListingsServer.Reminder reminder = app.User.Reminders.Single();
                Assert.Equal(int.Parse(show.ProgramID), reminder.ProgramID);
                Assert.True(reminder.All);

                // Reloaded from the server, the show carries the reminder mark.
                app.Press(app.Grid, Keys.A, Keys.Enter);
                Assert.True(ListingResults.Instance.Channels.SelectMany(c => c.Shows).Single(s => s.ProgramID == show.ProgramID).HasRemind);

                app.Click("menuListingsMain");
                // Entry 2 of the main page opens the watch list. Each of its rows must come from
                // the reminded series.
                app.Choose(2);
                Assert.Equal(GARLATOGridControl.Categories.WatchList, app.Grid.Category);
                Assert.Contains(WatchListResults.Instance.Channels, c => c.Shows[0].ProgramID == show.ProgramID);
                Assert.All(WatchListResults.Instance.Channels, c => Assert.Equal(show.SeriesID, c.Shows[0].SeriesID));

                // PAGE DOWN shows the rows past the first page, PAGE UP the first page again.
                while (app.Grid.FocusWindow != GARLATOGridControl.FocusWindows.PageDown)
                    app.Press(app.Grid, Keys.Down);
                app.Press(app.Grid, Keys.Enter);
                // The watch list is longer than one page, so PAGE DOWN moves RowNumber to
                // RowsPerPage and PAGE UP brings it back to 0.
                Assert.Equal(app.Grid.RowsPerPage, WatchListResults.Instance.RowNumber);
                while (app.Grid.FocusWindow != GARLATOGridControl.FocusWindows.PageUp)
                    app.Press(app.Grid, Keys.Up);
                app.Press(app.Grid, Keys.Enter);
                Assert.Equal(0, WatchListResults.Instance.RowNumber);
                // Down moves focus off PAGE UP, so the next Enter opens a show instead of paging
                // again.
                app.Press(app.Grid, Keys.Down);

                app.Press(app.Grid, Keys.Enter);
                Assert.Equal(MainForm.ViewModes.ProgramDetail, app.View);
                ProgramDetailControl detail = app.Field<ProgramDetailControl>("ctrlProgramDetail");
                Assert.True(detail.Info.CurrentProgram.HasRemind);
                // Yes is queued for the cancel question. Enter on the footer's focused button
                // cancels the series reminder on the server and clears HasRemind on the shown
                // program.
                app.Answer(DialogResult.Yes);
                app.Press(detail.panelFooter, Keys.Enter);
                Assert.Contains("cancel all reminders", app.Messages.Last());
                Assert.Empty(app.User.Reminders);
                Assert.False(detail.Info.CurrentProgram.HasRemind);
            }
        }

        [Fact]
        public void ForwardToFriendFromTheDetailFooter()
        {
            using (App app = new App())
            {
                app.SetUp();
                Show show = app.Selected();
                app.Press(app.Grid, Keys.Enter);
                ProgramDetailControl detail = app.Field<ProgramDetailControl>("ctrlProgramDetail");
                // Right then Enter picks the footer button after the first one, which opens
                // Forward to Friend.
                app.Press(detail.panelFooter, Keys.Right, Keys.Enter);
                Assert.Equal(MainForm.ViewModes.ForwardToFriend, app.View);

                ForwardToFriendControl forward = app.Field<ForwardToFriendControl>("ctrlForwardToFriend");
                forward.textPhone.Text = "5550001111";
                forward.textMessage.Text = "Watch this, 100% " + app.Phone;
                app.Click("menuForwardToFriendForward");

                Assert.Equal(MainForm.ViewModes.ProgramDetail, app.View);
                // The server logs each forward as one tab-separated line, with the sender's phone,
                // the friend's number, the program ID and the show name. The message comes last,
                // so it is checked with EndsWith.
                string line = File.ReadAllLines(Path.Combine(App.DataFolder, "friend.log")).Last();
                Assert.Contains(app.Phone + "\t5550001111\t" + show.ProgramID + "\t" + show.Name + "\t", line);
                Assert.EndsWith("\tWatch this, 100% " + app.Phone, line);
            }
        }

        [Fact]
        public void FavoritesAddedAndDroppedFromTheGridMenu()
        {
            using (App app = new App())
            {
                app.SetUp();
                // Each Selected call repaints so the menu acts on the painted row: row 0 is 10001
                // and row 2 is 10007.
                app.Selected();
                app.Click("menuListingsAddFavorites");
                Assert.Equal("This channel has been added to your Favorite Channels", app.Messages.Last());
                app.Press(app.Grid, Keys.Down, Keys.Down);
                app.Selected();
                app.Click("menuListingsAddFavorites");
                // Favorites are sorted before comparing, so the order in which they were stored
                // does not matter.
                Assert.Equal(new[] { "10001", "10007" }, app.User.HomeFavorites.OrderBy(id => id));

                app.Press(app.Grid, Keys.F, Keys.Enter);
                Assert.Equal(GARLATOGridControl.Categories.Favorites, app.Grid.DataCategory);
                Assert.Equal(new[] { "10001", "10007" }, app.Grid.Listings.Channels.Select(c => c.SourceID));

                // Add Favorites on a channel that is already a favorite drops it, both on the
                // server and in the home profile's channel record.
                app.Selected();
                app.Click("menuListingsAddFavorites");
                Assert.Equal("This channel has been dropped from your Favorite Channels", app.Messages.Last());
                Assert.Equal(new[] { "10007" }, app.User.HomeFavorites);
                Assert.False(Profile.Instance.HomeDetail.SelectedServiceProvider.Channels["10001"].Favorite);
            }
        }

        [Fact]
        public void AWatchListShowOnAChannelOutsideTheLineupOpensWithItsMenus()
        {
            using (App app = new App())
            {
                app.SetUp();
                for (int i = 0; i < 5; i++)
                    app.Press(app.Grid, Keys.Down);
                // Five Downs reach channel 10002, and a reminder is set on its show.
                Assert.Equal("10002", app.Selected().ChannelSourceID);
                app.Click("menuListingsRemind");

                // Away on Air Broadcast, which does not carry channel 10002.
                app.Click("menuListingsMain");
                // Entry 5 then entry 1 of the main page open the location settings. The key
                // sequence there leads to editing the away location with service type 2.
                app.Choose(5);
                app.Choose(1);
                SettingsLocationControl settings = app.Field<SettingsLocationControl>("ctrlSettingsLocation");
                app.Press(settings, Keys.Down, Keys.Enter, Keys.Right, Keys.Enter);
                LocationControl location = app.Field<LocationControl>("ctrlLocation");
                Reflect.Field<TextBox>(location, "textZIP").Text = "90210";
                Reflect.Field<ComboBox>(location, "comboBoxServiceType").SelectedIndex = 2;
                app.Click("menuLocationNext");
                app.Answer(DialogResult.Yes);
                app.Click("menuSelectProviderDone");
                app.Back();
                app.Back();
                app.Choose(2);
                // Up is pressed to the top row, where the watch list holds the 10002 show.
                while (app.Grid.SelectionRow > 0)
                    app.Press(app.Grid, Keys.Up);
                Assert.Equal("10002", app.Selected().ChannelSourceID);
                // The current provider does not carry 10002, so the detail screen must open a show
                // whose channel is not in the lineup.
                Assert.False(Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.ContainsKey("10002"));

                app.Press(app.Grid, Keys.Enter);
                Assert.Equal(MainForm.ViewModes.ProgramDetail, app.View);
                // OnPopup is invoked so the menu sets its item texts. Remind must read "Cancel
                // Remind" for a reminded show.
                Reflect.Call(app.Field<MenuItem>("menuProgramDetailMenu"), "OnPopup", EventArgs.Empty);
                Assert.Equal("Cancel Remind", app.Field<MenuItem>("menuProgramDetailRemind").Text);
                // Add Favorite must neither show a message nor store an away favorite for the
                // channel missing from the lineup.
                int messages = app.Messages.Count;
                app.Click("menuProgramDetailAddFavorite");
                Assert.Equal(messages, app.Messages.Count);
                Assert.Empty(app.User.AwayFavorites);
            }
        }

        [Fact]
        public void TheDailyAdIsDownloadedBeforeListingsAndShownInTheGrid()
        {
            // Clearing the load date and the image makes App startup download the ad again before
            // the listings.
            Reflect.SetField(UpdateDefaultAdvertisement.Instance, "DateLastLoaded", DateTime.MinValue);
            UpdateDefaultAdvertisement.Instance.Image = null;
            using (App app = new App())
            {
                app.SetUp();
                Image ad = UpdateDefaultAdvertisement.Instance.Image;
                // The downloaded ad must be 215 by 34 pixels. The grid must paint that same Bitmap
                // instance through its private DefaultAdv field.
                Assert.Equal(new Size(215, 34), ad.Size);
                app.Grid.Refresh();
                Assert.Same(ad, Reflect.Field<Bitmap>(app.Grid, "DefaultAdv"));
                // A further Initialize after the ad has been loaded is expected to return false.
                Assert.False(UpdateDefaultAdvertisement.Instance.Initialize());
            }
        }
    }
}
