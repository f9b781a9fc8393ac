/*
 * Contract for settings view models that save asynchronously, report changes and can back up their
 * state.
 */
using System;
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.application.Settings
{
    public interface ISettingsViewModel
    {
        Task<Result> Save();

        event EventHandler Changed;

        bool IsChanged { get; }

        void CreateBackup();
    }
}
