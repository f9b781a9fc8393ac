/*
 * Declares an editable configuration with a change flag, a Changed event, a CreateBackup call and
 * an asynchronous Save that returns a Result instead of throwing for expected failures.
 */
using WelraVik.application.Drives.Configurations.CollaborationMode.Queries;
using WelraVik.application.Drives.Queries;
using FluentResults;
using System;
using System.Threading.Tasks;
using NLog;
using Result = FluentResults.Result;
using Common.ObserverPattern;

namespace WelraVik.application.Drives.Configurations
{
    public interface IDriveConfiguration
    {
        Task<Result> Save();
        event EventHandler Changed;
        bool IsChanged { get; }
        void CreateBackup();
    }
}
