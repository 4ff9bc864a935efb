/*
 * Carries one EBPDTO item from the JSON API: text fields, links, attached sound, slide and PDF
 * files, category data and timestamps. Fields whose JSON type varies are typed object, so any JSON
 * value, including null, deserializes into them, and readers must check the runtime type. The
 * read-only *Visible flags are worked out on each read from the matching string and tell a view
 * whether to show a control for that attachment.
 */
using System;
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class EBPDTO
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("lang_id")]
        public string LangId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        /// <summary>
        /// Typed object, unlike the long Category in CategoryDTO, so a number, a string or null all
        /// deserialize here.
        /// </summary>
        [JsonProperty("category")]
        public object Category { get; set; }

        [JsonProperty("sub_category")]
        public object SubCategory { get; set; }

        [JsonProperty("category_name")]
        public object CategoryName { get; set; }

        [JsonProperty("sub_category_name")]
        public object SubCategoryName { get; set; }

        [JsonProperty("sound_link")]
        public string SoundLink { get; set; }

        [JsonProperty("sound_link_two")]
        public string SoundLinkTwo { get; set; }

        [JsonProperty("ppt_uploads")]
        public string PptUploads { get; set; }

        [JsonProperty("pdf_uploads")]
        public string PdfUploads { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        [JsonProperty("text_one")]
        public string TextOne { get; set; }

        [JsonProperty("text_two")]
        public object TextTwo { get; set; }

        [JsonProperty("text_three")]
        public object TextThree { get; set; }

        [JsonProperty("url_one")]
        public object UrlOne { get; set; }

        [JsonProperty("url_two")]
        public object UrlTwo { get; set; }

        [JsonProperty("url_three")]
        public object UrlThree { get; set; }

        [JsonProperty("status")]
        public object Status { get; set; }

        /// <summary>
        /// Non-nullable, so a JSON null or unparsable value here makes Newtonsoft.Json throw during
        /// deserialization.
        /// </summary>
        [JsonProperty("created_at")]
        public DateTimeOffset CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTimeOffset UpdatedAt { get; set; }

        /// <summary>
        /// True for any non-empty SoundLink, even one made only of spaces; null or "" give false.
        /// It has no setter, so it is recomputed on every read, and Newtonsoft.Json still writes it
        /// out when this object is serialized.
        /// </summary>
        public bool sound_linkVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(SoundLink))
                {
                    return true;
                }
                return false;
            }
        }

        public bool sound_link_twoVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(SoundLinkTwo))
                {
                    return true;
                }
                return false;
            }
        }

        public bool ppt_uploadsVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(PptUploads))
                {
                    return true;
                }
                return false;
            }
        }

        public bool pdf_uploadsVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(PdfUploads))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same null-or-empty rule as the other flags, applied to Link.
        /// </summary>
        public bool linkVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(Link))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
