/*
 * Maps request names from Core to collaboration and link facade calls, runs the chosen handler on
 * the UI dispatcher, blocks until its task completes, and serializes the outcome as a reply. The
 * handler table is built once in the constructor and only read afterwards. Each entry deserializes
 * its own parameters and funnels the facade's typed Result through Answer into Result<object>.
 * Execute does not throw: malformed JSON, unknown names, failed Results and exceptions all become
 * a reply with an error code.
 */
using Common;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.CollaborationMode;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.Links;
using WelraVik.IPC.Models;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.Utils;

namespace WelraVik.IPC
{
    /// <summary>
    /// Answers Core's commands to the UI. A request {"cmd":name,"params":...} goes, on the UI thread,
    /// to the handler of its name (case is ignored) and is answered {"error":0,"data":answer}; an
    /// unknown name or a failed handler is answered with a non-zero "error" and the reason as "data".
    /// The command names are not in the first commit: they are named after their args/DTO classes.
    /// </summary>
    internal class CoreToClientCommandDispatcher
    {
        /// <summary>
        /// This error code answers a request with no command name or a name that has no handler.
        /// </summary>
        public const int UnknownCommand = 1;

        /// <summary>
        /// This error code answers a handler whose Result failed, or any exception, including one
        /// from malformed request JSON.
        /// </summary>
        public const int CommandFailed = 2;

        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(CoreToClientCommandDispatcher));
        private readonly IDispatcher _mDispatcher;
        private readonly Dictionary<string, Func<JToken, Task<Result<object>>>> _mHandlers;

        public CoreToClientCommandDispatcher(ICollaborationModeFacade collaborationModeFacade, ILinksFacade linksFacade, IDispatcher dispatcher)
        {
            _mDispatcher = dispatcher;
            // With OrdinalIgnoreCase, "ShowCollabSetupRequired" and "showcollabsetuprequired" find
            // the same handler.
            _mHandlers = new Dictionary<string, Func<JToken, Task<Result<object>>>>(StringComparer.OrdinalIgnoreCase)
            {
                ["showCollabErrorDialog"] = parameters =>
                {
                    // Here the args are copied field by field into the DTO's constructor, while
                    // the other entries deserialize straight into their DTO.
                    var args = parameters.ToObject<ShowCollabErrorDialogCommandArgs>();
                    return Answer(collaborationModeFacade.ShowCollabErrorDialog(new ShowCollabErrorDialogParametersDTO(args.Error, args.DriveID,
                        args.LocalFileNameWithPath, args.RemotePath, args.LockOwnerName, args.LockOwnerEmail, args.LimitationData)));
                },
                ["showCollabSetupRequired"] = parameters =>
                    Answer(collaborationModeFacade.ShowCollabSetupRequired(parameters.ToObject<ShowCollabSetupRequiredParametersDTO>())),
                ["getStartCollabUserDecision"] = parameters =>
                    Answer(collaborationModeFacade.GetStartCollabUserDecision(parameters.ToObject<GetStartCollabUserDecisionParametersDTO>())),
                ["getJoinCollabUserDecision"] = parameters =>
                    Answer(collaborationModeFacade.GetJoinCollabUserDecision(parameters.ToObject<GetJoinCollabUserDecisionParametersDTO>())),
                ["openLinkNotification"] = parameters =>
                {
                    var link = parameters.ToObject<OpenLinkEventArgs>();
                    return Answer(linksFacade.AskForOpenFileLinkPolicy(link.FolderPath, link.FileName, link.DriveLabel));
                },
            };
        }

        /// <summary>
        /// Returns the reply to one request; it waits for the handler, so for the user's answer.
        /// </summary>
        public string Execute(string request)
        {
            CoreToClientCommandResponse<object> response;
            try
            {
                var command = JsonConvert.DeserializeObject<CoreToClientCommandParameter<JToken>>(request);
                // This covers a JSON null request, a missing cmd and an unregistered name; a null
                // name never reaches TryGetValue, which would throw on a null key.
                if (command?.Command == null || !_mHandlers.TryGetValue(command.Command, out var handler))
                {
                    _mLogger.Error(LogHelper.CallerMemberName() + ": Command \"" + command?.Command + "\" is unknown. Full command: " + JsonUtils.RedactJson(request));
                    response = Reply(UnknownCommand, "Unknown command: " + command?.Command);
                }
                else
                {
                    // The dispatcher runs the handler, and its task is then waited on
                    // synchronously, so this pipe thread stays blocked until any dialog the
                    // handler opens is answered.
                    var result = _mDispatcher.Invoke(() => handler(command.Parameters)).GetAwaiter().GetResult();
                    // Several error messages are joined, so two errors "A" and "B" give the data
                    // "A; B".
                    response = result.IsSuccess ? Reply(0, result.Value) : Reply(CommandFailed, string.Join("; ", result.Errors.Select(error => error.Message)));
                }
            }
            catch (Exception e)
            {
                _mLogger.Error(e, LogHelper.CallerMemberName() + ": Command failed: " + JsonUtils.RedactJson(request));
                // This is also reached when the handler throws, because that exception comes out
                // through GetResult.
                response = Reply(CommandFailed, e.Message);
            }

            return JsonConvert.SerializeObject(response);
        }

        private static CoreToClientCommandResponse<object> Reply(int error, object data) =>
            new CoreToClientCommandResponse<object> { Error = error, Data = data };

        /// <summary>
        /// Boxes the typed success value so that every handler fits one signature; a failed Result
        /// keeps its errors.
        /// </summary>
        private static async Task<Result<object>> Answer<T>(Task<Result<T>> handling) => (await handling).Map(value => (object)value);

        /// <summary>
        /// For facade calls without a value, success is answered with null as data.
        /// </summary>
        private static async Task<Result<object>> Answer(Task<Result> handling) => (await handling).ToResult<object>();
    }
}
