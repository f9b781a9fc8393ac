/*
 * Picks the ILimitationHandler for the given parameters and returns it in a Result, which can hold
 * a failure in place of a handler.
 */
using WelraVik.application.CollaborationMode.DTOs;
using FluentResults;
using IPCModelsCollaborationMode = WelraVik.IPC.Models.CollaborationMode;


namespace WelraVik.application.CollaborationMode.LimitationHandlers
{
    public interface ILimitationHandlerProvider
    {
        Result<ILimitationHandler> GetLimitationHandler(LimitationHandlerProviderParametersDTO parameters);
    }
}
