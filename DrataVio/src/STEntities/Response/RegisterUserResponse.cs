/*
 * Registration result carries only the inherited Success and Message.
 */
namespace DrataVio.STEntities.Response
{
    public class RegisterUserResponse : BaseEntityResponse
    {
    }
}
