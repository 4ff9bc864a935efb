/*
 * Login request: Email and Password beside the inherited Access_Token.
 */
namespace DrataVio.STEntities.Request
{
    public class LoginUserRequest : BaseEntityRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
