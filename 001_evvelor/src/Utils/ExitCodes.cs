/*
 * Process exit codes returned by the commands. HandleResult passes a core error code through only
 * if it lies between GENERIC_ERROR and CANCELLED.
 */
namespace evvelor.Utils
{
    public static class ExitCodes
    {
        public const int SUCCESS = 0;
        public const int GENERIC_ERROR = 1;
        public const int INVALID_ARGUMENTS = 2;
        public const int AUTH_ERROR = 3;
        public const int NOT_FOUND = 4;
        public const int CORE_NOT_RUNNING = 5;
        public const int TIMEOUT = 6;
        public const int CANCELLED = 7;
    }
}
