/*
 * Builds the context object that the application-level pages adapter sets on its engine before
 * evaluating menu expressions. Create fetches the full cloud configuration for the user and domain
 * in the arguments and logs the joined error messages if the query fails. It still returns a
 * context in that case, with an empty JObject standing in for the configuration. The assembly
 * version is read once in the constructor and reused by every context it creates.
 */
using WelraVik.application.Common.Queries;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Threading.Tasks;
using WelraVik.IPC.Commands;
using static WelraVik.application.CysavikActions.Factories.ALUIPagesContextObjectFactory;
using System;
using System.Collections.Generic;
using Common;
using System.Linq;
using WelraVik.Utils;

namespace WelraVik.application.CysavikActions.Factories
{
  /// <summary>
  /// Inputs for Create; the user id and domain are passed unchanged to the cloud config query.
  /// </summary>
  public class ALUIPagesContextObjectCreateArguments
  {
    public long UserID;
    public string Domain;
  }

  public class ALUIPagesContextObjectFactory : IFactory<Task<IFileLevelUIContextObject>, ALUIPagesContextObjectCreateArguments>
  {
    public ALUIPagesContextObjectFactory(IGetFullCloudConfigQuery getFullCloudConfigQuery,
      IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery)
    {
      var version = Assembly.GetExecutingAssembly().GetName().Version;
      _mVersion = new List<long> { version.Major, version.Minor, version.Revision };
      _mGetFullCloudConfigQuery = getFullCloudConfigQuery;
      _mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery;
    }

    public async Task<IFileLevelUIContextObject> Create(ALUIPagesContextObjectCreateArguments parameters)
    {
      var fullCloudConfig = await _mGetFullCloudConfigQuery.Get(parameters.UserID, parameters.Domain);
      if (fullCloudConfig.IsFailed)
      {
        LogHelper.GetLogger("ALUIPagesContextObjectFactory").Error(
          $"Error getting the full cloud config. Error: {String.Join(", ", fullCloudConfig.Errors.Select(o => o.Message).ToList())}");
      }

      // A failed query does not stop page creation; the context is built with an empty
      // configuration instead.
      return new FLUIContextObject(parameters, _mVersion, fullCloudConfig.IsSuccess ? fullCloudConfig.Value : new JObject());
    }

    private List<long> _mVersion;
    private IGetFullCloudConfigQuery _mGetFullCloudConfigQuery;
    private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;
  }
}
