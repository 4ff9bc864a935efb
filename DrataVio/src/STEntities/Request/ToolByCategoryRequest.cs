/*
 * Tool lookup by CategoryID and SubCategoryID in a Language, plus the access token.
 */
namespace DrataVio.STEntities.Request
{
    public class ToolByCategoryRequest : BaseEntityRequest
    {
        public string CategoryID { get; set; }
        public string SubCategoryID { get; set; }
        public string Language { get; set; }
    }
}
