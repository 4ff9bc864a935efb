/*
 * Sends JSON requests to the two base addresses in GlobalData and returns each reply body parsed
 * as a System.Json JsonValue. Calls keyed by a ServiceTypes value go to serviceURL: POSTreq takes
 * the path from the member's DescriptionAttribute when there is one, while the GET methods always
 * use the member name. Calls keyed by a string go to zoomServiceURL with a bearer token. Every
 * method builds its own HttpClient, reads the body whatever the status code and parses it on a
 * thread-pool task, so a non-JSON body comes out as an exception from the awaited call.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using DrataVio.Model;
using System.Json;
using System.Net.Http.Headers;
using System.ComponentModel;

namespace DrataVio.Helper
{
    /// <summary>
    /// T is only the type of the body that the POST methods serialize; the GET methods ignore it.
    /// </summary>
    public class HttpRequestHelper<T> where T : class
    {
        //POST Request
        public static async Task<JsonValue> POSTreq(ServiceTypes services, T entity)
        {
            //fetch the URL description value
            string urlAppender = GetDescription(services);
            Uri uri; //To refer url

            //If url is set the given value else remain as it is
            if (!string.IsNullOrEmpty(urlAppender))
            {
                // A member whose Description is "a/b" posts to serviceURL followed by "a/b".
                uri = new Uri($"{GlobalData.serviceURL}{urlAppender}");
            }
            else
            {
                // Without a Description the enum name itself becomes the path, so renaming a
                // member changes the endpoint.
                uri = new Uri($"{GlobalData.serviceURL}{services.ToString()}");
            }

            //Serializes the specified object to a JSON string. using Newtonsoft.Json;(need to import)
            string jsonString = JsonConvert.SerializeObject(entity);

            //httpclient to send the https request as await
            string responseString = await (await new HttpClient().PostAsync(uri, new StringContent(jsonString, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();

            //converting response string to a JsonValue
            return await Task.Run(() => JsonValue.Parse(responseString));
        }


        public static async Task<JsonValue> POSTBearerReq(string services, T entity,string token)
        {
            Uri uri = new Uri($"{GlobalData.zoomServiceURL}{services}");

            //Serializes the specified object to a JSON string. using Newtonsoft.Json;(need to import)
            string jsonString = JsonConvert.SerializeObject(entity);

            //httpclient to send the https request as await
            HttpClient httpClient = new HttpClient()
            {
                DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("bearer", token) }
            };
            // The scheme is sent as lowercase "bearer", and the token argument is sent as given.
            string responseString = await (await httpClient.PostAsync(uri, new StringContent(jsonString, Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync();

            //converting response string to a JsonValue
            return await Task.Run(() => JsonValue.Parse(responseString));
        }

        public static async Task<JsonValue> GETTBearerReq(string services, string token)
        {
            Uri uri = new Uri($"{GlobalData.zoomServiceURL}{services}");

            //httpclient to send the https request as await
            HttpClient httpClient = new HttpClient()
            {
                DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("bearer", token) }
            };
            string responseString = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();

            //converting response string to a JsonValue
            return await Task.Run(() => JsonValue.Parse(responseString));
        }

        /// <summary>
        /// Looks up the enum field by its name and returns its DescriptionAttribute text. It
        /// returns null when the value is not a named member, such as an undefined cast integer, or
        /// when the member has no attribute.
        /// </summary>
        private static string GetDescription(ServiceTypes services)
        {
            string fieldValue = Enum.GetName(typeof(ServiceTypes), services);
            if (fieldValue != null)
            {
                System.Reflection.FieldInfo field = typeof(ServiceTypes).GetField(fieldValue);


                if (field != null)
                {
                    DescriptionAttribute attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }

            return null;
        }

        public static async Task<JsonValue> GetRequest(ServiceTypes services, string URLAppender)
        {
            Uri uri = new Uri($"{GlobalData.serviceURL}{services.ToString()}");
            HttpClient httpClient = new HttpClient();
            // The path is serviceURL, then the member name, then "/", then URLAppender, so an
            // appender of "5" requests .../name/5; the Description is not consulted here.
            string response = await (await httpClient.GetAsync($"{uri}/{URLAppender}")).Content.ReadAsStringAsync();
            return await Task.Run(() => JsonValue.Parse(response));
        }
        public static async Task<JsonValue> ParameterLessGetRequest(ServiceTypes services)
        {
            Uri uri = new Uri($"{GlobalData.serviceURL}{services.ToString()}");
            HttpClient httpClient = new HttpClient();
            // Same as GetRequest, but without the extra path segment.
            string response = await (await httpClient.GetAsync(uri)).Content.ReadAsStringAsync();
           return await Task.Run(() => JsonValue.Parse(response));
        }


    }
}
