// Stand-in for the listings server that the program talks to: the HTTP front and the page handlers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ListingsServer
{
    /// <summary>
    /// The listings server: an HttpListener on 127.0.0.1 answering the client's pages from
    /// listings.xml, feeds/*.xml and in-memory user state. Replies are BinaryWriter data headed by
    /// Int32 status (0 ok; 1 then a String message).
    /// </summary>
    public class Server
    {
        private const long Window = 2 * 3600 * 1000L;
        private static readonly Encoding Utf8 = new UTF8Encoding(false);
        private readonly object _lock = new object();
        private readonly string _dataFolder;
        private readonly Catalog _catalog;
        private readonly Dictionary<string, byte[]> _feeds = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, User> _users = new Dictionary<string, User>();
        private HttpListener _listener;
        private Thread _thread;

        /// <summary>A show tied to the lineup channel it is listed under.</summary>
        private class Hit
        {
            public readonly LineupChannel Channel;
            public readonly Airing Airing;

            public Hit(LineupChannel c, Airing a)
            {
                Channel = c;
                Airing = a;
            }
        }

        /// <summary>Reads listings.xml and feeds/*.xml from dataFolder.</summary>
        public Server(string dataFolder)
        {
            _dataFolder = dataFolder;
            _catalog = new Catalog(Path.Combine(dataFolder, "listings.xml"));
            string feeds = Path.Combine(dataFolder, "feeds");
            if (Directory.Exists(feeds))
            {
                foreach (string f in Directory.GetFiles(feeds, "*.xml"))
                    _feeds[Path.GetFileName(f)] = File.ReadAllBytes(f);
            }
        }

        /// <summary>Listens on http://127.0.0.1:port/ and serves on a background thread.</summary>
        public void Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            _listener = listener;
            _thread = new Thread(() => Loop(listener)) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Close();
            _thread.Join(2000);
            _listener = null;
        }

        /// <summary>The state of a phone, or null when it has never saved a configuration.</summary>
        public User GetUser(string phone)
        {
            lock (_lock)
            {
                User u;
                return _users.TryGetValue(phone, out u) ? u : null;
            }
        }

        private void Loop(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed by Stop
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            HttpListenerResponse res = ctx.Response;
            try
            {
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] reply;
                res.ContentType = "application/octet-stream";
                if (path.StartsWith("feeds/") && _feeds.TryGetValue(path.Substring(6), out reply))
                    res.ContentType = "text/xml";
                else if ((reply = Dispatch(path.ToLowerInvariant(), body)) == null)
                {
                    res.StatusCode = 404;
                    res.ContentType = "text/plain";
                    reply = Utf8.GetBytes("Not found: /" + path);
                }
                res.ContentLength64 = reply.Length;
                res.OutputStream.Write(reply, 0, reply.Length);
                res.OutputStream.Close();
            }
            catch (Exception)
            {
                try
                {
                    res.Abort(); // the client went away mid-reply
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>Runs the page's handler under the state lock; null for an unknown page.</summary>
        private byte[] Dispatch(string page, string body)
        {
            // The configuration save is key=value lines; every other page posts fields.
            bool config = page == "register.asp" || page == "saveconfig.asp";
            Action<PostFields, BinaryWriter> handler;
            switch (page)
            {
                case "register.asp":
                case "saveconfig.asp": handler = (f, bw) => SaveConfig(body); break;
                case "service.asp": handler = Service; break;
                case "lineup.asp": handler = Lineup; break;
                case "entry.asp": handler = Grid; break;
                case "search.asp": handler = Search; break;
                case "pgmdetail.asp": handler = ProgramDetail; break;
                case "reservelist.asp": handler = ReserveList; break;
                case "reserve.asp": handler = Reserve; break;
                case "friend.asp": handler = Friend; break;
                case "defaultadv/defaultadv.aspx": handler = DefaultAd; break;
                default: return null;
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms, Utf8);
            try
            {
                w.Write(0);
                lock (_lock)
                    handler(config ? null : new PostFields(body), w);
            }
            catch (Exception ex)
            {
                ms = new MemoryStream();
                w = new BinaryWriter(ms, Utf8);
                w.Write(1);
                w.Write(ex is RequestException ? ex.Message : "Server error: " + ex.Message);
            }
            w.Flush();
            return ms.ToArray();
        }

        private User RequireUser(string phone)
        {
            User u;
            if (!_users.TryGetValue(phone, out u))
                throw new RequestException("No provider configured");
            return u;
        }

        /// <summary>The provider of profile 0 (home) or 1 (away), or null.</summary>
        private Provider FindProvider(User u, int profile)
        {
            return _catalog.FindProvider(profile == 0 ? u.HomeServiceID : u.AwayServiceID);
        }

        private Provider ProviderOf(User u, int profile)
        {
            Provider p = FindProvider(u, profile);
            if (p == null)
                throw new RequestException(profile == 0 ? "No provider configured" : "No away provider configured");
            return p;
        }

        /// <summary>The config's current profile; away falls back to home when it has no provider.</summary>
        private int CurrentProfile(User u)
        {
            return u.Location == 1 && FindProvider(u, 1) != null ? 1 : 0;
        }

        private static long DayEnd(long t)
        {
            return (Catalog.DayOf(t) + 1) * Catalog.DayMs;
        }

        /// <summary>One entry of the listing layout: a channel and its shows.</summary>
        private static void WriteListing(BinaryWriter w, User u, LineupChannel c, List<Airing> shows)
        {
            w.Write(c.Station.Name);
            w.Write(c.Station.SourceID);
            w.Write(c.Number);
            w.Write(shows.Count);
            foreach (Airing a in shows)
            {
                w.Write(a.Entry.Title);
                w.Write(a.Entry.Episode);
                w.Write(a.ProgramID);
                w.Write(a.Entry.SeriesID);
                w.Write(a.StartMs);
                w.Write(a.DurationMs);
                w.Write(a.Entry.Attributes);
                w.Write(u.HasReminder(a));
            }
        }

        /// <summary>The listing layout with one entry per show (the channel repeated).</summary>
        private static void WritePerShow(BinaryWriter w, User u, List<Hit> hits)
        {
            w.Write(hits.Count);
            foreach (Hit h in hits)
                WriteListing(w, u, h.Channel, new List<Airing> { h.Airing });
        }

        private static List<Hit> Sorted(IEnumerable<Hit> hits)
        {
            return hits.OrderBy(h => h.Airing.StartMs).ThenBy(h => h.Channel.Number).ToList();
        }

        /// <summary>service.asp ",zip,type": the providers of that type (any when empty) serving the ZIP.</summary>
        private void Service(PostFields f, BinaryWriter w)
        {
            string zip = f.Get(0).Trim();
            string type = f.Get(1).Trim();
            if (zip.Length != 5 || !zip.All(c => c >= '0' && c <= '9'))
                throw new RequestException("Bad ZIP code: '" + zip + "'");
            List<Provider> found = _catalog.Providers.FindAll(p => p.Zips.Contains(zip)
                && (type.Length == 0 || string.Equals(p.Type, type, StringComparison.OrdinalIgnoreCase)));
            w.Write(found.Count);
            foreach (Provider p in found)
            {
                w.Write(0);
                w.Write(p.ServiceID);
                w.Write(p.Type);
                w.Write(p.Name);
            }
        }

        /// <summary>
        /// register.asp / saveConfig.asp: key=value lines. Creates or updates the user; the
        /// add/rmv_home/away_fav lines edit that profile's favourites, the rest go to Config.
        /// </summary>
        private void SaveConfig(string body)
        {
            Dictionary<string, string> cfg = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string[]> favLines = new List<string[]>();
            foreach (string line in body.Split('\n'))
            {
                int eq = line.IndexOf('=');
                string key = eq > 0 ? line.Substring(0, eq).Trim().ToLowerInvariant() : "";
                if (Regex.IsMatch(key, "^(add|rmv)_(home|away)_fav$"))
                    favLines.Add(new[] { key, line.Substring(eq + 1) });
                else if (key.Length > 0)
                    cfg[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            string phone;
            if (!cfg.TryGetValue("profileid", out phone) || phone.Length == 0)
                throw new RequestException("Missing profileid");

            // Check every number before changing anything; -1 = not sent.
            int perPage = ConfigInt(cfg, "channel_per_page", 1);
            int home = ConfigInt(cfg, "homeserviceid", 0);
            int away = ConfigInt(cfg, "awayserviceid", 0);
            int location = ConfigInt(cfg, "location", 0);
            if (location > 1)
                throw new RequestException("Bad location: " + location);

            User u;
            if (!_users.TryGetValue(phone, out u))
                _users[phone] = u = new User(phone);
            foreach (KeyValuePair<string, string> kv in cfg)
                u.Config[kv.Key] = kv.Value;
            foreach (string[] fav in favLines)
            {
                HashSet<string> set = u.Favorites(fav[0].Contains("home") ? 0 : 1);
                foreach (string id in fav[1].Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
                {
                    if (fav[0].StartsWith("add"))
                        set.Add(id);
                    else
                        set.Remove(id);
                }
            }
            u.ChannelsPerPage = perPage < 0 ? u.ChannelsPerPage : perPage;
            u.HomeServiceID = home < 0 ? u.HomeServiceID : home;
            u.AwayServiceID = away < 0 ? u.AwayServiceID : away;
            u.Location = location < 0 ? u.Location : location;
            u.HomeZip = cfg.ContainsKey("homezipcode") ? cfg["homezipcode"] : u.HomeZip;
            u.AwayZip = cfg.ContainsKey("awayzipcode") ? cfg["awayzipcode"] : u.AwayZip;
        }

        /// <summary>A config number of at least min: -1 when not sent, 0 when sent empty.</summary>
        private static int ConfigInt(Dictionary<string, string> cfg, string key, int min)
        {
            string s;
            int v = 0;
            if (!cfg.TryGetValue(key, out s))
                return -1;
            if ((s.Length > 0 || min > 0) && (!int.TryParse(s, out v) || v < min))
                throw new RequestException("Bad " + key + ": '" + s + "'");
            return v;
        }

        /// <summary>lineup.asp ",profile,filter": the profile's channels (or favourites) in lineup order.</summary>
        private void Lineup(PostFields f, BinaryWriter w)
        {
            int profile = f.Choice(0, "profile", 0, 1);
            int filter = f.Choice(1, "filter", 0, 1);
            User u = RequireUser(f.Phone);
            HashSet<string> favs = u.Favorites(profile);
            List<LineupChannel> list = ProviderOf(u, profile).Lineup.FindAll(c => filter == 0 || favs.Contains(c.Station.SourceID));
            w.Write(list.Count);
            foreach (LineupChannel c in list)
            {
                w.Write(c.Station.SourceID);
                w.Write(c.Number);
                w.Write(c.Station.Name);
                w.Write(c.Station.CallSign);
                w.Write(c.Station.Logo);
                w.Write((byte)(favs.Contains(c.Station.SourceID) ? 1 : 0));
            }
        }

        /// <summary>entry.asp ",0,t,mode,sourceID,homeAway,filter,0,0": the guide grid.</summary>
        private void Grid(PostFields f, BinaryWriter w)
        {
            long t = f.Time(1);
            int mode = f.Choice(2, "channel mode", 0, 1, 2);
            string source = f.Get(3).Trim();
            int profile = f.Choice(4, "home/away", 0, 1);
            int filter = f.Choice(5, "filter", 0, 1, 2);
            User u = RequireUser(f.Phone);
            List<LineupChannel> lineup = ProviderOf(u, profile).Lineup;
            List<LineupChannel> channels;

            if (filter == 2)
            {
                LineupChannel c = lineup.Find(x => x.Station.SourceID == source);
                if (c == null)
                    throw new RequestException("Channel '" + source + "' is not in the lineup");
                WritePerShow(w, u, _catalog.Airings(c.Station, t, DayEnd(t)).Select(a => new Hit(c, a)).ToList());
                return;
            }
            if (filter == 1)
            {
                HashSet<string> favs = u.Favorites(profile);
                channels = lineup.FindAll(c => favs.Contains(c.Station.SourceID));
            }
            else
            {
                // An unknown or empty source ID pages from the first channel.
                int at = mode == 2 ? -1 : lineup.FindIndex(c => c.Station.SourceID == source);
                int n = u.ChannelsPerPage;
                int start = at < 0 ? 0 : mode == 0 ? at : Math.Max(0, at - n + 1);
                int count = at >= 0 && mode == 1 ? at - start + 1 : Math.Min(n, lineup.Count - start);
                channels = lineup.GetRange(start, count);
            }
            w.Write(channels.Count);
            foreach (LineupChannel c in channels)
                WriteListing(w, u, c, _catalog.Airings(c.Station, t, t + Window));
        }

        /// <summary>search.asp ",mode,0,t,0,row,keyword": matching shows from t to that day's end.</summary>
        private void Search(PostFields f, BinaryWriter w)
        {
            int mode = f.Choice(0, "search mode", 2, 64, 256, 1024, 100, 101);
            long t = f.Time(2);
            f.Int(4, "row");
            string text = f.Tail(5).Trim();
            if ((mode == 100 || mode == 101) && text.Length == 0)
                throw new RequestException("Enter a word to search for");
            string category = mode == 2 ? "kids" : mode == 64 ? "movies" : mode == 256 ? "news" : "sports";
            Func<string, bool> has = s => s.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

            User u = RequireUser(f.Phone);
            List<Hit> hits = new List<Hit>();
            foreach (LineupChannel c in ProviderOf(u, CurrentProfile(u)).Lineup)
            {
                foreach (Airing a in _catalog.Airings(c.Station, t, DayEnd(t)))
                {
                    Entry e = a.Entry;
                    if (mode == 101 ? has(e.Title)
                        : mode == 100 ? has(e.Title) || has(e.Episode) || has(e.Description)
                        : string.Equals(e.Category, category, StringComparison.OrdinalIgnoreCase))
                        hits.Add(new Hit(c, a));
                }
            }
            WritePerShow(w, u, Sorted(hits));
        }

        /// <summary>pgmDetail.asp ",programID,,,": the airing's description.</summary>
        private void ProgramDetail(PostFields f, BinaryWriter w)
        {
            Airing a = _catalog.Decode(f.Int(0, "program ID"));
            if (a == null)
                throw new RequestException("Unknown program " + f.Fields[0]);
            w.Write(0);
            w.Write(a.Entry.Description);
        }

        /// <summary>
        /// reserveList.asp ",3,t": the reminded airings ending after t over t's day and the next 6.
        /// Series airings are looked for on the current profile's lineup.
        /// </summary>
        private void ReserveList(PostFields f, BinaryWriter w)
        {
            long t = f.Time(1);
            long end = DayEnd(t) + 6 * Catalog.DayMs;
            User u = RequireUser(f.Phone);
            int profile = CurrentProfile(u);
            Provider p = FindProvider(u, profile);

            Dictionary<int, Airing> found = new Dictionary<int, Airing>();
            foreach (Reminder r in u.Reminders)
            {
                Airing single = _catalog.Decode(r.ProgramID);
                if (single != null && single.EndMs > t && single.StartMs < end)
                    found[single.ProgramID] = single;
                if (!r.IsSeries || p == null)
                    continue;
                foreach (LineupChannel c in p.Lineup)
                {
                    foreach (Airing a in _catalog.Airings(c.Station, t, end).Where(a => a.Entry.SeriesID == r.SeriesID))
                        found[a.ProgramID] = a;
                }
            }

            // A channel outside the current lineup is listed as number 0.
            List<Hit> list = Sorted(found.Values.Select(a => new Hit(
                (p == null ? null : p.Find(a.Station.SourceID)) ?? new LineupChannel { Station = a.Station }, a)));
            w.Write(list.Count);
            foreach (Hit h in list)
            {
                Airing a = h.Airing;
                w.Write(a.Station.Name);
                w.Write(a.Station.SourceID);
                w.Write(h.Channel.Number);
                w.Write(1);
                w.Write(a.Entry.Title);
                w.Write(a.ProgramID);
                w.Write(a.Entry.SeriesID);
                w.Write(a.StartMs);
                w.Write(a.DurationMs);
                w.Write(0);
                w.Write(0);
            }
        }

        /// <summary>
        /// reserve.asp ",,reason,sourceID,programID,seriesID,start,end,all,allEpisodes,lead,,title".
        /// The title is escaped as in friend.asp. Reason 2 adds a reminder, 3 cancels one; other
        /// reasons are accepted and ignored.
        /// </summary>
        private void Reserve(PostFields f, BinaryWriter w)
        {
            int reason = f.Int(1, "reason");
            Reminder r = new Reminder
            {
                SourceID = f.Get(2).Trim(),
                ProgramID = f.Int(3, "program ID"),
                SeriesID = f.Get(4).Trim().Length == 0 ? -1 : f.Int(4, "series ID"),
                StartMs = f.Time(5),
                EndMs = f.Time(6),
                All = f.Choice(7, "all flag", 0, 1) == 1,
                AllEpisodes = f.Choice(8, "all-episodes flag", 0, 1) == 1,
                LeadMinutes = f.Int(9, "lead minutes"),
                Title = Uri.UnescapeDataString(f.Get(11))
            };
            User u = RequireUser(f.Phone);
            if (_catalog.Decode(r.ProgramID) == null)
                throw new RequestException("Unknown program " + r.ProgramID);

            if (reason == 2)
            {
                u.Reminders.RemoveAll(x => x.IsSeries == r.IsSeries && (r.IsSeries ? x.SeriesID == r.SeriesID : x.ProgramID == r.ProgramID));
                u.Reminders.Add(r);
            }
            else if (reason == 3 && r.IsSeries)
            {
                // Cancelling a series drops every reminder of it.
                u.Reminders.RemoveAll(x => x.SeriesID == r.SeriesID || x.ProgramID == r.ProgramID);
            }
            else if (reason == 3)
            {
                u.Reminders.RemoveAll(x => x.ProgramID == r.ProgramID && !x.IsSeries);
            }
        }

        /// <summary>
        /// friend.asp ",phone,sourceID,programID,seriesID,start,end,0,message,title", the message and
        /// title with "%" and "," escaped: one line in friend.log.
        /// </summary>
        private void Friend(PostFields f, BinaryWriter w)
        {
            f.Get(8);
            int programID = f.Int(2, "program ID");
            string[] parts =
            {
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), f.Phone, f.Fields[0].Trim(), programID.ToString(),
                Uri.UnescapeDataString(f.Fields[8]), Uri.UnescapeDataString(f.Fields[7])
            };
            string line = string.Join("\t", parts.Select(s => s.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ')));
            File.AppendAllText(Path.Combine(_dataFolder, "friend.log"), line + Environment.NewLine, Utf8);
        }

        /// <summary>defaultadv.aspx ",width,height,": one record holding a blank white PNG.</summary>
        private void DefaultAd(PostFields f, BinaryWriter w)
        {
            int width = f.Int(0, "width");
            int height = f.Int(1, "height");
            if (width < 1 || height < 1 || width > 2000 || height > 2000)
                throw new RequestException("Bad advertisement size " + width + "x" + height);
            MemoryStream png = new MemoryStream();
            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.White);
                bmp.Save(png, ImageFormat.Png);
            }
            w.Write(1);
            w.Write(0);
            for (int i = 0; i < 5; i++)
                w.Write(""); // content, title, url, duration, size
            w.Write((int)png.Length);
            w.Write(png.ToArray());
        }

    }
}
