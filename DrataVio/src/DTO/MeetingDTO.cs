/*
 * JSON model of one meeting. The meeting_date key maps to EventDate, while start, end and total
 * time stay as the strings received.
 */
using System;
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class MeetingDTO
    {
        /// <summary>
        /// Id is a long, so ids beyond the int range deserialize without overflow.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Newtonsoft parses this into a DateTime, and a value it cannot parse makes
        /// deserialization throw.
        /// </summary>
        [JsonProperty("meeting_date")]
        public DateTime EventDate { get; set; }

        /// <summary>
        /// Kept as text, so no time parsing or checking happens on start, end or total time.
        /// </summary>
        [JsonProperty("start_time")]
        public string StartTime { get; set; }

        [JsonProperty("end_time")]
        public string EndTime { get; set; }

        [JsonProperty("total_time")]
        public string TotalTime { get; set; }

        [JsonProperty("meeting_info")]
        public string MeetingInfo { get; set; }

        [JsonProperty("image")]
        public string image { get; set; }

        [JsonProperty("link")]
        public string link { get; set; }

        [JsonProperty("zoom_link")]
        public string Zoom_Link { get; set; }

        [JsonProperty("webinar_id")]
        public string Webinar_ID { get; set; }
    }
}
