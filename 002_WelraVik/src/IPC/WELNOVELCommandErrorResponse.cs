namespace WelraVik.IPC
{
    /// <summary>
    /// A reply whose Data is a command's error payload. It declares the reply envelope's members
    /// only, since it is read with MissingMemberHandling.Error.
    /// </summary>
    public class WELNOVELCommandErrorResponse<TErrorData> : WELNOVELCommands.WELNOVELCommandReturn<TErrorData>
    {
    }
}
