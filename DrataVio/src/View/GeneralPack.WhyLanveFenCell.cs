/*
 * Builds the row template for a Xamarin.Forms list of items. Each row shows an image, a title and
 * a description, all bound to the item's properties. Tapping the row runs a command taken from the
 * BindingContext of toolsWhyLanveFen, with the tapped item passed as the parameter.
 */
using Xamarin.Forms;

namespace DrataVio.View
{
    public partial class GeneralPack : ContentPage
    {
        private DataTemplate LoadWhyLanveFenTemplate()
        {
            // The factory lambda runs once for every cell the list creates, so each row gets its
            // own views and bindings rather than sharing one instance.
            return new DataTemplate(() =>
            {
                ScrollView scrollView = new ScrollView();

                StackLayout stackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = (Color)Application.Current.Resources["Gray-300"],
                    Margin = new Thickness(0, 10)
                };

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The command binding uses an explicit Source, so it resolves on
                // toolsWhyLanveFen's BindingContext instead of the row item that the cell inherits
                // as its context.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = this.toolsWhyLanveFen, Path = "BindingContext.OnToolSelected" });
                // With no Source set, the path "." resolves to the cell's own item, so the whole
                // item becomes the command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Path = "." });
                stackLayout.GestureRecognizers.Add(tapGestureRecognizer);

                UriImageSource toolImageSource = new UriImageSource() { CachingEnabled = true };
                // The Uri comes from the item's "image" property, and CachingEnabled lets repeated
                // loads of the same Uri reuse the downloaded image.
                toolImageSource.SetBinding(UriImageSource.UriProperty, new Binding { Path = "image" });

                Image toolImage = new Image
                {
                    HeightRequest = 100.0,
                    WidthRequest = 120.0,
                    Aspect = Aspect.Fill,
                    Margin = new Thickness(10),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = toolImageSource
                };
                stackLayout.Children.Add(toolImage);

                StackLayout detailsStackLayout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(detailsStackLayout, 1);
                Grid.SetRow(detailsStackLayout, 0);

                Label titleLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    VerticalTextAlignment = TextAlignment.Start,
                    FontSize = 18,
                    Margin = new Thickness(0, 10),
                    FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"]
                };
                // Binding paths such as "title" and "description" must match the item's property
                // names exactly, including case, or the label stays empty.
                titleLabel.SetBinding(Label.TextProperty, new Binding { Path = "title" });
                detailsStackLayout.Children.Add(titleLabel);

                Label descriptionLabel = new Label
                {
                    MaxLines = 2,
                    FontSize = 15,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontFamily = (string)Application.Current.Resources["Montserrat-Regular"],
                    VerticalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                descriptionLabel.SetBinding(Label.TextProperty, new Binding { Path = "description" });
                detailsStackLayout.Children.Add(descriptionLabel);

                stackLayout.Children.Add(detailsStackLayout);
                // The whole horizontal row sits inside a ScrollView, which then becomes the cell's
                // view.
                scrollView.Content = stackLayout;

                ViewCell viewCell = new ViewCell
                {
                    View = scrollView
                };

                return viewCell;
            });
        }
    }
}
