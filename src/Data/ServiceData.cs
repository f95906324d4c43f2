/*
 * Models a service's channel lineup, program details and the list of broadcast service types.
 * ServiceProvider, Show and BroadcastTypes each build a request from the base URL property plus a
 * page name, with post data that starts with the default server post data, and parse the validated
 * binary reply in ProcessResults, which returns an empty string on success or an error message.
 * ServiceProvider and Channel also write and read themselves in a fixed field order and forward
 * change notices up their Parent reference, so dirtiness is tracked at the root object.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using DraraRex.Interfaces;
using DraraRex.Server;
using DraraRex.Miscellaneous;

namespace DraraRex.Data
{
    /// <summary>
    /// One provider and its lineup: Channels maps a source ID to its channel, while ChannelSources
    /// lists the same IDs in the order they were received.
    /// </summary>
    public class ServiceProvider : ISerializable, ISupportProxyServerRequest
    {
        public enum ChannelFilters
        {
            All,
            Favorites
        }

        /// <summary>
        /// Sent to the server as its integer value, so All posts 0 and Favorites posts 1.
        /// </summary>
        public ChannelFilters ChannelFilter;

        public string ServiceID
        {
            get { return _serviceID; }
            set
            {
                // Same pattern in every setter of this file: SetDirty runs before the store and
                // only when the value changes.
                if (_serviceID != value) SetDirty();
                _serviceID = value;
            }
        }
        public string ServiceType
        {
            get { return _serviceType; }
            set
            {
                if (_serviceType != value) SetDirty();
                _serviceType = value;
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value) SetDirty();
                _name = value;
            }
        }

        public List<string> ChannelSources = new List<string>();
        public Dictionary<string, Channel> Channels = new Dictionary<string, Channel>();

        public ISerializable Parent = null;

        protected string _serviceID = System.String.Empty;
        protected string _serviceType = System.String.Empty;
        protected string _name = System.String.Empty;

        public override System.String ToString()
        {
            return Name;
        }

        /// <summary>
        /// Format: three strings, the channel count and each channel, then the source count and
        /// each source ID. Deserialize reads in this order, so both must change together.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(ServiceID);
                writer.Write(ServiceType);
                writer.Write(Name);

                writer.Write(Channels.Count);
                // Channels are written in dictionary enumeration order; the order of the sources
                // is carried by ChannelSources, written afterwards.
                foreach (Channel channel in Channels.Values)
                {
                    channel.Serialize(writer);
                }

                writer.Write(ChannelSources.Count);
                foreach (string channelSource in ChannelSources)
                {
                    writer.Write(channelSource);
                }
            }
            catch { return false; }

            return true;
        }

        public bool Deserialize(BinaryReader reader, System.String version)
        {
            try
            {
                ServiceID = reader.ReadString();
                ServiceType = reader.ReadString();
                Name = reader.ReadString();

                int nChannels = reader.ReadInt32();
                // The collections are replaced, not cleared. Channels get no Parent here, so their
                // setters do not pass dirtiness up; a repeated SourceID makes Add throw, which
                // returns false.
                Channels = new Dictionary<string, Channel>(nChannels);
                for (int i = 0; i < nChannels; i++)
                {
                    Channel ch = new Channel();
                    ch.Deserialize(reader, version);
                    Channels.Add(ch.SourceID, ch);
                }

                nChannels = reader.ReadInt32();
                ChannelSources = new List<string>(nChannels);
                for (int i = 0; i < nChannels; i++)
                {
                    System.String sourceID = reader.ReadString();
                    ChannelSources.Add(sourceID);
                }
            }
            catch { return false; }

            return true;
        }

        public void SetDirty()
        { if (Parent != null) Parent.SetDirty(); }

        public bool IsDirty()
        { return (Parent == null) ? true : Parent.IsDirty(); }

        public StringBuilder GetURL()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(Utility.Properties[Constants.BaseURLLabel]);
            strBuilder.Append("lineup.asp");
            return strBuilder;
        }

        public StringBuilder GetPostData()
        {
            // Appends ",0," for the home profile and ",1," otherwise, then the filter; a home
            // profile with the Favorites filter adds ",0,1".
            StringBuilder strBuilder = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
            
            if (Profile.Instance.CurrentProfile.IsHomeProfile)
                strBuilder.Append(",0,");
            else
                strBuilder.Append(",1,");

            strBuilder.Append(((int)ChannelFilter).ToString());

            return strBuilder;
        }

        public System.String ProcessResults(MemoryStream data)
        {
            GARLATOBinaryReader reader = null;
            System.String strError = System.String.Empty;

            try
            {
                reader = new GARLATOBinaryReader(data);
                strError = reader.ValidateServerResponse(false);

                if (strError.Length == 0)
                {
                    // Marked dirty as soon as the reply passes validation, before any channel is
                    // read.
                    SetDirty();

                    int nChannels = reader.ReadInt32();
                    // A reply with zero channels leaves the previous Channels and ChannelSources
                    // in place; only a positive count replaces them with new, pre-sized
                    // collections.
                    if (nChannels > 0)
                    {
                        Channels = new Dictionary<string, Channel>(nChannels);
                        ChannelSources = new List<string>(nChannels);
                    }

                    for (int i = 0; i < nChannels; i++)
                    {
                        Channel channel = new Channel();
                        // Per channel the reply carries source ID, number, name, alternate name,
                        // logo file name and a favorite byte where any nonzero value means true. A
                        // duplicate source ID makes Channels.Add throw, giving the general error
                        // with the lineup partly filled.
                        channel.SourceID = reader.ReadString();
                        channel.Number = reader.ReadInt32();
                        channel.Name = reader.ReadString();
                        channel.AltName = reader.ReadString();
                        channel.LogoFilename = reader.ReadString();
                        byte bFavorite = reader.ReadByte();
                        channel.Favorite = (bFavorite == 0) ? false : true;
                        Channels.Add(channel.SourceID, channel);
                        ChannelSources.Add(channel.SourceID);
                    }
                }
            }
            catch { strError = "General Error Processing Results"; }

            if (reader != null) reader.Close();

			return strError;
        }
    }

    /// <summary>
    /// One channel of a lineup, stored under its source ID in ServiceProvider.Channels.
    /// </summary>
    public class Channel : ISerializable, ISupportProxyServerRequest
    {
        public string SourceID
        {
            get { return _sourceID; }
            set
            {
                if (_sourceID != value) SetDirty();
                _sourceID = value;
            }
        }
        public int Number
        {
            get { return _number; }
            set
            {
                if (_number != value) SetDirty();
                _number = value;
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value) SetDirty();
                _name = value;
            }
        }
        public string AltName
        {
            get { return _altName; }
            set
            {
                if (_altName != value) SetDirty();
                _altName = value;
            }
        }
        public string LogoFilename
        {
            get { return _logoFilename; }
            set
            {
                if (_logoFilename != value) SetDirty();
                _logoFilename = value;
            }
        }
        public bool Favorite
        {
            get { return _favorite; }
            set
            {
                if (_favorite != value) SetDirty();
                _favorite = value;
            }
        }

        public ISerializable Parent = null;

        protected string _sourceID = System.String.Empty;
        /// <summary>
        /// -1 marks a number never set; NullChannel uses 0 instead.
        /// </summary>
        protected int _number = -1;
        protected string _name = System.String.Empty;
        protected string _altName = System.String.Empty;
        protected string _logoFilename = System.String.Empty;
        protected bool _favorite = false;

        protected static Channel _nullChannel = null;
        public static Channel NullChannel
        {
            get
            {
                // Created on first access and then shared by all callers; it has no Parent, so
                // setting its Number marks nothing dirty.
                if (_nullChannel == null)
                {
                    _nullChannel = new Channel();
                    _nullChannel.Number = 0;
                }
                return _nullChannel;
            }
        }

        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(SourceID);
                writer.Write(Number);
                writer.Write(Name);
                writer.Write(AltName);
                writer.Write(LogoFilename);
                // Stored as a boolean and read back with ReadBoolean, unlike the server reply,
                // which sends the flag as a byte.
                writer.Write(Favorite);
            }
            catch { return false; }

            return true;
        }

        public bool Deserialize(BinaryReader reader, System.String version)
        {
            try
            {
                SourceID = reader.ReadString();
                Number = reader.ReadInt32();
                Name = reader.ReadString();
                AltName = reader.ReadString();
                LogoFilename = reader.ReadString();
                Favorite = reader.ReadBoolean();
            }
            catch { return false; }
            return true;
        }

        public void SetDirty()
        { if (Parent != null) Parent.SetDirty(); }

        public bool IsDirty()
        { return (Parent == null) ? true : Parent.IsDirty(); }

        /// <summary>
        /// Channel makes no server request of its own; these members satisfy the interface with
        /// empty results, and ProcessResults always reports success.
        /// </summary>
        public StringBuilder GetURL()
        {
            return (new StringBuilder());
        }

        public StringBuilder GetPostData()
        {
            return (new StringBuilder());
        }

        public System.String ProcessResults(MemoryStream data)
        {
            return System.String.Empty;
        }
    }

    /// <summary>
    /// Plain holder pairing a channel's source ID, name and number with its shows; Number is -1
    /// until set.
    /// </summary>
    public class ChannelSourceID
    {
        public string SourceID = System.String.Empty;
        public string Name = System.String.Empty;
        public int Number = -1;
        public List<Show> Shows = new List<Show>();
    }

    public class Show : ISupportProxyServerRequest
    {
        public System.DateTime StartDate;
        public string ChannelSourceID = System.String.Empty;
        public long Duration;
        public string Name = System.String.Empty;
        public string EpisodeTitle = System.String.Empty;
        public string SeriesID = System.String.Empty;
        public string ProgramID = System.String.Empty;
        public string Description = System.String.Empty;

        /// <summary>
        /// Bit flags: the low 13 bits hold the rating decoded by GetAttributeValue, 0x4000 marks a
        /// rerun and 0x8000 HDTV.
        /// </summary>
        public uint Attributes;
        public byte Category;
        public int CycleType;
        public byte Multimedia;
        public bool HasRemind;
        public bool HasRecord;

        protected static string[] _attributes = { "TV-NR", "TV-Y", "TV-Y7", "TV-G", "TV-PG", "TV-14", "TV-MA", //0
                                                  "MM-NR", "MM-GA", "MM-PA", "MM-PG-13", "MM-Restricted", "MM-NC-17", "MM-Adult", //7
                                                  "RERUN", //14
                                                  "HDTV" }; //15
        /// <summary>
        /// Returns a space-led string of names. The loop shifts right until it reaches the first
        /// set bit above bit 0, counting the clear bits passed; for Attributes 0x8008 the shifts
        /// reach bit 3 after two clear bits, giving index 2 and " TV-Y7 HDTV". With no rating bit
        /// above bit 0 the index stays 0, "TV-NR", and the 13-bit mask keeps the index between 0
        /// and 11.
        /// </summary>
        public string GetAttributeValue()
        {
            StringBuilder builder = new StringBuilder();
            uint nValue = Attributes & 0x1FFF;
            int nIndex = 0;
            while (nValue > 1)
            {
                nValue >>= 1;

                // find the 1st bit that is set then break
                // the remaining are part of the CC
                if ((nValue & 0x1) == 1)
                    break;

                ++nIndex;
            }

            builder.Append(" ");
            builder.Append(_attributes[nIndex]);

            nValue = Attributes & 0x4000;   //Rerun
            if (nValue > 0)
                builder.Append(" " + _attributes[14]);

            nValue = Attributes & 0x8000;   //HDTV
            if (nValue > 0)
                builder.Append(" " + _attributes[15]);

            return (builder.ToString());
        }

        public StringBuilder GetURL()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(Utility.Properties[Constants.BaseURLLabel]);
            strBuilder.Append("pgmDetail.asp");
            return strBuilder;
        }

        /// <summary>
        /// Sends the program ID between commas followed by two empty fields; ProgramID "P1" gives
        /// the suffix ",P1,,,".
        /// </summary>
        public StringBuilder GetPostData()
        {
            StringBuilder strBuilder = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
            strBuilder.Append(",");            
            strBuilder.Append(ProgramID).Append(",");
            strBuilder.Append(",,");
            return strBuilder;
        }

        public System.String ProcessResults(MemoryStream data)
        {
            GARLATOBinaryReader reader = null;
            System.String strError = System.String.Empty;

            try
            {
                reader = new GARLATOBinaryReader(data);
                strError = reader.ValidateServerResponse(false);
                if (strError.Length == 0)
                {
                    reader.ReadInt32(); //Ignored
                    // Only the description is taken from the reply; the other fields of this show
                    // keep their values.
                    Description = reader.ReadString();
                }
            }
            catch { strError = "General Error Processing Results"; }

            if (reader != null) reader.Close();

			return strError;
        }
    }

    /// <summary>
    /// Singleton list of service type names; it has the same request members as the interface
    /// implementers above but does not declare the interface.
    /// </summary>
    public class BroadcastTypes
    {
        public List<string> ServiceTypes = new List<string>();

        protected static BroadcastTypes _instance = null;
        public static BroadcastTypes Instance
        {
            get
            {
                // Whenever the list is empty on access, including after a failed or empty
                // ProcessResults, the three defaults are added back.
                if (_instance == null) _instance = new BroadcastTypes();
                if (_instance.ServiceTypes.Count == 0)
                {
                    _instance.ServiceTypes.Add("Cable");
                    _instance.ServiceTypes.Add("Satellite");
                    _instance.ServiceTypes.Add("Broadcast");
                }
                return _instance;
            }
        }

        public StringBuilder GetURL()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(Utility.Properties[Constants.BaseURLLabel]);
            strBuilder.Append("general.asp");
            return strBuilder;
        }

        public StringBuilder GetPostData()
        {
            return ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
        }

        public System.String ProcessResults(MemoryStream data)
        {
            GARLATOBinaryReader reader = null;
            System.String strError = System.String.Empty;

            try
            {
                reader = new GARLATOBinaryReader(data);
                strError = reader.ValidateServerResponse(true);
                if (strError.Length == 0)
                {
                    // Cleared before parsing, so on any failure the list stays empty until the
                    // next Instance access restores the defaults.
                    ServiceTypes.Clear();
                    reader.ReadInt16(); //Array Elements
                    // Everything after the 16-bit element count is read as text, split at '=', and
                    // the part between the first and any second '=' is split at commas, dropping
                    // empty entries; "types=Cable,Satellite," yields Cable and Satellite. Text
                    // without '=' throws on index 1 and gives the general error.
                    long nNoOfBytes = reader.BaseStream.Length - reader.BaseStream.Position;
                    string strData = new string(reader.ReadChars((int)nNoOfBytes));
                    string[] strArrayData;
                    strArrayData = strData.Split('=');
                    strData = strArrayData[1];
                    foreach (string val in strData.Split(','))
                    {
                        if (val.Length > 0) ServiceTypes.Add(val);
                    }
                }
            }
            catch { strError = "General Error Processing Results"; }

            if (reader != null) reader.Close();

            return strError;
        }
    }
}
