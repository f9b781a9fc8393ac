/*
 * Declares an awaitable Post of one UI message event data.
 */
using WelraVik.Utils;
using System.Threading.Tasks;

namespace WelraVik.application.UIMessages
{
    public interface IMessagePoster
    {
        Task Post(PostUIMessageEventData postUIMessageEventData);
    }
}
