/*
 * Builds the context object for file-level action menus from a ShowCysavikActionsMenuEventArgs, in
 * the same steps as the application-level pages factory. It queries the full cloud configuration
 * for the event's user and domain, logs any failure, and falls back to an empty JObject so that a
 * context is still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

using Common;

using WelraVik.application.Common.Queries;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Models;
using WelraVik.Utils;

namespace WelraVik.application.CysavikActions.Factories
{
  public class FLUIContextObjectFactory : IFactory<Task<IFileLevelUIContextObject>, ShowCysavikActionsMenuEventArgs>
  {
    public FLUIContextObjectFactory(IGetFullCloudConfigQuery getFullCloudConfigQuery)
    {
      var version = Assembly.GetExecutingAssembly().GetName().Version;
      _mVersion = new List<long> { version.Major, version.Minor, version.Revision };
      _mGetFullCloudConfigQuery = getFullCloudConfigQuery;
    }

    public async Task<IFileLevelUIContextObject> Create(ShowCysavikActionsMenuEventArgs parameters)
    {
      var fullCloudConfig = await _mGetFullCloudConfigQuery.Get(parameters.UserID, parameters.Domain);
      if (fullCloudConfig.IsFailed)
      {
        LogHelper.GetLogger("FLUIContextObjectFactory").Error(
          $"Error getting the full cloud config. Error: {String.Join(", ", fullCloudConfig.Errors.Select(o => o.Message).ToList())}");
      }

      // The event arguments themselves, not a copy of selected fields, are passed into the
      // context.
      return new FLUIContextObject(parameters, _mVersion, fullCloudConfig.IsSuccess ? fullCloudConfig.Value : new JObject());
    }

    private readonly List<long> _mVersion;
    private readonly IGetFullCloudConfigQuery _mGetFullCloudConfigQuery;
  }
}
