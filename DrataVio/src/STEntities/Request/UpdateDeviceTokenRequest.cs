/*
 * Device push token and device type, sent with the access token.
 */
namespace DrataVio.STEntities.Request
{
    public class UpdateDeviceTokenRequest : BaseEntityRequest
    {
        public string DevicePushToken { get; set; }
        public string DeviceType { get; set; }
    }
}
