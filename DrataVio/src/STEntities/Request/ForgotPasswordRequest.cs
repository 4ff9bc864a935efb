/*
 * Carries only an email and derives from no base, so it has no token.
 */
namespace DrataVio.STEntities.Request
{
    public class ForgotPasswordRequest
    {
        public string email { get; set; }
    }
}
