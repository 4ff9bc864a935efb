/*
 * Login result: common Success and Message, plus the access token, user ID, country ID and levels.
 */
namespace DrataVio.STEntities.Response
{
    public class LoginUserResponse : BaseEntityResponse
    {
        public string AccessToken { get; set; }
        public string UserId { get; set; }
        public string CountryID { get; set; }
        public string Levels { get; set; }
    }
}
