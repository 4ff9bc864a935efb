using Xamarin.Forms;

namespace DrataVio.Model
{
    /// <summary>
    /// An event of the event calendar, and the base of its view model.
    /// </summary>
    public class EventModel : BaseViewModel
    {
        public string Title { get; set; }
        public int ID { get; set; }
        public bool IsPublic { get; set; }
        public string EventDate { get; set; }
        public string Status { get; set; }
        public Command DayTappedCommand { get; set; }
    }
}
