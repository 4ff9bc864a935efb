/*
 * Device token update result: only the inherited Success and Message.
 */
namespace DrataVio.STEntities.Response
{
    public class UpdateDeviceTokenResponse : BaseEntityResponse
    {
    }
}
