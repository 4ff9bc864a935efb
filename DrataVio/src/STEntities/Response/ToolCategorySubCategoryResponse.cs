/*
 * Category results, as CategoryDTO items, sit under the property Result.
 */
using System.Collections.Generic;
using DrataVio.DTO;

namespace DrataVio.STEntities.Response
{
    public class ToolCategorySubCategoryResponse : BaseEntityResponse
    {
        public List<CategoryDTO> Result { get; set; }
    }
}
