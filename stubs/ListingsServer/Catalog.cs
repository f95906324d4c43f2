// Stand-in for the listings server that the program talks to: the stations, providers and daily schedules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ListingsServer
{
    /// <summary>One slot of a station's daily schedule.</summary>
    public class Entry
    {
        public int StartMinute, Minutes, SeriesID;
        public string Title, Episode, Description, Category;
        public uint Attributes;
    }

    /// <summary>A station and the schedule it repeats every day.</summary>
    public class Station
    {
        public int Index;
        public string SourceID, Name, CallSign, Logo;
        public List<Entry> Entries = new List<Entry>();
    }

    /// <summary>A station as carried by one provider.</summary>
    public class LineupChannel
    {
        public Station Station;
        public int Number;
    }

    public class Provider
    {
        public int ServiceID;
        public string Type, Name;
        public List<string> Zips = new List<string>();
        public List<LineupChannel> Lineup = new List<LineupChannel>();

        public LineupChannel Find(string sourceID)
        {
            return Lineup.Find(c => c.Station.SourceID == sourceID);
        }
    }

    /// <summary>One schedule entry laid out on one day.</summary>
    public class Airing
    {
        public Station Station;
        public Entry Entry;
        public int ProgramID;
        public long StartMs, EndMs;

        public long DurationMs
        {
            get { return EndMs - StartMs; }
        }
    }

    /// <summary>
    /// The data file, read once. Times are the client's milliseconds since 1970-01-01 00:00 local
    /// time, so a day is always 86,400,000 ms and day n starts at n * 86,400,000.
    /// </summary>
    public class Catalog
    {
        public const long DayMs = 86400000L;
        public List<Station> Stations = new List<Station>();
        public List<Provider> Providers = new List<Provider>();

        public Catalog(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Func<XmlElement, string, int> num = (x, name) => int.Parse(x.GetAttribute(name));
            foreach (XmlElement se in doc.DocumentElement.SelectNodes("station"))
            {
                Station s = new Station
                {
                    Index = Stations.Count,
                    SourceID = se.GetAttribute("id"),
                    Name = se.GetAttribute("name"),
                    CallSign = se.GetAttribute("call"),
                    Logo = se.GetAttribute("logo")
                };
                int minute = 0;
                foreach (XmlElement e in se.SelectNodes("show"))
                {
                    string attr = e.GetAttribute("attr");
                    Entry en = new Entry
                    {
                        StartMinute = (int)TimeSpan.Parse(e.GetAttribute("start")).TotalMinutes,
                        Minutes = num(e, "min"),
                        Title = e.GetAttribute("title"),
                        Episode = e.GetAttribute("ep"),
                        SeriesID = num(e, "series"),
                        Description = e.GetAttribute("desc"),
                        Category = e.GetAttribute("cat"),
                        Attributes = Convert.ToUInt32(attr, attr.StartsWith("0x") ? 16 : 10)
                    };
                    if (en.StartMinute != minute || en.Minutes <= 0)
                        throw new InvalidDataException(s.SourceID + ": schedule is not contiguous at " + e.GetAttribute("start"));
                    minute += en.Minutes;
                    s.Entries.Add(en);
                }
                if (minute != 1440 || s.Entries.Count > 99)
                    throw new InvalidDataException(s.SourceID + ": schedule must cover 00:00-24:00");
                Stations.Add(s);
            }
            if (Stations.Count > 98)
                throw new InvalidDataException("too many stations");

            foreach (XmlElement pe in doc.DocumentElement.SelectNodes("provider"))
            {
                Provider p = new Provider { ServiceID = num(pe, "id"), Type = pe.GetAttribute("type"), Name = pe.GetAttribute("name") };
                p.Zips.AddRange(pe.GetAttribute("zips").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                foreach (XmlElement ce in pe.SelectNodes("channel"))
                {
                    LineupChannel c = new LineupChannel { Station = FindStation(ce.GetAttribute("station")), Number = num(ce, "number") };
                    if (c.Station == null)
                        throw new InvalidDataException("unknown station " + ce.GetAttribute("station"));
                    p.Lineup.Add(c);
                }
                Providers.Add(p);
            }
        }

        public Station FindStation(string sourceID)
        {
            return Stations.Find(s => s.SourceID == sourceID);
        }

        public Provider FindProvider(int serviceID)
        {
            return Providers.Find(p => p.ServiceID == serviceID);
        }

        /// <summary>The day number (days since 1970-01-01) a time falls on.</summary>
        public static int DayOf(long ms)
        {
            return (int)Math.Floor(ms / (double)DayMs);
        }

        /// <summary>Program ID = day * 10000 + (station index + 1) * 100 + entry index.</summary>
        public Airing GetAiring(int day, Station s, int entryIndex)
        {
            Entry e = s.Entries[entryIndex];
            long start = day * DayMs + e.StartMinute * 60000L;
            return new Airing
            {
                Station = s,
                Entry = e,
                ProgramID = day * 10000 + (s.Index + 1) * 100 + entryIndex,
                StartMs = start,
                EndMs = start + e.Minutes * 60000L
            };
        }

        /// <summary>Decodes a program ID back to its airing, or null when it names none.</summary>
        public Airing Decode(int programID)
        {
            if (programID <= 0)
                return null;
            int day = programID / 10000;
            int station = (programID % 10000) / 100 - 1;
            int entry = programID % 100;
            if (station < 0 || station >= Stations.Count || entry >= Stations[station].Entries.Count)
                return null;
            return GetAiring(day, Stations[station], entry);
        }

        /// <summary>The station's airings that overlap [from, to), in time order.</summary>
        public List<Airing> Airings(Station s, long from, long to)
        {
            List<Airing> list = new List<Airing>();
            if (to <= from)
                return list;
            for (int day = Math.Max(0, DayOf(from)); day <= DayOf(to - 1); day++)
            {
                for (int i = 0; i < s.Entries.Count; i++)
                {
                    Airing a = GetAiring(day, s, i);
                    if (a.StartMs < to && a.EndMs > from)
                        list.Add(a);
                }
            }
            return list;
        }
    }
}
