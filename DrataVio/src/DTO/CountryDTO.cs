/*
 * Maps a country from JSON and adds codeName, which joins code and name with a space: code "AB"
 * and name "Alpha" give "AB Alpha", and a null part leaves only the space.
 */
using Newtonsoft.Json;
namespace DrataVio.DTO
{
    public class CountryDTO
    {
        [JsonProperty("id")]
        public int id { get; set; }
        [JsonProperty("code")]
        public string code { get; set; }
        [JsonProperty("name")]
        public string name { get; set; }
        [JsonProperty("codeName")]
        public string codeName { get { return code + " " + name; } }
        [JsonProperty("image")]
        public string image { get; set; }
    }
}
