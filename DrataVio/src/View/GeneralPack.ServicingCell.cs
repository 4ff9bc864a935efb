/*
 * Builds in code the row template for a list of servicing items. Each row is a tappable gray card
 * with a cached image on the left and a title and description stacked to its right, all bound to
 * fields of the row's item. Tapping a row passes that item to the OnToolSelected command held by
 * the binding context of toolsServicing.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralPack : ContentPage
    {
        public GeneralPack()
        {
            // Loads the page's XAML. Elements named in the markup are only set after this call.
            InitializeComponent();
        }

        private ViewCell CreateServicingCell()
        {
            var card = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)Application.Current.Resources["Gray-300"],
                Margin = new Thickness(0, 10)
            };

            var tap = new TapGestureRecognizer();
            // A row's own binding context is its item, so the binding's source is set to
            // toolsServicing. The command is then looked up on that element's context, not on the
            // item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnToolSelected", source: toolsServicing));
            // The "." path sends the whole row item as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            card.GestureRecognizers.Add(tap);

            // Caching keeps downloaded images, so rows that scroll back into view do not fetch
            // them again.
            var imageSource = new UriImageSource { CachingEnabled = true };
            imageSource.SetBinding(UriImageSource.UriProperty, new Binding("image"));

            var image = new Image
            {
                HeightRequest = 100,
                WidthRequest = 120,
                Aspect = Aspect.Fill,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Source = imageSource
            };
            card.Children.Add(image);

            var texts = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(texts, 1);
            Grid.SetRow(texts, 0);

            // Titles longer than two lines are cut and end with an ellipsis.
            var titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Start,
                FontSize = 18,
                Margin = new Thickness(0, 10),
                FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"]
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("title"));
            texts.Children.Add(titleLabel);

            var descriptionLabel = new Label
            {
                MaxLines = 2,
                FontSize = 15,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontFamily = (string)Application.Current.Resources["Montserrat-Regular"],
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("description"));
            texts.Children.Add(descriptionLabel);

            card.Children.Add(texts);

            // The finished card is wrapped in a ScrollView and set as the cell's view.
            return new ViewCell { View = new ScrollView { Content = card } };
        }
    }
}
