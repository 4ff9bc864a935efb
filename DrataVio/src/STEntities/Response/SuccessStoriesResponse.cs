/*
 * Stories is an IEnumerable, not a List like the other responses.
 */
using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    public class SuccessStoriesResponse : BaseEntityResponse
    {
        public IEnumerable<StoriesDTO> Stories { get; set; }
    }
}
