/*
 * JSON model of one story. Every value, including date and position, is kept as the string
 * received, so deserializing it never fails on a format.
 */
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class StoriesDTO
    {
        [JsonProperty("title")]
        public string title { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }

        [JsonProperty("image")]
        public string image { get; set; }

        [JsonProperty("date")]
        public string date { get; set; }

        [JsonProperty("link")]
        public string link { get; set; }

        [JsonProperty("video")]
        public string video { get; set; }

        [JsonProperty("banner_link")]
        public string banner_link { get; set; }

        [JsonProperty("position")]
        public string position { get; set; }
    }
}
