/*
 * Wraps a process name. Null or empty input is rejected, and the name is stored lower-cased with
 * the invariant culture, so "MyApp" and "myapp" give equal Value strings.
 */
using System;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class ProcessName
    {
        public string Value { get; }

        public ProcessName(string processName)
        {
            if (string.IsNullOrEmpty(processName)) 
                throw new ArgumentException($"'{nameof(processName)}' cannot be null or empty", nameof(processName));

            Value = processName.ToLowerInvariant();
        }
    }
}
