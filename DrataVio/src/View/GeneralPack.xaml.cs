/*
 * Builds the general pack page in code: a vertical scroll view around an absolute layout filled by
 * a twelve-row grid of six sections, each a title over a tool list. Each list binds its items to a
 * property of the page's BindingContext and gets its row template from a loader object, which is
 * also handed the template, list, grid, layouts and page.
 */
using System.Linq;
using Newtonsoft.Json;
using DrataVio.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    public partial class GeneralPack : ContentPage
    {
        /// <summary>
        /// Rows alternate: even rows (50 high) hold a section title, odd rows (400 high) hold its
        /// list. Each CreateToolsList row must be the title row plus one, so adding a section means
        /// adding two row definitions.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "General Pack";

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical
            };

            mainLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.WhiteSmoke,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var grid = new Grid
            {
                Padding = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 400 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 400 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 400 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 400 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 400 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 400 }
                }
            };
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);

            toolsSharingLegend = CreateToolsList("ToolsSharingLegend", 1);
            var sharingLegendLoader = new SharingLegendTemplate { root = this };
            var sharingLegendTemplate = new DataTemplate(sharingLegendLoader.LoadDataTemplate);
            sharingLegendLoader.parentValues = new object[] { sharingLegendTemplate, toolsSharingLegend, grid, mainLayout, scrollView, this };
            toolsSharingLegend.ItemTemplate = sharingLegendTemplate;

            toolsWhyLanveFen = CreateToolsList("ToolsWhyLanveFen", 3);
            var whyLanveFenLoader = new WhyLanveFenTemplate { root = this };
            var whyLanveFenTemplate = new DataTemplate(whyLanveFenLoader.LoadDataTemplate);
            whyLanveFenLoader.parentValues = new object[] { whyLanveFenTemplate, toolsWhyLanveFen, grid, mainLayout, scrollView, this };
            toolsWhyLanveFen.ItemTemplate = whyLanveFenTemplate;

            toolsSales = CreateToolsList("ToolsSales", 5);
            var salesLoader = new SalesTemplate { root = this };
            var salesTemplate = new DataTemplate(salesLoader.LoadDataTemplate);
            salesLoader.parentValues = new object[] { salesTemplate, toolsSales, grid, mainLayout, scrollView, this };
            toolsSales.ItemTemplate = salesTemplate;

            toolsServicing = CreateToolsList("ToolsServicing", 7);
            var servicingLoader = new ServicingTemplate { root = this };
            var servicingTemplate = new DataTemplate(servicingLoader.LoadDataTemplate);
            servicingLoader.parentValues = new object[] { servicingTemplate, toolsServicing, grid, mainLayout, scrollView, this };
            toolsServicing.ItemTemplate = servicingTemplate;

            toolsSponsorActivation = CreateToolsList("ToolsSponsorActivation", 9);
            var sponsorActivationLoader = new SponsorActivationTemplate { root = this };
            var sponsorActivationTemplate = new DataTemplate(sponsorActivationLoader.LoadDataTemplate);
            sponsorActivationLoader.parentValues = new object[] { sponsorActivationTemplate, toolsSponsorActivation, grid, mainLayout, scrollView, this };
            toolsSponsorActivation.ItemTemplate = sponsorActivationTemplate;

            toolsProducts = CreateToolsList("ToolsProduct", 11);
            var productLoader = new ProductTemplate { root = this };
            var productTemplate = new DataTemplate(productLoader.LoadDataTemplate);
            productLoader.parentValues = new object[] { productTemplate, toolsProducts, grid, mainLayout, scrollView, this };
            toolsProducts.ItemTemplate = productTemplate;

            grid.Children.Add(CreateSectionLabel(AppResources.TxtSharingBytheLegend, 0));
            grid.Children.Add(toolsSharingLegend);
            grid.Children.Add(CreateSectionLabel(AppResources.TxtWhyLanveFen, 2));
            grid.Children.Add(toolsWhyLanveFen);
            grid.Children.Add(CreateSectionLabel(AppResources.TxtSales, 4));
            grid.Children.Add(toolsSales);
            grid.Children.Add(CreateSectionLabel(AppResources.TxtServicing, 6));
            grid.Children.Add(toolsServicing);
            grid.Children.Add(CreateSectionLabel(AppResources.TxtSponsoringActivation, 8));
            grid.Children.Add(toolsSponsorActivation);
            grid.Children.Add(CreateSectionLabel(AppResources.TxtProduct, 10));
            grid.Children.Add(toolsProducts);

            mainLayout.Children.Add(grid);
            scrollView.Content = mainLayout;
            Content = scrollView;
        }

        private static Label CreateSectionLabel(string text, int row)
        {
            // Throws if the app resources lack "Montserrat-SemiBold".
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0),
                Text = text,
                FontFamily = (string)Application.Current.Resources["Montserrat-SemiBold"],
                FontSize = 20
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            return label;
        }

        /// <summary>
        /// With uneven rows, each row can size to its own template content rather than sharing one
        /// fixed height.
        /// </summary>
        private static ListView CreateToolsList(string itemsPath, int row)
        {
            var list = new ListView
            {
                Margin = new Thickness(20),
                HasUnevenRows = true
            };
            // The items path binds against the page's BindingContext, so it must match a property
            // name there.
            list.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding(itemsPath));
            Grid.SetRow(list, row);
            Grid.SetColumn(list, 0);
            return list;
        }
    }
}
