/*
 * Password change results add nothing to Success and Message.
 */
namespace DrataVio.STEntities.Response
{
    public class ChangePasswordResponse : BaseEntityResponse
    {
    }
}
