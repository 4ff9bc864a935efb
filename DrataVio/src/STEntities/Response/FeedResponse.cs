using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    /// <summary>
    /// Feeds are StoriesDTO items, the same type SuccessStoriesResponse returns.
    /// </summary>
    public class FeedResponse : BaseEntityResponse
    {
        public List<StoriesDTO> Feeds { get; set; }
    }
}
