/*
 * JSON model of one user in the upline tree. It carries the user's child and log counts and a
 * display form of the birth date.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class UpLineUserDTO
    {
        [JsonProperty("id")]
        public int id { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("dob")]
        public string Dob { get; set; }

        [JsonProperty("upline")]
        public string Upline { get; set; }

        [JsonProperty("profileImage")]
        public string Image { get; set; }

        /// <summary>
        /// Both counts are ints, and a missing key leaves them at 0.
        /// </summary>
        [JsonProperty("child_count")]
        public int Childcounter { get; set; }

        [JsonProperty("log_count")]
        public int logCount { get; set; }

        /// <summary>
        /// Parses Dob with the invariant culture and keeps only the day and the month name. For
        /// example, "1990-03-07" becomes "7 March". The year is dropped, and the month name follows
        /// the current culture because ToString gets no culture. A null or unparsable Dob gives an
        /// empty string.
        /// </summary>
        public string formattedDate
        {
            get
            {
                DateTime date;
                if (DateTime.TryParse(Dob, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return date.Day + " " + date.ToString("MMMM");
                }
                return "";
            }
        }
    }
}
