using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    /// <summary>
    /// Common result fields plus an Events list of EventDTO.
    /// </summary>
    public class EventResponse : BaseEntityResponse
    {
        public List<EventDTO> Events { get; set; }
    }
}
