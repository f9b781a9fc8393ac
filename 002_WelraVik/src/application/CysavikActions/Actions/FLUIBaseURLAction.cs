/*
 * Runs a recipe: a list of HTTP stages executed in order, then a handoff expression whose result
 * is the final URL. The constructor prepares one HttpClientHandler, with any configured proxy
 * applied, and every stage's HttpClient shares it without disposing it. Each stage's URL, body,
 * query parameters and headers are evaluated through the engine, and standard identity headers
 * come from the context's invocation arguments. Each response's headers and body are stored on the
 * context object. GetURL checks network availability, runs the stages, evaluates the handoff and
 * then clears the stored response.
 */
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using ECExtensions = WelraVik.Utils.ECExtensions;

namespace WelraVik.application.CysavikActions.Actions
{
    public abstract class FLUIBaseURLAction
    {
        /// <summary>
        /// Returns the live step list rather than a copy, so changes to it affect later GetURL
        /// calls.
        /// </summary>
        public List<UrlStage> Steps
        {
            get
            {
                return _mSteps;
            }
        }

        protected readonly List<UrlStage> _mSteps;
        protected readonly object _mHandoff;
        protected readonly FileLevelUILangEngine _mEngine;
        protected readonly HttpClientHandler _mhttpClientHandler;
        private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;

        protected FLUIBaseURLAction(FLUILangRecipe recipe, FileLevelUILangEngine engine, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery, HttpClientHandler httpClientHandler = null)
        {
            // A recipe without steps gets an empty list, so GetURL only evaluates the handoff and
            // sends no request.
            _mSteps = recipe.Steps ?? new List<UrlStage>();
            _mHandoff = recipe.Handoff;
            _mEngine = engine;
            _mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery;

            // The default handler does not follow redirects, so a 3xx response comes back to the
            // stage as it is and can be checked against the expected codes and read.
            _mhttpClientHandler = httpClientHandler ?? new HttpClientHandler { AllowAutoRedirect = false };
            // A configured proxy is applied to whichever handler is used, including one passed in
            // by the caller; a handler that has already sent requests keeps its existing settings.
            string proxyUri = UCUtils.GetProxyURI();
            if (!string.IsNullOrEmpty(proxyUri))
            {
                var webProxy = new WebProxy()
                {
                    Address = new Uri(proxyUri),
                    BypassProxyOnLocal = false
                };
                var credentials = UCUtils.GetProxyCredentials();
                if (credentials != null)
                {
                    webProxy.Credentials = new System.Net.NetworkCredential(credentials.Username, credentials.Password);
                }
                try
                {
                    _mhttpClientHandler.Proxy = webProxy;
                    _mhttpClientHandler.UseProxy = true;
                }
                catch (InvalidOperationException)
                {
                    // The handler has already started; its properties can no longer be changed.
                }
            }
        }

        public async Task<string> GetURL()
        {
            // Offline mode or no network fails fast with FLUINoNetworkException before any stage
            // runs; this is outside the try, so the finally block does not run on this path.
            if (App.TheApp.AppMode.isOffline() || !NetworkStatus.IsAvailable)
            {
                throw new FLUINoNetworkException();
            }

            try
            {
                // The finally block clears the stored response whether the stages and the handoff
                // succeed or throw.
                await ExecuteStages(_mSteps);
                return _mEngine.Eval(_mHandoff)?.ToString();
            }
            finally
            {
                ((FLUIContextObject)_mEngine.ContextObject).RemoveResponse();
            }
        }

