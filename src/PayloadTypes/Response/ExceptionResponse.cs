/*
 * Wraps an exception message as JSON, which handlers place in the payload of failed responses.
 */
using Evritra.VantageService.Utilities.SerializeUtil;

using Newtonsoft.Json;

namespace BatteryWidgetAddin.PayloadTypes.Response
{
    public sealed class ExceptionResponse : Serialization<ExceptionResponse>
    {
        [JsonProperty("Message")]
        public string Message { get; set; }
    }
}
