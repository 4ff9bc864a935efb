/*
 * Newtonsoft.Json model of one leadership item. It maps snake_case keys such as link_to_register
 * and webinar_id onto properties.
 */
using System;
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class LeadershipDTO
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        /// <summary>
        /// Unlike Time, this is a DateTimeOffset, so any offset in the JSON value stays with the
        /// date.
        /// </summary>
        [JsonProperty("date")]
        public DateTimeOffset Date { get; set; }

        [JsonProperty("time")]
        public DateTime Time { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("link_to_register")]
        public string LinkToRegister { get; set; }

        [JsonProperty("webinar_id")]
        public string Webinar_id { get; set; }

        /// <summary>
        /// Computed for bindings and never read from JSON. It is true only when Link is neither
        /// null nor empty.
        /// </summary>
        public bool link_Visible
        {
            get { return !string.IsNullOrEmpty(Link); }
        }
    }
}
