/*
 * JSON shape holding a single IsAvailable flag, serialized under exactly that property name.
 */
using Newtonsoft.Json;
using Evritra.VantageService.Utilities.SerializeUtil;

namespace BatteryWidgetAddin.PayloadTypes
{
    public class GetBatteryWidgetCapabilityResponse : Serialization<GetBatteryWidgetCapabilityResponse>
    {
        [JsonProperty("IsAvailable")]
        public bool IsAvailable { get; set; }
    }
}
