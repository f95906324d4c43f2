using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DraraRex.Controls;
using DraraRex.Data;
using DraraRex.Forms;
using DraraRex.Miscellaneous;
using Xunit;

namespace DraraRex.Tests
{
    /// <summary>
    /// Answers the program's message boxes while it runs: each box's text is recorded and the box
    /// is closed with the next queued answer, or OK.
    /// </summary>
    public class MessageBoxes : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        private readonly System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer();

        public MessageBoxes()
        {
            watcher.Interval = 20;
            watcher.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Messages.Add(Reflect.Field<string>(box, "msgbox_text"));
                    box.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                }
            };
            watcher.Start();
        }

        public void Answer(params DialogResult[] results)
        {
            foreach (DialogResult r in results)
                answers.Enqueue(r);
        }

        public void Dispose()
        {
            watcher.Dispose();
        }
    }

    public static class Reflect
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Field<T>(object o, string name)
        {
            return (T)FindField(o.GetType(), name).GetValue(o);
        }

        public static void SetField(object o, string name, object value)
        {
            FindField(o.GetType(), name).SetValue(o, value);
        }

        public static void SetStatic(Type type, string name, object value)
        {
            FindField(type, name).SetValue(null, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Any).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null)
                    return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(type.Name, name);
        }
    }

    /// <summary>
    /// The program as a user runs it: a MainForm on the listings server stand-in, driven through
    /// its menu items and its screens' own key handling. Each App gets its own phone number, so
    /// the stand-in keeps its state apart.
    /// </summary>
    public class App : IDisposable
    {
        public static readonly ListingsServer.Server Server;
        public static readonly string BaseUrl;
        public static readonly string DataFolder = AppDomain.CurrentDomain.BaseDirectory;
        private static int users = 0;

        public readonly MainForm Form;
        public readonly MessageBoxes Boxes = new MessageBoxes();
        public readonly string Phone;

        static App()
        {
            int port = FreePort();
            Server = new ListingsServer.Server(DataFolder);
            Server.Start(port);
            BaseUrl = "http://127.0.0.1:" + port + "/";
            PointAt(BaseUrl);
        }

        /// <summary>
        /// Sets baseurl and the feed settings as the start's properties.dat does.
        /// </summary>
        public static void PointAt(string url)
        {
            Utility.Properties["baseurl"] = url;
            Utility.Properties[Constants.HotListShowsLabel] = url + "feeds/hotlist_shows.xml";
            Utility.Properties[Constants.HotListMoviesLabel] = url + "feeds/hotlist_movies.xml";
            Utility.Properties[Constants.NewsEntertainmentLabel] = url + "feeds/news_entertainment.xml";
            Utility.Properties[Constants.NewsWaterCoolerLabel] = url + "feeds/news_watercooler.xml";
            Utility.Properties[Constants.NewsInsiderLabel] = url + "feeds/news_insider.xml";
            Utility.Properties[Constants.NewsSoapNewsLabel] = url + "feeds/news_soaps.xml";
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Starts the program on an empty profile cache, or, with keepProfile, on the cache the
        /// last run left, as a restart would.
        /// </summary>
        public App(bool keepProfile = false)
        {
            ResetProfile(keepProfile);

            Phone = "555" + (1000000 + Interlocked.Increment(ref users));
            Form = new MainForm();
            Form.Show();
            Wait();
        }

        /// <summary>
        /// Drops the loaded profile, so the next Profile.Instance reads the cache again, and the
        /// cache with it unless keepCache.
        /// </summary>
        public static void ResetProfile(bool keepCache = false)
        {
            if (!keepCache)
                File.Delete(CacheFileTool.CalcCacheFileName("profile"));
            Reflect.SetStatic(typeof(Profile), "_instance", null);
            Reflect.SetStatic(typeof(Profile), "LoadedFromCache", false);
        }

        public MainForm.ViewModes View
        {
            get { return Form.ViewMode; }
        }

        public T Field<T>(string name)
        {
            return Reflect.Field<T>(Form, name);
        }

        public GARLATOGridControl Grid
        {
            get { return Field<GARLATOGridControl>("ctrlGrid"); }
        }

        public ListingsServer.User User
        {
            get { return Server.GetUser(Phone); }
        }

        public List<string> Messages
        {
            get { return Boxes.Messages; }
        }

        public void Answer(params DialogResult[] results)
        {
            Boxes.Answer(results);
        }

        /// <summary>
        /// Clicks a menu item of the form and waits for the requests it starts.
        /// </summary>
        public void Click(string menuItem)
        {
            Field<MenuItem>(menuItem).PerformClick();
            Wait();
        }

        /// <summary>
        /// A key press handled by the control's own key handling.
        /// </summary>
        public void Press(Control control, params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                // The screen is on view, painted, before the user presses a key. As in the
                // message loop, a key the control does not take as input is a dialog key.
                control.Refresh();
                Message m = Message.Create(control.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
                if (control.PreProcessControlMessage(ref m) != PreProcessControlState.MessageProcessed)
                    Reflect.Call(control, "OnKeyDown", new KeyEventArgs(key));
                Wait();
            }
        }

        /// <summary>
        /// Back, as the Back menu items do it.
        /// </summary>
        public void Back()
        {
            Form.Close();
            Wait();
        }

        /// <summary>
        /// Pumps messages for a while, or until the condition holds.
        /// </summary>
        public static void Pump(int milliseconds, Func<bool> until = null)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end && (until == null || !until()))
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Chooses an entry of the main page or of a list screen, as Enter on it does.
        /// </summary>
        public void Choose(int index)
        {
            RenderedListControl list = View == MainForm.ViewModes.PageOne
                ? Reflect.Field<RenderedListControl>(Field<PageOneControl>("ctrlPageOne"), "rlPageOne")
                : Field<ListSelectionControl>("ctrlList").rlItemList;
            list.SupportRenderedListHandler.SetSelectedIndex(index);
            Press(list, Keys.Enter);
        }

        /// <summary>
        /// Pumps messages until no request is in flight.
        /// </summary>
        public void Wait()
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (InFlight && DateTime.Now < end);
            Application.DoEvents();
        }

        public bool InFlight
        {
            get
            {
                ProxyControl proxy = Field<ProxyControl>("ProxyControl");
                return proxy != null && proxy.Visible;
            }
        }

        /// <summary>
        /// Paints the grid now, which is when it picks the selected program.
        /// </summary>
        public Show Selected()
        {
            Grid.Refresh();
            return Grid.SelectedProgram;
        }

        /// <summary>
        /// First-time setup as a new user does it, ending on the current listings.
        /// </summary>
        public void SetUp(string zip = "90210")
        {
            Field<WelcomeControl>("ctrlWelcome").textPhone.Text = Phone;
            Answer(DialogResult.Yes);
            Click("menuWelcomeNext");

            PersonalInformationControl info = Field<PersonalInformationControl>("ctrlPersonalInfo");
            Reflect.Field<TextBox>(info, "textName").Text = "Pat Doe";
            Reflect.Field<TextBox>(info, "textBirthMonth").Text = "03";
            Reflect.Field<TextBox>(info, "textBirthDay").Text = "02";
            Reflect.Field<TextBox>(info, "textBirthYear").Text = "85";
            Reflect.Field<CheckBox>(info, "checkBoxFemale").Checked = true;
            Click("menuPersonalNext");

            LocationControl location = Field<LocationControl>("ctrlLocation");
            Reflect.Field<TextBox>(location, "textZIP").Text = zip;
            Reflect.Field<ComboBox>(location, "comboBoxServiceType").SelectedIndex = 0;
            Click("menuLocationNext");
            Click("menuSelectProviderDone");
            Assert.Equal(MainForm.ViewModes.GridListings, View);
        }

        public void Dispose()
        {
            Boxes.Dispose();
            // The form's Back key filter would go on taking the key in the tests that follow.
            Field<HookKeys>("hook").Stop();
            Form.Dispose();
            Application.DoEvents();
        }
    }
}
