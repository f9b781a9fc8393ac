/*
 * Runs the recipe through GetURL and shows the handoff URL in a BasicWebViewWindow. The window
 * takes the action's title, size and HTTP method, the invocation's drive ID and the reference ID.
 */
using WelraVik.application.CysavikActions.Model;
using WelraVik.Utils;
using System.Net.Http;
using System.Threading.Tasks;
using WelraVik.IPC.Queries;
using WelraVik.View.WebView;

namespace WelraVik.application.CysavikActions.Actions
{
    public class FLUIWebViewAction : FLUIBaseURLAction, IPerformFLUIAction
    {
        private readonly string _mTitle;
        private readonly long _mWidth;
        private readonly long _mHeight;
        private readonly UrlStage.MethodType _mMethod;

        public FLUIWebViewAction(FLUILangWebViewAction action, FileLevelUILangEngine engine, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery, HttpClientHandler httpClientHandler = null)
            : base(action.Recipe, engine, getCauAvailabilityWELNOVELQuery, httpClientHandler)
        {
            // The title expression is evaluated once, at construction, so later changes to the
            // context do not alter the window title.
            _mTitle = engine.Eval(action.Title).ToString();
            _mWidth = action.InitialWidth;
            _mHeight = action.InitialHeight;
            _mMethod = action.Method;
        }

        public async Task Execute(string referenceID)
        {
            string handoff = await GetURL();
            BasicWebViewWindow webViewWindow = new BasicWebViewWindow(
                handoff,
                _mTitle,
                _mWidth,
                _mHeight,
                _mEngine.ContextObject.InvocationArgs.DriveID,
                referenceID,
                _mMethod.ToHttpMethod());
            webViewWindow.Show();
        }
    }
}
