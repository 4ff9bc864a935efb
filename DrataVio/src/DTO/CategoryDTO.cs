/*
 * Maps one category from JSON: its numeric id, its display name and the nested subcategories,
 * which stay null when that key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class CategoryDTO
    {
        [JsonProperty("category")]
        public long Category { get; set; }

        [JsonProperty("category_name")]
        public string CategoryName { get; set; }

        [JsonProperty("subcategories")]
        public List<SubCategoryDTO> Subcategories { get; set; }
    }
}
