/*
 * Picks the Office closing handler for a request by its process name, from the handler collection
 * injected at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.OfficeClosingHandlers.Handlers;
using FluentResults;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers
{
    internal class OfficeClosingHandlerProvider : IOfficeClosingHandlerProvider
    {
        private readonly IReadOnlyCollection<IOfficeClosingHandler> _mHandlers;

        public OfficeClosingHandlerProvider(IReadOnlyCollection<IOfficeClosingHandler> handlers)
        {
            _mHandlers = handlers;
        }

        public Result<IOfficeClosingHandler> GetOfficeClosingHandler(CloseCollaborationDocumentParametersDTO parameters)
        {
            IOfficeClosingHandler officeClosingHandler = null;

            // The name is lower-cased first, so WINWORD.EXE and winword.exe both select the Word
            // handler; any other name leaves the handler null and yields a failed result.
            switch (parameters.ProcessName.ToLower())
            {
                case "winword.exe":
                    // First throws if the collection holds no handler of this type, so all three
                    // handlers must be registered; with duplicates the first one wins.
                    officeClosingHandler = _mHandlers.OfType<WordClosingHandler>().First();
                    break;
                case "excel.exe":
                    officeClosingHandler = _mHandlers.OfType<ExcelClosingHandler>().First();
                    break;
                case "powerpnt.exe":
                    officeClosingHandler = _mHandlers.OfType<PowerPointClosingHandler>().First();
                    break;
            }

            if (officeClosingHandler == null)
            {
                return Result.Fail("No matching handler found.");
            }

            return Result.Ok(officeClosingHandler);
        }
    }
}
