/*
 * Holds one viewing profile (name, ZIP, service type) with the service providers offered for it
 * and the ID of the chosen one. It is filled either from storage through Deserialize or from the
 * server, where GetURL and GetPostData build the request and ProcessResults validates the binary
 * reply and rebuilds Providers. Changes are reported up the Parent chain, and each created
 * ServiceProvider gets this object as Parent so its changes reach the same root.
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
    public class ProfileDetail : ISerializable, ISupportProxyServerRequest
    {
        public bool IsHomeProfile
        {
            // Case-sensitive, so "home" or "Home" does not count as the home profile.
            get { return ProfileName.Equals("HOME"); }
        }
        public string ProfileName
        {
            get { return _profileName; }
            set
            {
                // Marks dirty before storing and only on a real change, so assigning the same
                // value leaves the dirty state alone.
                if (_profileName != value) SetDirty();
                _profileName = value;
            }
        }
        public string ProfileZIP
        {
            get { return _profileZIP; }
            set
            {
                if (_profileZIP != value) SetDirty();
                _profileZIP = value;
            }
        }
        public string ProfileServiceType
        {
            get { return _profileServiceType; }
            set
            {
                if (_profileServiceType != value) SetDirty();
                _profileServiceType = value;
            }
        }
        
        public string SelectedServiceID
        {
            get { return _selectedServiceID; }
            // Unlike the other setters this one does not call SetDirty, so changing only the
            // selection does not mark the data dirty.
            set { _selectedServiceID = value; }
        }
        
        public ServiceProvider SelectedServiceProvider
        {
            get
            {
                // Linear search by ID; returns null for an empty ID or when no provider has a
                // matching ServiceID.
                if (_selectedServiceID.Length == 0) return null;

                int nSize = Providers.Count;
                for (int i = 0; i < nSize; i++)
                {
                    if (Providers[i].ServiceID.Equals(_selectedServiceID))
                        return Providers[i];
                }
                return null;
            }
        }

        public List<ServiceProvider> Providers = new List<ServiceProvider>();
        public ISerializable Parent = null;

        protected string _profileName = System.String.Empty;
        protected string _profileZIP = System.String.Empty;
        protected string _profileServiceType = System.String.Empty;
        protected string _selectedServiceID = System.String.Empty;
        protected ServiceProvider _selectedServiceProvider = null;

        /// <summary>
        /// The order written here is the storage format and must match Deserialize: name, ZIP,
        /// service type, provider count, each provider, then the selected ID. Any exception becomes
        /// a false return.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(ProfileName);
                writer.Write(ProfileZIP);
                writer.Write(ProfileServiceType);
                writer.Write(Providers.Count);
                for (int i = 0; i < Providers.Count; i++)
                {
                    ServiceProvider serviceData = Providers[i];
                    serviceData.Serialize(writer);
                }
                writer.Write(SelectedServiceID);
            }
            catch { return false; }

            return true;
        }

        public bool Deserialize(BinaryReader reader, System.String version)
        {
            try
            {
                ProfileName = reader.ReadString();
                ProfileZIP = reader.ReadString();
                ProfileServiceType = reader.ReadString();
                int nSize = reader.ReadInt32();
                // Parent is set before each provider's Deserialize so its setters can pass
                // dirtiness up through this profile.
                Providers.Clear();
                for (int i = 0; i < nSize; i++)
                {
                    ServiceProvider serviceData = new ServiceProvider();
                    serviceData.Parent = this;
                    serviceData.Deserialize(reader, version);
                    Providers.Add(serviceData);
                }
                SelectedServiceID = reader.ReadString();
            }
            catch { return false; }

            return true;
        }

        /// <summary>
        /// Dirtiness is recorded only at the root of the Parent chain; without a Parent, SetDirty
        /// does nothing and IsDirty reports true.
        /// </summary>
        public void SetDirty()
        { if (Parent != null) Parent.SetDirty(); }

        public bool IsDirty()
        { return (Parent == null) ? true : Parent.IsDirty(); }

        public StringBuilder GetURL()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(Utility.Properties[Constants.BaseURLLabel]);
            strBuilder.Append("service.asp");
            return strBuilder;
        }

        public StringBuilder GetPostData()
        {
            // Appends ",ZIP,type" with the type lower-cased; ZIP "12345" and type "Cable" give the
            // suffix ",12345,cable".
            StringBuilder strBuilder = ProxyServerBase.GetDefaultServerPostData(Profile.Instance.PhoneNumber);
            strBuilder.Append(",");            
            strBuilder.Append(ProfileZIP).Append(",");
            strBuilder.Append(ProfileServiceType.ToLower()); //Profile Service Type
            return strBuilder;
        }

        /// <summary>
        /// Returns an empty string on success, the validation message on a rejected reply, or a
        /// fixed general message if parsing throws.
        /// </summary>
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
                    ProcessChannelResults(reader);
                }
            }
            catch { strError = "General Error Processing Results"; }

            if (reader != null) reader.Close();

            return strError;
        }

        private void ProcessChannelResults(GARLATOBinaryReader reader)
        {
            // Each record holds a discarded integer, the numeric service ID (stored as its decimal
            // string), the type and the name. The selected ID is not touched, so
            // SelectedServiceProvider returns null if the new list lacks it.
            int no_of_elements = reader.ReadInt32();

            Providers.Clear();
            for (int service = 0; service < no_of_elements; service++)
            {
                reader.ReadInt32();
                ServiceProvider serviceData = new ServiceProvider();
                serviceData.Parent = this;
                serviceData.ServiceID = (reader.ReadInt32()).ToString();
                serviceData.ServiceType = reader.ReadString();
                serviceData.Name = reader.ReadString();

                Providers.Add(serviceData);
            }
        }
    }
}
