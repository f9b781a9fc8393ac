namespace WelraVik.IPC
{
    /// <summary>
    /// A Core event message read for its Data payload only.
    /// </summary>
    public class ECDEventParameter<T>
    {
        public T Data { get; set; }
    }
}
