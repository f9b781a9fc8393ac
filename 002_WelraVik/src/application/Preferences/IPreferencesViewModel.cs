/*
 * Same change-tracking shape as the drive configuration: IsChanged, Changed, CreateBackup and
 * Save. It adds asynchronous initialization.
 */
using FluentResults;
using System;
using System.Threading.Tasks;

namespace WelraVik.application.Preferences
{
    public interface IPreferencesViewModel : global::Common.IAsyncInitialization
    {
        Task<Result> Save();
        event EventHandler Changed;
        bool IsChanged { get; }
        void CreateBackup();
    }
}
