using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    /// <summary>
    /// Common result fields plus a Countries list of CountryDTO.
    /// </summary>
    public class CountryResponse : BaseEntityResponse
    {
        public List<CountryDTO> Countries { get; set; }
    }
}
