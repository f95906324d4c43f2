using System;
using System.Windows.Forms;
using DraraRex.Controls;
using DraraRex.Data;
using DraraRex.Forms;
using Xunit;

namespace DraraRex.Tests
{
    [Collection("ui")]
    public class SetupTests
    {
        [Fact]
        public void NewUserSetsUpAndTheProfileSurvivesARestart()
        {
            using (App app = new App())
            {
                Assert.Equal(MainForm.ViewModes.Welcome, app.View);
                app.SetUp();
                Assert.Equal(MainForm.ViewModes.GridListings, app.View);
                Assert.True(app.Grid.Listings.Channels.Count > 0);
                Assert.Equal("90210", app.User.HomeZip);
            }
            using (App app = new App(true))
            {
                Assert.Equal(MainForm.ViewModes.PageOne, app.View);
                Assert.Equal("Pat Doe", Profile.Instance.Name);
                Assert.Equal("501", Profile.Instance.HomeDetail.SelectedServiceID);
            }
        }
    }
}
