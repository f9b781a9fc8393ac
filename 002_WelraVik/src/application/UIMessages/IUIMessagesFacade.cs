/*
 * Offers Show and Post for the same message data type; both are awaitable.
 */
using WelraVik.Utils;
using System.Threading.Tasks;

namespace WelraVik.application.UIMessages
{
    public interface IUIMessagesFacade
    {
        Task Show(PostUIMessageEventData postUIMessageEventData);
        Task Post(PostUIMessageEventData postUIMessageEventData);
    }
}
