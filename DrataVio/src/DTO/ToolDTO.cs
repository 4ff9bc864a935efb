/*
 * JSON model of one tool. It holds category and sub-category as strings, a web link, up to two
 * sound links, and PowerPoint and PDF upload references. Each *Visible property is computed for
 * bindings and never read from JSON. Each is true only when its matching string has content, so a
 * view can hide the control for a missing resource.
 */
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class ToolDTO
    {
        [JsonProperty("category")]
        public string category { get; set; }

        [JsonProperty("sub_category")]
        public string sub_category { get; set; }

        [JsonProperty("title")]
        public string title { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }

        [JsonProperty("image")]
        public string image { get; set; }

        [JsonProperty("link")]
        public string link { get; set; }

        [JsonProperty("sound_link")]
        public string sound_link { get; set; }

        [JsonProperty("sound_link_two")]
        public string sound_link_two { get; set; }

        [JsonProperty("ppt_uploads")]
        public string ppt_uploads { get; set; }

        [JsonProperty("pdf_uploads")]
        public string pdf_uploads { get; set; }

        /// <summary>
        /// An empty string counts as missing, the same as null. A string of spaces counts as
        /// present and makes the flag true.
        /// </summary>
        public bool sound_linkVisible
        {
            get { return !string.IsNullOrEmpty(sound_link); }
        }

        public bool sound_link_twoVisible
        {
            get { return !string.IsNullOrEmpty(sound_link_two); }
        }

        public bool linkVisible
        {
            get { return !string.IsNullOrEmpty(link); }
        }

        public bool ppt_uploadsVisible
        {
            get { return !string.IsNullOrEmpty(ppt_uploads); }
        }

        public bool pdf_uploadsVisible
        {
            get { return !string.IsNullOrEmpty(pdf_uploads); }
        }
    }
}
