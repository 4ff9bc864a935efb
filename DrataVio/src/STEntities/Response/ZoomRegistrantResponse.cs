/*
 * Reads only the topic key from a Zoom JSON reply; it has no base type.
 */
using Newtonsoft.Json;

namespace DrataVio.STEntities.Response
{
    public class ZoomRegistrantResponse
    {
        [JsonProperty("topic")]
        public string Topic { get; set; }
    }
}
