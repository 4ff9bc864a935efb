/*
 * Shared by most responses: Success is an int, not a bool, with a Message beside it.
 */
namespace DrataVio.STEntities.Response
{
    public class BaseEntityResponse
    {
        public int Success { get; set; }
        public string Message { get; set; }
    }
}
