/*
 * Maps an Office process name to a display name, and fails for any name not in the table.
 */
using System.Collections.Generic;
using WelraVik.application.CollaborationMode.DTOs;
using FluentResults;

namespace WelraVik.application.CollaborationMode.Queries
{
    public class GetApplicationNameQuery : IGetApplicationNameQuery
    {
        /// <summary>
        /// The default string comparison is case-sensitive, so only lower-case names such as
        /// excel.exe match; EXCEL.EXE fails.
        /// </summary>
        private readonly Dictionary<string, string> _mApplicationNames = new Dictionary<string, string>
        {
            {"winword.exe", "Microsoft Word"},
            {"excel.exe", "Microsoft Excel"},
            {"powerpnt.exe", "Microsoft PowerPoint"},
        };

        public Result<string> Get(ProcessName processName)
        {
            if (_mApplicationNames.TryGetValue(processName.Value, out var applicationName))
            {
                return Result.Ok(applicationName);
            }

            return Result.Fail($"Could not find application name for {processName.Value}.");
        }
    }
}
