using System.IO;

namespace DraraRex.Interfaces
{
    /// <summary>
    /// An object written to and read from a cache file by CacheFileTool. Children pass SetDirty and
    /// IsDirty up to the object that owns the file.
    /// </summary>
    public interface ISerializable
    {
        bool Serialize(BinaryWriter writer);
        bool Deserialize(BinaryReader reader, string version);
        void SetDirty();
        bool IsDirty();
    }
}
