using DraraRex.Interfaces;

namespace DraraRex.Server
{
    /// <summary>
    /// A queued server request. Tag travels with it to the completion handler, which uses it to
    /// pick the next screen.
    /// </summary>
    public class ServerRequest
    {
        public ISupportProxyServerRequest Request;
        public object Tag;

        public ServerRequest(ISupportProxyServerRequest request)
            : this(request, null)
        {
        }

        public ServerRequest(ISupportProxyServerRequest request, object tag)
        {
            Request = request;
            Tag = tag;
        }
    }
}
