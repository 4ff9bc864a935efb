/*
 * Carries a UserType string together with the inherited access token.
 */
namespace DrataVio.STEntities.Request
{
    public class SuccessStoriesRequest : BaseEntityRequest
    {
        public string UserType { get; set; }
    }
}
