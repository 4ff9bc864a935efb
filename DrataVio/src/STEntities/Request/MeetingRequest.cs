/*
 * Base of MeetingByDateRequest: country ID, type and language, plus the access token.
 */
namespace DrataVio.STEntities.Request
{
    public class MeetingRequest : BaseEntityRequest
    {
        public string CountryID { get; set; }
        public string Type { get; set; }
        public string Language { get; set; }
    }
}
