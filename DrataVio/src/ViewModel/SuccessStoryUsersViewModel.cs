using System.Threading.Tasks;
using System.Windows.Input;
using DrataVio.Model;
using DrataVio.View;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// The rank grid of the success stories: each tile opens the stories of one rank.
    /// </summary>
    public class SuccessStoryUsersViewModel : BaseViewModel
    {
        #region Commands
        public ICommand ExecutiveBrandDirectorCommand => new Command(async () => await OpenStories("ExecutiveBrandDirector"));

        public ICommand PresidentialDirectorCommand => new Command(async () => await OpenStories("PresidentialDirector"));

        public ICommand CircleOfExcellence1Command => new Command(async () => await OpenStories("CircleOfExcellence1"));

        public ICommand CircleOfExcellence2Command => new Command(async () => await OpenStories("CircleOfExcellence2"));

        public ICommand CircleOfExcellence3Command => new Command(async () => await OpenStories("CircleOfExcellence3"));

        public ICommand CircleOfExcellence4Command => new Command(async () => await OpenStories("CircleOfExcellence4"));
        #endregion Commands

        #region Methods
        /// <summary>
        /// The user type is the rank name the successStories request sends.
        /// </summary>
        async Task OpenStories(string usertype)
        {
            await navigation.PushAsync(new SuccessStories(usertype));
        }
        #endregion Methods
    }
}
