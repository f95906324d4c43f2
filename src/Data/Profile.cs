/*
 * Holds one shared set of user profile settings, including two ProfileDetail objects for HOME and
 * AWAY, and persists them through CacheFileTool. Property setters set DirtyFlag only when a value
 * actually changes, and SaveToCache clears it after a successful write. Serialize and Deserialize
 * must read and write the fields in exactly the same order. Changing CurrentProfileName raises
 * GARLATOProfileDetailChanged.
 */
using System;
using System.IO;

using DraraRex.Miscellaneous;
using DraraRex.Interfaces;

namespace DraraRex.Data
{
	public delegate void GARLATOProfileDetailChanged(Object sender);

	public class Profile : ISerializable
	{
		#region Members...
		protected string _phoneNumber = string.Empty;
		protected string _carrier = string.Empty;

		protected string _name = string.Empty;
		protected string _birthMonth = string.Empty;
		protected string _birthDay = string.Empty;
		protected string _birthYear = string.Empty;

		protected string _currentProfileName = string.Empty;

		protected string _lastSearchTitle = string.Empty;
		protected string _lastSearchKeyword = string.Empty;

		/// <summary>
		/// The constructor names these HOME and AWAY; CurrentProfile picks one by matching that
		/// name.
		/// </summary>
		public ProfileDetail HomeDetail;
		public ProfileDetail AwayDetail;

		protected RemindAllPreferences _remindAllPrefs = RemindAllPreferences.AllEpisodes;

		/// <summary>
		/// The value is stored as an Int32, so reordering these members changes what saved data
		/// means.
		/// </summary>
		public enum RemindAllPreferences
		{
			NewEpisodesOnly = 0,
			AllEpisodes
		}

		protected NotifyBeforeEpisodeStartsPreferences _notifyBeforeEpisodeStartsPrefs =
            NotifyBeforeEpisodeStartsPreferences.FifteenMinutesBefore;

		/// <summary>
		/// Stored as an Int32 like RemindAllPreferences, so member order is part of the saved
		/// format.
		/// </summary>
		public enum NotifyBeforeEpisodeStartsPreferences
		{
			EpisodeBegins = 0,
			FifteenMinutesBefore,
			ThirtyMinutesBefore,
			SixtyMinutesBefore,
		}

		protected static Profile _instance = null;
		protected bool _initialized = false;
		protected bool _male = false;
		protected bool _female = false;

		// does the cache file need to be saved (forces a rewrite on exit)?
		protected static bool LoadedFromCache = false;
		/// <summary>
		/// Setters set this when a value changes, and only a successful SaveToCache clears it.
		/// </summary>
		protected bool DirtyFlag = false;

		#region GARLATOProfileDetailChanged event...
		public event GARLATOProfileDetailChanged GARLATOProfileDetailChanged;

		protected virtual void OnGARLATOProfileDetailChanged()
		{
			if (GARLATOProfileDetailChanged != null) // only call if there are registrants
			{
				GARLATOProfileDetailChanged(this);
			}
		}
		#endregion
		#endregion

		#region Properties...
		/// <summary>
		/// Creates the object on first use and then calls LoadFromCache(false). That call reads the
		/// file only while the static LoadedFromCache flag is false, so the file is read on the
		/// first access and later accesses return the object already in memory.
		/// </summary>
		public static Profile Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Profile();
				}

				// force a load every time the browser calls for the instance)
				_instance.LoadFromCache(false);

