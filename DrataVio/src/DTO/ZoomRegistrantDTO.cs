/*
 * JSON model that carries only a registrant's email address.
 */
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class ZoomRegistrantDTO
    {
        [JsonProperty("email")]
        public string Email { get; set; }
    }
}
