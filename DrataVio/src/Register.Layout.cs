/*
 * Builds the sign-up form in code. The form is a scrolling column of styled entries, a country
 * picker beside a flag image, a birth-date picker, an upline lookup and a terms checkbox, with a
 * loading view layered on top. BindingContext is set to a new RegisterViewModel before any control
 * is created, so paths such as "FirstName.Data" resolve against its field objects. While IsBusy is
 * true, data triggers dim and disable the scroll view and show the loading view. The register
 * button starts disabled and is enabled only while the checkbox is checked, and its click goes to
 * btnRegister_Clicked, not to a bound command.
 */
using System;
using DrataVio.Controls;
using Xamarin.Forms;
using DrataVio.ViewModel;
using DrataVio.Resources;
using System.Linq;
using DrataVio.Behaviors;
using DrataVio.Converters;
using Xamarin.Essentials;
using static Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics;

namespace DrataVio
{
    /// <summary>
    /// Sign-up page built in code; every control binds to the RegisterViewModel set as its
    /// BindingContext.
    /// </summary>
    public partial class Register : ContentPage
    {
        /// <summary>
        /// These are fields rather than locals so ValidateAllFields and other members can reach the
        /// controls after InitializeComponent has built them.
        /// </summary>
        private CustomEntry FirstNameEntry;
        private CustomEntry LastNameEntry;
        private NonEventBorderLessPicker CountryPicker;
        private CustomEntry TelEntry;
        private CustomEntry EmailEntry;
        private NullableDatePicker registerDOB;
        private CustomEntry HomeAddressEntry;
        private CustomEntry PasswordEntry;
        private CustomEntry ConfirmPasswordEntry;
        private CustomEntry UplineEntry;
        private CustomEntry UplineNameEntry;
        private CheckBox agreeCheckbox;

        /// <summary>
        /// Takes focus off the text entries. UplineEntry is not in this list, so its Unfocused
        /// command never fires from here.
        /// </summary>
        private void ValidateAllFields()
        {
            FirstNameEntry.Unfocus();
            LastNameEntry.Unfocus();
            TelEntry.Unfocus();
            EmailEntry.Unfocus();
            HomeAddressEntry.Unfocus();
            PasswordEntry.Unfocus();
            ConfirmPasswordEntry.Unfocus();
        }

        /// <summary>
        /// Order matters here. Resources is replaced first, because FindStaticResource reads it.
        /// The view model is assigned before any binding is made. Font and style keys are looked up
        /// once, so a key found in neither dictionary leaves the font unset and the button style
        /// null.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("ConverterBase64ImageSource", new ConverterBase64ImageSource());
            Title = AppResources.TxtRegister;
            Visual = VisualMarker.Material;
            BindingContext = new RegisterViewModel();

            var scrollView = new ScrollView { HorizontalOptions = LayoutOptions.FillAndExpand };
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
            var busyTrigger = new DataTrigger(typeof(ScrollView)) { Binding = new Binding("IsBusy"), Value = true };
            busyTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
            busyTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            scrollView.Triggers.Add(busyTrigger);
            scrollView.VerticalOptions = new OnIdiom<LayoutOptions>
            {
                Default = LayoutOptions.FillAndExpand,
                Phone = LayoutOptions.FillAndExpand
            };

            var headerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 10 };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imageButton = new ImageButton
            {
                HeightRequest = 120,
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            imageButton.SetBinding(ImageButton.SourceProperty, new Binding("Image", converter: (IValueConverter)FindStaticResource("ConverterBase64ImageSource")));
            imageButton.SetBinding(ImageButton.CommandProperty, "ImageCommand");
            var imageFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 10,
                Visual = VisualMarker.Default,
                Content = imageButton
            };
            Grid.SetRow(imageFrame, 0);
            Grid.SetRowSpan(imageFrame, 2);
            headerGrid.Children.Add(imageFrame);

