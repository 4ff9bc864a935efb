using Xamarin.Forms;

namespace DrataVio.View
{
    public partial class GeneralPack : ContentPage
    {
        private object FindPageResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private ViewCell LoadSharingLegendCell()
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnToolSelected", source: toolsSharingLegend));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var imageSource = new UriImageSource
            {
                CachingEnabled = true
            };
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

            var titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Start,
                FontSize = 18,
                Margin = new Thickness(0, 10),
                FontFamily = (string)FindPageResource("Montserrat-SemiBold")
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("title"));

            var descriptionLabel = new Label
            {
                MaxLines = 2,
                FontSize = 15,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontFamily = (string)FindPageResource("Montserrat-Regular"),
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("description"));

            var textLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(textLayout, 1);
            Grid.SetRow(textLayout, 0);
            textLayout.Children.Add(titleLabel);
            textLayout.Children.Add(descriptionLabel);

            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)FindPageResource("Gray-300"),
                Margin = new Thickness(0, 10)
            };
            rowLayout.GestureRecognizers.Add(tapGesture);
            rowLayout.Children.Add(image);
            rowLayout.Children.Add(textLayout);

            var scrollView = new ScrollView
            {
                Content = rowLayout
            };

            return new ViewCell
            {
                View = scrollView
            };
        }
    }
}
