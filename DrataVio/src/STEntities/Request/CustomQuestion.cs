/*
 * Empty type, used as the element type of the Zoom custom_questions list.
 */
namespace DrataVio.STEntities.Request
{
    public class CustomQuestion
    {
    }
}
