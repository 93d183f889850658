// Stand-in for the device-management service's SDK: the base of the add-in's JSON payloads.
using Newtonsoft.Json;

namespace Evritra.VantageService.Utilities.SerializeUtil
{
    public class Serialization<T>
    {
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
