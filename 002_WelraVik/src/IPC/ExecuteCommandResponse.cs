using System.Text;

namespace WelraVik.IPC
{
    /// <summary>
    /// The outcome of one command on a pipe: a transport ReturnCode (0 when a reply was read) and
    /// the reply text, or a description of the failure.
    /// </summary>
    public class ExecuteCommandResponse
    {
        public ExecuteCommandResponse(int returnCode, string outBuffer)
        {
            ReturnCode = returnCode;
            OutBuffer = new StringBuilder(outBuffer ?? string.Empty);
        }

        public int ReturnCode { get; }

        public StringBuilder OutBuffer { get; }

        public bool IsSuccess() => ReturnCode == 0;

        public override string ToString() => OutBuffer.ToString();
    }
}
