/*
 * Builds the profile page in code and keeps its grid and hidden language picker in fields.
 */
using DrataVio.Resources;
using DrataVio.ViewModel;
using System.Linq;
using Xamarin.Forms;

namespace DrataVio.View
{
    public partial class Profile : ContentPage
    {
        private Grid mainGrid;
        private Controls.BorderlessPicker LanguagePicker;

        /// <summary>
        /// Builds the page in code; binding paths resolve against ProfileViewModel.
        /// </summary>
        private void InitializeComponent()
        {
            ProfileViewModel viewModel = new ProfileViewModel();

            this.SetValue(NavigationPage.HasNavigationBarProperty, true);
            this.SetValue(NavigationPage.HasBackButtonProperty, true);
            this.SetValue(NavigationPage.TitleProperty, "");
            this.SetValue(ContentPage.VisualProperty, VisualMarker.Material);

            TapGestureRecognizer goBackGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            goBackGesture.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCommand");

            Label titleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = AppResources.TxtProfile,
                TextColor = Color.DarkSlateBlue,
                FontSize = 20,
                Margin = new Thickness(0, 10),
                GestureRecognizers = { goBackGesture }
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);

            ImageButton editButton = new ImageButton
            {
                Source = "edit",
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10),
                HeightRequest = 30,
                WidthRequest = 30
            };
            editButton.SetBinding(ImageButton.CommandProperty, "EditCommand");

