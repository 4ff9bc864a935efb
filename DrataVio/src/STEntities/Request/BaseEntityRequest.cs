/*
 * Base for requests that carry an Access_Token alongside their fields.
 */
namespace DrataVio.STEntities.Request
{
    public class BaseEntityRequest
    {
        public string Access_Token { get; set; }
    }
}
