/*
 * Leadership request with Type and Language strings plus the access token.
 */
namespace DrataVio.STEntities.Request
{
    public class LeadershipRequest : BaseEntityRequest
    {
        public string Type { get; set; }
        public string Language { get; set; }
    }
}
