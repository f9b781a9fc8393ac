/*
 * Gets the full cloud config for a user and domain as a JObject inside a Result. Also exposes a
 * DataChanged event for changes to it.
 */
using System;
using System.Threading.Tasks;
using FluentResults;
using Newtonsoft.Json.Linq;

namespace WelraVik.application.Common.Queries
{
    public interface IGetFullCloudConfigQuery
    {
        event EventHandler<FullCloudConfigChangedEventArgs> DataChanged;
        Task<Result<JObject>> Get(long userID, string domain);
    }
}
