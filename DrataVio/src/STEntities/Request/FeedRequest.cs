/*
 * Feed request carrying a Language string plus the inherited access token.
 */
namespace DrataVio.STEntities.Request
{
    public class FeedRequest : BaseEntityRequest
    {
        public string Language { get; set; }
    }
}
