/*
 * Holds one meeting or event for calendar display, combining data fields with view state such as
 * colors and a tap command. Lowercase public members hold the values, two of them named for JSON
 * by JsonProperty. The capitalised properties wrap them and call NotifyPropertyChanged only when
 * the value differs. sortDateTime merges eventDate and start_time into one DateTime so meetings
 * can be ordered by their start. linkVisible and sortDateTime are computed on each read and raise
 * no notification.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DrataVio.Model
{
    public class MeetingModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for TotalTime; unlike the other values it has no lowercase public twin.
        /// </summary>
        string _totalTime;
        /// <summary>
        /// The lowercase auto-properties are the storage behind the capitalised wrappers, and
        /// writing them directly changes the value with no notification.
        /// </summary>
        public int id { get; set; }
        public string eventDate { get; set; }
        public string title { get; set; }
        public bool isPublic { get; set; }
        public string status { get; set; }
        /// <summary>
        /// The JsonProperty names match the member names, so the mapping is the same as it would be
        /// without them.
        /// </summary>
        [JsonProperty("meeting_info")]
        public string meeting_info { get; set; }
        [JsonProperty("meeting_date")]
        public string meeting_date { get; set; }
        public string start_time { get; set; }
        public string end_time { get; set; }

        /// <summary>
        /// Midnight of the event day plus the start time's minutes: start_time "09:30:00" adds 570
        /// minutes. eventDate is parsed with the current culture, and a null eventDate becomes
        /// DateTime.MinValue. start_time must be exactly HH:mm:ss in 24-hour form, so "9:30" or a
        /// null value throws on every read.
        /// </summary>
        public DateTime sortDateTime
        {
            get
            {
                DateTime tempDateTime = Convert.ToDateTime(eventDate);
                // Drops any time part of eventDate, so only start_time sets the time of day.
                tempDateTime = tempDateTime.Date;
                // TotalMinutes is a double, so seconds survive as a fraction: "09:30:30" adds
                // 570.5 minutes.
                return tempDateTime.AddMinutes(DateTime.ParseExact(start_time, "HH:mm:ss", CultureInfo.InvariantCulture).TimeOfDay.TotalMinutes);
            }
        }

        public string image { get; set; }
        public string link { get; set; }
        public string zoom_link { get; set; }
        /// <summary>
        /// True only for a non-null, non-empty link; zoom_link is not considered.
        /// </summary>
        public bool linkVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(link))
                {
                    return true;
                }
                return false;
            }
        }
        public string type { get; set; }
        public string eventColor { get; set; }
        public string meetingTypeColor { get; set; }
        public string webinarID { get; set; }
        /// <summary>
        /// Assigned from outside; this class never creates or runs it.
        /// </summary>
        public Command DayTappedCommand { get; set; }

        /// <summary>
        /// Color values are plain strings, and nothing here checks their format.
        /// </summary>
        public string MeetingTypeColor
        {
            get
            {
                return meetingTypeColor;
            }
            set
            {
                if (meetingTypeColor == value)
                {
                    return;
                }

                meetingTypeColor = value;
                NotifyPropertyChanged(nameof(MeetingTypeColor));
            }
        }

        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                if (type == value)
                {
                    return;
                }

                type = value;
                NotifyPropertyChanged(nameof(Type));
            }
        }

        public string EventColor
        {
            get
            {
                return eventColor;
            }
            set
            {
                if (eventColor == value)
                {
                    return;
                }

                eventColor = value;
                NotifyPropertyChanged(nameof(EventColor));
            }
        }

        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                // Value comparison on int, so assigning the current id raises nothing.
                if (id == value)
                {
                    return;
                }

                id = value;
                NotifyPropertyChanged(nameof(ID));
            }
        }

        /// <summary>
        /// A change here does not notify sortDateTime, which is recomputed only when it is read.
        /// </summary>
        public string EventDate
        {
            get
            {
                return eventDate;
            }
            set
            {
                if (eventDate == value)
                {
                    return;
                }

                eventDate = value;
                NotifyPropertyChanged(nameof(EventDate));
            }
        }


        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Bool comparison, so only a real change from true to false, or back, notifies.
        /// </summary>
        public bool IsPublic
        {
            get
            {
                return isPublic;
            }
            set
            {
                if (isPublic == value)
                {
                    return;
                }

                isPublic = value;
                NotifyPropertyChanged(nameof(IsPublic));
            }
        }

        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status == value)
                {
                    return;
                }

                status = value;
                NotifyPropertyChanged(nameof(Status));
            }
        }

        public string Meeting_Info
        {
            get
            {
                return meeting_info;
            }
            set
            {
                if (meeting_info == value)
                {
                    return;
                }

                meeting_info = value;
                NotifyPropertyChanged(nameof(Meeting_Info));
            }
        }

        public string Meeting_Date
        {
            get
            {
                return meeting_date;
            }
            set
            {
                if (meeting_date == value)
                {
                    return;
                }

                meeting_date = value;
                NotifyPropertyChanged(nameof(Meeting_Date));
            }
        }

        /// <summary>
        /// Must stay in HH:mm:ss form for sortDateTime to parse it.
        /// </summary>
        public string Start_Time
        {
            get
            {
                return start_time;
            }
            set
            {
                if (start_time == value)
                {
                    return;
                }

                start_time = value;
                NotifyPropertyChanged(nameof(Start_Time));
            }
        }

        public string End_Time
        {
            get
            {
                return end_time;
            }
            set
            {
                if (end_time == value)
                {
                    return;
                }

                end_time = value;
                NotifyPropertyChanged(nameof(End_Time));
            }
        }

        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged, unlike the other
        /// wrappers.
        /// </summary>
        public string TotalTime
        {
            get
            {
                return _totalTime;
            }
            set
            {
                _totalTime = value;
                NotifyPropertyChanged(nameof(TotalTime));
            }
        }

        public string Image
        {
            get
            {
                return image;
            }
            set
            {
                if (image == value)
                {
                    return;
                }

                image = value;
                NotifyPropertyChanged(nameof(Image));
            }
        }


        public string Link
        {
            get
            {
                return link;
            }
            set
            {
                if (link == value)
                {
                    return;
                }

                link = value;
                NotifyPropertyChanged(nameof(Link));
            }
        }

        /// <summary>
        /// Kept separate from Link and has no visibility flag of its own.
        /// </summary>
        public string Zoom_Link
        {
            get
            {
                return zoom_link;
            }
            set
            {
                if (zoom_link == value)
                {
                    return;
                }

                zoom_link = value;
                NotifyPropertyChanged(nameof(Zoom_Link));
            }
        }

        /// <summary>
        /// Stored as a string, so leading zeros or long ids keep their exact text.
        /// </summary>
        public string WebinarID
        {
            get
            {
                return webinarID;
            }
            set
            {
                if (webinarID == value)
                {
                    return;
                }

                webinarID = value;
                NotifyPropertyChanged(nameof(WebinarID));
            }
        }
    }
}
