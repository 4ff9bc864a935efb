/*
 * The constructor wraps the given meeting in its view model, uses that model as the binding
 * context, and takes the page title from the meeting. Each time the page appears, it hands
 * Navigation to the model.
 */
using DrataVio.Model;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConventionSectionDetailsPage : ContentPage
    {
        /// <summary>
        /// One meeting: its details, link, Zoom button, share and attendance.
        /// </summary>
        ConventionSectionDetailsPageViewModel _viewModel;
        public ConventionSectionDetailsPage(MeetingModel meeting)
        {
            InitializeComponent();
            _viewModel = new ConventionSectionDetailsPageViewModel(meeting);
            BindingContext = _viewModel;
            // meeting is dereferenced here, so it must not be null.
            Title = meeting.Title;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Navigation is set on each appearance, never in the constructor.
            _viewModel.navigation = Navigation;
        }
    }
}
