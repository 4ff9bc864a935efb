namespace DrataVio.Model
{
    /// <summary>
    /// A Dashboard tile or a language choice: its title and its image.
    /// </summary>
    public class DashboardModel
    {
        public string Title { get; set; }
        public string Image { get; set; }
    }
}
