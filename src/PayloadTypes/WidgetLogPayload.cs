/*
 * JSON shape of a log entry sent by the widget, with message text and a type string, both under
 * fixed property names.
 */
using System;
using Newtonsoft.Json;
using Evritra.VantageService.Utilities.SerializeUtil;

namespace BatteryWidgetAddin.PayloadTypes
{
    public class WidgetLogPayload : Serialization<WidgetLogPayload>
    {
        [JsonProperty("Message")]
        public String Message { get; set; }

        [JsonProperty("Type")]
        public String Type { get; set; }
    }
}
