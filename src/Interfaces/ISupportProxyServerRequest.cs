using System.IO;
using System.Text;

namespace DraraRex.Interfaces
{
    /// <summary>
    /// A request the proxy control can send: the address and post body it builds, and the parser
    /// for the reply. ProcessResults returns an empty string on success, else the message to show.
    /// </summary>
    public interface ISupportProxyServerRequest
    {
        StringBuilder GetURL();
        StringBuilder GetPostData();
        string ProcessResults(MemoryStream data);
    }
}
