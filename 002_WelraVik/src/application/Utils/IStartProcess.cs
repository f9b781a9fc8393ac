/*
 * Three overloads start a process from a Process, a ProcessStartInfo or a file name; only the
 * first returns a bool.
 */
using System.Diagnostics;

namespace WelraVik.application.Utils
{
    public interface IStartProcess
    {
        bool StartProcess(Process process);
        void StartProcess(ProcessStartInfo startInfo);
        void StartProcess(string filename);
    }
}
