/*
 * Covers the first start: the welcome screen, personal information, home location and provider
 * choice, ending on the listings grid. It also checks what a restart reads back. One test sets
 * DEVICE_PHONE_NUMBER to show that a known device number is taken read-only, with no confirm
 * question, and clears it in finally. The other test enters each field, checks each refusal
 * message and screen, then checks the user record App reports. With App(true), it confirms the
 * saved profile opens on page one.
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
    /// The start and the first-time setup.
    /// </summary>
    [Collection("ui")]
    public class SetupTests
    {
        [Fact]
        public void StartShowsWelcomeWithTheDevicesNumberReadOnly()
        {
            Environment.SetEnvironmentVariable("DEVICE_PHONE_NUMBER", "15557654321");
            try
            {
                using (App app = new App())
                {
                    Assert.Equal(MainForm.ViewModes.Welcome, app.View);
                    WelcomeControl welcome = app.Field<WelcomeControl>("ctrlWelcome");
                    // The leading 1 is dropped, so 15557654321 shows as the ten digits 5557654321.
                    Assert.Equal("5557654321", welcome.textPhone.Text);
                    Assert.True(welcome.textPhone.ReadOnly);

                    // The device's own number needs no confirming.
                    app.Click("menuWelcomeNext");
                    Assert.Equal(MainForm.ViewModes.PersonalInfo, app.View);
                    // No message box appears at all, unlike the typed number in the next test,
                    // which needs a Yes.
                    Assert.Empty(app.Messages);
                    Assert.Equal("5557654321", Profile.Instance.PhoneNumber);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_PHONE_NUMBER", null);
            }
        }

        [Fact]
        public void FirstTimeSetupRefusesBadInputThenOpensTheListingsAndSurvivesARestart()
        {
            using (App app = new App())
            {
                WelcomeControl welcome = app.Field<WelcomeControl>("ctrlWelcome");
                // Without the variable, the number is editable.
                Assert.False(welcome.textPhone.ReadOnly);
                welcome.textPhone.Text = "555123";
                app.Click("menuWelcomeNext");
                // 555123 has six digits, short of the ten required, so the welcome screen stays
                // with exactly one message.
                Assert.Equal("Please enter your 10 digit mobile phone number.", app.Messages.Single());
                Assert.Equal(MainForm.ViewModes.Welcome, app.View);

                welcome.textPhone.Text = app.Phone;
                // Yes is set before Next, for the question that repeats the number in angle
                // brackets.
                app.Answer(DialogResult.Yes);
                app.Click("menuWelcomeNext");
                Assert.Contains("<" + app.Phone + ">", app.Messages.Last());
                Assert.Equal(MainForm.ViewModes.PersonalInfo, app.View);

                PersonalInformationControl info = app.Field<PersonalInformationControl>("ctrlPersonalInfo");
                Reflect.Field<TextBox>(info, "textName").Text = "Pat Doe";
                Reflect.Field<TextBox>(info, "textBirthMonth").Text = "02";
                Reflect.Field<TextBox>(info, "textBirthDay").Text = "30";
                Reflect.Field<TextBox>(info, "textBirthYear").Text = "85";
                app.Click("menuPersonalNext");
                // February 30 is refused as an impossible date, and 28 is accepted below.
                Assert.Equal("Invalid Birth Date specified", app.Messages.Last());
                Assert.Equal(MainForm.ViewModes.PersonalInfo, app.View);

                Reflect.Field<TextBox>(info, "textBirthDay").Text = "28";
                Reflect.Field<CheckBox>(info, "checkBoxMale").Checked = true;
                app.Click("menuPersonalNext");
                Assert.Equal(MainForm.ViewModes.SetupHomeLocation, app.View);

                LocationControl location = app.Field<LocationControl>("ctrlLocation");
                Reflect.Field<TextBox>(location, "textZIP").Text = "99999";
                Reflect.Field<ComboBox>(location, "comboBoxServiceType").SelectedIndex = 0;
                app.Click("menuLocationNext");
                // With ZIP 99999 the provider download fails with the resource string's message,
                // and the screen stays.
                Assert.Equal(Utility.LoadString("Error_ProviderDownloadFailure"), app.Messages.Last());
                Assert.Equal(MainForm.ViewModes.SetupHomeLocation, app.View);

                Reflect.Field<TextBox>(location, "textZIP").Text = "90210";
                app.Click("menuLocationNext");
                Assert.Equal(MainForm.ViewModes.SelectHomeProvider, app.View);
                // Done picks the first listed provider without any list move, and its service ID,
                // 501, reaches the user record.
                Assert.Equal("Metro Cable", Profile.Instance.HomeDetail.Providers[0].Name);

                app.Click("menuSelectProviderDone");
                Assert.Equal(MainForm.ViewModes.GridListings, app.View);
                Assert.Equal(15, app.Grid.Listings.Channels.Count);
                Assert.Equal("10001", app.Grid.Listings.Channels[0].SourceID);
                Assert.Equal("90210", app.User.HomeZip);
                Assert.Equal(501, app.User.HomeServiceID);
                Assert.Equal("Pat Doe", app.User.Config["Name"]);
                // The birth date is sent as YYMMDD, so 85, 02 and 28 give 850228.
                Assert.Equal("850228", app.User.Config["DOB"]);
                // Four messages in total: the short number, the phone confirmation, the bad date
                // and the download failure.
                Assert.Equal(4, app.Messages.Count);
            }

            // The restart opens on page one with the profile saved by the first run, skipping the
            // welcome screen.
            using (App app = new App(true))
            {
                Assert.Equal(MainForm.ViewModes.PageOne, app.View);
                Assert.True(Profile.Instance.Initialized);
                Assert.Equal("Pat Doe", Profile.Instance.Name);
                Assert.Equal("HOME", Profile.Instance.CurrentProfileName);
                // The home provider's 15 channel sources match the 15 grid channels seen before
                // the restart.
                Assert.Equal(15, Profile.Instance.HomeDetail.SelectedServiceProvider.ChannelSources.Count);
            }
        }
    }
}
