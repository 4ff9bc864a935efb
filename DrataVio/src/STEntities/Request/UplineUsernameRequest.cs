/*
 * Carries a lowercase upline string only; it inherits no access token.
 */
namespace DrataVio.STEntities.Request
{
    public class UplineUsernameRequest
    {
        public string upline { get; set; }
    }
}
