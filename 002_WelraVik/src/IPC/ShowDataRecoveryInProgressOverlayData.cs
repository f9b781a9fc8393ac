using Newtonsoft.Json;

namespace WelraVik.IPC
{
    /// <summary>
    /// Payload of the data-recovery overlay event: whether the overlay is shown or hidden.
    /// </summary>
    public class ShowDataRecoveryInProgressOverlayData
    {
        [JsonProperty(PropertyName = "show")]
        public bool Show { get; set; }
    }
}
