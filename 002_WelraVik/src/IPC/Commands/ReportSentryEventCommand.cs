/*
 * Sends a Sentry event report as the reportSentryEvent command through the base class's Execute.
 * It packs the event name, drive id and properties into a JObject, and turns a failed execution
 * into a failure that names the event and drive.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Commands
{
    public interface IReportSentryEventCommand
    {
        /// <summary>
        /// Sentry event reporting.
        /// </summary>
        /// <param name="eventName">The Sentry event name.</param>
        /// <param name="driveId">The drive id.</param>
        /// <param name="properties">Dictionary with additional information.</param>
        /// <returns>The result of the report.</returns>
        Task<Result> Execute(string eventName, string driveId, Dictionary<string, object> properties);
    }

    public class ReportSentryEventCommand : SingleWELNOVELCommandBase, IReportSentryEventCommand
    {
        private const string CommandName = "reportSentryEvent";

        public ReportSentryEventCommand() : base(nameof(ReportSentryEventCommand)) { }

        public async Task<Result> Execute(string eventName, string driveId, Dictionary<string, object> properties)
        {
            var parameters = this.BuildCommandParameters(eventName, driveId, properties);

            // A failed execution is replaced by a new failure that carries only the event name and
            // drive id; success returns a plain Ok.
            var executionResult = await this.Execute(CommandName, parameters);

            if (executionResult.IsFailed)
            {
                return Result.Fail($"Failed to report. Event: {eventName} DriveId: {driveId}.");
            }

            return Result.Ok();
        }

        /// <summary>
        /// additionalInfo holds the properties dictionary as a JSON string rather than a nested
        /// object, so the receiver has to parse it again; a null dictionary serializes to the
        /// string "null".
        /// </summary>
        private JObject BuildCommandParameters(string eventName, string driveId, Dictionary<string, object> properties)
        {
            return new JObject(
                new JProperty("eventName", eventName),
                new JProperty("driveId", driveId),
                new JProperty("additionalInfo", JsonConvert.SerializeObject(properties))
            );
        }
    }
}
