/*
 * Provides INotifyPropertyChanged for view models and also serves as one validated form field.
 * Each setter stores the value and then raises PropertyChanged with the property's name, even when
 * the value has not changed, so bound views refresh on every assignment. The register page binds
 * an entry's text to a field's Data, and its error border and message to IsNotValid and
 * NotValidMessageError. A view model sets those last two to show or clear an error.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace DrataVio.Model
{
    /// <summary>
    /// Base of every view model and model. It is also the validated field that the forms
    /// bind: Data holds the value, IsNotValid and NotValidMessageError the field's error.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and settable so the owner can hand in a navigation stack. Nothing in this class
        /// assigns it.
        /// </summary>
        public INavigation navigation { get; set; }

        private bool isBusy;
        private string data;
        private bool isNotValid;
        private string notValidMessageError;
        /// <summary>
        /// Stored as a string. The register page binds several entries' BorderColor to it.
        /// </summary>
        private string borderColor;

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                NotifyPropertyChanged(nameof(IsBusy));
            }
        }

        public string Data
        {
            get { return data; }
            set
            {
                data = value;
                NotifyPropertyChanged(nameof(Data));
            }
        }

        public bool IsNotValid
        {
            get { return isNotValid; }
            set
            {
                isNotValid = value;
                NotifyPropertyChanged(nameof(IsNotValid));
            }
        }

        public string NotValidMessageError
        {
            get { return notValidMessageError; }
            set
            {
                notValidMessageError = value;
                NotifyPropertyChanged(nameof(NotValidMessageError));
            }
        }

        public string BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                NotifyPropertyChanged(nameof(BorderColor));
            }
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call means raising an event with no subscribers does nothing.
            // The name passed must match the property exactly, or bindings miss the update.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
