/*
 * Loads the user's events from the server when the view model is created, and reloads them for one
 * day when the day-tapped command fires. Both paths send an EventRequest holding the session
 * access token and deserialize the JSON reply into an EventResponse. When Success is 1, each
 * returned event is mapped to an EventModel, and the results replace ListEvents as a new
 * collection. The DayTappedCommand it assigns is not declared here, so it comes from the
 * EventModel base.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace DrataVio.ViewModel
{
    public class EventViewModel : EventModel
    {
        //EventList
        #region EventViewModelProperties

        public ObservableCollection<EventModel> listEvents { get; set; }
        /// <summary>
        /// Bound wrapper over listEvents. The setter compares references, so it raises a change
        /// only when a different collection instance is assigned; items added later rely on the
        /// ObservableCollection's own notifications.
        /// </summary>
        public ObservableCollection<EventModel> ListEvents
        {
            get { return listEvents; }
            set
            {
                if (listEvents == value)
                    return;
                listEvents = value;
                NotifyPropertyChanged("ListEvents");
            }
        }
        #endregion EventViewModelProperties

        // Default Constructor
        public EventViewModel()
        {
            // The command is created before the load starts, so it is ready once the page binds.
            DayTappedCommand = new Xamarin.Forms.Command(EventSelected);
            // Get Events: started on the UI thread, so the list is filled there after the reply.
            _ = GetEvents();
        }

        /// <summary>
        /// OnSelected Evnet
        /// </summary>
        /// <param name="obj"></param>
        private async void EventSelected(object obj)
        {
            // Runs as the command handler with the tapped day as obj. Convert.ToDateTime turns it
            // into a DateTime, and it is sent as four-digit year, two-digit month and two-digit
            // day joined by dashes.
            EventRequest eventReq = new EventRequest();
            eventReq.Access_Token = SessionHelper.AccessToken;
            var dt = Convert.ToDateTime(obj);
            eventReq.Date = dt.ToString("yyyy-MM-dd");

            // Posts to the by-date endpoint, unlike the load at start-up, which uses the general
            // events endpoint.
            var result = await HttpRequestHelper<EventRequest>.POSTreq(ServiceTypes.eventsByDate, eventReq);
            EventResponse response = JsonConvert.DeserializeObject<EventResponse>(result.ToString());

            // On a failed reply the server message is shown and ListEvents keeps whatever it held
            // before.
            if (response.Success == 1)
            {
                // Get Events
                List<EventModel> newCollection = response.Events.Select(dc => new EventModel
                {
                    Title = dc.Title,
                    ID = (int)dc.Id,
                    IsPublic = dc.Status == "Public",
                    EventDate = dc.EventDate.ToString("dd MMMM"),
                    Status = dc.Status
                }).ToList();

                // A new collection is assigned first so the setter notifies the binding, then the
                // items are added one by one, each raising its own change.
                ListEvents = new ObservableCollection<EventModel>();
                foreach (var item in newCollection)
                {
                    ListEvents.Add(item);
                }
            }
            else
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", response.Message, "Ok");
            }
        }

        /// <summary>
        /// Get Events
        /// </summary>
        /// <returns></returns>
        async Task<EventResponse> GetEvents()
        {
            // Builds the same request as a day tap but sets no date.
            EventRequest eventReq = new EventRequest();
            eventReq.Access_Token = SessionHelper.AccessToken;

            // Started from the constructor; any exception here is lost because the task is never
            // awaited.
            var result = await HttpRequestHelper<EventRequest>.POSTreq(ServiceTypes.events, eventReq);
            EventResponse response = JsonConvert.DeserializeObject<EventResponse>(result.ToString());

            // A non-success reply shows no alert, so ListEvents stays null until some later load
            // succeeds.
            if (response.Success == 1)
            {
                // Get Events
                List<EventModel> newCollection = response.Events.Select(dc => new EventModel
                    {
                        Title = dc.Title,
                        ID = (int)dc.Id,
                        IsPublic = dc.Status == "Public",
                        EventDate = dc.EventDate.ToString("dd MMMM"),
                        Status = dc.Status
                    }).ToList();

                ListEvents = new ObservableCollection<EventModel>();
                foreach (var item in newCollection)
                {
                    ListEvents.Add(item);
                }
            }
            // The response is returned, but the constructor discards the task, so the list is the
            // only visible result.
            return response;
        }
    }
}
