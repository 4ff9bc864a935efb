/*
 * Lets a page open four other pages through bindable commands, each of which pushes a newly
 * created page onto the inherited navigation when run.
 */
using DrataVio.Model;
using DrataVio.View;
using System;
using System.Windows.Input;
using Xamarin.Forms;


namespace DrataVio.ViewModel
{
    public class BusinessSupportViewModel:BaseViewModel
    {
        #region Public Properties

        #region Command

        /// <summary>
        /// The expression body builds a new Command on every read of the property, so each binding
        /// gets its own instance.
        /// </summary>
        public ICommand GeneralPackCommand => new Command(async () =>
        {
            await navigation.PushAsync(new GeneralPack("General Pack"));
        });

        public ICommand TRPackCommand => new Command(async () =>
        {
            await navigation.PushAsync(new TR90());
        });

        public ICommand ProductsCommand => new Command(async () =>
        {
            await navigation.PushAsync(new Products());
        });

        public ICommand BusinessCommand => new Command(async () =>
        {
            await navigation.PushAsync(new Business());
        });

        #endregion



        #endregion
    }
}
