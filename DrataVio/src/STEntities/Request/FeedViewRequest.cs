/*
 * Names one feed by FeedID, with the inherited access token.
 */
namespace DrataVio.STEntities.Request
{
    public class FeedViewRequest : BaseEntityRequest
    {
        public string FeedID { get; set; }
    }
}
