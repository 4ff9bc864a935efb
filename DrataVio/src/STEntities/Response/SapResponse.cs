/*
 * SapDTO items come back under a property named Leaderships.
 */
using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    public class SapResponse : BaseEntityResponse
    {
        public List<SapDTO> Leaderships { get; set; }
    }
}
