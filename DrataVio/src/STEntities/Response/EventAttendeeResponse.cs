namespace DrataVio.STEntities.Response
{
    /// <summary>
    /// Adds a lowercase bool status beside the int Success field.
    /// </summary>
    public class EventAttendeeResponse : BaseEntityResponse
    {
        public bool status { get; set; }
    }
}