            FirstNameEntry = new CustomEntry();
            BindValidation(FirstNameEntry, "FirstName");
            FirstNameEntry.SetBinding(Entry.TextProperty, "FirstName.Data");
            StyleEntry(FirstNameEntry, AppResources.TxtFirstName);
            var firstNameLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children = { FirstNameEntry }
            };
            Grid.SetRow(firstNameLayout, 0);
            Grid.SetColumn(firstNameLayout, 1);
            headerGrid.Children.Add(firstNameLayout);

            LastNameEntry = new CustomEntry();
            BindValidation(LastNameEntry, "LastName");
            LastNameEntry.SetBinding(Entry.TextProperty, "LastName.Data");
            StyleEntry(LastNameEntry, AppResources.TxtLastName);
            var lastNameLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { LastNameEntry }
            };
            Grid.SetRow(lastNameLayout, 1);
            Grid.SetColumn(lastNameLayout, 1);
            headerGrid.Children.Add(lastNameLayout);

            var flagSource = new UriImageSource();
            flagSource.SetBinding(UriImageSource.UriProperty, "SelectedImage");
            var flagImage = new Image
            {
                Aspect = Aspect.Fill,
                HeightRequest = 30,
                WidthRequest = 30,
                Source = flagSource
            };
            var flagFrame = new Frame
            {
                CornerRadius = 15,
                IsClippedToBounds = true,
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = flagImage
            };

            CountryPicker = new NonEventBorderLessPicker
            {
                FontSize = 15,
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                Title = AppResources.TxtCountry,
                FontFamily = (string)FindStaticResource("Montserrat-Medium"),
                ItemDisplayBinding = new Binding("codeName"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            CountryPicker.SetBinding(Picker.ItemsSourceProperty, "ListCountries");
            CountryPicker.SetBinding(Picker.SelectedItemProperty, "SelectedCountry");

            var countryFrame = new Frame
            {
                Margin = new Thickness(0, 10),
                Padding = new Thickness(0),
                HasShadow = false,
                BackgroundColor = Color.White,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { flagFrame, CountryPicker }
                }
            };
            countryFrame.SetBinding(Frame.BorderColorProperty, "CountryErrorColor");
            Grid.SetRow(countryFrame, 2);
            Grid.SetColumn(countryFrame, 0);
            headerGrid.Children.Add(countryFrame);

            TelEntry = new CustomEntry { Margin = new Thickness(0, 10), Keyboard = Keyboard.Numeric };
            TelEntry.SetBinding(CustomEntry.BorderColorProperty, "BorderColor");
            TelEntry.SetBinding(Entry.TextProperty, "Telephone.Data");
            StyleEntry(TelEntry, AppResources.TxtTel);
            Grid.SetRow(TelEntry, 2);
            Grid.SetColumn(TelEntry, 1);
            headerGrid.Children.Add(TelEntry);

            EmailEntry = new CustomEntry();
            BindValidation(EmailEntry, "Email");
            EmailEntry.SetBinding(CustomEntry.BorderColorProperty, "BorderColor");
            EmailEntry.SetBinding(Entry.TextProperty, "Email.Data");
            StyleEntry(EmailEntry, AppResources.TxtEmail);

            registerDOB = new NullableDatePicker
            {
                Placeholder = AppResources.TxtDOB,
                Format = "dd MMMM",
                HeightRequest = 45,
                FontFamily = (string)FindStaticResource("Montserrat-Medium")
            };
            registerDOB.SetBinding(DatePicker.DateProperty, "DateOfBirth");
            registerDOB.SetValue(NullableDatePicker.CancelTextProperty, AppResources.TxtCancel);

            HomeAddressEntry = new CustomEntry();
            HomeAddressEntry.SetValue(CustomEntry.BorderErrorColorProperty, Color.Red);
            HomeAddressEntry.SetBinding(CustomEntry.BorderColorProperty, "BorderColor");
            HomeAddressEntry.SetBinding(CustomEntry.ErrorTextProperty, new Binding("Email.NotValidMessageError", BindingMode.TwoWay));
            HomeAddressEntry.SetBinding(Entry.TextProperty, "HomeAddress");
            StyleEntry(HomeAddressEntry, AppResources.TxtHomeAddress);

            PasswordEntry = new CustomEntry { IsPassword = true };
            BindValidation(PasswordEntry, "Password");
            PasswordEntry.SetBinding(CustomEntry.BorderColorProperty, "BorderColor");
            PasswordEntry.SetBinding(Entry.TextProperty, "Password.Data");
            StyleEntry(PasswordEntry, AppResources.TxtPassword);

            ConfirmPasswordEntry = new CustomEntry { IsPassword = true };
            BindValidation(ConfirmPasswordEntry, "ConfirmPassword");
            ConfirmPasswordEntry.SetBinding(CustomEntry.BorderColorProperty, "BorderColor");
            ConfirmPasswordEntry.SetBinding(Entry.TextProperty, "ConfirmPassword.Data");
            StyleEntry(ConfirmPasswordEntry, AppResources.TxtConfPassword);

            UplineEntry = new CustomEntry { ReturnType = ReturnType.Done };
            UplineEntry.SetBinding(Entry.ReturnCommandProperty, "GetUplineNameCommand");
            BindValidation(UplineEntry, "Upline");
            UplineEntry.SetBinding(CustomEntry.BorderColorProperty, "BorderColor");
            UplineEntry.SetBinding(Entry.TextProperty, "Upline.Data");
            StyleEntry(UplineEntry, AppResources.txtReferral);
            var unfocusedBehavior = new EventToCommandBehavior();
            unfocusedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Unfocused");
            unfocusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "EntryUnfocused");
            UplineEntry.Behaviors.Add(unfocusedBehavior);

            UplineNameEntry = new CustomEntry { IsReadOnly = true };
            UplineNameEntry.SetBinding(Entry.TextProperty, "UplineName");
            StyleEntry(UplineNameEntry, AppResources.TxtUplineName);

            agreeCheckbox = new CheckBox { VerticalOptions = LayoutOptions.Center };
            var termsTap = new TapGestureRecognizer();
            termsTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenTermsConditions");
            var termsLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = AppResources.TxtAgree,
                TextDecorations = TextDecorations.Underline,
                VerticalOptions = LayoutOptions.Center
            };
            termsLabel.GestureRecognizers.Add(termsTap);
            var agreeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { agreeCheckbox, termsLabel }
            };

            var registerButton = new GradientButton
            {
                Margin = new Thickness(0, 20, 0, 20),
                Style = (Style)FindStaticResource("StandardButton"),
                IsEnabled = false,
                Text = AppResources.TxtRegister
            };
            registerButton.Clicked += btnRegister_Clicked;
            var agreeTrigger = new DataTrigger(typeof(GradientButton))
            {
                Binding = new Binding("IsChecked", source: agreeCheckbox),
                Value = true
            };
            agreeTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            registerButton.Triggers.Add(agreeTrigger);

            var loginButton = new GradientButton
            {
                Margin = new Thickness(0, 10, 0, 0),
                IsVisible = false,
                Style = (Style)FindStaticResource("StandardButton"),
                Text = AppResources.TxtLogin
            };
            loginButton.SetBinding(Button.CommandProperty, "LoginCommand");

            var formLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20,
                Margin = new Thickness(40, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    headerGrid,
                    EmailEntry,
                    registerDOB,
                    HomeAddressEntry,
                    PasswordEntry,
                    ConfirmPasswordEntry,
                    UplineEntry,
                    UplineNameEntry,
                    agreeLayout,
                    registerButton,
                    loginButton
                }
            };

            scrollView.Content = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 32),
                Children = { formLayout }
            };

            var loadingView = new LoadingViewPopUp { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(loadingView, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingView, AbsoluteLayoutFlags.All);
            var loadingTrigger = new DataTrigger(typeof(LoadingViewPopUp)) { Binding = new Binding("IsBusy"), Value = true };
            loadingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            loadingView.Triggers.Add(loadingTrigger);

            Content = new AbsoluteLayout
            {
                Children = { scrollView, loadingView }
            };
        }

        /// <summary>
        /// Looks in the page's resources first, then the application's, and returns null if neither
        /// has the key. Callers cast the result, so a missing key gives a null font or style, and a
        /// value of the wrong type throws InvalidCastException.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // Resources here holds only the converter added in InitializeComponent, so fonts and
            // styles come from the application's dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// The colours are dynamic resources, so they follow later changes to "Gray-700" and
        /// "Gray-900". The font is read once, when the entry is styled.
        /// </summary>
        private void StyleEntry(CustomEntry entry, string placeholder)
        {
            entry.Placeholder = placeholder;
            entry.SetDynamicResource(Entry.PlaceholderColorProperty, "Gray-700");
            entry.FontFamily = (string)FindStaticResource("Montserrat-Medium");
            entry.SetDynamicResource(Entry.TextColorProperty, "Gray-900");
        }

        /// <summary>
        /// The view model must expose a property named fieldName with NotValidMessageError and
        /// IsNotValid. For example, "Email" binds to "Email.IsNotValid".
        /// </summary>
        private static void BindValidation(CustomEntry entry, string fieldName)
        {
            entry.SetValue(CustomEntry.BorderErrorColorProperty, Color.Red);
            // Both bindings are TwoWay, so the entry can write error text and visibility back into
            // the field object as well as read them.
            entry.SetBinding(CustomEntry.ErrorTextProperty, new Binding(fieldName + ".NotValidMessageError", BindingMode.TwoWay));
            entry.SetBinding(CustomEntry.IsBorderErrorVisibleProperty, new Binding(fieldName + ".IsNotValid", BindingMode.TwoWay));
        }
    }
}