        public async Task ExecuteStages(List<UrlStage> stages)
        {
            if (stages.Count == 0)
                return;

            foreach (UrlStage stage in stages)
            {
                // disposeHandler is false, so disposing each per-stage client leaves the shared
                // handler usable for the next stage.
                using (var client = new HttpClient(_mhttpClientHandler, false))
                {
                    HttpRequestMessage request = new HttpRequestMessage(stage.Type.ToHttpMethod(), _mEngine.Eval(stage.Url).ToString());

                    // A relative URL is placed under https and the invocation domain, which is
                    // resolved through the availability query when non-empty. Leading slashes are
                    // trimmed, so '/api/x' and 'api/x' both give a single slash after the host.
                    if (!request.RequestUri.IsAbsoluteUri)
                    {
                        string domainName = _mEngine.ContextObject.InvocationArgs?.Domain;
                        string realDomainName = string.IsNullOrEmpty(domainName) ? domainName : _mGetCauAvailabilityWELNOVELQuery.Resolve(domainName);

                        request.RequestUri = new Uri($"https://{realDomainName}/{request.RequestUri.ToString().TrimStart('/')}");
                    }

                    // These four headers are mandatory: if the invocation-args object or the value
                    // is null, FLUIHeaderException is thrown before anything is sent.
                    request.Headers.Add("User-Agent", _mEngine.ContextObject.InvocationArgs?.UserAgent ??
                        throw new FLUIHeaderException("User-Agent is empty"));
                    request.Headers.Add("X-Cysavik-Action-Source", _mEngine.ContextObject.InvocationArgs?.XCysavikActionSource ??
                        throw new FLUIHeaderException("X-Cysavik-Action_source is empty"));
                    request.Headers.Add("WelraVik-Id", _mEngine.ContextObject.InvocationArgs?.WelraVikId ??
                        throw new FLUIHeaderException("WelraVik-Id is empty"));
                    request.Headers.Add("X-Cysavik-Application-Lifecycle-Trace", _mEngine.ContextObject.InvocationArgs?.XCysavikApplicationLifecycleTrace ??
                        throw new FLUIHeaderException("X-Cysavik-Application-Lifecycle-Trace is empty"));
                    request.Headers.Add("Authorization", "OAUTH oauth_token=" + _mEngine.ContextObject.InvocationArgs?.EncodedAccessToken.DecodeString() + ",oauth_version=2.0");
                    request.Headers.Add("X-Cysavik-Request-Id", Guid.NewGuid().ToString());

                    if (stage.Content != null)
                    {
                        var requestContent = _mEngine.Eval(stage.Content);
                        request.Content = CreateHttpContent(requestContent, stage.ContentType);
                    }

                    if (stage.QueryParameters != null)
                    {
                        var uriBuilder = new UriBuilder(request.RequestUri);
                        // Existing query values are kept and same-named ones are overwritten: a
                        // URL ending in '?page=1' with a page parameter evaluating to 2 is sent
                        // with page=2. ToString re-encodes the whole collection.
                        var queryParams = HttpUtility.ParseQueryString(uriBuilder.Query);

                        foreach (var parameter in stage.QueryParameters)
                        {
                            queryParams[parameter.Name] = _mEngine.Eval(parameter.Value).ToString();
                        }

                        uriBuilder.Query = queryParams.ToString();
                        request.RequestUri = uriBuilder.Uri;
                    }

                    foreach (var header in stage.Headers)
                    {
                        // Ignore Content-Type header, as it is being set by stage.ContentType
                        if (!header.Name.Equals("Content-Type", StringComparison.InvariantCultureIgnoreCase))
                        {
                            request.Headers.Add(header.Name, _mEngine.Eval(header.Value).ToString());
                        }
                    }

                    var response = await client.SendAsync(request);

                    // A null list accepts any status. For example, if the expected codes are 200
                    // and 302 and the response is 404, this throws 'Unexpected response code: 404.
                    // Expected one of: 200, 302.'
                    if (stage.ExpectedResponseCodes != null && !stage.ExpectedResponseCodes.Contains((int)response.StatusCode))
                    {
                        throw new FLUIActionStageException($"Unexpected response code: {(int)response.StatusCode}. Expected one of: {string.Join(", ", stage.ExpectedResponseCodes)}.");
                    }

                    // Only the first value of each response header is kept, and headers without
                    // values are dropped. Content headers such as Content-Type are not in
                    // response.Headers, so they are not stored.
                    Dictionary<string, string> headers = response.Headers
                        .Where(h => h.Value.Any())
                        .ToDictionary(h => h.Key, h => h.Value.First());

                    // The headers and body are passed to the context object through SetResponse
                    // after every stage.
                    string content = null;
                    if (response.Content != null)
                        content = await response.Content.ReadAsStringAsync();

                    ((FLUIContextObject)_mEngine.ContextObject).SetResponse(headers, content);
                }
            }
        }

        /// <summary>
        /// Maps the stage's content type, compared case-insensitively, to a request body. 'json'
        /// serializes the evaluated value, 'form' expects a list of two-element lists, and any
        /// other value throws FLUIActionStageException.
        /// </summary>
        private HttpContent CreateHttpContent(object content, string contentType)
        {
            if (string.IsNullOrEmpty(contentType))
            {
                throw new FLUIActionStageException("Content type must be specified when content is provided");
            }

            if (string.Equals(contentType, "json", StringComparison.OrdinalIgnoreCase))
            {
                var jsonString = SerializeToJson(content);
                return new StringContent(jsonString, Encoding.UTF8, "application/json");
            }
            else if (string.Equals(contentType, "form", StringComparison.OrdinalIgnoreCase))
            {
                if (!(content is List<object> formArray))
                {
                    throw new FLUIActionStageException($"Form content must be a list, got: {content?.GetType().Name ?? "null"}");
                }

                var keyValuePairs = new List<KeyValuePair<string, string>>();

                foreach (var item in formArray)
                {
                    if (item is List<object> pair && pair.Count == 2)
                    {
                        // Both elements are turned into text with ToString, so the list [['a', 1],
                        // ['b', 2]] is sent as a=1&b=2.
                        keyValuePairs.Add(new KeyValuePair<string, string>(pair[0].ToString(), pair[1].ToString()));
                    }
                    else
                    {
                        throw new FLUIActionStageException($"Invalid form content format. Expected 2-element array, got: {item?.GetType().Name ?? "null"}");
                    }
                }

                return new FormUrlEncodedContent(keyValuePairs);
            }

            throw new FLUIActionStageException($"Unsupported content type: {contentType}");
        }

        private string SerializeToJson(object value)
        {
            return JsonConvert.SerializeObject(ConvertToSerializable(value));
        }

        /// <summary>
        /// Recursively replaces map context objects with dictionaries and converts list elements
        /// one by one, so maps nested in lists or other maps also serialize as JSON objects; all
        /// other values pass through unchanged.
        /// </summary>
        private object ConvertToSerializable(object value)
        {
            if (value is FileLevelUIMapContextObject map)
            {
                return map.ToDictionary().ToDictionary(
                    m => m.Key,
                    m => ConvertToSerializable(m.Value));
            }

            if (value is List<object> array)
            {
                return array.Select(ConvertToSerializable).ToList();
            }

            return value;
        }
    }
}
