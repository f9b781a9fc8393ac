using System;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using WelraVik.IPC;

namespace Tests.Widget
{
    /// <summary>Answers one command on Core's command pipe, as Core would.</summary>
    internal static class InTestCore
    {
        /// <summary>Returns the command received; fails when no command comes within 10 s.</summary>
        public static async Task<string> Answer(string reply)
        {
            using (var server = new NamedPipeServerStream(PipeCmdHelper.CommandPipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {
                var connecting = server.WaitForConnectionAsync();
                if (await Task.WhenAny(connecting, Task.Delay(10000)) != connecting)
                {
                    throw new TimeoutException("No command reached Core");
                }

                var buffer = new byte[0x8000];
                int read = await server.ReadAsync(buffer, 0, buffer.Length);
                var answer = Encoding.Unicode.GetBytes(reply);
                await server.WriteAsync(answer, 0, answer.Length);
                return Encoding.Unicode.GetString(buffer, 0, read);
            }
        }
    }
}
