/*
 * Drives the screen controls directly, without showing them, to pin their rules: the listing
 * grid's paging, the birth-date, favourite-channel and location checks, and the rendered list's
 * scrolling and tap mapping. Each test builds its inputs by hand, reaches private fields and
 * methods through Reflect, and collects message-box text through MessageBoxes so the order of
 * error messages can be asserted. Tests that read or write the shared Profile.Instance call
 * App.ResetProfile before and after. Being in the "ui" xUnit collection, these tests never run in
 * parallel with the data tests that share the same singletons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DraraRex.Controls;
using DraraRex.Controls.Rendered_List_Handlers;
using DraraRex.Data;
using DraraRex.Forms;
using DraraRex.Miscellaneous;
using Xunit;

namespace DraraRex.Tests
{
    /// <summary>
    /// The rules of the screens.
    /// </summary>
    [Collection("ui")]
    public class ControlRuleTests
    {
        [Fact]
        public void TheGridPagesBackButNotBeforeTheCurrentHalfHourAndStepsSearchesByDay()
        {
            // Rounded to the half hour so it matches the grid's own view start exactly; every
            // later DateCurrentView comparison relies on that equality.
            DateTime now = Utility.GARLATORoundDateTime(DateTime.Now);
            ListingResultsBase listings = new ListingResultsBase();
            ChannelSourceID channel = new ChannelSourceID();
            Show show = new Show();
            show.StartDate = now;
            show.Duration = 60;
            channel.Shows.Add(show);
            listings.Channels.Add(channel);

            using (GARLATOGridControl grid = new GARLATOGridControl(new MainMenu()))
            {
                List<TVGLUpdateInfo> updates = new List<TVGLUpdateInfo>();
                grid.GARLATOUpdateListings += (sender, info) => updates.Add(info);
                // At the current half hour Left is refused, the view stays put and no update event
                // is raised.
                grid.InitializeSettings(GARLATOGridControl.Categories.All, listings, now);
                Assert.False(grid.GridMoveLeft());
                Assert.Equal(now, grid.DateCurrentView);
                Assert.Empty(updates);

                // In Search the grid pages by whole days: Right jumps to midnight tomorrow, stores
                // that time in milliseconds in SearchResults.Instance.DateTicks and raises one
                // update flagged as a search update.
                grid.Category = GARLATOGridControl.Categories.Search;
                Assert.True(grid.GridMoveRight());
                Assert.Equal(DateTime.Today.AddDays(1), grid.DateCurrentView);
                Assert.Equal(Utility.GARLATODateTime(DateTime.Today.AddDays(1)), SearchResults.Instance.DateTicks);
                Assert.True(updates.Single().SearchUpdate);

                // Back to today resumes at the current half hour, and no further.
                Assert.True(grid.GridMoveLeft());
                // The view comes back to the rounded current time rather than today's midnight.
                Assert.Equal(now, grid.DateCurrentView);
                Assert.False(grid.GridMoveLeft());
                // Two events so far: the refused move added none.
                Assert.Equal(2, updates.Count);

                // At the view start Left pages back, also when the show before began earlier.
                DateTime later = now.AddHours(2);
                channel.Shows.Clear();
                foreach (int minutes in new[] { -60, 0 })
                {
                    Show s = new Show();
                    s.StartDate = later.AddMinutes(minutes);
                    s.Duration = 60;
                    channel.Shows.Add(s);
                }
                // The view starts two hours ahead with a show starting an hour before it, so Left
                // lands one hour back and raises the third update.
                grid.InitializeSettings(GARLATOGridControl.Categories.All, listings, later);
                Assert.True(grid.GridMoveLeft());
                Assert.Equal(later.AddHours(-1), grid.DateCurrentView);
                Assert.Equal(3, updates.Count);
            }
        }

        [Fact]
        public void BirthDatesAreReadAs19yyThen20yy()
        {
            // Starts from a blank profile so no saved birth date affects validation.
            App.ResetProfile();
            using (MessageBoxes boxes = new MessageBoxes())
            using (PersonalInformationControl info = new PersonalInformationControl())
            {
                // Fills the three private text boxes and returns the control's verdict; each
                // failing case adds one message box.
                Func<string, string, string, bool> validate = (month, day, year) =>
                {
                    Reflect.Field<TextBox>(info, "textBirthMonth").Text = month;
                    Reflect.Field<TextBox>(info, "textBirthDay").Text = day;
                    Reflect.Field<TextBox>(info, "textBirthYear").Text = year;
                    return info.Validate();
                };

                // 1900 was no leap year, 2000 was.
                Assert.True(validate("02", "29", "00"));
                // All three fields blank is accepted and, like the valid date above, shows no
                // message.
                Assert.True(validate("", "", ""));
                Assert.Empty(boxes.Messages);
                // Year "01" is read as 2001, which has no 29 February.
                Assert.False(validate("02", "29", "01"));
                Assert.False(validate("13", "01", "85"));
                Assert.False(validate("01", "32", "85"));
                Assert.False(validate("01", "", "85"));
                // One message per rejected case, in order: bad leap day, month 13, day 32, then
                // the missing day reported as a bad birth date.
                Assert.Equal(new[] { "Invalid Birth Date specified", "Invalid Month Specified", "Invalid Day", "Invalid Birth Date specified" }, boxes.Messages);
            }
            App.ResetProfile();
        }

        /// <summary>
        /// Builds a channel with only the two fields the favourites screen compares.
        /// </summary>
        private static Channel NewChannel(string sourceID, bool favorite)
        {
            Channel channel = new Channel();
            channel.SourceID = sourceID;
            channel.Favorite = favorite;
            return channel;
        }

        [Fact]
        public void FavoriteChannelChangesBecomeAddThenRemoveLines()
        {
            App.ResetProfile();
            // Both profiles get the same provider "501" with three channels, only 10001 a
            // favourite, so the home and away requests can be told apart by their key names.
            foreach (ProfileDetail detail in new[] { Profile.Instance.HomeDetail, Profile.Instance.AwayDetail })
            {
                ServiceProvider provider = new ServiceProvider();
                provider.ServiceID = "501";
                foreach (Channel channel in new[] { NewChannel("10001", true), NewChannel("10002", false), NewChannel("10003", false) })
                    provider.Channels.Add(channel.SourceID, channel);
                detail.Providers.Add(provider);
                detail.SelectedServiceID = "501";
            }

            using (FavoriteChannelControl favorites = new FavoriteChannelControl())
            {
                Profile.Instance.CurrentProfileName = "HOME";
                favorites.Initialize();
                // The private item list, in channel order; the test flips the selections directly.
                List<FavoriteChannelItem> items = Reflect.Field<List<FavoriteChannelItem>>(favorites, "Items");
                items[0].Selected = false;
                items[1].Selected = true;
                items[2].Selected = true;
                StringBuilder request = null;
                // The builder starts null and Validate fills it: adds come first and are
                // comma-joined, then a newline and the removals.
                Assert.True(favorites.Validate(ref request));
                Assert.Equal("add_home_fav=10002,10003\nrmv_home_fav=10001", request.ToString());
                // With no further changes Validate returns false and leaves the builder as it was.
                Assert.False(favorites.Validate(ref request));
                Assert.Equal("add_home_fav=10002,10003\nrmv_home_fav=10001", request.ToString());

                Profile.Instance.CurrentProfileName = "AWAY";
                // The same list object is read again after Initialize; only 10001 is deselected,
                // so the away request has a removal line and no add line, and it replaces the
                // earlier text.
                favorites.Initialize();
                items[0].Selected = false;
                Assert.True(favorites.Validate(ref request));
                Assert.Equal("rmv_away_fav=10001", request.ToString());
            }
            App.ResetProfile();
        }

        [Fact]
        public void LocationNeedsAFiveDigitZIPAndAServiceType()
        {
            // ZIP and service type are written into the shared profile, so it is reset on both
            // sides.
            App.ResetProfile();
            using (MessageBoxes boxes = new MessageBoxes())
            using (MainForm form = new MainForm())
            using (LocationControl location = new LocationControl())
            {
                form.Controls.Add(location);
                // Initialize switches the current profile to the one the detail belongs to and
                // keeps the stored ZIP as SavedZIP; no service type is preselected.
                location.Detail = Profile.Instance.AwayDetail;
                location.Detail.ProfileZIP = "10001";
                location.Initialize();
                Assert.Equal("AWAY", Profile.Instance.CurrentProfileName);
                Assert.Equal("10001", location.SavedZIP);
                ComboBox serviceType = Reflect.Field<ComboBox>(location, "comboBoxServiceType");
                Assert.Equal(-1, serviceType.SelectedIndex);

                TextBox zip = Reflect.Field<TextBox>(location, "textZIP");
                // Four digits fails the ZIP check; five digits then fails only on the missing
                // service type.
                zip.Text = "9021";
                Assert.False(location.Validate());
                zip.Text = "90210";
                Assert.False(location.Validate());
                Assert.Equal(new[] { "Please enter a 5 digit ZIP code.", "Please select your TV service type." }, boxes.Messages);
                // Failed validation writes nothing back to the detail.
                Assert.Equal("10001", location.Detail.ProfileZIP);

                // Index 2 of the service-type box is saved as "Broadcast", and the new ZIP is
                // written only now.
                serviceType.SelectedIndex = 2;
                Assert.True(location.Validate());
                Assert.Equal("90210", location.Detail.ProfileZIP);
                Assert.Equal("Broadcast", location.Detail.ProfileServiceType);
            }
            App.ResetProfile();
        }

        [Fact]
        public void ARenderedListScrollsToItsSelectionAndTapsInListCoordinates()
        {
            // Twenty rows of 17 pixels in a 100-pixel-high list, so the list must scroll to show
            // row 15.
            ListItemHandler handler = new ListItemHandler();
            handler.Items = Enumerable.Range(0, 20).Select(i => "Item " + i).ToList();
            handler.ItemHeight = 17;
            using (RenderedListControl list = new RenderedListControl())
            {
                list.Size = new Size(240, 100);
                list.SupportRenderedListHandler = handler;
                List<int> chosen = new List<int>();
                list.ListItemSelected += (sender, e) => chosen.Add(e.SelectedIndex);

                handler.SetSelectedIndex(15);
                list.EnsureSelectedItemVisible();
                // A tap 5 pixels from the top selects row 10, the top row after scrolling, so tap
                // positions are offset by the scroll position.
                Reflect.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                Assert.Equal(new[] { 10 }, chosen);

                // Past the last item a tap chooses nothing.
                handler.Items = handler.Items.Take(3).ToList();
                handler.SetSelectedIndex(0);
                list.EnsureSelectedItemVisible();
                // Three rows fill 3 × 17 = 51 pixels, so a tap at y = 60 hits no row and raises no
                // event.
                Reflect.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 60, 0));
                Assert.Equal(new[] { 10 }, chosen);
            }
        }
    }
}
