/*
 * Common result fields plus a Logs list of LogsDTO items.
 */
using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    public class LogsResponse : BaseEntityResponse
    {
        public List<LogsDTO> Logs { get; set; }
    }
}
