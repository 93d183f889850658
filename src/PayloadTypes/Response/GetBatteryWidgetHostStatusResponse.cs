/*
 * JSON shape reporting whether the widget host is running. IsRunning is carried as a string, not a
 * boolean.
 */
using Newtonsoft.Json;

using Evritra.VantageService.Utilities.SerializeUtil;

namespace BatteryWidgetAddin.PayloadTypes.Response
{
    public sealed class GetBatteryWidgetHostStatusResponse : Serialization<GetBatteryWidgetHostStatusResponse>
    {
        [JsonProperty("IsRunning")]
        public string IsRunning { get; set; }
    }
}
