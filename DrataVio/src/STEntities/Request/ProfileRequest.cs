/*
 * Profile request carrying a Language string and the inherited access token.
 */
namespace DrataVio.STEntities.Request
{
    public class ProfileRequest : BaseEntityRequest
    {
        public string Language { get; set; }
    }
}
