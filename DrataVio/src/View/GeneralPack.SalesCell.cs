/*
 * Builds the cell template for a list of sales tools. Each item is drawn as a gray horizontal
 * strip, with a cached remote picture on the left and a title and description on the right, each
 * cut to two lines with an ellipsis. Bindings carry the item's image, title and description values
 * into these views. A tap anywhere on the strip sends the item to a command on the view model of
 * the page element named toolsSales.
 */
using Xamarin.Forms;

namespace DrataVio.View
{
    public partial class GeneralPack : ContentPage
    {
        ///DataTemplate for Tools view  
        private DataTemplate LoadSalesTemplate()
        {
            // The factory runs once per cell the list creates, so every cell gets its own gesture,
            // image source and labels.
            return new DataTemplate(() =>
            {
                #region Binding tap on item to commandBinding  
                ////Binding the event to view Model  
                var tapGesture = new TapGestureRecognizer();
                // The path reaches through the named element's BindingContext, so the command
                // comes from that element's view model, not from the item the cell is bound to.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnToolSelected", source: FindByName("toolsSales")));
                // "." binds to the cell's own binding context, so the command receives the whole
                // tapped item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                #endregion

                ////Image Preview  
                var imageSource = new UriImageSource
                {
                    CachingEnabled = true
                };
                // The item's image value must convert to a Uri; with caching on, a repeated
                // address is loaded from the local cache.
                imageSource.SetBinding(UriImageSource.UriProperty, "image");

                ////Binding Of various properties   
                var titleLabel = new Label
                {
                    FontSize = 18,
                    Margin = new Thickness(0, 10),
                    FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"],
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2, VerticalTextAlignment = TextAlignment.Start
                };
                // Binding paths are case-sensitive and must match the item's property names
                // exactly.
                titleLabel.SetBinding(Label.TextProperty, "title");

                var descriptionLabel = new Label
                {
                    FontSize = 15,
                    FontFamily = (string)Application.Current.Resources["Montserrat-Regular"],
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    VerticalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                descriptionLabel.SetBinding(Label.TextProperty, "description");

                var details = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        titleLabel,
                        descriptionLabel
                    }
                };
                Grid.SetColumn(details, 1);
                Grid.SetRow(details, 0);

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = (Color)Application.Current.Resources["Gray-300"],
                    Margin = new Thickness(0, 10),
                    Children =
                    {
                        new Image
                        {
                            // Aspect.Fill stretches every picture to this fixed 120 by 100 box,
                            // whatever its own ratio.
                            HeightRequest = 100,
                            WidthRequest = 120,
                            Aspect = Aspect.Fill,
                            Margin = new Thickness(10),
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.Start,
                            Source = imageSource
                        },
                        details
                    }
                };
                // The gesture sits on the whole strip, so a tap on the picture or on the text both
                // fire it.
                row.GestureRecognizers.Add(tapGesture);

                return new ViewCell
                {
                    View = new ScrollView
                    {
                        Content = row
                    }
                };
            });
        }
    }
}
