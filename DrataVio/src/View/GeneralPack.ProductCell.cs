/*
 * Builds in code the list cell for one product: a horizontal row with a cached remote image, then
 * a title and a description of at most two lines each, placed in a scroll view inside a ViewCell.
 * Colors and fonts are looked up by key, first in the resources of the elements in parentValues
 * and then in the application's resources. The tap command is bound through an element named
 * "toolsProducts", also looked up through parentValues, so that name must resolve before
 * LoadDataTemplate runs; a missing key or name throws KeyNotFoundException.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DrataVio.View
{
    public partial class GeneralPack : ContentPage
    {
        private sealed partial class ProductTemplate
        {
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var nameScope = new NameScope();
                // Each created cell gets its own new name scope.
                NameScope.SetNameScope(cell, nameScope);
                var scrollView = new ScrollView();

                var itemLayout = new StackLayout();
                itemLayout.Orientation = StackOrientation.Horizontal;
                // The cast assumes the resource under this key holds a Color; any other type
                // throws InvalidCastException.
                itemLayout.BackgroundColor = (Color)FindResource("Gray-300");
                itemLayout.Margin = new Thickness(0, 10);

                var tapGesture = new TapGestureRecognizer();
                // The command is read from the BindingContext of the element named toolsProducts,
                // not from this row's context, which is the product item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnToolSelected", source: FindReference("toolsProducts")));
                // The path "." passes the whole bound product item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                itemLayout.GestureRecognizers.Add(tapGesture);

                var image = new Image();
                image.HeightRequest = 100;
                image.WidthRequest = 120;
                image.Aspect = Aspect.Fill;
                image.Margin = new Thickness(10);
                image.VerticalOptions = LayoutOptions.FillAndExpand;
                image.HorizontalOptions = LayoutOptions.Start;
                var imageSource = new UriImageSource();
                // The binding paths "image", "title" and "description" must match the item's
                // member names exactly, including their lowercase first letters.
                imageSource.SetBinding(UriImageSource.UriProperty, new Binding("image"));
                // With caching on, a URI that has been downloaded once can be served from the
                // image cache instead of being fetched again.
                imageSource.CachingEnabled = true;
                image.Source = imageSource;
                itemLayout.Children.Add(image);

                var textLayout = new StackLayout();
                textLayout.HorizontalOptions = LayoutOptions.StartAndExpand;
                textLayout.VerticalOptions = LayoutOptions.StartAndExpand;
                Grid.SetColumn(textLayout, 1);
                Grid.SetRow(textLayout, 0);

                var titleLabel = new Label();
                // Together with MaxLines = 2, a long title is cut after two lines and ends with an
                // ellipsis.
                titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
                titleLabel.MaxLines = 2;
                titleLabel.VerticalTextAlignment = TextAlignment.Start;
                titleLabel.SetBinding(Label.TextProperty, new Binding("title"));
                titleLabel.FontSize = 18;
                titleLabel.Margin = new Thickness(0, 10);
                titleLabel.FontFamily = (string)FindResource("Montserrat-SemiBold");
                textLayout.Children.Add(titleLabel);

                var descriptionLabel = new Label();
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("description"));
                descriptionLabel.MaxLines = 2;
                descriptionLabel.FontSize = 15;
                descriptionLabel.LineBreakMode = LineBreakMode.TailTruncation;
                descriptionLabel.FontFamily = (string)FindResource("Montserrat-Regular");
                descriptionLabel.VerticalTextAlignment = TextAlignment.Start;
                descriptionLabel.VerticalOptions = LayoutOptions.Start;
                textLayout.Children.Add(descriptionLabel);

                itemLayout.Children.Add(textLayout);
                scrollView.Content = itemLayout;
                cell.View = scrollView;
                return cell;
            }

            private object FindResource(string key)
            {
                // The first element in parentValues that holds the key wins, so the order of
                // parentValues decides precedence; elements with null Resources are skipped.
                foreach (var value in parentValues)
                {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        return resource;
                }
                // Application resources are only the fallback after every element in parentValues
                // has been checked.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            private object FindReference(string name)
            {
                foreach (var value in parentValues)
                {
                    if (value is Element element)
                    {
                        // FindByName searches that element's name scope, and the first non-null
                        // match is returned.
                        var found = element.FindByName<object>(name);
                        if (found != null)
                            return found;
                    }
                }
                throw new KeyNotFoundException($"Can not find the object referenced by `{name}`");
            }
        }
    }
}
