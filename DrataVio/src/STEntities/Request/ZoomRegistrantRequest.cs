/*
 * Holds one registrant's details for a Zoom registration call. Each property's JsonProperty
 * attribute sets the snake_case key that Newtonsoft.Json writes and reads in place of the C# name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DrataVio.STEntities.Request
{
    public class ZoomRegistrantRequest
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// Zip, Phone and NoOfEmployees are numeric, so they are written as JSON numbers, not
        /// strings. By Newtonsoft's default settings, unset values are still written, as 0.
        /// </summary>
        [JsonProperty("zip")]
        public int Zip { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("phone")]
        public long Phone { get; set; }

        [JsonProperty("industry")]
        public string Industry { get; set; }

        [JsonProperty("org")]
        public string Org { get; set; }

        [JsonProperty("job_title")]
        public string JobTitle { get; set; }

        [JsonProperty("purchasing_time_frame")]
        public string PurchasingTimeFrame { get; set; }

        [JsonProperty("role_in_purchase_process")]
        public string RoleInPurchaseProcess { get; set; }

        [JsonProperty("no_of_employees")]
        public int NoOfEmployees { get; set; }

        [JsonProperty("comments")]
        public string Comments { get; set; }

        /// <summary>
        /// Null unless assigned; Newtonsoft's default settings then write the key with a null
        /// value.
        /// </summary>
        [JsonProperty("custom_questions")]
        public List<CustomQuestion> CustomQuestions { get; set; }
    }
}
