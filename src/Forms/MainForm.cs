/*
 * Runs a single-window app whose screens are user controls stacked inside this one form.
 * SetViewMode hides every screen, creates the requested one on first use, brings it to the front,
 * initializes it, swaps in its menu and records ViewMode. Server data flows through a FIFO queue
 * of ServerRequest objects. ProcessServerRequest starts them one at a time on a shared
 * ProxyControl overlay, and control_ProxyRequestCompleted parses each result, starts the next
 * queued request, and once the queue is empty picks the next screen from ViewMode and the
 * request's tag. The form's Closing event acts as Back: MainForm_Closing cancels the close and
 * shows the parent screen, so the form only really closes from PageOne, from Welcome before setup,
 * or through an Exit menu item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DraraRex.Controls;
using DraraRex.Data;
using DraraRex.Miscellaneous;
using DraraRex.Server;
using DraraRex.Interfaces;
using System.Threading;

namespace DraraRex.Forms
{
    /// <summary>
    /// Hosts every screen as a docked child control and owns the navigation state (ViewMode,
    /// ListIndexStates, CurrentInfo) and the server request queue. The screens shown here reach
    /// navigation through events this form subscribes to and through this form's menu handlers,
    /// which call SetViewMode.
    /// </summary>
    public class MainForm : Form
    {
        #region 'ViewModes'
        /// <summary>
        /// Names every screen SetViewMode can show. The value stored in ViewMode decides which
        /// screen follows a finished server request and which screen a Back (a cancelled Closing)
        /// leads to.
        /// </summary>
        public enum ViewModes
        {
            /// <summary>
            /// First-run entry screen, shown by MainForm_Load while Profile.Instance.Initialized is
            /// false. Welcome, PersonalInfo, SetupHomeLocation and SelectHomeProvider form the
            /// setup sequence.
            /// </summary>
            Welcome,
            PersonalInfo,
            /// <summary>
            /// Landing screen once setup is done; Back on this screen really closes the form.
            /// </summary>
            PageOne,
            SetupHomeLocation,
            SelectHomeProvider,
            /// <summary>
            /// HotList, News, Settings and Search, and the hot list and news category lists, all
            /// share ctrlList and reopen at the row remembered in ListIndexStates.
            /// </summary>
            HotList,
            News,
            Settings,
            Search,
            HotListTVShows,
            HotListMovies,
            /// <summary>
            /// The detail modes read the row to show from ctrlList's current selection, so they are
            /// entered only from their category list.
            /// </summary>
            HotListTVShowDetail,
            HotListMovieDetail,
            NewsEntertainment,
            NewsEntertainmentDetail,
            NewsWatercooler,
            NewsWatercoolerDetail,
            NewsInsider,
            NewsInsiderDetail,
            NewsSoaps,
            NewsSoapsDetail,
            FavoriteChannels,
            ReminderPrefs,
            SettingsLocation,
            Help,
            SetupAwayLocation,
            SelectAwayProvider,
            ForwardToFriend,
            SearchByTitle,
            SearchByKeyword,
            SearchByDateTime,
            /// <summary>
            /// Grid screen backed by ctrlGrid, which the constructor creates instead of
            /// SetViewMode.
            /// </summary>
            GridListings,
            /// <summary>
            /// Shows CurrentInfo, which ctrlGrid_GARLATOOpenShow sets.
            /// </summary>
            ProgramDetail,
            About
        }
        #endregion

        #region 'Member Variables'
        /// <summary>
        /// Current screen, written at the end of SetViewMode. control_ProxyRequestCompleted,
        /// MainForm_Closing and several menu handlers branch on it, so it must match the visible
        /// screen.
        /// </summary>
        public MainForm.ViewModes ViewMode;
        /// <summary>
        /// Screen controls stay null until SetViewMode first shows them. After that they remain in
        /// Controls, hidden while another screen is shown, and are reused on later visits.
        /// </summary>
        protected WelcomeControl ctrlWelcome = null;
        protected PersonalInformationControl ctrlPersonalInfo = null;
        protected LocationControl ctrlLocation = null;
        protected SelectProviderControl ctrlSelectProvider = null;
        protected PageOneControl ctrlPageOne = null;
        /// <summary>
        /// Shared by every list mode. Each visit reloads its items, and the detail modes and the
        /// HotList and News completion cases read its selection.
        /// </summary>
        protected ListSelectionControl ctrlList = null;
        protected DetailViewerControl ctrlDetailViewer = null;
        protected SettingsLocationControl ctrlSettingsLocation = null;
        protected SearchByTextControl ctrlSearchByText = null;
        protected GARLATOGridControl ctrlGrid = null;
        protected ProgramDetailControl ctrlProgramDetail = null;
        protected AboutDraraRexControl ctrlAbout = null;
        protected ForwardToFriendControl ctrlForwardToFriend = null;
        protected ReminderPreferencesControl ctrlReminderPrefs = null;
        protected FavoriteChannelControl ctrlFavoriteChannels = null;
        protected SearchByDateTimeControl ctrlSearchDateTime = null;
        /// <summary>
        /// Transient overlay used by DisplayMessage; created on first use and left hidden in
        /// Controls afterwards.
        /// </summary>
        protected MessageControl ctrlMessage = null;
        /// <summary>
        /// Selected row per list mode, written by rlItemList_ListItemSelected and restored by
        /// SetViewMode. The indexer throws on a missing key, so every mode SetViewMode restores
        /// must be seeded in the constructor. MainForm_Closing zeroes entries when a list is left,
        /// so the next visit starts at the top.
        /// </summary>
        protected Dictionary<ViewModes,int> ListIndexStates = new Dictionary<ViewModes,int>();
        /// <summary>
        /// While true, MainForm_Closing cancels every close and navigates back instead.
        /// menuPageOne_Exit clears it so the next Close really ends the form.
        /// </summary>
        private bool CloseControlOnExit = true;
        /// <summary>
        /// Program shown by ProgramDetail. ctrlGrid_GARLATOOpenShow sets it before ProgramDetail is
        /// shown, either at once or after the program's details are downloaded.
        /// </summary>
        public TVGLCurrentInfo CurrentInfo;
        /// <summary>
        /// Key hook whose event closes the form, which MainForm_Closing turns into Back.
        /// SetViewMode stops it on every switch and restarts it only for some screens, and the
        /// event is subscribed only on Smartphone.
        /// </summary>
        private Miscellaneous.HookKeys hook = new DraraRex.Miscellaneous.HookKeys();
        /// <summary>
        /// Set whenever Settings is shown or a request is cancelled. The first Back from
        /// SettingsLocation afterwards saves the configuration and reloads the provider through
        /// ProcessCloseSettingsLocation, then clears this flag; a second Back goes straight to
        /// Settings.
        /// </summary>
        private bool ExecuteLoadSettings = true;
        /// <summary>
        /// Set by menuListingsAddFavorites_Click just before its save request.
        /// control_ProxyRequestCompleted shows the added or dropped message only when this flag is
        /// set and the finished request's tag is a Channel, and then clears it.
        /// </summary>
        private bool ChannelFavoriteProcess;
        /// <summary>
        /// Same pattern for Save on FavoriteChannels, matched against a SaveConfiguration tag.
        /// </summary>
        private bool FavoriteChannelProcess;
        /// <summary>
        /// Busy overlay that runs one server request at a time, created on the first request. Its
        /// Visible flag tells ProcessServerRequest whether a request is running.
        /// </summary>
        private ProxyControl ProxyControl;
        /// <summary>
        /// Pending requests in FIFO order. Only ProcessServerRequest dequeues a request to run it,
        /// and a cancel empties the queue.
        /// </summary>
        private Queue<ServerRequest> ServerRequests = new Queue<ServerRequest>();

        #endregion

        #region 'Designer Variables'
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Each MainMenu below belongs to one or more screens, and SetViewMode assigns it to
        /// this.Menu. Items that do the same thing in different menus share click handlers, wired
        /// in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenuPageOne;
        private System.Windows.Forms.MenuItem menuPageOneBack;
        private System.Windows.Forms.MenuItem menuPageOneMenu;
        private System.Windows.Forms.MainMenu mainMenuWelcome;
        private System.Windows.Forms.MenuItem menuWelcomeExit;
        private System.Windows.Forms.MenuItem menuWelcomeNext;
        private System.Windows.Forms.MainMenu mainMenuPersonalInfo;
        private System.Windows.Forms.MenuItem menuPersonalBack;
        private System.Windows.Forms.MenuItem menuPersonalNext;
        private System.Windows.Forms.MainMenu mainMenuLocation;
        private System.Windows.Forms.MenuItem menuLocationBack;
        private System.Windows.Forms.MenuItem menuLocationNext;
        private System.Windows.Forms.MainMenu mainMenuSelectProvider;
        private System.Windows.Forms.MenuItem menuSelectProviderBack;
        private System.Windows.Forms.MenuItem menuSelectProviderDone;
        private System.Windows.Forms.MenuItem menuPageOneHelp;
        private System.Windows.Forms.MenuItem menuPageOneAboutGARLATO;
        private System.Windows.Forms.MainMenu mainMenuListControl;
        private System.Windows.Forms.MenuItem menuItemSelect;
        private System.Windows.Forms.MenuItem menuItemDone;
        private System.Windows.Forms.MainMenu mainMenuDone;
        private System.Windows.Forms.MenuItem menuStoryDone;
        private System.Windows.Forms.MainMenu mainMenuSaveClose;
        private System.Windows.Forms.MenuItem menuSaveCloseSave;
        private System.Windows.Forms.MenuItem menuSaveCloseClose;
        private System.Windows.Forms.MainMenu mainMenuSearch;
        private System.Windows.Forms.MenuItem menuSearchSearch;
        private System.Windows.Forms.MenuItem menuSearchDone;
        private System.Windows.Forms.MainMenu mainMenuListings;
        private System.Windows.Forms.MenuItem menuListingsBack;
        private System.Windows.Forms.MenuItem menuListingsMenu;
        private System.Windows.Forms.MenuItem menuListingsRemind;
        private System.Windows.Forms.MenuItem menuListingsViewPrograms;
        private System.Windows.Forms.MenuItem menuListingsAddFavorites;
        private System.Windows.Forms.MenuItem menuListingsSearch;
        private System.Windows.Forms.MenuItem menuListingsHelp;
        private System.Windows.Forms.MainMenu mainMenuProgramDetail;
        private System.Windows.Forms.MenuItem menuProgramDetailBack;
        private System.Windows.Forms.MenuItem menuProgramDetailMenu;
        private System.Windows.Forms.MenuItem menuProgramDetailRemind;
        private System.Windows.Forms.MenuItem menuProgramDetailForward;
        private System.Windows.Forms.MenuItem menuProgramDetailAddFavorite;
        private System.Windows.Forms.MenuItem menuProgramDetailSearch;
        private System.Windows.Forms.MenuItem menuProgramDetailHelp;
        private System.Windows.Forms.MenuItem menuProgramDetailMain;
        private System.Windows.Forms.MainMenu mainMenuForwardToFriend;
        private System.Windows.Forms.MenuItem menuForwardToFriendForward;
        private System.Windows.Forms.MenuItem menuForwardToFriendCancel;
        /// <summary>
        /// Top title bar, docked Top. The constructor pushes it to the back of the z-order, and
        /// CheckFocus skips it.
        /// </summary>
        public DraraRex.Controls.ApplicationBar AppBar;
        private System.Windows.Forms.MenuItem menuListingsExit;
        private System.Windows.Forms.MenuItem menuListingsMain;
        private System.Windows.Forms.MenuItem menuProgramDetail_Exit;
        private System.Windows.Forms.MenuItem menuListingsNextDay;
        #endregion

        #region 'Constructors'
        /// <summary>
        /// Builds the menus, prepares DPI scaling and the grid screen, and seeds the list state. No
        /// screen is shown until MainForm_Load runs.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // InitializeComponent set AutoScaleMode to None. On Pocket PC it is switched to Dpi
            // afterwards, so the designer's 240-wide layout scales with the screen.
            if (Utility.IsPocketPC)
            {
				this.AutoScaleMode = AutoScaleMode.Dpi;
            }

            // Docking lays out controls from the back of the z-order forward. With the AppBar at
            // the back, it claims its top strip first, and every Fill-docked screen added later
            // gets only the area below it.
            AppBar.SendToBack();
            this.Text = Utility.LoadString("AppNameShort");

            // Reads the device DPI once so that Utility.ScaleX and ScaleY, used to size the
            // overlays, scale later sizes. The Graphics object is released right away.
            Graphics g = this.CreateGraphics();
            Utility.InitializeDPI(g.DpiX, g.DpiY);
            g.Dispose();

            // The grid is built here, not in SetViewMode, so GridListings and the grid and menu
            // handlers can use ctrlGrid without a null check. It receives the listings menu and
            // starts on ListingResults.
            if (ctrlGrid == null)
            {
                this.ctrlGrid = new GARLATOGridControl(this.mainMenuListings);
                this.ctrlGrid.Dock = DockStyle.Fill;
                this.Controls.Add(this.ctrlGrid);
                // These two events route grid actions back to this form. Opening a show leads to
                // program detail, and an update reloads data for the grid's category.
                this.ctrlGrid.GARLATOOpenShow += new GARLATOOpenShow(ctrlGrid_GARLATOOpenShow);
                this.ctrlGrid.GARLATOUpdateListings += new GARLATOUpdateListings(ctrlGrid_GARLATOUpdateListings);
                this.ctrlGrid.Visible = false;
                this.ctrlGrid.Listings = ListingResults.Instance;
            }

            // The app bar icon is a shortcut to PageOne.
            this.AppBar.AppBarIconClicked += new AppBarIconClicked(AppBar_AppBarIconClicked);

            // Seeds each list mode to row 0. SetViewMode reads these entries with the indexer,
            // which throws KeyNotFoundException for an unseeded mode.
            this.ListIndexStates[ViewModes.Search] = 0;
            this.ListIndexStates[ViewModes.HotList] = 0;
            this.ListIndexStates[ViewModes.News] = 0;
            this.ListIndexStates[ViewModes.HotListTVShows] = 0;
            this.ListIndexStates[ViewModes.HotListMovies] = 0;
            this.ListIndexStates[ViewModes.NewsEntertainment] = 0;
            this.ListIndexStates[ViewModes.NewsWatercooler] = 0;
            this.ListIndexStates[ViewModes.NewsInsider] = 0;
            this.ListIndexStates[ViewModes.NewsSoaps] = 0;
            this.ListIndexStates[ViewModes.Settings] = 0;
            // The hook's event is subscribed only on Smartphone. Elsewhere hook.Start and
            // hook.Stop still run, but nothing reacts to the hook.
            if (Utility.IsSmartphone)
            {
                hook.HookEvent += new DraraRex.Miscellaneous.HookKeys.HookEventHandler(HookEvent);
            }
        }
        #endregion

        #region 'Private Events'

        /// <summary>
        /// Treats the hooked key as Back. Close raises Closing, which MainForm_Closing turns into a
        /// move to the parent screen while CloseControlOnExit is true.
        /// </summary>
        private void HookEvent(HookEventArgs e, Miscellaneous.KeyBoardInfo keyBoardInfo)
        {
            this.Close();
        }

        /// <summary>
        /// Ignored until setup has finished, so the icon cannot skip the first-run screens.
        /// </summary>
        private void AppBar_AppBarIconClicked(object sender)
        {
            if (Profile.Instance.Initialized)
            {
                SetViewMode(ViewModes.PageOne);
            }
        }

        /// <summary>
        /// Chooses the first screen: PageOne for a profile that finished setup, otherwise Welcome.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (Profile.Instance.Initialized)
            {
                SetViewMode(ViewModes.PageOne);
            }
            else
            {
                SetViewMode(ViewModes.Welcome);
            }
        }

        /// <summary>
        /// Shows one screen and makes it current. Every created screen is hidden first. The target
        /// control is created and added on first use, then brought to the front, initialized, made
        /// visible and given its menu. Finally ViewMode is set and CheckFocus moves the keyboard
        /// focus. Layout stays suspended throughout so the swap lays out once. The shared controls
        /// (ctrlList, ctrlDetailViewer, ctrlLocation, ctrlSelectProvider, ctrlSearchByText) are
        /// reinitialized on each visit for the mode given.
        /// </summary>
        protected void SetViewMode(ViewModes viewMode)
        {
            // Row chosen in ctrlList, read by the detail cases.
            int index = -1;

            this.SuspendLayout();

            // Every screen that exists is hidden, so only the target ends up visible. ctrlGrid is
            // never null after the constructor.
            if (this.ctrlWelcome != null)
                this.ctrlWelcome.Visible = false;
            if (this.ctrlPersonalInfo != null)
                this.ctrlPersonalInfo.Visible = false;
            if (this.ctrlLocation != null)
                this.ctrlLocation.Visible = false;
            if (this.ctrlSelectProvider != null)
                this.ctrlSelectProvider.Visible = false;
            if (this.ctrlPageOne != null)
                this.ctrlPageOne.Visible = false;
            if (this.ctrlList != null)
                this.ctrlList.Visible = false;
            if (this.ctrlDetailViewer != null)
                this.ctrlDetailViewer.Visible = false;
            if (this.ctrlSettingsLocation != null)
                this.ctrlSettingsLocation.Visible = false;
            if (this.ctrlSearchByText != null)
                this.ctrlSearchByText.Visible = false;
            if (this.ctrlGrid != null)
                this.ctrlGrid.Visible = false;
            if (this.ctrlProgramDetail != null)
                this.ctrlProgramDetail.Visible = false;
            if (this.ctrlAbout != null)
                this.ctrlAbout.Visible = false;
            if (this.ctrlForwardToFriend != null)
                this.ctrlForwardToFriend.Visible = false;
            if (this.ctrlReminderPrefs != null)
                this.ctrlReminderPrefs.Visible = false;
            if (this.ctrlFavoriteChannels != null)
                this.ctrlFavoriteChannels.Visible = false;
            if (this.ctrlSearchDateTime != null)
                this.ctrlSearchDateTime.Visible = false;

            // Stopped on every switch; only the cases that call hook.Start turn it back on. The
            // first-run screens, both location and provider screens, the title and keyword search
            // screens and ForwardToFriend leave it off.
            this.hook.Stop();

            string message;

            switch (viewMode)
            {
                case ViewModes.Welcome:
                    // Created hidden and added on first use. BringToFront also puts the screen
                    // first in Controls, which CheckFocus relies on to find the screen on view.
                    if (this.ctrlWelcome == null)
                    {
                        this.ctrlWelcome = new WelcomeControl();
                        this.ctrlWelcome.Dock = DockStyle.Fill;
                        this.ctrlWelcome.Visible = false;
                        this.Controls.Add(this.ctrlWelcome);
                    }
                    this.ctrlWelcome.BringToFront();
                    this.ctrlWelcome.Initialize();
                    this.ctrlWelcome.Visible = true;
                    this.Menu = this.mainMenuWelcome;
                    break;
                case ViewModes.PersonalInfo:
                    if (this.ctrlPersonalInfo == null)
                    {
                        this.ctrlPersonalInfo = new PersonalInformationControl();
                        this.ctrlPersonalInfo.Dock = DockStyle.Fill;
                        this.ctrlPersonalInfo.Visible = false;
                        this.Controls.Add(this.ctrlPersonalInfo);
                    }
                    this.ctrlPersonalInfo.BringToFront();
                    this.ctrlPersonalInfo.Initialize();
                    this.ctrlPersonalInfo.Visible = true;
                    // After setup this screen is an edit reached from Settings, so it gets Save
                    // and Close. During setup it gets Back and Next.
                    if (Profile.Instance.Initialized)
                    {
                        this.Menu = this.mainMenuSaveClose;
                    }
                    else
                    {
                        this.Menu = this.mainMenuPersonalInfo;
                    }
                    break;
                case ViewModes.SetupHomeLocation:
                    if (this.ctrlLocation == null)
                    {
                        this.ctrlLocation = new LocationControl();
                        this.ctrlLocation.Dock = DockStyle.Fill;
                        this.ctrlLocation.Visible = false;
                        this.Controls.Add(this.ctrlLocation);
                    }
                    // ReturnMode is where Back from the location screen leads: SettingsLocation
                    // when editing after setup, PersonalInfo during first run.
                    if (Profile.Instance.Initialized)
                    {
                        this.ctrlLocation.ReturnMode = ViewModes.SettingsLocation;
                    }
                    else
                    {
                        this.ctrlLocation.ReturnMode = ViewModes.PersonalInfo;
                    }
                    // One ctrlLocation serves both home and away setup. Detail picks which profile
                    // location it edits, and menuLocationNext_Click sends that Detail to the
                    // server.
                    this.ctrlLocation.Detail = Profile.Instance.HomeDetail;
                    this.ctrlLocation.BringToFront();
                    this.ctrlLocation.Initialize();
                    this.ctrlLocation.Visible = true;
                    this.Menu = this.mainMenuLocation;
                    break;
                case ViewModes.SelectHomeProvider:
                    if (this.ctrlSelectProvider == null)
                    {
                        this.ctrlSelectProvider = new SelectProviderControl();
                        this.ctrlSelectProvider.Dock = DockStyle.Fill;
                        this.ctrlSelectProvider.Visible = false;
                        this.Controls.Add(this.ctrlSelectProvider);
                    }
                    this.ctrlSelectProvider.Detail = Profile.Instance.HomeDetail;
                    this.ctrlSelectProvider.BringToFront();
                    this.ctrlSelectProvider.Initialize();
                    this.ctrlSelectProvider.Visible = true;
                    this.Menu = this.mainMenuSelectProvider;
                    break;
                case ViewModes.SetupAwayLocation:
                    if (this.ctrlLocation == null)
                    {
                        this.ctrlLocation = new LocationControl();
                        this.ctrlLocation.Dock = DockStyle.Fill;
                        this.ctrlLocation.Visible = false;
                        this.Controls.Add(this.ctrlLocation);
                    }
                    // Away setup is only reached after setup, so Back always returns to
                    // SettingsLocation.
                    this.ctrlLocation.ReturnMode = ViewModes.SettingsLocation;
                    this.ctrlLocation.Detail = Profile.Instance.AwayDetail;
                    this.ctrlLocation.BringToFront();
                    this.ctrlLocation.Initialize();
                    this.ctrlLocation.Visible = true;
                    this.Menu = this.mainMenuLocation;
                    break;
                case ViewModes.SelectAwayProvider:
                    if (this.ctrlSelectProvider == null)
                    {
                        this.ctrlSelectProvider = new SelectProviderControl();
                        this.ctrlSelectProvider.Dock = DockStyle.Fill;
                        this.ctrlSelectProvider.Visible = false;
                        this.Controls.Add(this.ctrlSelectProvider);
                    }
                    // The provider list comes from the away location details loaded by the
                    // location request.
                    this.ctrlSelectProvider.Detail = Profile.Instance.AwayDetail;
                    this.ctrlSelectProvider.BringToFront();
                    this.ctrlSelectProvider.Initialize();
                    this.ctrlSelectProvider.Visible = true;
                    this.Menu = this.mainMenuSelectProvider;
                    break;
                case ViewModes.SearchByTitle:
                    if (this.ctrlSearchByText == null)
                    {
                        this.ctrlSearchByText = new SearchByTextControl();
                        this.ctrlSearchByText.Dock = DockStyle.Fill;
                        this.ctrlSearchByText.Visible = false;
                        this.Controls.Add(this.ctrlSearchByText);
                    }
                    // Prefills the last title searched, which menuSearchSearch_Click stores. The
                    // same control serves keyword search with a different Initialize argument.
                    this.ctrlSearchByText.textSearchBy.Text = Profile.Instance.LastSearchTitle;
                    this.ctrlSearchByText.BringToFront();
                    this.ctrlSearchByText.Initialize("TITLE");
                    this.ctrlSearchByText.Visible = true;
                    this.Menu = this.mainMenuSearch;
                    break;
                case ViewModes.SearchByKeyword:
                    if (this.ctrlSearchByText == null)
                    {
                        this.ctrlSearchByText = new SearchByTextControl();
                        this.ctrlSearchByText.Dock = DockStyle.Fill;
                        this.ctrlSearchByText.Visible = false;
                        this.Controls.Add(this.ctrlSearchByText);
                    }
                    this.ctrlSearchByText.textSearchBy.Text = Profile.Instance.LastSearchKeyword;
                    this.ctrlSearchByText.BringToFront();
                    this.ctrlSearchByText.Initialize("KEYWORD");
                    this.ctrlSearchByText.Visible = true;
                    this.Menu = this.mainMenuSearch;
                    break;
                case ViewModes.PageOne:
                    // On PageOne, as on the other screens that start the hook, the hooked key acts
                    // as Back; here that Back closes the form.
                    hook.Start();
                    if (this.ctrlPageOne == null)
                    {
                        this.ctrlPageOne = new PageOneControl();
                        this.ctrlPageOne.Dock = DockStyle.Fill;
                        // Subscribed only when the control is created, so the handler runs once
                        // per selection however often PageOne is shown.
                        this.ctrlPageOne.PageOneItemSelected += new PageOneItemSelected(ctrlPageOne_PageOneItemSelected);
                        this.ctrlPageOne.Visible = false;
                        this.Controls.Add(this.ctrlPageOne);
                    }
                    this.ctrlPageOne.BringToFront();
                    this.ctrlPageOne.Initialize();
                    this.ctrlPageOne.Visible = true;
                    this.Menu = this.mainMenuPageOne;
                    break;
                case ViewModes.HotList:
                    hook.Start();
                    // Whichever list case runs first creates the shared ctrlList and subscribes
                    // rlItemList_ListItemSelected once for all list modes.
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.ctrlList.Visible = false;
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    // Reloads the shared list with this mode's items, restores the row remembered
                    // in ListIndexStates and scrolls it into view.
                    this.ctrlList.Initialize("HOT LIST",MenuListItems.HotListItems,0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.HotList]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.News:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.ctrlList.Visible = false;
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    this.ctrlList.Initialize("NEWS", MenuListItems.NewsListItems, 0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.News]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.Settings:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    this.ctrlList.Initialize("SETTINGS", MenuListItems.SettingsListItems, 0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.Settings]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    // Arms the save-on-Back of SettingsLocation for the next visit there.
                    this.ExecuteLoadSettings = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.Search:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    this.ctrlList.Initialize("SEARCH", MenuListItems.SearchListItems, 0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.Search]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.HotListTVShows:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    // Titles come from the HotListTVShows singleton, filled by the request started
                    // from the HotList selection.
                    this.ctrlList.Initialize("TV SHOWS", HotListTVShows.Instance.Titles,0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.HotListTVShows]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.HotListMovies:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    this.ctrlList.Initialize("MOVIES", HotListMovies.Instance.Titles,0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.HotListMovies]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.HotListTVShowDetail:
                    hook.Start();
                    if (this.ctrlDetailViewer == null)
                    {
                        this.ctrlDetailViewer = new DetailViewerControl();
                        this.ctrlDetailViewer.Visible = false;
                        this.ctrlDetailViewer.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlDetailViewer);
                    }
                    this.ctrlDetailViewer.BringToFront();
                    // The row picked in the TV show list indexes both Titles and Stories, which
                    // must be parallel. For example, picking the third row gives index 2 and shows
                    // Titles[2] with Stories[2]. ctrlList still holds the TV show list here,
                    // because this mode is entered only from that list.
                    index = this.ctrlList.rlItemList.SupportRenderedListHandler.GetSelectedIndex();
                    this.ctrlDetailViewer.Initialize(HotListTVShows.Instance.Titles[index], HotListTVShows.Instance.Stories[index]);
                    this.ctrlDetailViewer.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.HotListMovieDetail:
                    hook.Start();
                    if (this.ctrlDetailViewer == null)
                    {
                        this.ctrlDetailViewer = new DetailViewerControl();
                        this.ctrlDetailViewer.Visible = false;
                        this.ctrlDetailViewer.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlDetailViewer);
                    }
                    this.ctrlDetailViewer.BringToFront();
                    // Same lookup on the movie list's parallel Titles and Stories.
                    index = this.ctrlList.rlItemList.SupportRenderedListHandler.GetSelectedIndex();
                    this.ctrlDetailViewer.Initialize(HotListMovies.Instance.Titles[index], HotListMovies.Instance.Stories[index]);
                    this.ctrlDetailViewer.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.NewsEntertainment:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    this.ctrlList.Initialize("ENTERTAINMENT NEWS",NewsEntertainment.Instance.Titles, 0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.NewsEntertainment]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.NewsEntertainmentDetail:
                    hook.Start();
                    if (this.ctrlDetailViewer == null)
                    {
                        this.ctrlDetailViewer = new DetailViewerControl();
                        this.ctrlDetailViewer.Visible = false;
                        this.ctrlDetailViewer.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlDetailViewer);
                    }
                    this.ctrlDetailViewer.BringToFront();
                    // Same lookup on the entertainment news list.
                    index = this.ctrlList.rlItemList.SupportRenderedListHandler.GetSelectedIndex();
                    this.ctrlDetailViewer.Initialize(NewsEntertainment.Instance.Titles[index], NewsEntertainment.Instance.Stories[index]);
                    this.ctrlDetailViewer.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.NewsWatercooler:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    this.ctrlList.Initialize("WATERCOOLER NEWS", NewsWatercooler.Instance.Titles, 0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.NewsWatercooler]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.NewsWatercoolerDetail:
                    hook.Start();
                    if (this.ctrlDetailViewer == null)
                    {
                        this.ctrlDetailViewer = new DetailViewerControl();
                        this.ctrlDetailViewer.Visible = false;
                        this.ctrlDetailViewer.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlDetailViewer);
                    }
                    this.ctrlDetailViewer.BringToFront();
                    // Same lookup on the watercooler news list.
                    index = this.ctrlList.rlItemList.SupportRenderedListHandler.GetSelectedIndex();
                    this.ctrlDetailViewer.Initialize(NewsWatercooler.Instance.Titles[index], NewsWatercooler.Instance.Stories[index]);
                    this.ctrlDetailViewer.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.NewsInsider:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    this.ctrlList.Initialize("INSIDER NEWS", NewsInsider.Instance.Titles, 0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.NewsInsider]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.NewsInsiderDetail:
                    hook.Start();
                    if (this.ctrlDetailViewer == null)
                    {
                        this.ctrlDetailViewer = new DetailViewerControl();
                        this.ctrlDetailViewer.Visible = false;
                        this.ctrlDetailViewer.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlDetailViewer);
                    }
                    this.ctrlDetailViewer.BringToFront();
                    // Same lookup on the insider news list.
                    index = this.ctrlList.rlItemList.SupportRenderedListHandler.GetSelectedIndex();
                    this.ctrlDetailViewer.Initialize(NewsInsider.Instance.Titles[index], NewsInsider.Instance.Stories[index]);
                    this.ctrlDetailViewer.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.NewsSoaps:
                    hook.Start();
                    if (this.ctrlList == null)
                    {
                        this.ctrlList = new ListSelectionControl();
                        this.ctrlList.Dock = DockStyle.Fill;
                        this.ctrlList.rlItemList.ListItemSelected += new ListItemSelected(rlItemList_ListItemSelected);
                        this.Controls.Add(this.ctrlList);
                    }
                    this.ctrlList.BringToFront();
                    this.ctrlList.Initialize("SOAP NEWS", NewsSoaps.Instance.Titles, 0);
                    this.ctrlList.rlItemList.SupportRenderedListHandler.SetSelectedIndex(this.ListIndexStates[ViewModes.NewsSoaps]);
                    this.ctrlList.rlItemList.EnsureSelectedItemVisible();
                    this.ctrlList.Visible = true;
                    this.Menu = this.mainMenuListControl;
                    break;
                case ViewModes.NewsSoapsDetail:
                    hook.Start();
                    if (this.ctrlDetailViewer == null)
                    {
                        this.ctrlDetailViewer = new DetailViewerControl();
                        this.ctrlDetailViewer.Visible = false;
                        this.ctrlDetailViewer.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlDetailViewer);
                    }
                    this.ctrlDetailViewer.BringToFront();
                    // Same lookup on the soap news list.
                    index = this.ctrlList.rlItemList.SupportRenderedListHandler.GetSelectedIndex();
                    this.ctrlDetailViewer.Initialize(NewsSoaps.Instance.Titles[index], NewsSoaps.Instance.Stories[index]);
                    this.ctrlDetailViewer.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.Help:
                    hook.Start();
                    if (this.ctrlDetailViewer == null)
                    {
                        this.ctrlDetailViewer = new DetailViewerControl();
                        this.ctrlDetailViewer.Visible = false;
                        this.ctrlDetailViewer.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlDetailViewer);
                    }
                    // The help text resource is a format string; the app version and the phone
                    // number fill its placeholders.
                    message = String.Format(Utility.LoadString("Help_MainMenu"), Constants.AppVersion, Utility.PhoneNumber);
                    this.ctrlDetailViewer.BringToFront();
                    this.ctrlDetailViewer.Initialize("HELP", message);
                    this.ctrlDetailViewer.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.SettingsLocation:
                    hook.Start();
                    if (this.ctrlSettingsLocation == null)
                    {
                        this.ctrlSettingsLocation = new SettingsLocationControl();
                        this.ctrlSettingsLocation.Dock = DockStyle.Fill;
                        // Edit requests from the location settings go to
                        // ctrlSettingsLocation_ProfileEditSelected, which opens home or away
                        // setup.
                        this.ctrlSettingsLocation.ProfileEditSelected += new ProfileEditSelected(ctrlSettingsLocation_ProfileEditSelected);
                        this.Controls.Add(this.ctrlSettingsLocation);
                    }
                    this.ctrlSettingsLocation.BringToFront();
                    this.ctrlSettingsLocation.Initialize();
                    this.ctrlSettingsLocation.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.GridListings:
                    hook.Start();
                    // The caller sets the grid's content and category before or after this switch;
                    // Initialize runs on each visit.
                    this.ctrlGrid.BringToFront();
                    this.ctrlGrid.Initialize();
                    this.ctrlGrid.Visible = true;
                    this.Menu = this.mainMenuListings;
                    break;
                case ViewModes.ProgramDetail:
                    hook.Start();
                    if (this.ctrlProgramDetail == null)
                    {
                        this.ctrlProgramDetail = new ProgramDetailControl();
                        this.ctrlProgramDetail.Dock = DockStyle.Fill;
                        this.ctrlProgramDetail.GARLATOForwardToFriend += new GARLATOForwardToFriend(ctrlProgramDetail_GARLATOForwardToFriend);
                        this.ctrlProgramDetail.GARLATORemindOrCancel += new GARLATORemindOrCancel(ctrlProgramDetail_GARLATORemindOrCancel);
                        // Program detail receives the form's key hook when it is created.
                        this.ctrlProgramDetail.Hook = hook;
                        this.Controls.Add(this.ctrlProgramDetail);
                    }
                    // CurrentInfo must be set before this view is shown. ctrlGrid_GARLATOOpenShow sets
                    // it.
                    this.ctrlProgramDetail.Info = this.CurrentInfo;
                    // CurrentInfo is handed over on every visit, so the detail always shows the
                    // program last opened from the grid.
                    this.ctrlProgramDetail.BringToFront();
                    this.ctrlProgramDetail.Initialize();
                    this.ctrlProgramDetail.Visible = true;
                    this.Menu = this.mainMenuProgramDetail;
                    break;
                case ViewModes.About:
                    hook.Start();
                    if (this.ctrlAbout == null)
                    {
                        // About has no Initialize call; it is shown as it was built.
                        this.ctrlAbout = new AboutDraraRexControl();
                        this.ctrlAbout.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlAbout);
                    }
                    this.ctrlAbout.BringToFront();
                    this.ctrlAbout.Visible = true;
                    this.Menu = this.mainMenuDone;
                    break;
                case ViewModes.ForwardToFriend:
                    if (this.ctrlForwardToFriend == null)
                    {
                        this.ctrlForwardToFriend = new ForwardToFriendControl();
                        this.ctrlForwardToFriend.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlForwardToFriend);
                    }
                    // Initialize runs before BringToFront here. The program forwarded is read from
                    // the grid's selection when Forward is pressed.
                    this.ctrlForwardToFriend.Initialize();
                    this.ctrlForwardToFriend.BringToFront();
                    this.ctrlForwardToFriend.Visible = true;
                    this.Menu = this.mainMenuForwardToFriend;
                    break;
                case ViewModes.ReminderPrefs:
                    hook.Start();
                    if (this.ctrlReminderPrefs == null)
                    {
                        this.ctrlReminderPrefs = new ReminderPreferencesControl();
                        this.ctrlReminderPrefs.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlReminderPrefs);
                    }
                    this.ctrlReminderPrefs.Initialize();
                    this.ctrlReminderPrefs.BringToFront();
                    this.ctrlReminderPrefs.Visible = true;
                    // Reminder preferences use the Save/Close menu, and menuSaveCloseSave_Click
                    // branches on ViewMode to save the right screen.
                    this.Menu = this.mainMenuSaveClose;
                    break;
                case ViewModes.FavoriteChannels:
                    hook.Start();
                    if (this.ctrlFavoriteChannels == null)
                    {
                        this.ctrlFavoriteChannels = new FavoriteChannelControl();
                        this.ctrlFavoriteChannels.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlFavoriteChannels);
                    }
                    this.ctrlFavoriteChannels.Initialize();
                    this.ctrlFavoriteChannels.BringToFront();
                    this.ctrlFavoriteChannels.Visible = true;
                    // Save here sends a SaveConfiguration request; see menuSaveCloseSave_Click.
                    this.Menu = mainMenuSaveClose;
                    break;
                case ViewModes.SearchByDateTime:
                    hook.Start();
                    if (this.ctrlSearchDateTime == null)
                    {
                        this.ctrlSearchDateTime = new SearchByDateTimeControl();
                        this.ctrlSearchDateTime.Dock = DockStyle.Fill;
                        this.Controls.Add(this.ctrlSearchDateTime);
                    }
                    this.ctrlSearchDateTime.Initialize();
                    this.ctrlSearchDateTime.BringToFront();
                    this.ctrlSearchDateTime.Visible = true;
                    // Date and time search shares the Search/Done menu with the text searches, and
                    // menuSearchSearch_Click branches on ViewMode.
                    this.Menu = mainMenuSearch;
                    break;
            }
            this.ResumeLayout();
            // Set only after the new screen is built and shown, so code that runs after
            // SetViewMode returns sees the new mode.
            this.ViewMode = viewMode;
            // A screen hidden while it initialized could not take the focus then.
            CheckFocus();
        }

        /// <summary>
        /// Remind or cancel from the program detail screen, applied to the show the control passes.
        /// </summary>
        private void ctrlProgramDetail_GARLATORemindOrCancel(object sender, Show s)
        {
            RemindOrCancel(s);
        }

        /// <summary>
        /// Forward request from the program detail screen.
        /// </summary>
        private void ctrlProgramDetail_GARLATOForwardToFriend(object sender, Show s)
        {
            ForwardToFriend(s);
        }

        /// <summary>
        /// Reloads grid data when the grid asks for another category, date or page. Each branch
        /// initializes the shared results singleton for its category, queues the request with the
        /// ad check, and starts it. Requests tagged with info make the GridListings case of
        /// control_ProxyRequestCompleted set the grid's DataCategory once data arrives. A category
        /// not handled here, and not Kids, Movies, News or Sports, does nothing.
        /// </summary>
        private void ctrlGrid_GARLATOUpdateListings(object sender, TVGLUpdateInfo info)
        {
            if (info.Category == DraraRex.Controls.GARLATOGridControl.Categories.SingleChannel)
            {
                // The single-channel view follows the selected program's channel, starting the
                // lineup at that channel for the date the grid shows. Nothing happens when no
                // program is selected.
                Show selected = ctrlGrid.SelectedProgram;
                if (selected != null)
                {
                    ListingResults.Instance.InitializeLineup(Utility.GARLATODateTime(ctrlGrid.DateCurrentView), ListingResults.ChannelModes.DownwardFromChannelSrcID, selected.ChannelSourceID, (Profile.Instance.CurrentProfile.IsHomeProfile ? ListingResults.HomeAwayModes.home : ListingResults.HomeAwayModes.away), ListingResults.ChannelFilters.SingleChannel);
                    this.EnqueueServerRequest(new ServerRequest(ListingResults.Instance), true);
                    ProcessServerRequest();
                    // Category and DataCategory are set here directly, because this request
                    // carries no tag.
                    this.ctrlGrid.Category = GARLATOGridControl.Categories.SingleChannel;
                    this.ctrlGrid.DataCategory = GARLATOGridControl.Categories.SingleChannel;
                }
            }
            else if (info.Category == DraraRex.Controls.GARLATOGridControl.Categories.Search)
            {
                // When SearchUpdate is set, SearchResults is sent again as last initialized, with
                // no new InitializeSearch. Otherwise the grid's request returns to the search
                // menu.
                if (info.SearchUpdate)
                {
                    ctrlGrid.Listings = SearchResults.Instance;
                    this.EnqueueServerRequest(new ServerRequest(SearchResults.Instance), true);
                    ProcessServerRequest();
                }
                else
                {
                    SetViewMode(ViewModes.Search);
                }
            }
            else if (info.Category == DraraRex.Controls.GARLATOGridControl.Categories.All)
            {
                // All and Favorites differ only in the channel filter; both start the lineup at
                // info.Channel for info.Date.
                ctrlGrid.Listings = ListingResults.Instance;
                ListingResults.Instance.InitializeLineup(Utility.GARLATODateTime(info.Date), ListingResults.ChannelModes.DownwardFromChannelSrcID, info.Channel, Profile.Instance.CurrentProfile.IsHomeProfile? ListingResults.HomeAwayModes.home : ListingResults.HomeAwayModes.away, ListingResults.ChannelFilters.All);
                this.EnqueueServerRequest(new ServerRequest(ListingResults.Instance, info), true);
                ProcessServerRequest();
            }
            else if (info.Category == DraraRex.Controls.GARLATOGridControl.Categories.Favorites)
            {
                ctrlGrid.Listings = ListingResults.Instance;
                ListingResults.Instance.InitializeLineup(Utility.GARLATODateTime(info.Date), ListingResults.ChannelModes.DownwardFromChannelSrcID, info.Channel, Profile.Instance.CurrentProfile.IsHomeProfile ? ListingResults.HomeAwayModes.home : ListingResults.HomeAwayModes.away, ListingResults.ChannelFilters.Favorite);
                this.EnqueueServerRequest(new ServerRequest(ListingResults.Instance, info), true);
                ProcessServerRequest();
            }
            else if (info.Category == DraraRex.Controls.GARLATOGridControl.Categories.WatchList)
            {
                // Reloads the watch list for info.Date. The request has no tag, so the grid's
                // categories stay as they are.
                WatchListResults.Instance.InitializeWatchResults(Utility.GARLATODateTime(info.Date, true).ToString());
                this.EnqueueServerRequest(new ServerRequest(WatchListResults.Instance), true);
                ProcessServerRequest();
            }
            else
            {
                // Maps the four genre categories onto search modes. Any other category leaves
                // searchMode null, and nothing is requested.
                SearchResults.SearchModes? searchMode = null;
                switch (info.Category)
                {
                    case GARLATOGridControl.Categories.Kids:
                        searchMode = SearchResults.SearchModes.Kids;
                        break;
                    case GARLATOGridControl.Categories.Movies:
                        searchMode = SearchResults.SearchModes.Movies;
                        break;
                    case GARLATOGridControl.Categories.News:
                        searchMode = SearchResults.SearchModes.News;
                        break;
                    case GARLATOGridControl.Categories.Sports:
                        searchMode = SearchResults.SearchModes.Sports;
                        break;
                }
                if (searchMode.HasValue)
                {
                    // A fresh search for this genre and date starts only when SearchUpdate is
                    // false; otherwise the search already set up is sent again.
                    if (!info.SearchUpdate)
                    {
                        SearchResults.Instance.InitializeSearch(searchMode.Value, Utility.GARLATODateTime(info.Date), 0, string.Empty);
                    }
                    this.EnqueueServerRequest(new ServerRequest(SearchResults.Instance, info), true);
                    ProcessServerRequest();
                    ctrlGrid.Listings = SearchResults.Instance;
                }
            }
        }

        /// <summary>
        /// Opens the program the grid selected; null info is ignored. A program with no description
        /// yet is fetched first, with info as the tag, and the GridListings case of
        /// control_ProxyRequestCompleted opens ProgramDetail once the details arrive. Otherwise
        /// ProgramDetail opens at once. CurrentInfo is set in both cases before ProgramDetail reads
        /// it.
        /// </summary>
        private void ctrlGrid_GARLATOOpenShow(object sender, TVGLCurrentInfo info)
        {
            if (info != null)
            {
                CurrentInfo = info;
                if (info.CurrentProgram.Description.Length == 0)
                {
                    EnqueueServerRequest(new ServerRequest(info.CurrentProgram, info));
                    ProcessServerRequest();
                }
                else
                {
                    SetViewMode(ViewModes.ProgramDetail);
                }
            }
        }

        /// <summary>
        /// true means the home profile, false the away profile.
        /// </summary>
        private void ctrlSettingsLocation_ProfileEditSelected(object sender, bool homeProfile)
        {
            if (homeProfile)
            {
                SetViewMode(ViewModes.SetupHomeLocation);
            }
            else
            {
                SetViewMode(ViewModes.SetupAwayLocation);
            }
        }
        /// <summary>
        /// Handles a row chosen in the shared list, whether tapped or picked through
        /// menuItemSelect_Click. The row is first remembered for the current list mode, then the
        /// mode decides what happens. Search and settings rows open a screen. Hot list and news
        /// rows download the chosen list, and the screen switches when that request completes. Rows
        /// in a category list open that row's detail.
        /// </summary>
        private void rlItemList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            this.ListIndexStates[this.ViewMode] = e.SelectedIndex;
            switch (this.ViewMode)
            {
                case ViewModes.Search:
                    switch (e.SelectedIndex)
                    {
                        case 0:
                            this.SetViewMode(ViewModes.SearchByTitle);
                            break;
                        case 1:
                            this.SetViewMode(ViewModes.SearchByKeyword);
                            break;
                        case 2:
                            this.SetViewMode(ViewModes.SearchByDateTime);
                            break;
                        default:
                            break;
                    }
                    break;
                case ViewModes.HotList:
                    // Row 1 is movies; every other row loads TV shows. The HotList case of
                    // control_ProxyRequestCompleted applies the same test to the same selection.
                    if (e.SelectedIndex == 1)
                    {
                        this.EnqueueServerRequest(new ServerRequest(HotListMovies.Instance));
                        ProcessServerRequest();
                    }
                    else
                    {
                        this.EnqueueServerRequest(new ServerRequest(HotListTVShows.Instance));
                        ProcessServerRequest();
                    }
                    break;
                case ViewModes.News:
                    switch (e.SelectedIndex)
                    {
                        // Rows 1 to 3 pick watercooler, insider and soaps; row 0 and any other row
                        // pick entertainment. The completion handler uses the same mapping to
                        // choose the list screen.
                        case 1:
                            this.EnqueueServerRequest(new ServerRequest(NewsWatercooler.Instance));
                            break;
                        case 2:
                            this.EnqueueServerRequest(new ServerRequest(NewsInsider.Instance));
                            break;
                        case 3:
                            this.EnqueueServerRequest(new ServerRequest(NewsSoaps.Instance));
                            break;
                        default:
                            this.EnqueueServerRequest(new ServerRequest(NewsEntertainment.Instance));
                            break;
                    }
                    ProcessServerRequest();
                    break;
                case ViewModes.HotListTVShows:
                    this.SetViewMode(ViewModes.HotListTVShowDetail);
                    break;
                case ViewModes.HotListMovies:
                    this.SetViewMode(ViewModes.HotListMovieDetail);
                    break;
                case ViewModes.NewsEntertainment:
                    this.SetViewMode(ViewModes.NewsEntertainmentDetail);
                    break;
                case ViewModes.NewsWatercooler:
                    this.SetViewMode(ViewModes.NewsWatercoolerDetail);
                    break;
                case ViewModes.NewsInsider:
                    this.SetViewMode(ViewModes.NewsInsiderDetail);
                    break;
                case ViewModes.NewsSoaps:
                    this.SetViewMode(ViewModes.NewsSoapsDetail);
                    break;
                case ViewModes.Settings:
                    switch (e.SelectedIndex)
                    {
                        case 0:
                            this.SetViewMode(ViewModes.PersonalInfo);
                            break;
                        case 1:
                            this.SetViewMode(ViewModes.SettingsLocation);
                            break;
                        case 2:
                            // Row 2 loads the current provider before FavoriteChannels opens,
                            // because the Settings case of control_ProxyRequestCompleted shows
                            // FavoriteChannels when that request finishes. With no provider
                            // selected, nothing happens.
                            ServiceProvider provider = Profile.Instance.CurrentProfile.SelectedServiceProvider;
                            if (provider != null)
                            {
                                EnqueueServerRequest(new ServerRequest(provider));
                                ProcessServerRequest();
                            }
                            break;
                        case 3:
                            this.SetViewMode(ViewModes.ReminderPrefs);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps PageOne's rows to actions. Rows 0 and 2 download data, and the grid opens when the
        /// request completes while ViewMode is still PageOne.
        /// </summary>
        private void ctrlPageOne_PageOneItemSelected(object sender, int index)
        {
            switch (index)
            {
                case 0:
                    LoadCurrentListings();
                    break;
                case 1:
                    SetViewMode(ViewModes.Search);
                    break;
                case 2:
                    LoadWatchList();
                    break;
                case 3:
                    SetViewMode(ViewModes.HotList);
                    break;
                case 4:
                    SetViewMode(ViewModes.News);
                    break;
                case 5:
                    SetViewMode(ViewModes.Settings);
                    break;
                case 6:
                    SetViewMode(ViewModes.Help);
                    break;
                default:
                    break;
            }
        }

        private void LoadCurrentListings()
        {
            // Loads all channels for the current time, starting at the selected provider's first
            // channel source, for the home or away lineup. It requires a selected provider with at
            // least one channel source.
            ListingResults.Instance.InitializeLineup(Utility.GARLATODateTime(DateTime.Now, true), ListingResults.ChannelModes.DownwardFromChannelSrcID, Profile.Instance.CurrentProfile.SelectedServiceProvider.ChannelSources[0], (Profile.Instance.CurrentProfile.IsHomeProfile ? ListingResults.HomeAwayModes.home : ListingResults.HomeAwayModes.away), ListingResults.ChannelFilters.All);
            this.EnqueueServerRequest(new ServerRequest(ListingResults.Instance), true);
            ProcessServerRequest();
            // The grid's settings are applied right after the request starts. The switch to the
            // grid screen comes from the completion handler.
            ctrlGrid.InitializeSettings(GARLATOGridControl.Categories.All, ListingResults.Instance, Utility.GARLATORoundDateTime(DateTime.Now));
        }

        /// <summary>
        /// Loads the watch list starting now and points the grid at it. The grid opens from the
        /// PageOne case of control_ProxyRequestCompleted.
        /// </summary>
        private void LoadWatchList()
        {
            WatchListResults.Instance.InitializeWatchResults(Utility.GARLATODateTime(DateTime.Now, true).ToString());
            this.EnqueueServerRequest(new ServerRequest(WatchListResults.Instance), true);
            ProcessServerRequest();
            this.ctrlGrid.Category = GARLATOGridControl.Categories.WatchList;
            this.ctrlGrid.DataCategory = GARLATOGridControl.Categories.WatchList;
            this.ctrlGrid.Listings = WatchListResults.Instance;
        }

        /// <summary>
        /// Opens the forward form. The program forwarded is read from ctrlGrid.SelectedProgram when
        /// Forward is pressed.
        /// </summary>
        private void ForwardToFriend(Show s)
        {
            SetViewMode(ViewModes.ForwardToFriend);
        }

        /// <summary>
        /// Toggles the reminder on a show and tells the server; null shows are ignored. HasRemind
        /// is flipped first, so its new value chooses the request. A show without a reminder gets
        /// Remind, and one with a reminder gets CancelRemind. For a show in a series, the user may
        /// extend the change to the whole series.
        /// </summary>
        private void RemindOrCancel(Show s)
        {
            if (s != null)
            {
                bool multipleShows = false;
                s.HasRemind = !s.HasRemind;
                ReserveRemind.Reasons reason = ReserveRemind.Reasons.CancelRemind;
                if (s.HasRemind)
                {
                    reason = ReserveRemind.Reasons.Remind;
                    // A show counts as part of a series when its SeriesID is non-empty and not
                    // "-1"; only then is the series question asked.
                    if ((s.SeriesID.Length > 0) && (!s.SeriesID.Equals("-1")) && Utility.DisplayQuestion("Reminder set, would you like to set a reminder for all programs within this series?", MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        multipleShows = true;
                    }
                }
                else if ((s.SeriesID.Length > 0) && (!s.SeriesID.Equals("-1")) && Utility.DisplayQuestion("Would you like to cancel all reminders for programs within this series?", MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    multipleShows = true;
                }
                // The end time is the start plus Duration minutes, so a show starting at 20:00
                // with Duration 30 ends at 20:30. Both times go through GARLATODateTime before
                // being sent.
                ReserveRemind.Instance.Initialize(reason, s.ChannelSourceID, s.ProgramID, s.SeriesID, Utility.GARLATODateTime(s.StartDate).ToString(), Utility.GARLATODateTime(s.StartDate + TimeSpan.FromMinutes(s.Duration)).ToString(), multipleShows, s.Name);
                this.EnqueueServerRequest(new ServerRequest(ReserveRemind.Instance));
                ProcessServerRequest();
            }
        }

        /// <summary>
        /// Finishes the request the proxy control just ran and decides what follows. Results are
        /// parsed, and the overlay is hidden. An error is shown and stops here. On success, any
        /// favorite-channel message is shown. If more requests are queued, the next one starts.
        /// Otherwise the current screen, and for the grid the request's tag, picks the next screen.
        /// Focus is then restored, and a dirty profile is cached.
        /// </summary>
        private void control_ProxyRequestCompleted(object sender)
        {
            ProxyControl control = (ProxyControl)sender;
            ISupportProxyServerRequest proxyHandler = control.ProxyHandler;
            object tag = control.Tag;
            // ProcessResults parses the downloaded stream into its handler's data and returns an
            // error text, which is empty on success.
            string error = proxyHandler.ProcessResults(control.ProxyServer.dataStream);

            // Capture is released and the overlay hidden before anything else. A hidden
            // ProxyControl is what lets ProcessServerRequest start the next request below.
            control.Capture = false;
            ProxyControl.Visible = false;

            // On error, the message is shown and no navigation happens. Requests still queued are
            // neither started nor removed here, so the next ProcessServerRequest call starts the
            // oldest of them.
            if (error.Length > 0)
            {
                Utility.DisplayError(error);
            }
            else
            {
                // Both the flag and the tag type must match, so another request's completion
                // cannot show this message. c.Favorite was already toggled when the request was
                // built, so its value tells which message applies.
                if (this.ChannelFavoriteProcess && tag is Channel)
                {
                    this.ChannelFavoriteProcess = false;
                    Channel c = (Channel)tag;
                    if (c.Favorite)
                    {
                        Utility.DisplayMessage("This channel has been added to your Favorite Channels");
                    } 
                    else
                    {
                        Utility.DisplayMessage("This channel has been dropped from your Favorite Channels");
                    }
                }
                if (this.FavoriteChannelProcess && tag is SaveConfiguration)
                {
                    this.FavoriteChannelProcess = false;
                    Utility.DisplayMessage("Your request has been saved");
                }
                // Queued requests run before any navigation. When a configuration save and a
                // provider download are queued together, navigation waits until the second one
                // finishes.
                if (this.ServerRequests.Count > 0)
                {
                    ProcessServerRequest();
                }
                else
                {
                    // The queue is empty, so the current screen decides what the finished data
                    // leads to.
                    switch (this.ViewMode)
                    {
                        // These screens stay as they are after their requests.
                        case ViewModes.ReminderPrefs:
                        case ViewModes.Help:
                        case ViewModes.SelectAwayProvider:
                            break;
                        // Data started from PageOne (current listings or the watch list) opens the
                        // grid.
                        case ViewModes.PageOne:
                            this.SetViewMode(ViewModes.GridListings);
                            break;
                        case ViewModes.PersonalInfo:
                            // Broadcast types must have been downloaded before home location setup
                            // can open.
                            if (BroadcastTypes.Instance.ServiceTypes.Count > 0)
                            {
                                SetViewMode(ViewModes.SetupHomeLocation);
                            }
                            else
                            {
                                Utility.DisplayError(Utility.LoadString("Error_BroadcastTypeDownloadFailure"));
                            }
                            break;
                        case ViewModes.SetupHomeLocation:
                            // The location request filled HomeDetail's providers. With none, an
                            // error is shown and the screen stays.
                            if (Profile.Instance.HomeDetail.Providers.Count > 0)
                            {
                                SetViewMode(ViewModes.SelectHomeProvider);
                            }
                            else
                            {
                                Utility.DisplayError(Utility.LoadString("Error_ProviderDownloadFailure"));
                            }
                            break;
                        case ViewModes.SetupAwayLocation:
                            // Same check for the away location's providers.
                            if (Profile.Instance.AwayDetail.Providers.Count > 0)
                            {
                                SetViewMode(ViewModes.SelectAwayProvider);
                            }
                            else
                            {
                                Utility.DisplayError(Utility.LoadString("Error_ProviderDownloadFailure"));
                            }
                            break;
                        case ViewModes.HotList:
                            // ctrlList still holds the hot list menu here, so its selection is the
                            // row that started the download.
                            if (ctrlList.rlItemList.SupportRenderedListHandler.GetSelectedIndex() == 1)
                            {
                                SetViewMode(ViewModes.HotListMovies);
                            }
                            else
                            {
                                SetViewMode(ViewModes.HotListTVShows);
                            }
                            break;
                        case ViewModes.News:
                            switch (ctrlList.rlItemList.SupportRenderedListHandler.GetSelectedIndex())
                            {
                                case 1:
                                    SetViewMode(ViewModes.NewsWatercooler);
                                    break;
                                case 2:
                                    SetViewMode(ViewModes.NewsInsider);
                                    break;
                                case 3:
                                    SetViewMode(ViewModes.NewsSoaps);
                                    break;
                                default:
                                    SetViewMode(ViewModes.NewsEntertainment);
                                    break;
                            }
                            break;
                        case ViewModes.SettingsLocation:
                            // A BroadcastTypes request finishing here must carry a bool tag: true
                            // opens home setup, false opens away setup. Any other request
                            // finishing here, such as the provider download queued by
                            // ProcessCloseSettingsLocation, returns to Settings.
                            if (proxyHandler == BroadcastTypes.Instance)
                            {
                                bool homeProfile = (bool)tag;
                                if (BroadcastTypes.Instance.ServiceTypes.Count > 0)
                                {
                                    if (homeProfile)
                                    {
                                        SetViewMode(ViewModes.SetupHomeLocation);
                                    }
                                    else
                                    {
                                        SetViewMode(ViewModes.SetupAwayLocation);
                                    }
                                }
                                else
                                {
                                    Utility.DisplayError(Utility.LoadString("Error_BroadcastTypeDownloadFailure"));
                                }
                            }
                            else
                            {
                                this.SetViewMode(ViewModes.Settings);
                            }
                            break;
                        case ViewModes.SelectHomeProvider:
                            // After setup, a finished request here opens the grid.
                            if (Profile.Instance.Initialized)
                            {
                                this.SetViewMode(ViewModes.GridListings);
                            }
                            else
                            {
                                // First run: the save and provider requests from
                                // menuSelectProviderDone_Click have finished, so the current
                                // listings are requested and the profile is marked initialized and
                                // saved. When that listings request completes, ViewMode is still
                                // SelectHomeProvider but Initialized is now true, so the branch
                                // above opens the grid.
                                LoadCurrentListings();
                                Profile.Instance.Initialized = true;
                                Profile.SaveToCache();
                            }
                            break;
                        case ViewModes.SearchByTitle:
                        case ViewModes.SearchByKeyword:
                            // Title and keyword results replace the grid's data. Both categories
                            // are set to Search, and the view starts at the rounded current time.
                            ctrlGrid.Listings = SearchResults.Instance;
                            ctrlGrid.DataCategory = GARLATOGridControl.Categories.Search;
                            ctrlGrid.Category = GARLATOGridControl.Categories.Search;
                            ctrlGrid.DateCurrentView = Utility.GARLATORoundDateTime(DateTime.Now);
                            SetViewMode(ViewModes.GridListings);
                            break;
                        case ViewModes.SearchByDateTime:
                            // The grid is shown first, then pointed at the lineup and the searched
                            // date.
                            SetViewMode(ViewModes.GridListings);
                            ctrlGrid.Category = GARLATOGridControl.Categories.All;
                            ctrlGrid.DataCategory = GARLATOGridControl.Categories.All;
                            ctrlGrid.Listings = ListingResults.Instance;
                            ctrlGrid.DateCurrentView = ctrlSearchDateTime.SearchDate;
                            break;
                        case ViewModes.GridListings:
                            if (tag != null)
                            {
                                // A TVGLCurrentInfo tag comes from ctrlGrid_GARLATOOpenShow. The
                                // program's details have arrived, so ProgramDetail opens with
                                // CurrentInfo.
                                if (tag is TVGLCurrentInfo)
                                {
                                    SetViewMode(ViewModes.ProgramDetail);
                                }
                                else if (tag is TVGLUpdateInfo)
                                {
                                    // A TVGLUpdateInfo tag comes from
                                    // ctrlGrid_GARLATOUpdateListings. The grid's data category is
                                    // set to what was loaded, then the grid is redrawn and
                                    // refocused.
                                    TVGLUpdateInfo info = (TVGLUpdateInfo)tag;
                                    ctrlGrid.DataCategory = info.Category;
                                    ctrlGrid.Invalidate();
                                    ctrlGrid.Focus();
                                }
                            }
                            else
                            {
                                // Untagged grid requests, such as single-channel, watch list,
                                // search update and reminder requests, just redraw and refocus the
                                // grid.
                                ctrlGrid.Invalidate();
                                ctrlGrid.Focus();
                            }
                            break;
                        case ViewModes.ProgramDetail:
                            // Force icons to refresh
                            this.ctrlProgramDetail.Invalidate();
                            this.ctrlProgramDetail.panelFooter.Invalidate();
                            this.ctrlProgramDetail.panelFooter.Focus();
                            break;
                        case ViewModes.ForwardToFriend:
                            // The forward was sent. Close goes back through MainForm_Closing to
                            // ProgramDetail.
                            this.Close();
                            break;
                        case ViewModes.Settings:
                            // The provider loaded from Settings row 2 is now available to the
                            // favorite channel editor.
                            this.SetViewMode(ViewModes.FavoriteChannels);
                            break;
                        case ViewModes.FavoriteChannels:
                            // The favorite channels were saved; return to Settings.
                            this.SetViewMode(ViewModes.Settings);
                            break;
                    }
                }
            }
            // The hidden proxy control and any message box above took the focus: the screen on
            // view, or the next request's proxy control, gets it back.
            CheckFocus();
            // Any change the finished request made to the profile is written to cache.
            if (Profile.Instance.IsDirty())
            {
                Profile.SaveToCache();
            }
        }
        private void menuWelcomeExit_Click(object sender, EventArgs e)
        {
            // Exit on Welcome closes the app only before setup. After setup, MainForm_Closing
            // sends Welcome back to Settings.
            this.Close();
        }
        private void menuWelcomeNext_Click(object sender, EventArgs e)
        {
            // Continues to personal info once Validate passes. A read-only phone box skips the
            // confirmation; an editable one asks the user to confirm the number now stored in the
            // profile.
            if (ctrlWelcome.Validate())
            {
                if (ctrlWelcome.textPhone.ReadOnly)
                {
                    SetViewMode(ViewModes.PersonalInfo);
                }
                else
                {
                    StringBuilder message = new StringBuilder();
                    message.Append("You have entered <");
                    message.Append(Profile.Instance.PhoneNumber);
                    message.Append("> as your mobile phone number. Is this correct?");
                    if (Utility.DisplayQuestion(message.ToString(), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        SetViewMode(ViewModes.PersonalInfo);
                    }
                }
            }
        }

        private void menuPersonalBack_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewModes.Welcome);
        }

        private void menuPersonalNext_Click(object sender, EventArgs e)
        {
            // Moves on only when the form validates and broadcast types are already loaded.
            // Otherwise nothing happens here.
            if ( (ctrlPersonalInfo.Validate()) && (BroadcastTypes.Instance.ServiceTypes.Count > 0) )
            {
                SetViewMode(ViewModes.SetupHomeLocation);
            }
        }

        private void menuLocationBack_Click(object sender, EventArgs e)
        {
            // ReturnMode was set by SetViewMode: PersonalInfo during first run, SettingsLocation
            // afterwards.
            SetViewMode(ctrlLocation.ReturnMode);
        }

        private void menuLocationNext_Click(object sender, EventArgs e)
        {
            // Sends the entered location. The SetupHomeLocation or SetupAwayLocation case of
            // control_ProxyRequestCompleted opens provider selection if providers came back.
            if (ctrlLocation.Validate())
            {
                this.EnqueueServerRequest(new ServerRequest(ctrlLocation.Detail));
                ProcessServerRequest();
            }
        }

        private void menuSelectProviderBack_Click(object sender, EventArgs e)
        {
            // Back goes to the location screen that matches the current provider screen.
            if (this.ViewMode == ViewModes.SelectHomeProvider)
            {
                SetViewMode(ViewModes.SetupHomeLocation);
            }
            else if (this.ViewMode == ViewModes.SelectAwayProvider)
            {
                SetViewMode(ViewModes.SetupAwayLocation);
            }
        }

        /// <summary>
        /// Commits the provider choice, and the profile is saved in every case. After setup the
        /// user confirms first. No restores the zip, service type, service id and providers that
        /// ctrlLocation saved before the edit, and Yes keeps the new provider. During setup the
        /// choice is taken directly. Then, if a provider is selected, first run queues a
        /// configuration save and the provider download, whose completion finishes setup. An edit
        /// returns to SettingsLocation.
        /// </summary>
        private void menuSelectProviderDone_Click(object sender, EventArgs e)
        {
            if (Profile.Instance.Initialized)
            {
                string message = string.Format("Are you sure you want to change your {0} Service Provider for TV Guide Mobile?", Profile.Instance.CurrentProfile.ProfileName);
                if (Utility.DisplayQuestion(message, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    Profile.Instance.CurrentProfile.ProfileZIP = ctrlLocation.SavedZIP;
                    Profile.Instance.CurrentProfile.ProfileServiceType = ctrlLocation.SavedServiceType;
                    Profile.Instance.CurrentProfile.SelectedServiceID = ctrlLocation.SavedServiceID;
                    // A new list is built from the saved providers, so the profile does not share
                    // ctrlLocation's collection.
                    Profile.Instance.CurrentProfile.Providers = new List<ServiceProvider>(ctrlLocation.SavedProviders);
                }
                else
                {
                    Profile.Instance.CurrentProfile.SelectedServiceID = this.ctrlSelectProvider.SelectedServiceProviderID;
                }
            }
            else
            {
                Profile.Instance.CurrentProfile.SelectedServiceID = this.ctrlSelectProvider.SelectedServiceProviderID;
            }
            Profile.SaveToCache();

            ServiceProvider provider = Profile.Instance.CurrentProfile.SelectedServiceProvider;
            if (provider != null)
            {
                if (!Profile.Instance.Initialized)
                {
                    SaveConfiguration.Instance.Initialize(new StringBuilder() ,true);
                    this.EnqueueServerRequest(new ServerRequest(SaveConfiguration.Instance));
                    this.EnqueueServerRequest(new ServerRequest(provider));
                    ProcessServerRequest();
                }
                else
                {
                    SetViewMode(ViewModes.SettingsLocation);
                }
            }
        }
        private void menuPageOneBack_Click(object sender, EventArgs e)
        {
            // Back on PageOne: MainForm_Closing lets this close go through and the app ends.
            this.Close();
        }

        private void menuPageOneHelp_Click(object sender, EventArgs e)
        {
            // Help from the menu takes the same path as row 6 of PageOne.
            this.ctrlPageOne_PageOneItemSelected(this, 6);
        }

        private void menuPageOneAboutGARLATO_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewModes.About);
        }

        /// <summary>
        /// Exit from the listings and program detail menus. With CloseControlOnExit cleared,
        /// MainForm_Closing no longer cancels, so the form really closes.
        /// </summary>
        private void menuPageOne_Exit(object sender, System.EventArgs e)
        {
            this.CloseControlOnExit = false;
            this.Close();
        }

        private void menuItemSelect_Click(object sender, EventArgs e)
        {
            // Select acts as if the highlighted row had been tapped.
            ISupportRenderedList srlList = ctrlList.rlItemList.SupportRenderedListHandler;
            rlItemList_ListItemSelected(this, new RenderedListEventArgs(srlList.GetSelectedItem(), srlList.GetSelectedIndex()));
        }
        /// <summary>
        /// Done on a list, and Back on program detail and forward-to-friend, all route here.
        /// MainForm_Closing turns the Close into Back.
        /// </summary>
        private void menuItemDone_Click(object sender, EventArgs e)
        {
            this.Close();

        }
        /// <summary>
        /// Done on the detail, help, about and location settings screens; Close goes back one
        /// screen.
        /// </summary>
        private void menuStoryDone_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Save on the three screens that use the Save/Close menu, told apart by ViewMode. The last
        /// branch covers PersonalInfo after setup.
        /// </summary>
        private void menuSaveCloseSave_Click(object sender, EventArgs e)
        {
            if (this.ViewMode == ViewModes.ReminderPrefs)
            {
                // After Validate, the saved message is shown, Close returns to Settings, and a
                // dirty profile is written to cache.
                ctrlReminderPrefs.Validate();
                Utility.DisplayMessage("Your request has been saved");
                Close();
                if (Profile.Instance.IsDirty())
                {
                    Profile.SaveToCache();
                }
            } 
            else if (this.ViewMode == ViewModes.FavoriteChannels)
            {
                StringBuilder sbHomeAway = null;
                // Validate fills sbHomeAway and returns true when there is something to send. The
                // request's SaveConfiguration tag, together with FavoriteChannelProcess, brings up
                // the saved message in the completion handler, and its FavoriteChannels case
                // returns to Settings. When there is nothing to send, Close returns to Settings.
                if (ctrlFavoriteChannels.Validate(ref sbHomeAway))
                {
                    this.FavoriteChannelProcess = true;
                    SaveConfiguration.Instance.Initialize(sbHomeAway, false);
                    EnqueueServerRequest(new ServerRequest(SaveConfiguration.Instance,SaveConfiguration.Instance));
                    ProcessServerRequest();
                }
                else
                {
                    this.Close();
                }
            }
            else
            {
                // Personal info after setup is saved to cache, the two-second in-form message is
                // shown, and Close returns to Settings.
                if (ctrlPersonalInfo.Validate())
                {
                    Profile.SaveToCache();
                    DisplayMessage("Your request has been saved");
                    Close();
                }
            }
        }
        private void menuSaveCloseClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void menuSearchSearch_Click(object sender, EventArgs e)
        {
            // Starts the search for the current search screen. Results open in the grid from the
            // matching case of control_ProxyRequestCompleted.
            switch (this.ViewMode)
            {
                case ViewModes.SearchByTitle:
                    // The text is kept in the profile so SetViewMode prefills it on the next
                    // visit.
                    Profile.Instance.LastSearchTitle = ctrlSearchByText.textSearchBy.Text;
                    SearchResults.Instance.InitializeSearch(SearchResults.SearchModes.Title, Utility.GARLATODateTime(DateTime.Now, true), 1, ctrlSearchByText.textSearchBy.Text);
                    this.EnqueueServerRequest(new ServerRequest(SearchResults.Instance), true);
                    ProcessServerRequest();
                    break;
                case ViewModes.SearchByKeyword:
                    // Same for the keyword, kept separately from the title.
                    Profile.Instance.LastSearchKeyword = ctrlSearchByText.textSearchBy.Text;
                    SearchResults.Instance.InitializeSearch(SearchResults.SearchModes.Keyword, Utility.GARLATODateTime(DateTime.Now, true), 1, ctrlSearchByText.textSearchBy.Text);
                    this.EnqueueServerRequest(new ServerRequest(SearchResults.Instance), true);
                    ProcessServerRequest();
                    break;
                case ViewModes.SearchByDateTime:
                    // The lineup starts from the first channel unless a channel source was picked,
                    // in which case it starts at that channel.
                    ListingResults.ChannelModes chModes = ListingResults.ChannelModes.DownwardFromBeginning;
                    if (ctrlSearchDateTime.ChannelSourceID.Length > 0)
                    {
                        chModes = ListingResults.ChannelModes.DownwardFromChannelSrcID;
                    }
                    // A date earlier than the current time rounded by GARLATORoundDateTime is rejected
                    // before any request is queued.
                    if (ctrlSearchDateTime.SearchDate < Utility.GARLATORoundDateTime(DateTime.Now))
                    {
                        Utility.DisplayError("Please select a valid date and time.");
                        CheckFocus();
                    }
                    else
                    {
                        ListingResults.Instance.InitializeLineup(Utility.GARLATODateTime(ctrlSearchDateTime.SearchDate), chModes, ctrlSearchDateTime.ChannelSourceID, (Profile.Instance.CurrentProfile.IsHomeProfile ? ListingResults.HomeAwayModes.home : ListingResults.HomeAwayModes.away), ListingResults.ChannelFilters.All);
                        this.EnqueueServerRequest(new ServerRequest(ListingResults.Instance), true);
                        ProcessServerRequest();
                    }
                    break;
            }
        }
        private void menuSearchDone_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void menuListingsRemind_Click(object sender, EventArgs e)
        {
            // Remind from the listings menu, and from program detail, which shares this handler;
            // it acts on the grid's selected program.
            Show s = ctrlGrid.SelectedProgram;
            RemindOrCancel(s);
        }
        private void menuListingsViewPrograms_Click(object sender, EventArgs e)
        {
            // In a single-channel grid this item advances the grid, and the popup labels it Next
            // Day. Otherwise it switches the grid to the selected program's channel, the same way
            // the SingleChannel branch of ctrlGrid_GARLATOUpdateListings does.
            if (this.ctrlGrid.Category == GARLATOGridControl.Categories.SingleChannel)
            {
                this.ctrlGrid.GridMoveRight();
            }
            else
            {
                Show selected = ctrlGrid.SelectedProgram;
                if (selected != null)
                {
                    ListingResults.Instance.InitializeLineup(Utility.GARLATODateTime(ctrlGrid.DateCurrentView), ListingResults.ChannelModes.DownwardFromChannelSrcID, selected.ChannelSourceID, (Profile.Instance.CurrentProfile.IsHomeProfile ? ListingResults.HomeAwayModes.home : ListingResults.HomeAwayModes.away), ListingResults.ChannelFilters.SingleChannel);
                    this.EnqueueServerRequest(new ServerRequest(ListingResults.Instance), true);
                    ProcessServerRequest();
                    this.ctrlGrid.Category = GARLATOGridControl.Categories.SingleChannel;
                    this.ctrlGrid.DataCategory = GARLATOGridControl.Categories.SingleChannel;
                }
            }
        }
        private void menuListingsNextDay_Click(object sender, EventArgs e)
        {
            // Moves the grid forward; the popup labels this item Next Day only for Search.
            this.ctrlGrid.GridMoveRight();
        }
        /// <summary>
        /// Toggles the selected program's channel as a favorite, for both the listings and program
        /// detail menus. The channel is looked up in the selected provider's Channels table, and an
        /// unknown channel does nothing. The toggled flag picks the request: for a home profile and
        /// a channel that was not yet a favorite, with SourceID 123, the request is
        /// add_home_fav=123. The channel is the tag, so the completion handler reports it as added
        /// or dropped.
        /// </summary>
        private void menuListingsAddFavorites_Click(object sender, EventArgs e)
        {
            Show show = ctrlGrid.SelectedProgram;
            Channel c;
            Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.TryGetValue(show.ChannelSourceID, out c);
            if (c != null)
            {
                c.Favorite = !c.Favorite;
                StringBuilder request = new StringBuilder();
                if (Profile.Instance.CurrentProfile.IsHomeProfile)
                {
                    if (c.Favorite)
                    {
                        request.Append("add_home_fav=");
                    }
                    else
                    {
                        request.Append("rmv_home_fav=");
                    }
                }
                else
                {
                    if (c.Favorite)
                    {
                        request.Append("add_away_fav=");
                    }
                    else
                    {
                        request.Append("rmv_away_fav=");
                    }
                }
                request.Append(c.SourceID);
                SaveConfiguration.Instance.Initialize(request, false);
                this.ChannelFavoriteProcess = true;
                this.EnqueueServerRequest(new ServerRequest(SaveConfiguration.Instance, c));
                ProcessServerRequest();
            }
        }
        private void menuListingsSearch_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewModes.Search);
        }
        private void menuListingsHelp_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewModes.Help);
        }
        private void menuListingsBack_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void menuProgramDetailMain_Click(object sender, EventArgs e)
        {
            // Main returns to PageOne without closing.
            SetViewMode(ViewModes.PageOne);
        }

        private void menuListingsMain_Click(object sender, EventArgs e)
        {
            // Main returns to PageOne without closing.
            SetViewMode(ViewModes.PageOne);
        }

        private void menuProgramDetailForward_Click(object sender, EventArgs e)
        {
            // Forward from program detail uses the grid's selected program.
            Show selected = ctrlGrid.SelectedProgram;
            ForwardToFriend(selected);
        }

        private void menuProgramDetailHelp_Click(object sender, EventArgs e)
        {
            SetViewMode(ViewModes.Help);
        }

        /// <summary>
        /// Rebuilds the listings menu each time it opens, from the grid's selected program and that
        /// program's channel. With no program or an empty channel id, Remind, View and Favorites
        /// are disabled with default labels. Otherwise they are enabled and labeled from the
        /// reminder flag and the channel's AltName and favorite flag. If the channel is not in the
        /// provider's table, the view and favorite labels keep their earlier text.
        /// </summary>
        private void MenuListings_Popup(object sender, EventArgs e)
        {
            Show show = ctrlGrid.SelectedProgram;
            if (ctrlGrid.Category == GARLATOGridControl.Categories.Search)
            {
                menuListingsNextDay.Text = "Next Day";
            }
            else
            {
                menuListingsNextDay.Text = "-";
            }
            if ((show == null) || (show.ChannelSourceID.Length == 0))
            {
                menuListingsRemind.Text = "Remind";
                menuListingsRemind.Enabled = false;
                menuListingsViewPrograms.Text = "View All Programs";
                menuListingsViewPrograms.Enabled = false;
                menuListingsAddFavorites.Text = "Add To Favorites";
                menuListingsAddFavorites.Enabled = false;
            }
            else
            {
                Channel c = null;
                if (Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.ContainsKey(show.ChannelSourceID))
                {
                    c = Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels[show.ChannelSourceID];
                }
                this.menuListingsRemind.Enabled = true;
                this.menuListingsViewPrograms.Enabled = true;
                this.menuListingsAddFavorites.Enabled = true;
                if (show.HasRemind)
                {
                    menuListingsRemind.Text = "Cancel Remind";
                }
                else
                {
                    menuListingsRemind.Text = "Remind";
                }
                // In single-channel view the view item advances the grid, so it reads Next Day.
                if (this.ctrlGrid.Category == GARLATOGridControl.Categories.SingleChannel)
                {
                    this.menuListingsViewPrograms.Text = "Next Day";
                }
                else
                {
                    if (c != null)
                    {
                        this.menuListingsViewPrograms.Text = "View All " + c.AltName + " Programs";
                        if (c.Favorite)
                        {
                            this.menuListingsAddFavorites.Text = "Drop " + c.AltName + " From Favorites";
                        }
                        else
                        {
                            this.menuListingsAddFavorites.Text = "Add " + c.AltName + " To Favorites";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Relabels Remind and the favorite item of the program detail menu from the grid's
        /// selected program. These items run the listings handlers, which act on that same program.
        /// </summary>
        private void menuProgramDetail_Popup(object sender, EventArgs e)
        {
            Show show = ctrlGrid.SelectedProgram;
            Channel c = null;
            if (show != null)
            {
                Profile.Instance.CurrentProfile.SelectedServiceProvider.Channels.TryGetValue(show.ChannelSourceID, out c);
                if (show.HasRemind)
                {
                    this.menuProgramDetailRemind.Text = "Cancel Remind";
                }
                else
                {
                    this.menuProgramDetailRemind.Text = "Remind";
                }
            }
            if (c != null)
            {
                this.menuProgramDetailAddFavorite.Text = "View All " + c.AltName + " Programs";
                if (c.Favorite)
                {
                    this.menuProgramDetailAddFavorite.Text = "Drop " + c.AltName + " From Favorites";
                }
                else
                {
                    this.menuProgramDetailAddFavorite.Text = "Add " + c.AltName + " To Favorites";
                }
            }
        }

        private void menuForwardToFriendForward_Click(object sender, EventArgs e)
        {
            // Forwards the grid's selected program with the phone number and message typed in the
            // form; the times are built as in RemindOrCancel. The completion handler then closes
            // the form, which MainForm_Closing turns into a return to ProgramDetail.
            Show s = ctrlGrid.SelectedProgram;
            DraraRex.Data.ForwardToFriend.Instance.Initialize(ctrlForwardToFriend.textPhone.Text, ctrlForwardToFriend.textMessage.Text, s.ChannelSourceID, s.ProgramID, s.SeriesID, Utility.GARLATODateTime(s.StartDate).ToString(), Utility.GARLATODateTime(s.StartDate + TimeSpan.FromMinutes(s.Duration)).ToString(), s.Name);
            this.EnqueueServerRequest(new ServerRequest(DraraRex.Data.ForwardToFriend.Instance));
            ProcessServerRequest();
        }

        /// <summary>
        /// Turns Close into Back. While CloseControlOnExit is true, the close is cancelled and the
        /// parent of the current screen is shown; the close goes through only from PageOne, or from
        /// Welcome before setup. With CloseControlOnExit false, the close proceeds. Either way, a
        /// dirty profile is cached.
        /// </summary>
        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.CloseControlOnExit)
            {
                // Prevents the application from exiting.
                e.Cancel = true;

                // Return to main screen based on current view
                switch (ViewMode)
                {
                    case ViewModes.Welcome:
                        if (Profile.Instance.Initialized)
                        {
                            SetViewMode(ViewModes.Settings);
                        }
                        else
                        {
                            e.Cancel = false;
                        }
                        break;
                    case ViewModes.PersonalInfo:
                        if (Profile.Instance.Initialized)
                        {
                            SetViewMode(ViewModes.Settings);
                        }
                        else
                        {
                            SetViewMode(ViewModes.Welcome);
                        }
                        break;
                    case ViewModes.PageOne:
                        e.Cancel = false;
                        break;
                    case ViewModes.HotList:
                    case ViewModes.News:
                    case ViewModes.Settings:
                    case ViewModes.Search:
                    case ViewModes.Help:
                    case ViewModes.GridListings:
                    case ViewModes.About:
                        // Leaving a top-level screen resets the remembered rows of the four top
                        // menus, so they reopen at the first row.
                        this.ListIndexStates[ViewModes.Search] = 0;
                        this.ListIndexStates[ViewModes.HotList] = 0;
                        this.ListIndexStates[ViewModes.News] = 0;
                        this.ListIndexStates[ViewModes.Settings] = 0;
                        SetViewMode(ViewModes.PageOne);
                        break;
                    case ViewModes.SetupHomeLocation:
                        // Back from home setup follows ReturnMode, like menuLocationBack_Click.
                        SetViewMode(ctrlLocation.ReturnMode);
                        break;
                    case ViewModes.SelectHomeProvider:
                        SetViewMode(ViewModes.SetupHomeLocation);
                        break;
                    case ViewModes.SetupAwayLocation:
                        SetViewMode(ViewModes.SettingsLocation);
                        break;
                    case ViewModes.SelectAwayProvider:
                        SetViewMode(ViewModes.SetupAwayLocation);
                        break;
                    case ViewModes.HotListTVShows:
                    case ViewModes.HotListMovies:
                        // Leaving a hot list category resets the remembered row of both
                        // categories.
                        this.ListIndexStates[ViewModes.HotListTVShows] = 0;
                        this.ListIndexStates[ViewModes.HotListMovies] = 0;
                        SetViewMode(ViewModes.HotList);
                        break;
                    case ViewModes.HotListMovieDetail:
                        SetViewMode(ViewModes.HotListMovies);
                        break;
                    case ViewModes.HotListTVShowDetail:
                        SetViewMode(ViewModes.HotListTVShows);
                        break;
                    case ViewModes.NewsEntertainment:
                    case ViewModes.NewsWatercooler:
                    case ViewModes.NewsInsider:
                    case ViewModes.NewsSoaps:
                        // Leaving a news category resets the remembered row of all four
                        // categories.
                        this.ListIndexStates[ViewModes.NewsEntertainment] = 0;
                        this.ListIndexStates[ViewModes.NewsWatercooler] = 0;
                        this.ListIndexStates[ViewModes.NewsInsider] = 0;
                        this.ListIndexStates[ViewModes.NewsSoaps] = 0;
                        SetViewMode(ViewModes.News);
                        break;
                    case ViewModes.NewsEntertainmentDetail:
                        SetViewMode(ViewModes.NewsEntertainment);
                        break;
                    case ViewModes.NewsWatercoolerDetail:
                        SetViewMode(ViewModes.NewsWatercooler);
                        break;
                    case ViewModes.NewsInsiderDetail:
                        SetViewMode(ViewModes.NewsInsider);
                        break;
                    case ViewModes.NewsSoapsDetail:
                        SetViewMode(ViewModes.NewsSoaps);
                        break;
                    case ViewModes.SettingsLocation:
                        // The first Back after entering Settings saves the configuration and
                        // reloads the provider. The switch to Settings happens when those requests
                        // finish, in the SettingsLocation case of control_ProxyRequestCompleted. A
                        // later Back goes straight to Settings.
                        if (ExecuteLoadSettings)
                        {
                            ProcessCloseSettingsLocation();
                            ExecuteLoadSettings = false;
                        }
                        else 
                        {
                            SetViewMode(ViewModes.Settings);
                        }
                        break;
                    case ViewModes.SearchByTitle:
                    case ViewModes.SearchByKeyword:
                    case ViewModes.SearchByDateTime:
                        SetViewMode(ViewModes.Search);
                        break;
                    case ViewModes.ProgramDetail:
                        SetViewMode(ViewModes.GridListings);
                        break;
                    case ViewModes.ForwardToFriend:
                        // Back from forward returns to the program detail it came from.
                        SetViewMode(ViewModes.ProgramDetail);
                        break;
                    case ViewModes.FavoriteChannels:
                        SetViewMode(ViewModes.Settings);
                        break;
                    case ViewModes.ReminderPrefs:
                        SetViewMode(ViewModes.Settings);
                        break;
                }
            }
            // Runs for a cancelled Back as well as for a real close.
            if (Profile.Instance.IsDirty())
            {
                Profile.SaveToCache();
            }
        }

        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marks help as handled so no system help appears, then opens the Help screen.
            hlpevent.Handled = true;
            SetViewMode(ViewModes.Help);
        }
        #endregion

        #region 'Private Methods'

        /// <summary>
        /// Shows a small centered message for two seconds without a dialog. DoEvents lets it paint
        /// before Sleep blocks the UI thread for 2000 ms, and then it is hidden again. For example,
        /// a 240 by 268 client and a scaled 80 by 80 control give the location (80, 94).
        /// </summary>
        private void DisplayMessage(string strMessage)
        {
            if (this.ctrlMessage == null)
            {
                this.ctrlMessage = new MessageControl();
                this.ctrlMessage.Visible = false;
                this.Controls.Add(this.ctrlMessage);
            }
            this.ctrlMessage.Size = new Size(Utility.ScaleX(80), Utility.ScaleY(80));
            int x, y;
            x = ClientRectangle.Width / 2 - this.ctrlMessage.Width / 2;
            y = ClientRectangle.Height / 2 - this.ctrlMessage.Height / 2;
            this.ctrlMessage.Location = new Point(x, y);
            this.ctrlMessage.Message = strMessage;
            this.ctrlMessage.BringToFront();
            this.ctrlMessage.Visible = true;
            Application.DoEvents();
            System.Threading.Thread.Sleep(2000);
            this.ctrlMessage.Visible = false;

        }
        /// <summary>
        /// Starts the oldest queued request unless one is already running. A visible ProxyControl
        /// means a request is in progress, so the new request waits in the queue and
        /// control_ProxyRequestCompleted starts it later. Otherwise the overlay is shown on top,
        /// captures input and takes focus, and receives the request. The request's tag returns to
        /// the completion handler through ProxyControl.Tag.
        /// </summary>
        private void ProcessServerRequest()
        {
            if (ServerRequests.Count == 0)
            {
                return;
            }

            if (this.ProxyControl == null)
            {
                // Built once, centered in the client area and hooked to the completion and cancel
                // handlers. If it is 100 pixels square in a 240 by 268 client, it sits at (70,
                // 84).
                this.ProxyControl = new ProxyControl();
                this.ProxyControl.Size = new Size(Utility.ScaleX(100), Utility.ScaleY(100));
                this.ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted(control_ProxyRequestCompleted);
                this.ProxyControl.ProxyRequestCancel += new ProxyRequestCancel(ProxyControl_ProxyRequestCancel);
                int x, y;
                x = this.ClientRectangle.Width / 2 - this.ProxyControl.Width / 2;
                y = this.ClientRectangle.Height / 2 - this.ProxyControl.Height / 2;
                this.ProxyControl.Location = new Point(x, y);
                this.Controls.Add(this.ProxyControl);
                this.ProxyControl.Visible = false;
            }
            if (!ProxyControl.Visible)
            {
                this.ProxyControl.BringToFront();
                this.ProxyControl.Visible = true;
                this.ProxyControl.Capture = true;
                this.ProxyControl.Focus();
                // A new ProxyServerBase is created for each request.
                ProxyServerBase server = new ProxyServerBase();
                ServerRequest r = ServerRequests.Dequeue();
                this.ProxyControl.Tag = r.Tag;
                this.ProxyControl.Initialize(server, r.Request);
            }
        }

        /// <summary>
        /// The user cancelled the running request. The overlay is hidden, every queued request is
        /// dropped, and the SettingsLocation save-on-Back is rearmed; the screen does not change.
        /// </summary>
        private void ProxyControl_ProxyRequestCancel(object sender)
        {
            this.ExecuteLoadSettings = true;
            ProxyControl control = this.ProxyControl;
            control.Capture = false;
            control.Visible = false;
            while (ServerRequests.Count > 0)
            {
                ServerRequests.Dequeue();
            }
            CheckFocus();
        }

        private void CheckFocus()
        {
            // The front visible control is the screen on view, or the proxy control while a
            // request runs. Its first field gets the keys, or the control itself when it draws
            // its own fields. The field is focused even when it already is the screen's active
            // control: a message box may have taken the focus from it.
            foreach (Control c in this.Controls)
            {
                if (c.Visible && c != this.AppBar)
                {
                    ContainerControl screen = c as ContainerControl;
                    // SelectNextControl(null, forward, tab stops only, nested, no wrap) selects
                    // the screen's first tab stop, and returns false when there is none.
                    if (screen != null && screen.SelectNextControl(null, true, true, true, false))
                        screen.ActiveControl.Focus();
                    else
                        c.Focus();
                    break;
                }
            }
        }

        /// <summary>
        /// Queues a configuration save followed by the current provider's download, and starts the
        /// first.
        /// </summary>
        private void ProcessCloseSettingsLocation()
        {
            ServiceProvider provider = Profile.Instance.CurrentProfile.SelectedServiceProvider;
            SaveConfiguration.Instance.Initialize(new StringBuilder(), false);
            this.EnqueueServerRequest(new ServerRequest(SaveConfiguration.Instance));
            this.EnqueueServerRequest(new ServerRequest(provider));
            ProcessServerRequest();

        }
        #endregion

        #region 'Protected Methods'

        protected void EnqueueServerRequest(ServerRequest r)
        {
            // Queues a request without the ad check.
            EnqueueServerRequest(r, false);
        }

        protected void EnqueueServerRequest(ServerRequest r, bool checkAd)
        {
            // Requests whose Request is null are dropped. With checkAd set, an ad update is queued
            // in front of r whenever UpdateDefaultAdvertisement.Initialize returns true, so it
            // runs first. Nothing starts here; callers follow with ProcessServerRequest.
            if (r.Request != null)
            {
                if (checkAd && UpdateDefaultAdvertisement.Instance.Initialize())
                {
                    ServerRequests.Enqueue(new ServerRequest(UpdateDefaultAdvertisement.Instance));
                }
                ServerRequests.Enqueue(r);
            }
        }

        /// <summary>
        /// The painted screens, the grid among them, move their own selection on the arrow keys,
        /// so the arrow keys go on to the focused control instead of moving the focus between
        /// the form's controls.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Masking with KeyCode ignores modifiers, so Shift+Up also goes to the control.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return false;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container. The screen controls are children in Controls and
            // are disposed with the form by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds each screen's menu, the app bar and the form's events. Several items share
        /// handlers: Back on program detail and forward-to-friend runs menuItemDone_Click, both
        /// Exit items run menuPageOne_Exit, and program detail's Remind, favorite and Search items
        /// run the listings handlers. The two Popup handlers relabel their menus each time they
        /// open.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenuPageOne = new System.Windows.Forms.MainMenu();
            this.menuPageOneBack = new System.Windows.Forms.MenuItem();
            this.menuPageOneMenu = new System.Windows.Forms.MenuItem();
            this.menuPageOneHelp = new System.Windows.Forms.MenuItem();
            this.menuPageOneAboutGARLATO = new System.Windows.Forms.MenuItem();
            this.mainMenuWelcome = new System.Windows.Forms.MainMenu();
            this.menuWelcomeExit = new System.Windows.Forms.MenuItem();
            this.menuWelcomeNext = new System.Windows.Forms.MenuItem();
            this.mainMenuPersonalInfo = new System.Windows.Forms.MainMenu();
            this.menuPersonalBack = new System.Windows.Forms.MenuItem();
            this.menuPersonalNext = new System.Windows.Forms.MenuItem();
            this.mainMenuLocation = new System.Windows.Forms.MainMenu();
            this.menuLocationBack = new System.Windows.Forms.MenuItem();
            this.menuLocationNext = new System.Windows.Forms.MenuItem();
            this.mainMenuSelectProvider = new System.Windows.Forms.MainMenu();
            this.menuSelectProviderBack = new System.Windows.Forms.MenuItem();
            this.menuSelectProviderDone = new System.Windows.Forms.MenuItem();
            this.mainMenuListControl = new System.Windows.Forms.MainMenu();
            this.menuItemSelect = new System.Windows.Forms.MenuItem();
            this.menuItemDone = new System.Windows.Forms.MenuItem();
            this.mainMenuDone = new System.Windows.Forms.MainMenu();
            this.menuStoryDone = new System.Windows.Forms.MenuItem();
            this.mainMenuSaveClose = new System.Windows.Forms.MainMenu();
            this.menuSaveCloseSave = new System.Windows.Forms.MenuItem();
            this.menuSaveCloseClose = new System.Windows.Forms.MenuItem();
            this.mainMenuSearch = new System.Windows.Forms.MainMenu();
            this.menuSearchSearch = new System.Windows.Forms.MenuItem();
            this.menuSearchDone = new System.Windows.Forms.MenuItem();
            this.mainMenuListings = new System.Windows.Forms.MainMenu();
            this.menuListingsBack = new System.Windows.Forms.MenuItem();
            this.menuListingsMenu = new System.Windows.Forms.MenuItem();
            this.menuListingsRemind = new System.Windows.Forms.MenuItem();
            this.menuListingsViewPrograms = new System.Windows.Forms.MenuItem();
            this.menuListingsAddFavorites = new System.Windows.Forms.MenuItem();
            this.menuListingsSearch = new System.Windows.Forms.MenuItem();
            this.menuListingsNextDay = new System.Windows.Forms.MenuItem();
            this.menuListingsHelp = new System.Windows.Forms.MenuItem();
            this.menuListingsMain = new System.Windows.Forms.MenuItem();
            this.menuListingsExit = new System.Windows.Forms.MenuItem();
            this.mainMenuProgramDetail = new System.Windows.Forms.MainMenu();
            this.menuProgramDetailBack = new System.Windows.Forms.MenuItem();
            this.menuProgramDetailMenu = new System.Windows.Forms.MenuItem();
            this.menuProgramDetailRemind = new System.Windows.Forms.MenuItem();
            this.menuProgramDetailAddFavorite = new System.Windows.Forms.MenuItem();
            this.menuProgramDetailForward = new System.Windows.Forms.MenuItem();
            this.menuProgramDetailSearch = new System.Windows.Forms.MenuItem();
            this.menuProgramDetailHelp = new System.Windows.Forms.MenuItem();
            this.menuProgramDetailMain = new System.Windows.Forms.MenuItem();
            this.menuProgramDetail_Exit = new System.Windows.Forms.MenuItem();
            this.mainMenuForwardToFriend = new System.Windows.Forms.MainMenu();
            this.menuForwardToFriendForward = new System.Windows.Forms.MenuItem();
            this.menuForwardToFriendCancel = new System.Windows.Forms.MenuItem();
            this.AppBar = new DraraRex.Controls.ApplicationBar();
            this.SuspendLayout();
            // 
            // mainMenuPageOne
            // 
            this.mainMenuPageOne.MenuItems.Add(this.menuPageOneBack);
            this.mainMenuPageOne.MenuItems.Add(this.menuPageOneMenu);
            // 
            // menuPageOneBack
            // 
            this.menuPageOneBack.Text = "Back";
            this.menuPageOneBack.Click += new System.EventHandler(this.menuPageOneBack_Click);
            // 
            // menuPageOneMenu
            // 
            this.menuPageOneMenu.MenuItems.Add(this.menuPageOneHelp);
            this.menuPageOneMenu.MenuItems.Add(this.menuPageOneAboutGARLATO);
            this.menuPageOneMenu.Text = "Menu";
            // 
            // menuPageOneHelp
            // 
            this.menuPageOneHelp.Text = "Help";
            this.menuPageOneHelp.Click += new System.EventHandler(this.menuPageOneHelp_Click);
            // 
            // menuPageOneAboutGARLATO
            // 
            this.menuPageOneAboutGARLATO.Text = "About TV Guide";
            this.menuPageOneAboutGARLATO.Click += new System.EventHandler(this.menuPageOneAboutGARLATO_Click);
            // 
            // mainMenuWelcome
            // 
            this.mainMenuWelcome.MenuItems.Add(this.menuWelcomeExit);
            this.mainMenuWelcome.MenuItems.Add(this.menuWelcomeNext);
            // 
            // menuWelcomeExit
            // 
            this.menuWelcomeExit.Text = "Exit";
            this.menuWelcomeExit.Click += new System.EventHandler(this.menuWelcomeExit_Click);
            // 
            // menuWelcomeNext
            // 
            this.menuWelcomeNext.Text = "Next";
            this.menuWelcomeNext.Click += new System.EventHandler(this.menuWelcomeNext_Click);
            // 
            // mainMenuPersonalInfo
            // 
            this.mainMenuPersonalInfo.MenuItems.Add(this.menuPersonalBack);
            this.mainMenuPersonalInfo.MenuItems.Add(this.menuPersonalNext);
            // 
            // menuPersonalBack
            // 
            this.menuPersonalBack.Text = "Back";
            this.menuPersonalBack.Click += new System.EventHandler(this.menuPersonalBack_Click);
            // 
            // menuPersonalNext
            // 
            this.menuPersonalNext.Text = "Next";
            this.menuPersonalNext.Click += new System.EventHandler(this.menuPersonalNext_Click);
            // 
            // mainMenuLocation
            // 
            this.mainMenuLocation.MenuItems.Add(this.menuLocationBack);
            this.mainMenuLocation.MenuItems.Add(this.menuLocationNext);
            // 
            // menuLocationBack
            // 
            this.menuLocationBack.Text = "Back";
            this.menuLocationBack.Click += new System.EventHandler(this.menuLocationBack_Click);
            // 
            // menuLocationNext
            // 
            this.menuLocationNext.Text = "Next";
            this.menuLocationNext.Click += new System.EventHandler(this.menuLocationNext_Click);
            // 
            // mainMenuSelectProvider
            // 
            this.mainMenuSelectProvider.MenuItems.Add(this.menuSelectProviderBack);
            this.mainMenuSelectProvider.MenuItems.Add(this.menuSelectProviderDone);
            // 
            // menuSelectProviderBack
            // 
            this.menuSelectProviderBack.Text = "Back";
            this.menuSelectProviderBack.Click += new System.EventHandler(this.menuSelectProviderBack_Click);
            // 
            // menuSelectProviderDone
            // 
            this.menuSelectProviderDone.Text = "Done";
            this.menuSelectProviderDone.Click += new System.EventHandler(this.menuSelectProviderDone_Click);
            // 
            // mainMenuListControl
            // 
            this.mainMenuListControl.MenuItems.Add(this.menuItemSelect);
            this.mainMenuListControl.MenuItems.Add(this.menuItemDone);
            // 
            // menuItemSelect
            // 
            this.menuItemSelect.Text = "Select";
            this.menuItemSelect.Click += new System.EventHandler(this.menuItemSelect_Click);
            // 
            // menuItemDone
            // 
            this.menuItemDone.Text = "Done";
            this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
            // 
            // mainMenuDone
            // 
            this.mainMenuDone.MenuItems.Add(this.menuStoryDone);
            // 
            // menuStoryDone
            // 
            this.menuStoryDone.Text = "Done";
            this.menuStoryDone.Click += new System.EventHandler(this.menuStoryDone_Click);
            // 
            // mainMenuSaveClose
            // 
            this.mainMenuSaveClose.MenuItems.Add(this.menuSaveCloseSave);
            this.mainMenuSaveClose.MenuItems.Add(this.menuSaveCloseClose);
            // 
            // menuSaveCloseSave
            // 
            this.menuSaveCloseSave.Text = "Save";
            this.menuSaveCloseSave.Click += new System.EventHandler(this.menuSaveCloseSave_Click);
            // 
            // menuSaveCloseClose
            // 
            this.menuSaveCloseClose.Text = "Close";
            this.menuSaveCloseClose.Click += new System.EventHandler(this.menuSaveCloseClose_Click);
            // 
            // mainMenuSearch
            // 
            this.mainMenuSearch.MenuItems.Add(this.menuSearchSearch);
            this.mainMenuSearch.MenuItems.Add(this.menuSearchDone);
            // 
            // menuSearchSearch
            // 
            this.menuSearchSearch.Text = "Search";
            this.menuSearchSearch.Click += new System.EventHandler(this.menuSearchSearch_Click);
            // 
            // menuSearchDone
            // 
            this.menuSearchDone.Text = "Done";
            this.menuSearchDone.Click += new System.EventHandler(this.menuSearchDone_Click);
            // 
            // mainMenuListings
            // 
            this.mainMenuListings.MenuItems.Add(this.menuListingsBack);
            this.mainMenuListings.MenuItems.Add(this.menuListingsMenu);
            // 
            // menuListingsBack
            // 
            this.menuListingsBack.Text = "Back";
            this.menuListingsBack.Click += new System.EventHandler(this.menuListingsBack_Click);
            // 
            // menuListingsMenu
            // 
            this.menuListingsMenu.MenuItems.Add(this.menuListingsRemind);
            this.menuListingsMenu.MenuItems.Add(this.menuListingsViewPrograms);
            this.menuListingsMenu.MenuItems.Add(this.menuListingsAddFavorites);
            this.menuListingsMenu.MenuItems.Add(this.menuListingsNextDay);
            this.menuListingsMenu.MenuItems.Add(this.menuListingsSearch);
            this.menuListingsMenu.MenuItems.Add(this.menuListingsHelp);
            this.menuListingsMenu.MenuItems.Add(this.menuListingsMain);
            this.menuListingsMenu.MenuItems.Add(this.menuListingsExit);
            this.menuListingsMenu.Text = "Menu";
            this.menuListingsMenu.Popup += new System.EventHandler(this.MenuListings_Popup);
            // 
            // menuListingsRemind
            // 
            this.menuListingsRemind.Text = "Remind";
            this.menuListingsRemind.Click += new System.EventHandler(this.menuListingsRemind_Click);
            // 
            // menuListingsViewPrograms
            // 
            this.menuListingsViewPrograms.Text = "View All Programs";
            this.menuListingsViewPrograms.Click += new System.EventHandler(this.menuListingsViewPrograms_Click);
            // 
            // menuListingsAddFavorites
            // 
            this.menuListingsAddFavorites.Text = "Add to Favorite";
            this.menuListingsAddFavorites.Click += new System.EventHandler(this.menuListingsAddFavorites_Click);
            // 
            // menuListingsSearch
            // 
            this.menuListingsSearch.Text = "Search";
            this.menuListingsSearch.Click += new System.EventHandler(this.menuListingsSearch_Click);
            // 
            // menuListingsNextDay
            // 
            this.menuListingsNextDay.Text = "Next Day";
            this.menuListingsNextDay.Click += new System.EventHandler(this.menuListingsNextDay_Click);
            // 
            // menuListingsHelp
            // 
            this.menuListingsHelp.Text = "Help";
            this.menuListingsHelp.Click += new System.EventHandler(this.menuListingsHelp_Click);
            // 
            // menuListingsMain
            // 
            this.menuListingsMain.Text = "Main";
            this.menuListingsMain.Click += new System.EventHandler(this.menuListingsMain_Click);
            // 
            // menuListingsExit
            // 
            this.menuListingsExit.Text = "Exit";
            this.menuListingsExit.Click += new System.EventHandler(this.menuPageOne_Exit);
            // 
            // mainMenuProgramDetail
            // 
            this.mainMenuProgramDetail.MenuItems.Add(this.menuProgramDetailBack);
            this.mainMenuProgramDetail.MenuItems.Add(this.menuProgramDetailMenu);
            // 
            // menuProgramDetailBack
            // 
            this.menuProgramDetailBack.Text = "Back";
            this.menuProgramDetailBack.Click += new System.EventHandler(this.menuItemDone_Click);
            // 
            // menuProgramDetailMenu
            // 
            this.menuProgramDetailMenu.MenuItems.Add(this.menuProgramDetailRemind);
            this.menuProgramDetailMenu.MenuItems.Add(this.menuProgramDetailAddFavorite);
            this.menuProgramDetailMenu.MenuItems.Add(this.menuProgramDetailForward);
            this.menuProgramDetailMenu.MenuItems.Add(this.menuProgramDetailSearch);
            this.menuProgramDetailMenu.MenuItems.Add(this.menuProgramDetailHelp);
            this.menuProgramDetailMenu.MenuItems.Add(this.menuProgramDetailMain);
            this.menuProgramDetailMenu.MenuItems.Add(this.menuProgramDetail_Exit);
            this.menuProgramDetailMenu.Text = "Menu";
            this.menuProgramDetailMenu.Popup += new System.EventHandler(this.menuProgramDetail_Popup);
            // 
            // menuProgramDetailRemind
            // 
            this.menuProgramDetailRemind.Text = "Remind";
            this.menuProgramDetailRemind.Click += new System.EventHandler(this.menuListingsRemind_Click);
            // 
            // menuProgramDetailAddFavorite
            // 
            this.menuProgramDetailAddFavorite.Text = "Add to Favorite";
            this.menuProgramDetailAddFavorite.Click += new System.EventHandler(this.menuListingsAddFavorites_Click);
            // 
            // menuProgramDetailForward
            // 
            this.menuProgramDetailForward.Text = "Forward";
            this.menuProgramDetailForward.Click += new System.EventHandler(this.menuProgramDetailForward_Click);
            // 
            // menuProgramDetailSearch
            // 
            this.menuProgramDetailSearch.Text = "Search";
            this.menuProgramDetailSearch.Click += new System.EventHandler(this.menuListingsSearch_Click);
            // 
            // menuProgramDetailHelp
            // 
            this.menuProgramDetailHelp.Text = "Help";
            this.menuProgramDetailHelp.Click += new System.EventHandler(this.menuProgramDetailHelp_Click);
            // 
            // menuProgramDetailMain
            // 
            this.menuProgramDetailMain.Text = "Main";
            this.menuProgramDetailMain.Click += new System.EventHandler(this.menuProgramDetailMain_Click);
            // 
            // menuProgramDetail_Exit
            // 
            this.menuProgramDetail_Exit.Text = "Exit";
            this.menuProgramDetail_Exit.Click += new System.EventHandler(this.menuPageOne_Exit);
            // 
            // mainMenuForwardToFriend
            // 
            this.mainMenuForwardToFriend.MenuItems.Add(this.menuForwardToFriendForward);
            this.mainMenuForwardToFriend.MenuItems.Add(this.menuForwardToFriendCancel);
            // 
            // menuForwardToFriendForward
            // 
            this.menuForwardToFriendForward.Text = "Forward";
            this.menuForwardToFriendForward.Click += new System.EventHandler(this.menuForwardToFriendForward_Click);
            // 
            // menuForwardToFriendCancel
            // 
            this.menuForwardToFriendCancel.Text = "Back";
            this.menuForwardToFriendCancel.Click += new System.EventHandler(this.menuItemDone_Click);
            // 
            // AppBar
            // 
            this.AppBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.AppBar.Location = new System.Drawing.Point(0, 0);
            this.AppBar.Name = "AppBar";
            this.AppBar.Size = new System.Drawing.Size(240, 20);
            this.AppBar.TabIndex = 0;
            this.AppBar.TabStop = false;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.AppBar);
            this.Menu = this.mainMenuPageOne;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "TV Guide";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
