using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    /// <summary>
    /// Common result fields plus a Leaderships list of LeadershipDTO.
    /// </summary>
    public class LeadershipResponse : BaseEntityResponse
    {
        public List<LeadershipDTO> Leaderships { get; set; }
    }
}
