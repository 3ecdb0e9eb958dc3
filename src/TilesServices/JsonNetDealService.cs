/*
 * Talks to a remote tiles service over one HttpClient held by each instance. The base address
 * comes from the TILES_API_URL environment variable, with a fixed fallback, and the license, email
 * and tiles endpoints are built from it once, when the class is first used. Allowed and
 * TilesCatalog send GET requests and deserialize the JSON body. SignUp and Activate post a
 * serialized TilesUserAZ to the email endpoint and return the raw response.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using CodeProject.SystemHotkey;
using InsertPlusContracts.BusinessObjects;
using InsertPlusNS.Models;
using Newtonsoft.Json;
using TilesAppContracts.Models;


namespace TilesServices
{
    public class JsonNetDealService : ITilesService
    {
        private readonly HttpClient _client;
        /// <summary>
        /// Static initializers run in the order they are written, so baseUrl must stay above the
        /// three URL fields; otherwise they would be formatted from null and become paths such as
        /// "/svc/license".
        /// </summary>
        private static string baseUrl = Environment.GetEnvironmentVariable("TILES_API_URL") ?? @"https://www.service.example";
        private static string LicenseUrl = string.Format("{0}/svc/license", baseUrl);
        private static string EmailUrl = string.Format("{0}/svc/Email", baseUrl);
        private static string TilesUrl = string.Format("{0}/svc/Tiles", baseUrl);

        public static string GetServiceUrl()
        {
            return LicenseUrl;
        }

        public JsonNetDealService()
        {
            _client = new HttpClient();
        }

        #region Implementation of TilesService

        public async Task<bool> Allowed(string version)
        {

            string jsonString = null;
            string url = LicenseUrl;

            if (!string.IsNullOrWhiteSpace(version))
            {
                // With version "2.1" the request goes to "{base}/svc/license/2.1"; a blank or null
                // version uses the bare license URL.
                url = string.Format("{0}/{1}", LicenseUrl, version);
            }
            try
            {
                var response = await _client.GetAsync(url);

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // This exception is caught just below, so a non-200 status follows the same
                    // path as a network failure.
                    throw new Exception("Tiles App Api Unavailable");
                }

                jsonString = await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
            }

            return JsonConvert.DeserializeObject<bool>(jsonString);
        }

        public async Task<HttpResponseMessage> SignUp(string email)
        {
            var httpContent = new StringContent(JsonConvert.SerializeObject(new TilesUserAZ { UserEmail = email }), Encoding.UTF8, "application/json");
            var resp = await _client.PostAsync(EmailUrl, httpContent);

            // Only 201 Created counts as success; any other status, including 200 OK, throws here
            // after the response has been received.
            if (resp.StatusCode != System.Net.HttpStatusCode.Created)
            {
                throw new Exception("Tiles App API Unavailable");
            }
            return resp;
        }

        public async Task<HttpResponseMessage> Activate(string email, string clientid, string key)
        {
            var toPost = new TilesUserAZ()
            {
                RowKey = clientid,
                PartitionKey = email,
                ActivationToken = key
            };
            var httpContent = new StringContent(JsonConvert.SerializeObject(toPost), Encoding.UTF8, "application/json");
            // Posts to the same endpoint as SignUp but fills RowKey, PartitionKey and
            // ActivationToken instead of UserEmail, and returns the response without checking its
            // status.
            var resp = await _client.PostAsync(EmailUrl, httpContent);
            return resp;
        }

        public async Task<System.Collections.Generic.IEnumerable<IPButton>> TilesCatalog(string email, string clientid)
        {
            string jsonString = null;
            string url = LicenseUrl;

            if (!string.IsNullOrWhiteSpace(email))
            {
                url = string.Format("{0}?email={1}&clientid={2}", TilesUrl, Uri.EscapeDataString(email), Uri.EscapeDataString(clientid ?? string.Empty));
            }
            try
            {
                var response = await _client.GetAsync(url);

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    throw new Exception("Tiles App Api Unavailable");
                }

                jsonString = await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                // A failed request gives an empty catalog.
                return new System.Collections.Generic.List<IPButton>();
            }

            return JsonConvert.DeserializeObject<System.Collections.Generic.IEnumerable<IPButton>>(jsonString);

        }
        #endregion
    }
}
