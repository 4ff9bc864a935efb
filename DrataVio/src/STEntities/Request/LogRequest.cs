/*
 * Carries a UserId alone; it has no access token field.
 */
namespace DrataVio.STEntities.Request
{
    public class LogRequest
    {
        public string UserId { get; set; }
    }
}
