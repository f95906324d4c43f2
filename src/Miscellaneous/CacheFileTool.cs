/*
 * Writes an object to one binary file, and reads it back, through the object's own Serialize and
 * Deserialize methods. Also builds paths for prefs, cache and catalog folders beside the running
 * assembly. Save and Load each open, use and close their own writer or reader, so one instance can
 * save and load the same FileName repeatedly. Save starts every file with a length-prefixed
 * string. Load reads that string back and hands it to Deserialize together with the reader
 * positioned after it.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DraraRex.Controls;
using DraraRex.Server;
using DraraRex.Interfaces;

namespace DraraRex.Miscellaneous
{
    public class CacheFileTool
    {
        public string FileName = "";
        /// <summary>
        /// Holds only the stream of the Save or Load call in progress, and is closed before that
        /// call returns.
        /// </summary>
        protected BinaryReader Reader = null;
        protected BinaryWriter Writer = null;

        public CacheFileTool(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// Returns false when the file cannot be created, otherwise whatever Serialize returns. An
        /// exception thrown inside Serialize still closes the writer and then propagates to the
        /// caller.
        /// </summary>
        public bool Save(ISerializable obj)
        {
            Writer = OpenWriter();
            if (Writer == null) return false;

            // leave room at the top of the file for a simple string
            Writer.Write("1");
           
            bool ret;
            try
            {
                ret = obj.Serialize(Writer);
                Writer.Flush();
            }
            finally
            {
                Writer.Close();
            }
            return ret;
        }

        /// <summary>
        /// Returns false when the file cannot be opened or when reading or Deserialize throws. Load
        /// swallows those exceptions, so a missing, truncated or foreign file all look the same to
        /// the caller.
        /// </summary>
        public bool Load(ISerializable obj)
        {
            Reader = OpenReader();
            if (Reader == null) return false;

            string str;
            bool ret;

            try
            {
                // Reads the header string Save wrote ahead of the object data. Deserialize
                // receives it and can decide whether the rest is readable.
                str = Reader.ReadString();
                ret = obj.Deserialize(Reader, str);
            }
            catch
            {
                ret = false;
            }

            Reader.Close();
            return ret;
        }

        /// <summary>
        /// Any failure, such as a missing file, yields null, which Load treats as a failed load.
        /// </summary>
        protected BinaryReader OpenReader()
        {
            BinaryReader br = null;
            try
            {
                br = new BinaryReader(File.OpenRead(FileName));
            }
            catch
            {
            }
            return br;
        }

        protected BinaryWriter OpenWriter()
        {
            BinaryWriter bw = null;
            try
            {
                // FileMode.Create truncates an existing file. FileShare.Read still lets other
                // readers open it while it is being written.
                bw = new BinaryWriter(File.Open(FileName, FileMode.Create, FileAccess.Write, FileShare.Read));
            }
            catch
            {
            }
            return bw;
        }

        /// <summary>
        /// Builds the assembly folder plus prefs\ plus the channel name plus .prefs, creating the
        /// folder if needed. For example, an assembly at \App\app.exe and channel News give
        /// \App\prefs\News.prefs.
        /// </summary>
        public static string CalcPreferencesFileName(string channelName)
        {
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            // GetDirectoryName normally returns no trailing separator. This check avoids doubling
            // it when the result already ends with one.
            if (!fileName.EndsWith("\\"))
                fileName += "\\";
            fileName += "prefs\\";

            if (!Directory.Exists(fileName))
                Directory.CreateDirectory(fileName);
            fileName += (channelName + ".prefs");

            return fileName;
        }

        /// <summary>
        /// Same folder as CalcPreferencesFileName, but the folder is not created.
        /// </summary>
        public static string GetPreferencesFolder()
        {
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            if (!fileName.EndsWith("\\"))
                fileName += "\\";
            fileName += "prefs\\";

            return fileName;
        }

        /// <summary>
        /// Like the prefs path, but under cache\ with a .data extension. The folder is created if
        /// missing.
        /// </summary>
        public static string CalcCacheFileName(string channelName)
        {
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            if (!fileName.EndsWith("\\"))
                fileName += "\\";
            fileName += "cache\\";

            if (!Directory.Exists(fileName))
                Directory.CreateDirectory(fileName);
            fileName += (channelName + ".data");

            return fileName;
        }

        public static string GetCacheFileFolder()
        {
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            if (!fileName.EndsWith("\\"))
                fileName += "\\";
            fileName += "cache\\";

            return fileName;
        }

        /// <summary>
        /// Shares the .data extension with cache files, but lives under catalog\, so the same
        /// channel name maps to two separate files.
        /// </summary>
        public static string CalcCatalogFileName(string channelName)
        {
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            if (!fileName.EndsWith("\\"))
                fileName += "\\";
            fileName += "catalog\\";

            if (!Directory.Exists(fileName))
                Directory.CreateDirectory(fileName);
            fileName += (channelName + ".data");

            return fileName;
        }

        public static string GetCatalogFolder()
        {
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            if (!fileName.EndsWith("\\"))
                fileName += "\\";
            fileName += "catalog\\";

            return fileName;
        }

    }

}
