/*
 * Thin logging front end. Each call forwards a level and a message to the file logger. The first
 * exception that logger raises makes all later calls no-ops for the rest of the process, so a
 * logging problem never fails a command.
 */
using System;

namespace evvelor.Utils
{
    internal static class CliLog
    {
        public static void Init() => Write("Debug", "Logging initialized.");
        public static void Info(string message) => Write("Info", message);
        public static void Warn(string message) => Write("Warn", message);
        public static void Error(string message) => Write("Error", message);

        private static volatile bool _disabled;

        private static void Write(string level, string message)
        {
            if (_disabled)
            {
                return;
            }

            try
            {
                CliLogFile.Write(level, message);
            }
            catch (Exception)
            {
                _disabled = true;
            }
        }
    }
}
