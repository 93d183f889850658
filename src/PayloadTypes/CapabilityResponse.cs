/*
 * JSON body of the extended capability reply. The constructor sets IsAvailable to false and
 * SupportMode to -1, so an untouched instance reads as unavailable.
 */
using Newtonsoft.Json;
using Evritra.VantageService.Utilities.SerializeUtil;

namespace BatteryWidgetAddin.PayloadTypes
{
    public class CapabilityResponse : Serialization<CapabilityResponse>
    {
        public CapabilityResponse()
        {
            IsAvailable = false;
            SupportMode = -1;
        }

        [JsonProperty("IsAvailable")]
        public bool IsAvailable { get; set; }

        [JsonProperty("SupportMode")]
        public int SupportMode { get; set; }
    }
}
