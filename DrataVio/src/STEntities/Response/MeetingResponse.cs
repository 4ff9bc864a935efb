/*
 * Common result fields plus a Meetings list of MeetingDTO.
 */
using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    public class MeetingResponse : BaseEntityResponse
    {
        public List<MeetingDTO> Meetings { get; set; }
    }
}
