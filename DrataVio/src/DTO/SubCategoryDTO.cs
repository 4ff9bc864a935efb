/*
 * JSON model that pairs a numeric sub-category id with its display name.
 */
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class SubCategoryDTO
    {
        [JsonProperty("sub_category")]
        public long SubCategory { get; set; }

        [JsonProperty("sub_category_name")]
        public string SubCategoryName { get; set; }
    }
}
