/*
 * Backs the meetings calendar screen. It holds the country and access-type filters, loads meetings
 * from the server, and exposes them both as the ListMeetings list and as per-day markers in
 * Events. Setting SelectedStatus, SelectedCountry or CountrySelected starts GetMeetings and, for
 * the country setters, GetAllMeetings on background tasks. Those two loads share the loading
 * semaphore and rebuild Events by queueing a clear and then adds on the main thread. Tapping a day
 * runs MeetingSelected, which fetches only that day's meetings into ListMeetings and leaves the
 * markers alone. Each request turns the localized filter labels back into fixed server values, so
 * a label only takes effect if it matches one of the spellings the loads compare against.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.Resources;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.Utility;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Models;
using System.Linq;
using Newtonsoft.Json;
using System.Windows.Input;
using DrataVio.View;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;


namespace DrataVio.ViewModel
{
    /// <summary>
    /// IsBusy, NotifyPropertyChanged, DayTappedCommand and navigation are used here without being
    /// declared, so they are inherited through MeetingModel.
    /// </summary>
    public class MeetingViewModel : MeetingModel
    {
        /// <summary>
        /// Backing field for SelectedStatus. All three loads read its AccessType label to choose
        /// the request Type.
        /// </summary>
        private PrivacySource _selectedStatus;
        // GetMeetings and GetAllMeetings take turns, in the order they were started, so one load's
        // marker clear never falls between another's adds and the last one started is shown.
        private readonly SemaphoreSlim loading = new SemaphoreSlim(1, 1);

        #region Calendar
        /// <summary>
        /// Calendar markers keyed by date. In this class they change only inside queued main-thread
        /// actions, and each load clears them before adding its own.
        /// </summary>
        public EventCollection Events { get; set; }
        /// <summary>
        /// Public backing store for ListMeetings. Assigning it directly skips the change
        /// notification.
        /// </summary>
        public ObservableCollection<MeetingModel> listMeetings { get; set; }
        /// <summary>
        /// Each load assigns a new, fully filled collection rather than editing the current one.
        /// The setter only notifies when the reference changes.
        /// </summary>
        public ObservableCollection<MeetingModel> ListMeetings
        {
            get { return listMeetings; }
            set
            {
                if (listMeetings == value)
                {
                    return;
                }

                listMeetings = value;
                NotifyPropertyChanged(nameof(ListMeetings));

            }
        }
        private string _currentYear { get; set; }
        /// <summary>
        /// Four-digit year text for the calendar heading. It is set at start, when a day is tapped
        /// and when the calendar is swiped.
        /// </summary>
        public string CurrentYear
        {
            get { return _currentYear; }
            set
            {
                if (_currentYear == value)
                {
                    return;
                }

                _currentYear = value;
                NotifyPropertyChanged(nameof(CurrentYear));
            }
        }
        #endregion

        #region Country
        public ObservableCollection<CountryDTO> listCountries { get; set; }
        /// <summary>
        /// Countries as returned by GetCountries. SelectedCountry is picked from this list.
        /// </summary>
        public ObservableCollection<CountryDTO> ListCountries
        {
            get { return listCountries; }
            set
            {
                if (listCountries == value)
                {
                    return;
                }

                listCountries = value;
                NotifyPropertyChanged(nameof(ListCountries));

            }
        }

        /// <summary>
        /// Unlike the other setters, this one has no equality check. Assigning even the same value
        /// notifies again and starts another GetMeetings.
        /// </summary>
        public PrivacySource SelectedStatus
        {
            get { return _selectedStatus; }
            set
            {
                _selectedStatus = value;
                NotifyPropertyChanged(nameof(SelectedStatus));
                // The load runs on a thread-pool task that nobody awaits. Its errors are reported
                // by the catch inside GetMeetings.
                Task.Run(async () => { await GetMeetings(); });
            }
        }

        string selectedImage;
        public string SelectedImage
        {
            get { return selectedImage; }
            set
            {
                if (selectedImage == value)
                {
                    return;
                }

                selectedImage = value;
                NotifyPropertyChanged(nameof(SelectedImage));
            }
        }

        CountryDTO selectedCountry;
        /// <summary>
        /// The server-side country chosen from ListCountries. The setter reads its image and its
        /// id, so it expects a non-null value.
        /// </summary>
        public CountryDTO SelectedCountry
        {
            get { return selectedCountry; }
            set
            {
                if (selectedCountry == value)
                {
                    return;
                }

                selectedCountry = value;
                // The flag image follows the chosen country. SelectedImage only notifies if the
                // text actually changes.
                SelectedImage = selectedCountry.image;
                NotifyPropertyChanged(nameof(SelectedCountry));

                // Both the filtered list and the full set of calendar markers are reloaded for the
                // new country, the full set last, so that its markers are the ones kept.
                Task.Run(async () => { await GetMeetings(); await GetAllMeetings(SelectedCountry.id.ToString()); });
            }
        }

        private CultureInfo _currentCulture { get; set; }
        /// <summary>
        /// Culture for the calendar, chosen in the constructor from the session language.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set
            {
                if (_currentCulture == value)
                {
                    return;
                }

                _currentCulture = value;
                NotifyPropertyChanged(nameof(CurrentCulture));
            }
        }
        private DateTime _currentCalendarDate { get; set; }
        /// <summary>
        /// The date the calendar is showing. It starts at the current local time and is read by
        /// SwipeCalendarCommand to refresh CurrentYear.
        /// </summary>
        public DateTime CurrentCalendarDate
        {
            get { return _currentCalendarDate; }
            set
            {
                if (_currentCalendarDate == value)
                {
                    return;
                }

                _currentCalendarDate = value;
                NotifyPropertyChanged(nameof(CurrentCalendarDate));
            }
        }
        private ObservableCollection<PrivacySource> privacyList { get; set; }
        /// <summary>
        /// The access-type choices (all, private, public), labelled in the app's current language.
        /// </summary>
        public ObservableCollection<PrivacySource> PrivacyList
        {
            get { return privacyList; }
            set
            {
                if (privacyList == value)
                {
                    return;
                }

                privacyList = value;
                NotifyPropertyChanged(nameof(PrivacyList));
            }
        }
        /// <summary>
        /// Backing field for CountrySelected. Its Name decides the CountryID in every request.
        /// </summary>
        CountrySource countrySelected;
        /// <summary>
        /// Public backing store for Countries. Writing it directly skips the notification.
        /// </summary>
        public ObservableCollection<CountrySource> country { get; set; }
        public ObservableCollection<CountrySource> Countries
        {
            get { return country; }
            set
            {
                if (country == value)
                {
                    return;
                }

                country = value;
                NotifyPropertyChanged(nameof(Countries));
            }
        }
        /// <summary>
        /// The value of the fixed four-country picker. Changing it reloads the list first and the
        /// markers second, and the marker call is passed SelectedCountry's id.
        /// </summary>
        public CountrySource CountrySelected
        {
            get { return countrySelected; }
            set
            {
                if (countrySelected == value)
                {
                    return;
                }

                countrySelected = value;
                NotifyPropertyChanged(nameof(CountrySelected));
                Task.Run(async () => { await GetMeetings(); await GetAllMeetings(SelectedCountry.id.ToString()); });
            }
        }
        public MeetingViewModel()
        {
            // The language tests use substrings. Any SelectedLanguage containing English, Chinese
            // or Bahasa maps to en-GB, zh-Hans or id-ID, and anything else falls back to en-GB.
            if (SessionHelper.SelectedLanguage.Contains("English"))
            {
                CurrentCulture = new CultureInfo("en-GB");
            }
            else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
            {
                CurrentCulture = new CultureInfo("zh-Hans");
            }
            else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
            {
                CurrentCulture = new CultureInfo("id-ID");
            }
            else
            {
                CurrentCulture = new CultureInfo("en-GB");
            }
            // The other setters of CurrentYear keep this same form.
            CurrentYear = DateTime.UtcNow.ToString("yyyy");
            CurrentCalendarDate = DateTime.Now;
            SelectedImage = "https://images.example/public/images/globe.png";
            // Tapping a day passes its value to MeetingSelected, which converts it with
            // Convert.ToDateTime.
            DayTappedCommand = new Command<object>(async(data) => { await MeetingSelected(data, false); });

            // Created before the filters below are set, because their setters start loads that
            // clear and fill Events.
            Events = new EventCollection();

            PrivacyList = new ObservableCollection<PrivacySource>();
            // The labels come from AppResources, so they appear in the current language. The loads
            // map them back using the spellings they compare against.
            PrivacyList.Add(new PrivacySource { AccessType = AppResources.TxtAll });
            PrivacyList.Add(new PrivacySource { AccessType = AppResources.TxtPrivate });
            PrivacyList.Add(new PrivacySource { AccessType = AppResources.TxtPublic });
            // A new object holding the All label, not the item already in PrivacyList. The loads
            // compare only its AccessType text, and this assignment already starts one
            // GetMeetings.
            SelectedStatus = new PrivacySource
            {
                AccessType = AppResources.TxtAll
            };

            Countries = new ObservableCollection<CountrySource>();
            // Country names also come from AppResources and are matched by the loads against their
            // listed spellings.
            Countries.Add(new CountrySource { Name = AppResources.TxtSingapore });
            Countries.Add(new CountrySource { Name = AppResources.TxtMalaysia });
            Countries.Add(new CountrySource { Name = AppResources.TxtIndonesia });
            Countries.Add(new CountrySource { Name = AppResources.TxtVietnam });
            // Also a new object rather than a list item. Setting it starts GetMeetings followed by
            // GetAllMeetings.
            CountrySelected = new CountrySource
            {
                Name = AppResources.TxtSingapore
            };

            // These three loads start once Events and both filters are set, since they read them.
            // Each one sets IsBusy and then clears it in finally, so IsBusy can turn false while
            // another load is still running.
            Task.Run(async () => { await GetMeetings(); });
            // The first marker load is given the session country id as its argument.
            Task.Run(async () => { await GetAllMeetings(SessionHelper.CountryId); });
            // When GetCountries succeeds it sets SelectedCountry, whose setter starts yet another
            // pair of loads.
            Task.Run(async () => { await GetCountries(); });
        }
        /// <summary>
        /// Fetches the country list with a parameterless GET and selects the session's country from
        /// it. If Success is not 1, it shows the no-records alert and leaves ListCountries as it
        /// was.
        /// </summary>
        async Task GetCountries()
        {
            try
            {
                IsBusy = true;
                FeedRequest _request = new FeedRequest();
                _request.Access_Token = SessionHelper.AccessToken;
                var _response = JsonConvert.DeserializeObject<CountryResponse>(await HttpRequestHelper<FeedRequest>.ParameterLessGetRequest(ServiceTypes.country));
                // As in the other loads, only Success equal to 1 counts as a good answer.
                if (_response.Success == 1)
                {
                    ListCountries = new ObservableCollection<CountryDTO>(_response.Countries);
                    // This picks the country whose id matches the session CountryId. A non-numeric
                    // id throws, and the catch below shows its message.
                    SelectedCountry = ListCountries.Where(x => x.id == Convert.ToInt32(SessionHelper.CountryId)).FirstOrDefault();
                }
                else
                {
                    // Alerts go through the main thread because this method runs on a background
                    // task.
                    Device.BeginInvokeOnMainThread(async() => { await App.Current.MainPage.DisplayAlert("", AppResources.TxtNoRecords, "Ok"); });
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Loads the meetings for a single tapped day into ListMeetings. It does not take the
        /// loading semaphore, so it can overlap GetMeetings, and whichever assigns ListMeetings
        /// last is what the list shows.
        /// </summary>
        async Task MeetingSelected(object obj,bool OnStart = false)
        {
            // If the tapped value is a date at midnight, only today and later pass, because it is
            // compared with the current moment minus 24 hours. At 14:00 the cut-off is 14:00 the
            // day before, so yesterday at 00:00 is skipped while today at 00:00 passes. A skipped
            // day changes nothing, not even CurrentYear.
            if (Convert.ToDateTime(obj) >= DateTime.Now.AddDays(-1))
            {
                // The heading follows the tapped day's year, so tapping a day in the next year
                // switches it.
                CurrentYear = Convert.ToDateTime(obj).ToString("yyyy");

                try
                {
                    IsBusy = true;
                    MeetingByDateRequest _request = new MeetingByDateRequest();
                    _request.Access_Token = SessionHelper.AccessToken;
                    // Maps the picker's display name to the server's country id, listing each
                    // country's spellings in several languages. A name that matches none leaves
                    // CountryID unassigned.
                    if (CountrySelected.Name == "Singapore" || CountrySelected.Name == "Singapura" || CountrySelected.Name == "新加坡")
                    {
                        _request.CountryID = "4";
                    }
                    else if (CountrySelected.Name == "Malaysia" || CountrySelected.Name == "Malaysia" || CountrySelected.Name == "马来西亚")
                    {
                        _request.CountryID = "5";
                    }
                    else if (CountrySelected.Name == "Indonesia" || CountrySelected.Name == "Indonesia" || CountrySelected.Name == "印尼")
                    {
                        _request.CountryID = "6";
                    }
                    else if (CountrySelected.Name == "Vietnam" || CountrySelected.Name == "Vietnam" || CountrySelected.Name == "越南")
                    {
                        _request.CountryID = "7";
                    }
                    // Type is always sent in English, whatever the label language. A label that
                    // matches none of these spellings leaves Type unassigned.
                    if (SelectedStatus.AccessType == "All" || SelectedStatus.AccessType == "Semua" || SelectedStatus.AccessType == "全部")
                    {
                        _request.Type = "All";
                    }
                    if (SelectedStatus.AccessType == "Private" || SelectedStatus.AccessType == "Privasi" || SelectedStatus.AccessType == "内部会议")
                    {
                        _request.Type = "Private";
                    }
                    else if (SelectedStatus.AccessType == "Public" || SelectedStatus.AccessType == "Umum" || SelectedStatus.AccessType == "公开会议")
                    {
                        _request.Type = "Public";
                    }
                    // The day is sent as year, month and day with zero-padded month and day, so
                    // the fifth day of the third month ends in -03-05.
                    _request.Date = Convert.ToDateTime(obj).ToString("yyyy-MM-dd");
                    // The server's language name is chosen by the same substring tests the
                    // constructor uses for the culture.
                    if (SessionHelper.SelectedLanguage.Contains("English"))
                    {
                        _request.Language = "English";
                    }
                    else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                    {
                        _request.Language = "Chinese";
                    }
                    else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                    {
                        _request.Language = "Bahasa";
                    }
                    else
                    {
                        _request.Language = "English";
                    }
                    // The JSON reply is parsed straight into MeetingResponse, so a malformed body
                    // throws into the catch below and the current list stays.
                    var _response = JsonConvert.DeserializeObject<MeetingResponse>(await HttpRequestHelper<MeetingByDateRequest>.POSTreq(ServiceTypes.meetingsByDate, _request));
                    if (_response.Success == 1)
                    {
                        // IsPublic is true only when Status is exactly Public, and EventDate
                        // becomes day, full month name and year. MeetingTypeColor is Blue when
                        // Type contains Business, Green for any other non-empty Type, and empty
                        // when Type is null or empty. The list is then ordered by sortDateTime.
                        List<MeetingModel> list = _response.Meetings.Select(dc => new MeetingModel
                        {
                            Title = dc.Title,
                            ID = (int)dc.Id,
                            IsPublic = (dc.Status == "Public") ? true : false,
                            EventDate = dc.EventDate.ToString("dd MMMM yyyy"),
                            Status = dc.Status,
                            Start_Time = dc.StartTime,
                            End_Time = dc.EndTime,
                            TotalTime = dc.TotalTime,
                            Meeting_Info = dc.MeetingInfo,
                            Image = dc.image,
                            Link = dc.link,
                            Zoom_Link = dc.Zoom_Link,
                            WebinarID = dc.Webinar_ID,
                            MeetingTypeColor = !string.IsNullOrEmpty(dc.Type) ? dc.Type.Contains("Business") ? "Blue" : "Green" : ""
                        }).OrderBy(x => x.sortDateTime).ToList();
                        // Filled before it is shown, as in GetMeetings, so a load that overlaps
                        // cannot add into this list.
                        var meetings = new ObservableCollection<MeetingModel>();

                        foreach (var item in list)
                        {
                            // Parses the date text back and writes it in the same pattern. Both
                            // steps use the current culture's month names, so the text comes out
                            // unchanged.
                            item.EventDate = Convert.ToDateTime(item.EventDate).ToString("dd MMMM yyyy");
                            meetings.Add(item);
                        }
                        ListMeetings = meetings;
                    }
                    else
                    {
                        // A non-success answer empties the list instead of keeping the previously
                        // shown day's meetings.
                        ListMeetings = new ObservableCollection<MeetingModel>();
                    }
                }
                catch (Exception ex)
                {
                    // The alert is marshalled to the main thread. IsBusy is still cleared in
                    // finally.
                    Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }
        /// <summary>
        /// This loads the meetings for the current country, access type and language. It refills
        /// both ListMeetings and the calendar markers. After a failure its message is shown and
        /// the earlier data stays on screen.
        /// </summary>
        async Task GetMeetings()
        {
            // Waits its turn behind any running GetMeetings or GetAllMeetings. The release in
            // finally means an exception cannot leave later loads waiting.
            await loading.WaitAsync();
            try
            {
                IsBusy = true;
                MeetingRequest _request = new MeetingRequest();
                _request.Access_Token = SessionHelper.AccessToken;
                // Same name-to-id mapping as in MeetingSelected and GetAllMeetings. If a spelling
                // is added, all three lists must change together.
                if (CountrySelected.Name == "Singapore" || CountrySelected.Name == "Singapura" || CountrySelected.Name == "新加坡")
                {
                    _request.CountryID = "4";
                }
                else if (CountrySelected.Name == "Malaysia" || CountrySelected.Name == "Malaysia" || CountrySelected.Name == "马来西亚")
                {
                    _request.CountryID = "5";
                }
                else if (CountrySelected.Name == "Indonesia" || CountrySelected.Name == "Indonesia" || CountrySelected.Name == "印尼")
                {
                    _request.CountryID = "6";
                }
                else if (CountrySelected.Name == "Vietnam" || CountrySelected.Name == "Vietnam" || CountrySelected.Name == "越南")
                {
                    _request.CountryID = "7";
                }

                if (SelectedStatus.AccessType == "All" || SelectedStatus.AccessType == "Semua" || SelectedStatus.AccessType == "全部")
                {
                    _request.Type = "All";
                }
                else if (SelectedStatus.AccessType == "Private" || SelectedStatus.AccessType == "Privasi" || SelectedStatus.AccessType == "内部会议")
                {
                    _request.Type = "Private";
                }
                else if (SelectedStatus.AccessType == "Public" || SelectedStatus.AccessType == "Umum" || SelectedStatus.AccessType == "公开会议")
                {
                    _request.Type = "Public";
                }

                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    _request.Language = "English";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    _request.Language = "Chinese";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    _request.Language = "Bahasa";
                }
                else
                {
                    _request.Language = "English";
                }

                // Uses the getMeetings service, whose request carries no date, so the whole
                // filtered set comes back.
                var _response = JsonConvert.DeserializeObject<MeetingResponse>(await HttpRequestHelper<MeetingRequest>.POSTreq(ServiceTypes.getMeetings, _request));
                // The clear is queued ahead of this load's adds and runs even when Success is not
                // 1. A failed answer therefore leaves no markers, while a thrown exception before
                // this point keeps the old ones.
                Device.BeginInvokeOnMainThread(() => {
                    Events.Clear(); });
                if (_response.Success == 1)
                {
                    List<MeetingModel> list = _response.Meetings.Select(dc => new MeetingModel
                    {
                        Title = dc.Title,
                        ID = (int)dc.Id,
                        IsPublic = (dc.Status == "Public") ? true : false,
                        EventDate = dc.EventDate.ToString("dd MMMM yyyy"),
                        Status = dc.Status,
                        Start_Time = dc.StartTime,
                        End_Time = dc.EndTime,
                        TotalTime = dc.TotalTime,
                        Meeting_Info = dc.MeetingInfo,
                        Image = dc.image,
                        Link = dc.link,
                        Zoom_Link = dc.Zoom_Link,
                        WebinarID = dc.Webinar_ID,
                        MeetingTypeColor = !string.IsNullOrEmpty(dc.Type) ? dc.Type.Contains("Business") ? "Blue" : "Green" : ""
                    }).OrderBy(x => x.sortDateTime).ToList();
                    // Filled before it is shown: loads that overlap would otherwise add into each
                    // other's list.
                    var meetings = new ObservableCollection<MeetingModel>();

                    foreach (var item in list)
                    {
                        item.EventDate = Convert.ToDateTime(item.EventDate).ToString("dd MMMM yyyy");
                        meetings.Add(item);
                    }
                    ListMeetings = meetings;

                    // Each meeting queues its own main-thread action. The any-key test keeps one
                    // marker per day, so three meetings on the same day give a single entry.
                    foreach (var mtg in list)
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (!Events.Any(x => x.Key ==  Convert.ToDateTime(mtg.EventDate)))
                            {
                                // Days before the cut-off get grey markers and the rest get red.
                                // At 09:00 the cut-off is 09:00 the day before, so yesterday at
                                // 00:00 is grey and today at 00:00 is red.
                                if (Convert.ToDateTime(mtg.EventDate) < DateTime.Now.AddDays(-1))
                                {
                                    // Every marker holds one placeholder event from
                                    // GenerateEvents.
                                    Events.Add(Convert.ToDateTime(mtg.EventDate), new DayEventCollection<AdvancedEventModel>(GenerateEvents(1, "Cool")) { EventIndicatorColor = Color.DimGray, EventIndicatorSelectedColor = Color.DimGray });
                                }
                                else
                                {
                                    Events.Add(Convert.ToDateTime(mtg.EventDate), new DayEventCollection<AdvancedEventModel>(GenerateEvents(1, "Cool")) { EventIndicatorColor = Color.Red, EventIndicatorSelectedColor = Color.Red });
                                }

                            }
                        });
                        // The queued action reads mtg.EventDate only when it runs. Here the value
                        // is already in this pattern, so rewriting it leaves the text unchanged.
                        mtg.EventDate = Convert.ToDateTime(mtg.EventDate).ToString("dd MMMM yyyy");
                    }
                }
                else
                {
                    // The list is emptied; the markers were already cleared above.
                    ListMeetings = new ObservableCollection<MeetingModel>();
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
                loading.Release();
            }
        }
        /// <summary>
        /// Rebuilds only the calendar markers, from the getAllMeetings service, with the same
        /// country, type and language filters as GetMeetings. ListMeetings is left as it is.
        /// </summary>
        async Task GetAllMeetings(string countryID)
        {
            // Shares the semaphore with GetMeetings, so the two never clear and refill Events at
            // the same time.
            await loading.WaitAsync();
            try
            {
                IsBusy = true;
                MeetingRequest _request = new MeetingRequest();
                _request.Access_Token = SessionHelper.AccessToken;
                // The CountryID sent is taken from CountrySelected's name, using the same mapping
                // as the other loads.
                if (CountrySelected.Name == "Singapore" || CountrySelected.Name == "Singapura" || CountrySelected.Name == "新加坡")
                {
                    _request.CountryID = "4";
                }
                else if (CountrySelected.Name == "Malaysia" || CountrySelected.Name == "Malaysia" || CountrySelected.Name == "马来西亚")
                {
                    _request.CountryID = "5";
                }
                else if (CountrySelected.Name == "Indonesia" || CountrySelected.Name == "Indonesia" || CountrySelected.Name == "印尼")
                {
                    _request.CountryID = "6";
                }
                else if (CountrySelected.Name == "Vietnam" || CountrySelected.Name == "Vietnam" || CountrySelected.Name == "越南")
                {
                    _request.CountryID = "7";
                }
                if (SelectedStatus.AccessType == "All" || SelectedStatus.AccessType == "Semua" || SelectedStatus.AccessType == "全部")
                {
                    _request.Type = "All";
                }
                else if (SelectedStatus.AccessType == "Private" || SelectedStatus.AccessType == "Privasi" || SelectedStatus.AccessType == "内部会议")
                {
                    _request.Type = "Private";
                }
                else if (SelectedStatus.AccessType == "Public" || SelectedStatus.AccessType == "Umum" || SelectedStatus.AccessType == "公开会议")
                {
                    _request.Type = "Public";
                }
                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    _request.Language = "English";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    _request.Language = "Chinese";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    _request.Language = "Bahasa";
                }
                else
                {
                    _request.Language = "English";
                }

                // Events are cleared here too. A non-success answer changes nothing else.
                var _response = JsonConvert.DeserializeObject<MeetingResponse>(await HttpRequestHelper<MeetingRequest>.POSTreq(ServiceTypes.getAllMeetings, _request));
                Device.BeginInvokeOnMainThread(() => {
                    Events.Clear(); });
                if (_response.Success == 1)
                {
                    // Unlike the other loads, EventDate is first kept in the default DateTime text
                    // form, which the parses below read back under the same culture.
                    List<MeetingModel> list = _response.Meetings.Select(dc => new MeetingModel
                    {
                        Title = dc.Title,
                        ID = (int)dc.Id,
                        IsPublic = (dc.Status == "Public") ? true : false,
                        EventDate = dc.EventDate.ToString(),
                        Status = dc.Status,
                        Start_Time = dc.StartTime,
                        End_Time = dc.EndTime,
                        TotalTime = dc.TotalTime,
                        Meeting_Info = dc.MeetingInfo,
                        Image = dc.image,
                        Link = dc.link,
                        Zoom_Link = dc.Zoom_Link,
                        WebinarID = dc.Webinar_ID,
                        MeetingTypeColor = !string.IsNullOrEmpty(dc.Type) ? dc.Type.Contains("Business") ? "Blue" : "Green" : ""
                    }).OrderBy(x => x.sortDateTime).ToList();

                    foreach (var mtg in list)
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // One marker per day, as in GetMeetings.
                            if (!Events.Any(x => x.Key == Convert.ToDateTime(mtg.EventDate)))
                            {

                                // Same grey-or-red cut-off as GetMeetings: days earlier than now
                                // minus 24 hours are grey.
                                if (Convert.ToDateTime(mtg.EventDate) < DateTime.Now.AddDays(-1))
                                {
                                    Events.Add(Convert.ToDateTime(mtg.EventDate), new DayEventCollection<AdvancedEventModel>(GenerateEvents(1, "Cool")) { EventIndicatorColor = Color.DimGray, EventIndicatorSelectedColor = Color.DimGray });
                                }
                                else
                                {
                                    Events.Add(Convert.ToDateTime(mtg.EventDate), new DayEventCollection<AdvancedEventModel>(GenerateEvents(1, "Cool")) { EventIndicatorColor = Color.Red, EventIndicatorSelectedColor = Color.Red });
                                }
                            }
                        });
                        // The date text is then rewritten as day, month name and year. These
                        // objects are only used for markers and never go into ListMeetings.
                        mtg.EventDate = Convert.ToDateTime(mtg.EventDate).ToString("dd MMMM yyyy");
                    }
                }
            
            }
            catch (Exception ex)
            {
                // Errors are shown on the main thread; the semaphore is still released in finally.
                Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
                loading.Release();
            }
        }
        /// <summary>
        /// Builds count placeholder events from a name and an index. Hour is 2x mod 24 and minute
        /// is 3x mod 60 on a fixed day, so count 1 with Cool gives one event named Cool event1
        /// starting at 02:03. Select is deferred, so the events are created when the result is
        /// enumerated.
        /// </summary>
        private IEnumerable<AdvancedEventModel> GenerateEvents(int count, string name)
        {
            return Enumerable.Range(1, count).Select(
                x => new AdvancedEventModel
                {
                    Name = string.Format("{0} event{1}", name, x),
                    Description = string.Format("This is {0} event{1}'s description!", name, x),
                    Starting = new DateTime(2000, 1, 1, (x * 2) % 24, (x * 3) % 60, 0)
                });
        }
        /// <summary>
        /// Each read builds a new command. The share uses the meeting title as its subject and
        /// sends the title, info, a blank line, then the date, the time and the links.
        /// </summary>
        public ICommand ShareCommand
        {
            get
            {
                return new Command<MeetingModel>(async (data) =>
                {
                    // Start_Time must be in HH:mm:ss form. A fixed date is prefixed only so
                    // ParseExact gets a full date and time, and the time is then shown in 12-hour
                    // form, so 14:30:00 becomes 02:30 followed by the current culture's PM
                    // designator.
                    await new ShareUtility().ShareText(data.Title, data.Title + Environment.NewLine + data.Meeting_Info + Environment.NewLine + Environment.NewLine + AppResources.TxtDate + ": " + data.EventDate + Environment.NewLine + AppResources.TxtTime + ": " + DateTime.ParseExact("28.9.2015 " + data.Start_Time, "dd.M.yyyy HH:mm:ss", CultureInfo.InvariantCulture).ToString("hh:mmtt") + Environment.NewLine + data.Link + Environment.NewLine + data.zoom_link);
                });
            }
        }
        /// <summary>
        /// Copies the year of CurrentCalendarDate into CurrentYear. No meetings are reloaded on a
        /// swipe.
        /// </summary>
        public ICommand SwipeCalendarCommand
        {
            get
            {
                return new Command(async () =>
                {
                    CurrentYear = CurrentCalendarDate.ToString("yyyy");
                });
            }
        }
        /// <summary>
        /// Pushes the details page for the chosen meeting through navigation.
        /// </summary>
        public ICommand MeetingSelectionCommand
        {
            get
            {
                return new Command<MeetingModel>(async (meeting) =>
                {
                    await navigation.PushAsync(new ConventionSectionDetailsPage(meeting));
                });
            }
        }

        #endregion
    }

    /// <summary>
    /// One access-type option, identified only by its AccessType label. The loads compare that
    /// text, not the object.
    /// </summary>
    public class PrivacySource : BaseViewModel
    {
        private string accessType;
        /// <summary>
        /// Notifies only when the label text actually changes.
        /// </summary>
        public string AccessType
        {
            get
            {
                return accessType;
            }
            set
            {
                if (accessType == value)
                {
                    return;
                }

                accessType = value;
                NotifyPropertyChanged(nameof(AccessType));
            }
        }
    }
}
