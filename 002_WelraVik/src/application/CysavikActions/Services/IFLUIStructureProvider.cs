/*
 * Asynchronously loads the file-level UI structure for a user name and domain. It returns a failed
 * Result instead of a structure when loading does not succeed. It also raises FileChanged with
 * FLUIStructureChangedEventArgs.
 */
using WelraVik.application.Common;
using WelraVik.application.CysavikActions.Model;
using WelraVik.Utils;
using FluentResults;
using NLog;
using NLog.Fluent;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace WelraVik.application.CysavikActions.Services
{
    public interface IFLUIStructureProvider
    {
        event EventHandler<FLUIStructureChangedEventArgs> FileChanged;
        Task<Result<FileLevelUIStructure>> Get(string userName, string domain);
    }
}
