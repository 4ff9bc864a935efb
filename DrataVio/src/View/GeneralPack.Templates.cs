/*
 * Titles the page, gives its six tool lists a fresh name scope so they can be found by name, and
 * binds the page to a GeneralPackBusinessModel. The title constructor first runs the parameterless
 * one, so the list fields already hold their controls when they are registered. Each nested holder
 * keeps the page as root and builds one list's cell on every call.
 */
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DrataVio.View
{
    /// <summary>
    /// The General Pack page's named elements, its item template loaders (each hands the
    /// cell of one list to the DataTemplate that InitializeComponent makes) and its model.
    /// </summary>
    public partial class GeneralPack : ContentPage
    {
        /// <summary>
        /// mainLayout is kept as a field but is not registered in the name scope below.
        /// </summary>
        private AbsoluteLayout mainLayout;
        private ListView toolsSharingLegend;
        private ListView toolsWhyLanveFen;
        private ListView toolsSales;
        private ListView toolsServicing;
        private ListView toolsSponsorActivation;
        private ListView toolsProducts;
        private GeneralPackBusinessModel _viewModel;

        public GeneralPack(string title) : this()
        {
            Title = title;
            // The new scope replaces whatever scope the parameterless constructor left, so only
            // the six lists registered below can be looked up by name.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName(nameof(toolsSharingLegend), toolsSharingLegend);
            nameScope.RegisterName(nameof(toolsWhyLanveFen), toolsWhyLanveFen);
            nameScope.RegisterName(nameof(toolsSales), toolsSales);
            nameScope.RegisterName(nameof(toolsServicing), toolsServicing);
            nameScope.RegisterName(nameof(toolsSponsorActivation), toolsSponsorActivation);
            nameScope.RegisterName(nameof(toolsProducts), toolsProducts);
            // The seven string arguments go to the model unchanged; the page does nothing else
            // with them.
            _viewModel = new GeneralPackBusinessModel("1", "1", "2", "17", "18", "19", "20");
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Handed over on every appearance, so after the page appears, the model holds this
            // page's current Navigation.
            _viewModel.navigation = Navigation;
        }

        private sealed class SharingLegendTemplate
        {
            internal GeneralPack root;
            internal object[] parentValues;

            /// <summary>
            /// Returns the page's own cell directly, with no intermediate template.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadSharingLegendCell();
        }

        private sealed class WhyLanveFenTemplate
        {
            internal GeneralPack root;
            internal object[] parentValues;

            /// <summary>
            /// Gets a template from the page and calls CreateContent, so each call yields a new
            /// content instance.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadWhyLanveFenTemplate().CreateContent();
        }

        private sealed class SalesTemplate
        {
            internal GeneralPack root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => root.LoadSalesTemplate().CreateContent();
        }

        private sealed class ServicingTemplate
        {
            internal GeneralPack root;
            internal object[] parentValues;

            /// <summary>
            /// Servicing and sponsor activation build their cells directly through the page's
            /// Create methods.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateServicingCell();
        }

        private sealed class SponsorActivationTemplate
        {
            internal GeneralPack root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => root.CreateSponsorActivationCell();
        }

        private sealed partial class ProductTemplate
        {
            internal GeneralPack root;
            internal object[] parentValues;
        }
    }
}
