/*
 * Drives the main form through the App test helper to check navigation. Each main-page entry opens
 * its view, and Back returns to page one. Help and about open and close, and Back on page one
 * disposes the form. The smartphone Back key is taken by a filter only on the screen where it is
 * hooked. A request to a server that never answers shows the progress control until Return cancels
 * the queue. Each test owns its App in a using block, and the "ui" collection keeps these classes
 * from running in parallel, since they share static state such as Utility.IsPocketPC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DraraRex.Controls;
using DraraRex.Data;
using DraraRex.Forms;
using DraraRex.Miscellaneous;
using DraraRex.Server;
using Xunit;

namespace DraraRex.Tests
{
    /// <summary>
    /// The main page, help and about, Back, and a request in flight.
    /// </summary>
    [Collection("ui")]
    public class NavigationTests
    {
        [Fact]
        public void MainPageEntriesHelpAboutAndBackExits()
        {
            using (App app = new App())
            {
                app.SetUp();
                app.Click("menuListingsMain");
                // The order follows the main page list by index. Entries 0 and 2 both open the
                // grid, so the grid category tells them apart: entry 2 must show the watch list.
                MainForm.ViewModes[] entries = { MainForm.ViewModes.GridListings, MainForm.ViewModes.Search, MainForm.ViewModes.GridListings, MainForm.ViewModes.HotList, MainForm.ViewModes.News, MainForm.ViewModes.Settings, MainForm.ViewModes.Help };
                for (int index = 0; index < entries.Length; index++)
                {
                    app.Choose(index);
                    Assert.Equal(entries[index], app.View);
                    if (index == 2)
                        Assert.Equal(GARLATOGridControl.Categories.WatchList, app.Grid.Category);
                    // Back from every entry must land on page one, so the next Choose(index) again
                    // picks from the page-one list.
                    app.Back();
                    Assert.Equal(MainForm.ViewModes.PageOne, app.View);
                }

                app.Click("menuPageOneHelp");
                Assert.Equal(MainForm.ViewModes.Help, app.View);
                DetailViewerControl viewer = app.Field<DetailViewerControl>("ctrlDetailViewer");
                // Help opens in the detail viewer control, and its private title label, read by
                // reflection, must read HELP.
                Assert.Equal("HELP", Reflect.Field<Label>(viewer, "labelTitle").Text);
                // menuStoryDone closes help and about alike, each time returning to page one.
                app.Click("menuStoryDone");
                app.Click("menuPageOneAboutGARLATO");
                Assert.Equal(MainForm.ViewModes.About, app.View);
                Assert.True(app.Field<AboutDraraRexControl>("ctrlAbout").Visible);
                app.Click("menuStoryDone");

                Assert.Equal(MainForm.ViewModes.PageOne, app.View);
                app.Click("menuPageOneBack");
                // Back on page one leaves the app, so the main form is disposed rather than
                // hidden.
                Assert.True(app.Form.IsDisposed);
            }
        }

        [Fact]
        public void BackReturnsToTheParentScreenAndTheSmartphoneBackKeyIsHookedWhereStarted()
        {
            // Forces the smartphone layout, because the Back key hooking is that path. The finally
            // block puts true back so later tests in the collection see it.
            Utility.IsPocketPC = false;
            try
            {
                using (App app = new App())
                {
                    app.SetUp();
                    app.Click("menuListingsSearch");
                    app.Choose(0);
                    Assert.Equal(MainForm.ViewModes.SearchByTitle, app.View);
                    // On the title search screen no filter takes the key, and the view stays put.
                    Assert.False(BackKey());
                    Assert.Equal(MainForm.ViewModes.SearchByTitle, app.View);

                    app.Back();
                    Assert.Equal(MainForm.ViewModes.Search, app.View);
                    // Back on the Search screen, where the key is hooked, a filter claims Escape.
                    // The view change only shows after app.Wait().
                    Assert.True(BackKey());
                    app.Wait();
                    Assert.Equal(MainForm.ViewModes.PageOne, app.View);
                }
            }
            finally
            {
                Utility.IsPocketPC = true;
            }
        }

        /// <summary>
        /// The device's Back key as the program's message loop sees it; true when a filter took it.
        /// </summary>
        private static bool BackKey()
        {
            // Builds a key-down message for Escape with no window handle. FilterMessage runs it
            // through the registered message filters without dispatching it, so the return value
            // alone tells whether a filter claimed it.
            Message m = Message.Create(IntPtr.Zero, 0x0100, (IntPtr)Keys.Escape, IntPtr.Zero);
            return Application.FilterMessage(ref m);
        }

        [Fact]
        public void ARequestInFlightShowsTheProgressControlAndReturnCancelsTheQueue()
        {
            // Port 0 lets the system pick a free loopback port. The listener is started but never
            // accepts or answers, so a request to it gets no response.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // A first run completes setup and is then disposed, so the App(true) restart below
            // starts from a finished setup on page one.
            using (App first = new App())
            {
                first.SetUp();
            }
            // A restart, so the progress control is new and its animation runs.
            using (App app = new App(true))
            {
                try
                {
                    // A server that never answers, and an ad refresh due, so listings wait behind it.
                    App.PointAt("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
                    Reflect.SetField(UpdateDefaultAdvertisement.Instance, "DateLastLoaded", DateTime.MinValue);
                    RenderedListControl page = Reflect.Field<RenderedListControl>(app.Field<PageOneControl>("ctrlPageOne"), "rlPageOne");
                    page.SupportRenderedListHandler.SetSelectedIndex(0);
                    // Selecting row 0 and calling the protected OnKeyDown with Enter acts like the
                    // user opening the first page-one entry, without needing real keyboard focus.
                    Reflect.Call(page, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                    ProxyControl proxy = app.Field<ProxyControl>("ProxyControl");
                    // Focus moves to the progress control at once, before any pumping, so keys go
                    // to it while the request waits.
                    Assert.True(proxy.Focused);
                    App.Pump(500);

                    Assert.True(proxy.Visible);
                    // After 500 ms of pumping the control is showing and exactly one request is
                    // still queued.
                    Assert.Single(app.Field<Queue<ServerRequest>>("ServerRequests"));

                    // The screen underneath gets the keys back once the request is cancelled.
                    bool focusedOnCancel = false;
                    // The handler records whether the page already has focus when the cancel event
                    // is raised, which is earlier than the later Focused check.
                    proxy.ProxyRequestCancel += delegate { focusedOnCancel = page.Focused; };
                    // Return on the progress control cancels. It hides, the queue empties, and the
                    // view stays on page one instead of moving on.
                    app.Press(proxy, Keys.Return);
                    Assert.False(proxy.Visible);
                    Assert.Empty(app.Field<Queue<ServerRequest>>("ServerRequests"));
                    Assert.Equal(MainForm.ViewModes.PageOne, app.View);
                    Assert.True(focusedOnCancel);

                    // The cancelled request still completes, with an error box; the screen keeps the keys.
                    System.Threading.Thread worker = Reflect.Field<System.Threading.Thread>(proxy, "workerThread");
                    // Pumps until the private worker thread ends, for up to 10 seconds, so its
                    // error message has arrived before Messages is checked.
                    App.Pump(10000, () => !worker.IsAlive);
                    app.Wait();
                    Assert.Equal("General Error Processing Results", app.Messages.Last());
                    Assert.True(page.Focused);
                }
                finally
                {
                    // The cancelled worker still reports before it ends.
                    System.Threading.Thread worker = Reflect.Field<System.Threading.Thread>(app.Field<ProxyControl>("ProxyControl"), "workerThread");
                    // Waiting again here ensures the worker has ended even when an assertion above
                    // failed, before the address is restored and the listener stopped.
                    App.Pump(10000, () => !worker.IsAlive);
                    // PointAt is static and outlives this App, so the base address is put back for
                    // later tests.
                    App.PointAt(App.BaseUrl);
                    silent.Stop();
                }
            }
        }
    }
}