            ImageButton logoutButton = new ImageButton
            {
                Source = "iconLogout",
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5)
            };
            logoutButton.SetBinding(ImageButton.CommandProperty, "LogoutCommand");

            StackLayout titleButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { editButton, logoutButton }
            };
            Grid.SetRow(titleButtons, 0);
            Grid.SetColumn(titleButtons, 1);

            Grid titleGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = {
                                    new ColumnDefinition { Width=new GridLength(7,GridUnitType.Star)},
                                    new ColumnDefinition { Width=new GridLength(3,GridUnitType.Star)}
                },
                Children = { titleLabel, titleButtons }
            };

            this.SetValue(NavigationPage.TitleViewProperty, titleGrid);
            this.SetValue(BindingContextProperty, viewModel);
            Resources = new ResourceDictionary();
            Resources.Add("ConverterBase64ImageSource", new Converters.ConverterBase64ImageSource());

            ScrollView scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Triggers =
                        {
                            new DataTrigger(typeof(ScrollView))
                            {
                                Binding = new Binding("IsBusy"),
                                Value="true",
                                Setters =
                                {
                                    new Setter { Property = ScrollView.OpacityProperty, Value=0.5},
                                    new Setter { Property = ScrollView.IsEnabledProperty, Value=false}
                                }
                            }
                        },
                VerticalOptions = new OnIdiom<LayoutOptions> { Default = LayoutOptions.FillAndExpand, Phone = LayoutOptions.FillAndExpand }
            };
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);

            Image profileImage = new Image
            {
                HeightRequest = 200,
                WidthRequest = 200,
                Aspect = Aspect.AspectFill
            };
            profileImage.SetBinding(Image.SourceProperty, new Binding("Profile.profileImage", converter: (IValueConverter)Resources["ConverterBase64ImageSource"]));

            Frame profileFrame = new Frame
            {
                BorderColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                CornerRadius = 15,
                WidthRequest = 200,
                HasShadow = true,
                Content = profileImage,
                Visual = VisualMarker.Material
            };
            Grid.SetRow(profileFrame, 1);
            Grid.SetColumn(profileFrame, 0);
            Grid.SetColumnSpan(profileFrame, 3);

            Label firstNameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 10),
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = 20
            };
            firstNameLabel.SetBinding(Label.TextProperty, "Profile.first_name");
            firstNameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");

            Label lastNameLabel = new Label
            {
                Margin = new Thickness(0, 10),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = 20
            };
            lastNameLabel.SetBinding(Label.TextProperty, "Profile.last_name");
            lastNameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");

            StackLayout nameStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { firstNameLabel, lastNameLabel }
            };
            Grid.SetRow(nameStack, 2);
            Grid.SetColumn(nameStack, 0);
            Grid.SetColumnSpan(nameStack, 3);

            Label phoneLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label))
            };
            phoneLabel.SetBinding(Label.TextProperty, "Profile.formattedPhone");
            phoneLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");

            StackLayout phoneStack = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Image
                    {
                        Source="smartphone",HeightRequest=20
                    },
                    phoneLabel
                }
            };
            Grid.SetRow(phoneStack, 3);
            Grid.SetColumn(phoneStack, 0);
            Grid.SetColumnSpan(phoneStack, 3);

            Label emailLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start
            };
            emailLabel.SetBinding(Label.TextProperty, "Profile.email");
            emailLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            Grid.SetRow(emailLabel, 4);
            Grid.SetColumn(emailLabel, 0);
            Grid.SetColumnSpan(emailLabel, 3);

            StackLayout emailStack = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Image
                    {
                        Source="envelope",HeightRequest=20
                    },
                    emailLabel
                }
            };
            Grid.SetRow(emailStack, 4);
            Grid.SetColumn(emailStack, 0);
            Grid.SetColumnSpan(emailStack, 3);

            Label birthDateLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start
            };
            birthDateLabel.SetBinding(Label.TextProperty, "Profile.formattedDate");
            birthDateLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            Grid.SetRow(birthDateLabel, 5);
            Grid.SetColumn(birthDateLabel, 0);
            Grid.SetColumnSpan(birthDateLabel, 3);

            StackLayout birthDateStack = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Image
                    {
                        Source="gift",HeightRequest=20
                    },
                    birthDateLabel
                }
            };
            Grid.SetRow(birthDateStack, 5);
            Grid.SetColumn(birthDateStack, 0);
            Grid.SetColumnSpan(birthDateStack, 3);

            Label addressLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            addressLabel.SetBinding(Label.TextProperty, "Profile.address");
            addressLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            Grid.SetRow(addressLabel, 7);
            Grid.SetColumn(addressLabel, 0);

            StackLayout addressStack = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Image
                    {
                        Source="house",HeightRequest=22
                    },
                    addressLabel
                }
            };
            Grid.SetRow(addressStack, 6);
            Grid.SetColumn(addressStack, 0);
            Grid.SetColumnSpan(addressStack, 3);

            Label uplineLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = (string)Application.Current.Resources["Montserrat-Medium"],
                FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start
            };
            uplineLabel.SetBinding(Label.TextProperty, "Profile.upline");
            uplineLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            Grid.SetRow(uplineLabel, 8);
            Grid.SetColumn(uplineLabel, 0);
            Grid.SetColumnSpan(uplineLabel, 3);

            StackLayout uplineStack = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Image
                    {
                        Source="user2",HeightRequest=20
                    },
                    uplineLabel
                }
            };
            Grid.SetRow(uplineStack, 8);
            Grid.SetColumn(uplineStack, 0);
            Grid.SetColumnSpan(uplineStack, 3);

            Controls.CustomEntry parentEntry = new Controls.CustomEntry
            {
                Margin = new Thickness(15),
                IsReadOnly = true,
                IsVisible = false
            };
            parentEntry.SetBinding(Entry.TextProperty, "Profile.parent");
            Grid.SetColumnSpan(parentEntry, 3);
            Grid.SetRow(parentEntry, 8);

            Controls.GradientButton logsButton = new Controls.GradientButton
            {
                IsVisible = false,
                Style = (Style)Application.Current.Resources["StandardButton"],
                Text = AppResources.TxtLogs
            };
            logsButton.SetBinding(Button.CommandProperty, "LogsCommand");

            Controls.GradientButton partnersButton = new Controls.GradientButton
            {
                Style = (Style)Application.Current.Resources["StandardButton"],
                Text = AppResources.TxtPartners
            };
            partnersButton.SetBinding(Button.CommandProperty, "DownlinesCommand");

            Controls.GradientButton changeLanguageButton = new Controls.GradientButton
            {
                Style = (Style)Application.Current.Resources["StandardButton"],
                Text = AppResources.TxtChangeLanguage
            };
            changeLanguageButton.SetBinding(Button.CommandProperty, "ShowLanguageSelectionCommand");
            changeLanguageButton.Clicked += GradientButton_Clicked;

            Controls.GradientButton changePasswordButton = new Controls.GradientButton
            {
                Style = (Style)Application.Current.Resources["StandardButton"],
                Text = AppResources.TxtChangePassword
            };
            changePasswordButton.SetBinding(Button.CommandProperty, "ChangePasswordCommand");

            StackLayout buttonsStack = new StackLayout
            {
                Margin = new Thickness(0, 15),
                Children = { logsButton, partnersButton, changeLanguageButton, changePasswordButton }
            };
            Grid.SetRow(buttonsStack, 9);
            Grid.SetColumnSpan(buttonsStack, 3);

            Controls.BorderlessPicker languagePicker = new Controls.BorderlessPicker
            {
                IsVisible = false,
                ItemDisplayBinding = new Binding("Name"),
                Margin = new Thickness(10, 0),
                Title = AppResources.TxtSelect,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                StyleId = "LanguagePicker"
            };
            languagePicker.SetValue(Controls.BorderlessPicker.CancelTextProperty, AppResources.TxtCancel);
            languagePicker.Unfocused += LanguagePicker_Unfocused;
            Grid.SetRow(languagePicker, 3);
            Grid.SetRowSpan(languagePicker, 4);
            Grid.SetColumnSpan(languagePicker, 3);
            languagePicker.SetBinding(Picker.ItemsSourceProperty, "LanguageList");
            languagePicker.SetBinding(Picker.SelectedItemProperty, "SelectedLanguage", BindingMode.TwoWay);

            Grid contentGrid = new Grid
            {
                RowSpacing = 5,
                ColumnSpacing = 20,
                RowDefinitions = {
                    new RowDefinition{ Height =new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition{Height=new GridLength(200) },//profile picture row
                    new RowDefinition(){Height=new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition(){Height=new GridLength(1,GridUnitType.Auto)},//mobile phone
                    new RowDefinition(){Height=new GridLength(1,GridUnitType.Auto)}, //email
                    new RowDefinition(){Height=new GridLength(1,GridUnitType.Auto)},//birth date 
                    new RowDefinition(){Height=new GridLength(1,GridUnitType.Auto)},//address
                    new RowDefinition(){Height=new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition(){Height=new GridLength(1,GridUnitType.Auto)},//upline name
                },ColumnDefinitions = {
                    new ColumnDefinition(){ Width= new GridLength(6,GridUnitType.Star)},
                    new ColumnDefinition(){ Width= new GridLength(2,GridUnitType.Star)},
                    new ColumnDefinition(){ Width= new GridLength(2,GridUnitType.Star)}
                },
                Padding = new Thickness(15),
                StyleId = "mainGrid",
                Children =
                {
                    profileFrame,
                    nameStack,
                    phoneStack,
                    emailStack,
                    birthDateStack,
                    addressStack,
                    uplineStack,
                    parentEntry,
                    buttonsStack,
                    languagePicker
                }
            };

            mainGrid = contentGrid;
            LanguagePicker = languagePicker;

            StackLayout contentStack = new StackLayout
            {
                Margin = new Thickness(15),
                Children = { contentGrid }
            };

            scrollView.Content = contentStack;

            AbsoluteLayout absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(scrollView);

            Controls.LoadingViewPopUp loadingView = new Controls.LoadingViewPopUp
            {
                IsVisible = false,
                Triggers =
                        {
                            new DataTrigger(typeof(Controls.LoadingViewPopUp))
                            {
                                Binding = new Binding("IsBusy"),
                                Value="true",
                                Setters =
                                {
                                    new Setter { Property = IsVisibleProperty, Value=true}
                                }
                            }
                        }
            };
            AbsoluteLayout.SetLayoutBounds(loadingView, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingView, AbsoluteLayoutFlags.All);

            absoluteLayout.Children.Add(loadingView);
            this.SetValue(ContentPage.ContentProperty, absoluteLayout);
        }
    }
}
