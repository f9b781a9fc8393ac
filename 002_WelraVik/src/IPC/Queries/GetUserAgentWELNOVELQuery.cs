/*
 * Holds, for the whole process, the user-agent string Core reports, and asks for it over the pipe
 * until one request succeeds. A SemaphoreSlim serializes Get, so callers arriving during the first
 * request wait and then read the stored value. Failures return an empty string without storing it,
 * so a later call tries again.
 */
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace WelraVik.IPC.Queries;

public class GetUserAgentWELNOVELQuery : IGetUserAgentWELNOVELQuery
{
    #region Singleton

    private static object _mSyncRoot = new();
    private static volatile GetUserAgentWELNOVELQuery? _mInstance;
    
    #endregion

    #region Fields & Properties

    public static GetUserAgentWELNOVELQuery Instance
    {
        get
        {
            // Lock-free reads, got to be volatile; just read once for a consistent value.
            var instance = _mInstance;
            if (instance != null)
                return instance;

            lock (_mSyncRoot)
            {
                _mInstance ??= new GetUserAgentWELNOVELQuery();
                return _mInstance;
            }
        }
    }

    /// <summary>
    /// Stays null until a non-null value arrives; once set, it is never replaced or cleared.
    /// </summary>
    private string? _mUserAgent = null;
    private readonly SemaphoreSlim _mSemaphore;


    #endregion

    #region Constructors

    // Private ctor, singleton
    private GetUserAgentWELNOVELQuery() => _mSemaphore = new SemaphoreSlim(1);

    #endregion

    #region Methods

    public async Task<string?> Get()
    {
        await _mSemaphore.WaitAsync();
        try
        {
            if (_mUserAgent != null)
                return _mUserAgent;

            // Here and below, an empty string means no value; it is returned but not stored.
            if (WELNOVELCommands.Exiting)
                return string.Empty;

            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd("getUserAgent", "{}"));

            if (!response.IsSuccess())
                return string.Empty;

            var responseData = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<string>>(response.ToString());

            if (responseData?.Data != null)
                _mUserAgent = responseData.Data;

            // A reply that parsed but had no data also ends here as an empty string.
            return _mUserAgent ?? string.Empty;
        }
        finally
        {
            _mSemaphore.Release();
        }
    }

    #endregion
}
