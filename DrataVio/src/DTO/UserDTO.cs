/*
 * JSON model of the user who signs in or registers. It adds two computed display strings, one for
 * the phone number and one for the birth date. MainChildcounter has no JsonProperty attribute, so
 * Newtonsoft maps it only from a key with its own name.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace DrataVio.DTO
{
    public class UserDTO
    {
        [JsonProperty("id")]
        public int id { get; set; }

        [JsonProperty("first_name")]
        public string first_name { get; set; }

        [JsonProperty("last_name")]
        public string last_name { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }

        [JsonProperty("contact_no")]
        public string contact_no { get; set; }

        [JsonProperty("country_code")]
        public string country_code { get; set; }

        [JsonProperty("dob")]
        public string dob { get; set; }

        [JsonProperty("address")]
        public string address { get; set; }

        [JsonProperty("upline")]
        public string upline { get; set; }

        [JsonProperty("parent")]
        public string parent { get; set; }

        [JsonProperty("profileImage")]
        public string profileImage { get; set; }

        public int MainChildcounter { get; set; }

        /// <summary>
        /// Returns an empty string when contact_no is null or empty. Otherwise it joins "+",
        /// country_code and contact_no with no spaces: country_code "1" and contact_no "5550100"
        /// give "+15550100". A null country_code adds nothing, so the result is just "+" and the
        /// number.
        /// </summary>
        public string formattedPhone
        {
            get
            {
                if (string.IsNullOrEmpty(contact_no))
                {
                    return "";
                }
                return "+" + country_code + contact_no;
            }
        }

        /// <summary>
        /// Same rule as UpLineUserDTO.formattedDate: day number and month name in the current
        /// culture, no year, and an empty string when dob is null or cannot be parsed.
        /// </summary>
        public string formattedDate
        {
            get
            {
                DateTime date;
                if (DateTime.TryParse(dob, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return date.Day + " " + date.ToString("MMMM");
                }
                return "";
            }
        }
    }
}
