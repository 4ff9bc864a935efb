/*
 * Common result fields plus a Tools list of ToolDTO.
 */
using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    public class ToolsResponse : BaseEntityResponse
    {
        public List<ToolDTO> Tools { get; set; }
    }
}
