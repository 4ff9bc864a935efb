/*
 * Carries only the selected language; unlike most requests, it has no access token.
 */
namespace DrataVio.STEntities.Request
{
    public class CategoryRequest
    {
        public string SelectedLanguage { get; set; }
    }
}
