/*
 * Walks each settings screen from the main page's Settings entry. It checks that edits reach the
 * Profile singleton, the profile cache file and the user record reported by App.User. OpenSettings
 * picks main-page entry 5, Settings, then the settings entry by index: 0 personal info, 1
 * location, 2 favourite channels and 3 reminder preferences. The location test also covers the
 * profile change event, the Yes/No question after an away provider is picked, and saving on Back.
 * The reminder test checks that saved preferences shape the next reminder sent.
 */
using System.Collections.Generic;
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
    /// The settings screens.
    /// </summary>
    [Collection("ui")]
    public class SettingsTests
    {
        private static void OpenSettings(App app, int index)
        {
            app.Click("menuListingsMain");
            app.Choose(5);
            Assert.Equal(MainForm.ViewModes.Settings, app.View);
            app.Choose(index);
        }

        /// <summary>
        /// On a smartphone, where the phone number may be edited too.
        /// </summary>
        [Fact]
        public void PersonalInformationIsEditedAndSaved()
        {
            // Forces the smartphone layout, and the finally block restores true for later tests.
            Utility.IsPocketPC = false;
            try
            {
                using (App app = new App())
                {
                    app.SetUp();
                    OpenSettings(app, 0);
                    Assert.Equal(MainForm.ViewModes.PersonalInfo, app.View);
                    // While this screen is open, the save/close menu replaces the form's menu.
                    Assert.Same(app.Field<MainMenu>("mainMenuSaveClose"), app.Form.Menu);

                    PersonalInformationControl info = app.Field<PersonalInformationControl>("ctrlPersonalInfo");
                    Assert.Equal("Pat Doe", Reflect.Field<TextBox>(info, "textName").Text);
                    Reflect.Field<TextBox>(info, "textName").Text = "Sam Roe";
                    Reflect.Field<TextBox>(info, "textBirthYear").Text = "04";
                    Reflect.Field<TextBox>(info, "textPhone").Text = "555-987-6543";
                    app.Click("menuSaveCloseSave");

                    Assert.Equal(MainForm.ViewModes.Settings, app.View);
                    Profile cached = new Profile();
                    // A fresh Profile loaded straight from the cache file shows that the save
                    // reached storage, not just the in-memory singleton.
                    Assert.True(new CacheFileTool(CacheFileTool.CalcCacheFileName("profile")).Load(cached));
                    Assert.Equal("Sam Roe", cached.Name);
                    Assert.Equal("04", cached.BirthYear);
                    // The phone number is stored as digits only, so 555-987-6543 becomes
                    // 5559876543.
                    Assert.Equal("5559876543", cached.PhoneNumber);
                }
            }
            finally
            {
                Utility.IsPocketPC = true;
            }
        }

        [Fact]
        public void LocationSwitchesToAwayEditsItRestoresOnNoAndSavesOnBack()
        {
            using (App app = new App())
            {
                app.SetUp();
                OpenSettings(app, 1);
                Assert.Equal(MainForm.ViewModes.SettingsLocation, app.View);
                SettingsLocationControl settings = app.Field<SettingsLocationControl>("ctrlSettingsLocation");

                // Listeners see the new profile.
                string notified = null;
                // The handler receives the Profile as sender and records its current profile name
                // as listeners see it when the event is raised.
                Profile.Instance.GARLATOProfileDetailChanged += sender => notified = ((Profile)sender).CurrentProfileName;
                // Down then Enter on the location list makes AWAY the current profile.
                app.Press(settings, Keys.Down, Keys.Enter);
                Assert.Equal("AWAY", Profile.Instance.CurrentProfileName);
                Assert.Equal("AWAY", notified);
                // Right then Enter opens the away location's setup screen.
                app.Press(settings, Keys.Right, Keys.Enter);
                Assert.Equal(MainForm.ViewModes.SetupAwayLocation, app.View);

                LocationControl location = app.Field<LocationControl>("ctrlLocation");
                Reflect.Field<TextBox>(location, "textZIP").Text = "10001";
                // Service type index 1 is later read back as Satellite.
                Reflect.Field<ComboBox>(location, "comboBoxServiceType").SelectedIndex = 1;
                app.Click("menuLocationNext");
                Assert.Equal(MainForm.ViewModes.SelectAwayProvider, app.View);
                // The reply is set before the click that raises the question.
                app.Answer(DialogResult.Yes);
                app.Click("menuSelectProviderDone");
                Assert.Contains("change your AWAY Service Provider", app.Messages.Last());
                Assert.Equal(MainForm.ViewModes.SettingsLocation, app.View);
                // After Yes, the away detail already holds service ID 502 for ZIP 10001.
                Assert.Equal("502", Profile.Instance.AwayDetail.SelectedServiceID);

                // Answering No puts the away location back as it was, also after Back from the
                // provider screen.
                app.Press(settings, Keys.Enter);
                Reflect.Field<TextBox>(location, "textZIP").Text = "90210";
                Reflect.Field<ComboBox>(location, "comboBoxServiceType").SelectedIndex = 2;
                app.Click("menuLocationNext");
                app.Click("menuSelectProviderBack");
                app.Click("menuLocationNext");
                app.Answer(DialogResult.No);
                app.Click("menuSelectProviderDone");
                // All three away fields return to the values accepted with Yes (10001, Satellite
                // and Hilltop Dish), not the 90210 and index 2 just typed.
                Assert.Equal("10001", Profile.Instance.AwayDetail.ProfileZIP);
                Assert.Equal("Satellite", Profile.Instance.AwayDetail.ProfileServiceType);
                Assert.Equal("Hilltop Dish", Profile.Instance.AwayDetail.SelectedServiceProvider.Name);

                // Back saves, and after it the user record shows location 1 with the away ZIP and
                // service ID.
                app.Back();
                Assert.Equal(MainForm.ViewModes.Settings, app.View);
                Assert.Equal(1, app.User.Location);
                Assert.Equal("10001", app.User.AwayZip);
                Assert.Equal(502, app.User.AwayServiceID);
                // The current profile is now AWAY, whose provider has 14 channel sources.
                Assert.Equal(14, Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources.Count);
            }
        }

        [Fact]
        public void FavoriteChannelsAreTickedAndSaved()
        {
            using (App app = new App())
            {
                app.SetUp();
                OpenSettings(app, 2);
                Assert.Equal(MainForm.ViewModes.FavoriteChannels, app.View);
                FavoriteChannelControl favorites = app.Field<FavoriteChannelControl>("ctrlFavoriteChannels");
                // Enter, Right, Enter ticks the first two channels, which become the saved
                // favourites 10001 and 10006.
                app.Press(favorites, Keys.Enter, Keys.Right, Keys.Enter);

                // Right past the last channel, then Enter before the next paint, ticks nothing.
                List<FavoriteChannelItem> items = Reflect.Field<List<FavoriteChannelItem>>(favorites, "Items");
                // With the cursor on item 1, Count minus 2 presses reach the last item. For
                // example, with 15 items, 13 presses land on item 14.
                for (int i = 2; i < items.Count; i++)
                    app.Press(favorites, Keys.Right);
                // Direct OnKeyDown calls send Right past the end and then Enter with nothing
                // between them, and the saved set shows that this Enter ticked nothing.
                Reflect.Call(favorites, "OnKeyDown", new KeyEventArgs(Keys.Right));
                Reflect.Call(favorites, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                app.Click("menuSaveCloseSave");

                Assert.Equal("Your request has been saved", app.Messages.Last());
                Assert.Equal(MainForm.ViewModes.Settings, app.View);
                // Sorted first, so the check does not depend on stored order.
                Assert.Equal(new[] { "10001", "10006" }, app.User.HomeFavorites.OrderBy(id => id));
            }
        }

        [Fact]
        public void ReminderPreferencesAreSavedAndSentWithTheNextReminder()
        {
            using (App app = new App())
            {
                app.SetUp();
                OpenSettings(app, 3);
                Assert.Equal(MainForm.ViewModes.ReminderPrefs, app.View);
                ReminderPreferencesControl prefs = app.Field<ReminderPreferencesControl>("ctrlReminderPrefs");
                RenderedListControl remindAll = Reflect.Field<RenderedListControl>(prefs, "rlRemindAll");
                RenderedListControl notify = Reflect.Field<RenderedListControl>(prefs, "rlNotify");
                // Up, Enter on the remind-all list gives new episodes only, and Down, Down, Enter
                // on the notify list gives sixty minutes before.
                app.Press(remindAll, Keys.Up, Keys.Enter);
                app.Press(notify, Keys.Down, Keys.Down, Keys.Enter);
                app.Click("menuSaveCloseSave");

                Assert.Equal(MainForm.ViewModes.Settings, app.View);
                Assert.Equal(Profile.RemindAllPreferences.NewEpisodesOnly, Profile.Instance.RemindAllPrefs);
                Assert.Equal(Profile.NotifyBeforeEpisodeStartsPreferences.SixtyMinutesBefore, Profile.Instance.NotifyBeforeEpisodeStartsPrefs);

                app.Back();
                app.Choose(0);
                for (int i = 0; i < 4; i++)
                    app.Press(app.Grid, Keys.Down);
                // Back, then entry 0 opens the grid, four Down presses move to a show, and
                // Selected picks it for a reminder.
                app.Selected();
                app.Answer(DialogResult.No);
                app.Click("menuListingsRemind");
                // Exactly one reminder was sent, and its 60-minute lead comes from the saved
                // notify preference.
                ListingsServer.Reminder reminder = app.User.Reminders.Single();
                Assert.Equal(60, reminder.LeadMinutes);
                Assert.False(reminder.AllEpisodes);
                Assert.False(reminder.All);
            }
        }
    }
}
