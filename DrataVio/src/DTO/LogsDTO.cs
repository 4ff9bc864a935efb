/*
 * JSON model of one log entry: a name and the time it was created.
 */
using System;
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class LogsDTO
    {
        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("created_at")]
        public DateTime created_at { get; set; }
    }
}
