/*
 * Carries SelectedLanguage; unlike CategoryRequest, it also has the access token.
 */
namespace DrataVio.STEntities.Request
{
    public class ToolsRequest : BaseEntityRequest
    {
        public string SelectedLanguage { get; set; }
    }
}
