/*
 * Maps one event from JSON: title, event date and info, link, status and timestamps.
 */
using System;
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class EventDTO
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset the server sends, and a JSON null here throws during
        /// deserialization.
        /// </summary>
        [JsonProperty("event_date")]
        public DateTimeOffset EventDate { get; set; }

        [JsonProperty("event_info")]
        public string EventInfo { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("created_at")]
        public DateTimeOffset CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTimeOffset UpdatedAt { get; set; }
    }
}
