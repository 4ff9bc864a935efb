/*
 * Attendee request: one ID string along with the inherited access token.
 */
namespace DrataVio.STEntities.Request
{
    public class EventAttendeeRequest : BaseEntityRequest
    {
        public string ID { get; set; }
    }
}
