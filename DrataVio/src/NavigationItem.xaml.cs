/*
 * Defines a Grid-based navigation entry whose text, icon, command and string parameter can be set
 * from XAML bindings. Each bindable property's change callback copies the new value into a plain
 * backing field through the matching CLR property. That setter raises PropertyChanged, so bindings
 * that read these properties refresh.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NavigationItem : Grid
	{
		/// <summary>
		/// These backing fields stay null until their bindable property changes, because the
		/// string.Empty or null defaults are not passed through the change callbacks.
		/// </summary>
		private string _commandParameter;

		private string _icon;

		private string _text;

		private ICommand _command;

		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(string), typeof(NavigationItem), string.Empty, BindingMode.OneWay, null, null, delegate (BindableObject bindable, object oldValue, object newValue)
		{
			((NavigationItem)bindable).CommandParameter = (string)newValue;
		}, null, null);

		public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(string), typeof(NavigationItem), string.Empty, BindingMode.OneWay, null, null, delegate (BindableObject bindable, object oldValue, object newValue)
		{
			((NavigationItem)bindable).Icon = (string)newValue;
		}, null, null);

		public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(NavigationItem), string.Empty, BindingMode.OneWay, null, null, delegate (BindableObject bindable, object oldValue, object newValue)
		{
			((NavigationItem)bindable).Text = (string)newValue;
		}, null, null);

		public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(NavigationItem), null, BindingMode.OneWay, null, null, delegate (BindableObject bindable, object oldValue, object newValue)
		{
			((NavigationItem)bindable).Command = (ICommand)newValue;
		}, null, null);

		/// <summary>
		/// Setting this property directly updates only the backing field, not
		/// CommandParameterProperty, so GetValue on the bindable property can then return an older
		/// value.
		/// </summary>
		public string CommandParameter
		{
			get
			{
				return _commandParameter;
			}
			set
			{
				_commandParameter = value;
				OnPropertyChanged("CommandParameter");
			}
		}

		public string Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
				OnPropertyChanged("Icon");
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
				OnPropertyChanged("Text");
			}
		}

		public ICommand Command
		{
			get
			{
				return _command;
			}
			set
			{
				_command = value;
				OnPropertyChanged("Command");
			}
		}

		/// <summary>
		/// InitializeComponent loads the compiled XAML layout for this grid.
		/// </summary>
		public NavigationItem()
		{
			InitializeComponent();
		}
	}
}
