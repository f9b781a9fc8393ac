// Stand-in for CefSharp's ResourceHandler: a response body served in place of a request.
using System.Text;

namespace CefSharp
{
    public class ResourceHandler : IResourceHandler
    {
        private ResourceHandler(byte[] body)
        {
            Body = body;
        }

        /// <summary>The bytes served; the stand-in renders nothing, so nobody reads them.</summary>
        internal byte[] Body { get; }

        public static ResourceHandler FromString(string text, Encoding encoding)
        {
            return new ResourceHandler(encoding.GetBytes(text ?? string.Empty));
        }
    }
}
