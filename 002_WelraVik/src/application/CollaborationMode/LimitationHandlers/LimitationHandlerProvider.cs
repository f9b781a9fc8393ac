/*
 * Chooses the limitation handler for a collaboration limitation, picking from a collection of
 * handler instances by concrete type. For size limits, three flags select one of six handlers,
 * while no-network and integration-not-available each map to one handler. Any other limitation
 * type leaves the handler null and yields a failed Result instead of a null handler.
 */
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.LimitationHandlers.Handlers;
using WelraVik.IPC.Models.CollaborationMode.Limitations;
using FluentResults;
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.application.CollaborationMode.LimitationHandlers
{
    public class LimitationHandlerProvider : ILimitationHandlerProvider
    {
        /// <summary>
        /// Selection takes the first instance of a matching type, so further instances of the same
        /// type are never chosen.
        /// </summary>
        private readonly IReadOnlyCollection<ILimitationHandler> limitationHandlers;

        public LimitationHandlerProvider(IReadOnlyCollection<ILimitationHandler> limitationHandlers)
        {
            this.limitationHandlers = limitationHandlers;
        }

        public Result<ILimitationHandler> GetLimitationHandler(LimitationHandlerProviderParametersDTO parameters)
        {
            ILimitationHandler limitationHandler = null;
            switch (parameters.LimitationType)
            {
                case LimitationType.SizeKB:
                    // IsSelfCollab is checked before IsSessionActive, so a rejoin handler wins
                    // when both are true. For example, self false, session true and context menu
                    // true selects the join-from-context-menu handler, while all three false
                    // selects the plain start handler.
                    if (parameters.IsSelfCollab)
                    {
                        if (parameters.IsFromContextMenu)
                            limitationHandler = limitationHandlers.OfType<FileTooBigRejoinFromContextMenuLimitationHandler>().First();
                        else
                            limitationHandler = limitationHandlers.OfType<FileTooBigRejoinLimitationHandler>().First();
                    }
                    else if (parameters.IsSessionActive)
                    {
                        if (parameters.IsFromContextMenu)
                            limitationHandler = limitationHandlers.OfType<FileTooBigJoinFromContextMenuLimitationHandler>().First();
                        else
                            limitationHandler = limitationHandlers.OfType<FileTooBigJoinLimitationHandler>().First();

                    }
                    else
                    {
                        if (parameters.IsFromContextMenu)
                            limitationHandler = limitationHandlers.OfType<FileTooBigStartFromContextMenuLimitationHandler>().First();
                        else
                            limitationHandler = limitationHandlers.OfType<FileTooBigStartLimitationHandler>().First();
                    }
                    break;
                case LimitationType.NoNetwork:
                    // First throws InvalidOperationException when the collection holds no handler
                    // of the requested type, so that case surfaces as an exception, not a failed
                    // Result.
                    limitationHandler = limitationHandlers.OfType<NoNetworkLimitationHandler>().First();
                    break;
                case LimitationType.IntegrationNotAvailable:
                    limitationHandler = limitationHandlers.OfType<IntegrationNotAvailableLimitationHandler>().First();
                    break;
            }

            if (limitationHandler == null)
                return Result.Fail("No Limitation handler found for provided parameters.");
            return Result.Ok(limitationHandler);
        }
    }
}
