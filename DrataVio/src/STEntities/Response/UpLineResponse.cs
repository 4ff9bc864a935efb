/*
 * Common result fields plus a Users list of UpLineUserDTO.
 */
using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    public class UpLineResponse : BaseEntityResponse
    {
        public List<UpLineUserDTO> Users { get; set; }
    }
}
