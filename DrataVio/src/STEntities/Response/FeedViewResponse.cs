namespace DrataVio.STEntities.Response
{
    /// <summary>
    /// Feed view result carries only the inherited Success and Message.
    /// </summary>
    public class FeedViewResponse : BaseEntityResponse
    {
    }
}
