using System.IO;

namespace DraraRex.Miscellaneous
{
    /// <summary>
    /// Reads a listings server reply. Every reply starts with a header: an Int32 status, 0 for
    /// success, and for any other status a String message from the server.
    /// </summary>
    public class GARLATOBinaryReader : BinaryReader
    {
        public GARLATOBinaryReader(Stream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// Reads the header and returns an empty string on success, else the server's message. The
        /// flag is taken from each caller's reply type; the header reads the same for all of them.
        /// </summary>
        public string ValidateServerResponse(bool generalReply)
        {
            int status = ReadInt32();

            if (status == 0)
                return string.Empty;

            return ReadString();
        }
    }
}
