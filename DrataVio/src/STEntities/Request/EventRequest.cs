/*
 * Event request carrying a Date as a string, plus the access token.
 */
namespace DrataVio.STEntities.Request
{
    public class EventRequest : BaseEntityRequest
    {
        public string Date { get; set; }
    }
}
