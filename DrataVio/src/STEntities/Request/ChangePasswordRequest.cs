/*
 * Password change request: old and new password plus the inherited access token.
 */
namespace DrataVio.STEntities.Request
{
    public class ChangePasswordRequest : BaseEntityRequest
    {
        public string NewPassword { get; set; }
        public string OldPassword { get; set; }
    }
}
