/*
 * An empty class whose only member is a constructor that does nothing.
 */
namespace DrataVio.Model
{
    public class SuccessStoriesDetailsModel
    {
        public SuccessStoriesDetailsModel()
        {
        }
    }
}
