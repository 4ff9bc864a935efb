/*
 * Reads the Zoom JSON key registrants into a list of ZoomRegistrantDTO items; it has no common
 * base.
 */
using System.Collections.Generic;
using DrataVio.DTO;
using Newtonsoft.Json;

namespace DrataVio.STEntities.Response
{
    public class ZoomRegistrantsResponse
    {
        [JsonProperty("registrants")]
        public List<ZoomRegistrantDTO> Registrants { get; set; }
    }
}
