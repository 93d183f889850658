/*
 * JSON shape for power status, holding a battery flag byte, an integer percentage and a
 * remaining-time value, each under its fixed property name.
 */
using Newtonsoft.Json;

using Evritra.VantageService.Utilities.SerializeUtil;

namespace BatteryWidgetAddin.PayloadTypes.Response
{
    public sealed class GetSysPowerStatusResponse : Serialization<GetSysPowerStatusResponse>
    {
        [JsonProperty("BatteryFlag")]
        public byte BatteryFlag { get; set; }

        [JsonProperty("Percentage")]
        public int Percentage { get; set; }

        [JsonProperty("RemainingTime")]
        public double RemainingTime { get; set; }
    }
}