				return _instance;
			}
		}

		public bool Initialized
		{
			get { return this._initialized; }
			set
			{
				if (this._initialized != value) DirtyFlag = true;
				this._initialized = value;
			}
		}

		public string PhoneNumber
		{
			get { return this._phoneNumber; }
			set
			{
				if (this._phoneNumber != value) DirtyFlag = true;
				this._phoneNumber = value;
			}
		}

		public string Carrier
		{
			get { return this._carrier; }
			set
			{
				if (this._carrier != value) DirtyFlag = true;
				this._carrier = value;
			}
		}

		public string Name
		{
			get { return this._name; }
			set
			{
				if (this._name != value) DirtyFlag = true;
				this._name = value;
			}
		}

		public string BirthMonth
		{
			get { return this._birthMonth; }
			set
			{
				// A one-character value is zero-padded, for example "7" becomes "07".
				if (value.Length == 1)
				{
					value = value.PadLeft(2, '0');
				}

				if (this._birthMonth != value) DirtyFlag = true;
				this._birthMonth = value;
			}
		}

		public string BirthDay
		{
			get { return this._birthDay; }
			set
			{
				if (value.Length == 1)
				{
					value = value.PadLeft(2, '0');
				}

				if (this._birthDay != value) DirtyFlag = true;
				this._birthDay = value;
			}
		}

		public string BirthYear
		{
			get { return this._birthYear; }
			set
			{
				if (value.Length == 1)
				{
					// The same padding applies here, so "5" is stored as "05".
					value = value.PadLeft(2, '0');
				}

				if (this._birthYear != value) DirtyFlag = true;
				this._birthYear = value;
			}
		}

		public bool Male
		{
			get { return this._male; }
			set
			{
				if (this._male != value) DirtyFlag = true;
				this._male = value;
			}
		}

		public bool Female
		{
			get { return this._female; }
			set
			{
				if (this._female != value) DirtyFlag = true;
				this._female = value;
			}
		}

		public string CurrentProfileName
		{
			get { return this._currentProfileName; }
			set
			{
				// Listeners are notified after the field changes, so a handler reading
				// CurrentProfileName sees the new name.
				if (this._currentProfileName != value)
				{
					this._currentProfileName = value;
					this.SetDirty();
					this.OnGARLATOProfileDetailChanged();
				}
			}
		}

		public string LastSearchTitle
		{
			get { return this._lastSearchTitle; }
			set 
			{
				if (this._lastSearchTitle != value) this.SetDirty();
				this._lastSearchTitle = value; 
			}
		}

		public string LastSearchKeyword
		{
			get { return this._lastSearchKeyword; }
			set 
			{
				if (this._lastSearchKeyword != value) this.SetDirty();
				this._lastSearchKeyword = value; 
			}
		}

		/// <summary>
		/// The match is exact and case-sensitive; any other name, including an empty one, gives
		/// null.
		/// </summary>
		public ProfileDetail CurrentProfile
		{
			get
			{
				if (this.CurrentProfileName.Equals("HOME")) return this.HomeDetail;
				if (this.CurrentProfileName.Equals("AWAY")) return this.AwayDetail;
				return null;
			}
		}

		public RemindAllPreferences RemindAllPrefs
		{
			get { return this._remindAllPrefs; }
			set
			{
				if (this._remindAllPrefs != value) this.SetDirty();
				this._remindAllPrefs = value;
			}
		}

		public NotifyBeforeEpisodeStartsPreferences NotifyBeforeEpisodeStartsPrefs
		{
			get { return this._notifyBeforeEpisodeStartsPrefs; }
			set
			{
				if (this._notifyBeforeEpisodeStartsPrefs != value) this.SetDirty();
				this._notifyBeforeEpisodeStartsPrefs = value;
			}
		}

		#endregion

		#region ctor...
		public Profile()
			: base()
		{
			this.HomeDetail = new ProfileDetail();
			this.HomeDetail.ProfileName = "HOME";
			this.HomeDetail.Parent = this;

			this.AwayDetail = new ProfileDetail();
			this.AwayDetail.ProfileName = "AWAY";
			this.AwayDetail.Parent = this;
		}
		#endregion

		#region LoadFromCache/SaveToCache...
		/// <summary>
		/// The flag is set before loading, so a failed load is not retried unless alwaysLoad is
		/// true. When nothing is loaded the method returns true.
		/// </summary>
		public bool LoadFromCache(bool alwaysLoad)
		{
			bool ret = true;

			if (!LoadedFromCache || alwaysLoad)
			{
				LoadedFromCache = true;
				CacheFileTool tool = new CacheFileTool(CacheFileTool.CalcCacheFileName("profile"));
				ret = tool.Load(this);
			}

			return ret;
		}

		/// <summary>
		/// Nothing is written, and false is returned, until a load has been attempted. The write
		/// happens whether or not the profile is dirty.
		/// </summary>
		public static bool SaveToCache()
		{
			bool ret = false;

			if (LoadedFromCache)
			{
				CacheFileTool tool = new CacheFileTool(CacheFileTool.CalcCacheFileName("profile"));
				ret = tool.Save(Profile._instance);

				if (ret) Profile.Instance.DirtyFlag = false;
			}

			return ret;
		}
		#endregion

		#region Serialize/Deserialize...
		/// <summary>
		/// Any exception during writing gives false. The field order here defines the file layout
		/// read back by Deserialize.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			try
			{
				writer.Write(this.Initialized);
				writer.Write(this.PhoneNumber);
				writer.Write(this.Carrier);

				writer.Write(this.Name);
				writer.Write(this.BirthMonth);
				writer.Write(this.BirthDay);
				writer.Write(this.BirthYear);
				writer.Write(this.Male);
				writer.Write(this.Female);

				this.HomeDetail.Serialize(writer);
				this.AwayDetail.Serialize(writer);
				
				// keep the active profile name so it survives a sync
				if (this.Initialized)
				{
					// An uninitialized profile stores an empty name, so after reloading,
					// CurrentProfile returns null.
					writer.Write(this.CurrentProfileName);
				}
				else
				{
					writer.Write(string.Empty);
				}

				writer.Write((int)this.RemindAllPrefs);
				writer.Write((int)this.NotifyBeforeEpisodeStartsPrefs);

				writer.Write(this.LastSearchTitle);
				writer.Write(this.LastSearchKeyword);
			}

			catch
			{
				return false; // error...
			}

			return true;
		}

		/// <summary>
		/// Values are assigned through the setters, so any field that differs from its current
		/// value marks the profile dirty. A changed CurrentProfileName raises the event partway
		/// through reading. If reading fails, the fields read before the failure keep their new
		/// values.
		/// </summary>
		public bool Deserialize(BinaryReader reader, string version)
		{
			try
			{
				this.Initialized = reader.ReadBoolean();
				this.PhoneNumber = reader.ReadString();
				this.Carrier = reader.ReadString();
				
				this.Name = reader.ReadString();
				this.BirthMonth = reader.ReadString();
				this.BirthDay = reader.ReadString();
				this.BirthYear = reader.ReadString();
				this.Male = reader.ReadBoolean();
				this.Female = reader.ReadBoolean();

				this.HomeDetail.Deserialize(reader, version);
				this.AwayDetail.Deserialize(reader, version);
				
				this.CurrentProfileName = reader.ReadString();

				this.RemindAllPrefs = (RemindAllPreferences)reader.ReadInt32();
				this.NotifyBeforeEpisodeStartsPrefs = (NotifyBeforeEpisodeStartsPreferences)reader.ReadInt32();

				this.LastSearchTitle = reader.ReadString();
				this.LastSearchKeyword = reader.ReadString();
			}

			catch
			{
				return false;
			}

			return true;
		}
		#endregion

		// call this function whenever you want to force a save on exit...
		public void SetDirty()
		{
			DirtyFlag = true;
		}

		public bool IsDirty()
		{
			return DirtyFlag;
		}
	}
}
