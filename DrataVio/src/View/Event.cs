/*
 * Code-behind for a Xamarin.Forms page that loads its XAML, binds it to the EventViewModel
 * instance created with the page, and keeps the calendar from offering past dates.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrataVio.Resources;
using DrataVio.ViewModel;
using Calendar = Xamarin.Plugin.Calendar.Models;
using Xamarin.Plugin.Calendar.Controls;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Plugin.Calendar.Models;


namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Event : ContentPage
    {
        public readonly EventViewModel _viewModel = new EventViewModel();

        public Event()
        {
            InitializeComponent();
            BindingContext = _viewModel;
            // Must follow InitializeComponent, which assigns EventCalendar; the limit is fixed to
            // the day the page was built.
            EventCalendar.MinimumDate = DateTime.Today;
        }
    }
}
