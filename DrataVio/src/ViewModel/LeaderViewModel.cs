/*
 * Maps each leadership menu entry to a page push on the shared navigation, and gates SAPTwo and
 * MVPTwo on the session level. Every command property builds a new Command each time it is read.
 * All of them rely on the inherited navigation being set before they run. When
 * SessionHelper.Levels equals "EBP", the gated entries show a localized alert instead of
 * navigating.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.Utility;
using System.Json;
using DrataVio.View;
using DrataVio.Resources;

namespace DrataVio.ViewModel
{
    public class LeaderViewModel : BaseViewModel
    {
        public ICommand SAPOneCommand => new Command(async () =>
        {
            await navigation.PushAsync(new SAPOne());
        });

        public ICommand SAPTwoCommand => new Command(async () =>
        {
            // Only the exact string "EBP" blocks navigation; any other value, including null, goes
            // on to SAPTwo.
            if (SessionHelper.Levels != "EBP")
            {
                await navigation.PushAsync(new SAPTwo());
            }
            else
            {
                // The alert is queued onto the main thread so that it is shown from the UI thread,
                // whatever thread the command continues on.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.TxtOnlyEBP, AppResources.TxtOK);
                });
            }
        });

        public ICommand MVPOneCommand => new Command(async () =>
        {
            await navigation.PushAsync(new MVPOne());
        });

        public ICommand MVPTwoCommand => new Command(async () =>
        {
            // Same gate as SAPTwoCommand: "EBP" gets the alert, and every other level opens
            // MVPTwo.
            if (SessionHelper.Levels != "EBP")
            {
                await navigation.PushAsync(new MVPTwo());
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.TxtOnlyEBP, AppResources.TxtOK);
                });
            }
        });

        public ICommand EBPPlusCommand => new Command(async () =>
        {
            await navigation.PushAsync(new EBPList());
        });

        public ICommand LibraryCommand => new Command(async () =>
        {
            await navigation.PushAsync(new LeadershipView());
        });
    }
}
