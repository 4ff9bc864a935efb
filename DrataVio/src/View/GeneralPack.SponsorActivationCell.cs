/*
 * Builds in code the row template for a sponsor-activation list. Each row shows a bound image
 * beside a bound title and description. Tapping a row sends that row's item to the OnToolSelected
 * command on the toolsSponsorActivation view's binding context. Fonts and colours come through
 * FindStaticResource, which looks in the page's resources before the application's.
 */
using DrataVio.Model;
using DrataVio.ViewModel;
using Xamarin.Forms;

namespace DrataVio.View {
        public partial class GeneralPack : ContentPage {
                /// <summary>
                /// Returns a new ViewCell typed as object. Its bindings resolve against the cell's
                /// item, reading properties named title, description and image.
                /// </summary>
                private object CreateSponsorActivationCell ()
                {
                        var titleLabel = new Label {
                                LineBreakMode = LineBreakMode.TailTruncation,
                                MaxLines = 2,
                                VerticalTextAlignment = TextAlignment.Start,
                                FontSize = 18,
                                Margin = new Thickness (0, 10),
                                FontFamily = (string)FindStaticResource ("Montserrat-SemiBold")
                        };
                        titleLabel.SetBinding (Label.TextProperty, new Binding ("title"));

                        var descriptionLabel = new Label {
                                MaxLines = 2,
                                FontSize = 15,
                                LineBreakMode = LineBreakMode.TailTruncation,
                                FontFamily = (string)FindStaticResource ("Montserrat-Regular"),
                                VerticalTextAlignment = TextAlignment.Start,
                                VerticalOptions = LayoutOptions.Start
                        };
                        descriptionLabel.SetBinding (Label.TextProperty, new Binding ("description"));

                        var textStack = new StackLayout {
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand
                        };
                        // Puts the text in column 1 of a grid. The stack ends up in a horizontal
                        // StackLayout, so these grid settings do not affect where it is placed
                        // here.
                        Grid.SetColumn (textStack, 1);
                        Grid.SetRow (textStack, 0);
                        textStack.Children.Add (titleLabel);
                        textStack.Children.Add (descriptionLabel);

                        // With caching on, an image already downloaded for one URI is taken from
                        // the cache when a row is shown again.
                        var imageSource = new UriImageSource { CachingEnabled = true };
                        imageSource.SetBinding (UriImageSource.UriProperty, new Binding ("image"));

                        var image = new Image {
                                HeightRequest = 100,
                                WidthRequest = 120,
                                Aspect = Aspect.Fill,
                                Margin = new Thickness (10),
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.Start,
                                Source = imageSource
                        };

                        var tapGestureRecognizer = new TapGestureRecognizer ();
                        // Setting source to toolsSponsorActivation makes this path read that
                        // view's BindingContext rather than the row item. One command on the
                        // list's view model therefore serves every row.
                        tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.OnToolSelected", source: toolsSponsorActivation));
                        // The path "." passes the whole row item as the command parameter.
                        tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));

                        var rowStack = new StackLayout {
                                Orientation = StackOrientation.Horizontal,
                                BackgroundColor = (Color)FindStaticResource ("Gray-300"),
                                Margin = new Thickness (0, 10)
                        };
                        // The recognizer sits on the row container, so a tap on either the image
                        // or the text fires it.
                        rowStack.GestureRecognizers.Add (tapGestureRecognizer);
                        rowStack.Children.Add (image);
                        rowStack.Children.Add (textStack);

                        var scrollView = new ScrollView { Content = rowStack };

                        return new ViewCell { View = scrollView };
                }

                private object FindStaticResource (string key)
                {
                        // Using TryGetValue on the page dictionary means a missing key falls
                        // through to the application lookup instead of throwing.
                        if (Resources != null && Resources.TryGetValue (key, out var value))
                                return value;
                        // This indexer throws if the key is also absent at application level.
                        return Application.Current.Resources [key];
                }
        }
}
