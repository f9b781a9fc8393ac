/*
 * Gives a string-to-string map asynchronously. Also offers a synchronous lookup from a canonical
 * domain, and an asynchronous update-or-remove of one CauDomainEntry.
 */
using WelraVik.IPC.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetCauAvailabilityWELNOVELQuery
    {
        Task<IReadOnlyDictionary<string, string>> Get();
        string Resolve(string canonicalDomain);
        Task UpdateOrRemove(CauDomainEntry data);
    }
}
