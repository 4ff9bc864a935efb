/*
 * Sends an Activity string together with the inherited access token.
 */
namespace DrataVio.STEntities.Request
{
    public class LogSaveRequest : BaseEntityRequest
    {
        public string Activity { get; set; }
    }
}
