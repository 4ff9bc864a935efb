/*
 * Extends MeetingRequest with a Date string; country, type and language stay inherited.
 */
namespace DrataVio.STEntities.Request
{
    public class MeetingByDateRequest : MeetingRequest
    {
        public string Date { get; set; }
    }
}
