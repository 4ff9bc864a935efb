/*
 * Common result fields plus a single UserDTO under User.
 */
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    public class ProfileResponse : BaseEntityResponse
    {
        public UserDTO User { get; set; }
    }
}
