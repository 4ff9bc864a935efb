/*
 * Keeps the signed-in user's session values in the app's persistent settings through
 * Plugin.Settings, one string per key. Reads return an empty string when a key was never set, and
 * ClearEverything wipes every key at once, the language choice included.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
namespace DrataVio.Helper
{
    public static class SessionHelper
    {
        #region Setting Constants


        /// <summary>
        /// Fetched on each access rather than cached, so every property goes straight to
        /// CrossSettings.Current.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }
        #endregion

        public static void ClearEverything()
        {
            AppSettings.Clear();
        }

        public static string AccessToken
        {
            get { return AppSettings.GetValueOrDefault("AccessToken", string.Empty); }
            set { AppSettings.AddOrUpdateValue("AccessToken", value); }
        }

        public static string UserId
        {
            get { return AppSettings.GetValueOrDefault("UserId", string.Empty); }
            set { AppSettings.AddOrUpdateValue("UserId", value); }
        }

        /// <summary>
        /// Stored as a string even where the value is numeric, so callers convert it themselves.
        /// </summary>
        public static string CountryId
        {
            get { return AppSettings.GetValueOrDefault("CountryId", string.Empty); }
            set { AppSettings.AddOrUpdateValue("CountryId", value); }
        }

        public static string Username
        {
            get { return AppSettings.GetValueOrDefault("Username", string.Empty); }
            set { AppSettings.AddOrUpdateValue("Username", value); }
        }

        public static string Levels
        {
            get { return AppSettings.GetValueOrDefault("Levels", string.Empty); }
            set { AppSettings.AddOrUpdateValue("Levels", value); }
        }

        public static string SelectedLanguage
        {
            get { return AppSettings.GetValueOrDefault("SelectedLanguage", string.Empty); }
            set
            {
                AppSettings.AddOrUpdateValue("SelectedLanguage", value);
            }
        }
        /// <summary>
        /// An alias that reads and writes the same SelectedLanguage key.
        /// </summary>
        public static string _selectedLang
        {
            get { return SelectedLanguage; }
            set { SelectedLanguage = value; }
        }
    }
}
