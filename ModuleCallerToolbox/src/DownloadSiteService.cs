using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Entities.Models;
using ModuleCallerToolbox.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for interacting with the download site URL's
    /// </summary>
    public class DownloadSiteService : HttpCaller
    {
        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public DownloadSiteService(string apiKey, string clientKey, string clientSecret,
            string baseAddress = null) : base(apiKey, clientKey,
            clientSecret, baseAddress)
        {
        }

        /// <param name="secureValues">Securevalues object containing needed authentication/customer data</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public DownloadSiteService(SecureValues secureValues, string baseAddress = null) : base(secureValues,
            baseAddress)
        {
        }

        /// <summary>
        /// Get all news posted on the site
        /// </summary>
        /// <returns>IEnumerable of news</returns>
        public async Task<IEnumerable<News>> HentNyheder()
        {
            // A null reply gives an empty list, so callers never receive null.
            return await GetAsync<IEnumerable<News>>($"/Notifikation/Notification") ??
                   new List<News>();
        }

        /// <summary>
        /// Get news posted for a customer
        /// </summary>
        /// <param name="email">Email of customer</param>
        /// <returns>IEnumerable of news</returns>
        public async Task<IEnumerable<News>> HentNotifikationer(string email)
        {
            // Encoding keeps characters such as + and @ intact, since a raw + in a query is read
            // as a space. For example, "a+b@x" becomes "a%2bb%40x".
            string emailEncoded = HttpUtility.UrlEncode(email);
            return await GetAsync<IEnumerable<News>>("/Notifikation/Get?email=" + emailEncoded) ??
                   new List<News>();
        }

        /// <summary>
        /// Saves notifications for a customer
        /// </summary>
        /// <param name="nyhedData">News information</param>
        /// <returns>boolean value indicating if the service could save informaton</returns>
        public async Task<ResultMessage> GemNotifikationer(NotifikationInfo nyhedData)
        {
            // The object is serialized here and passed as ready StringContent with a JSON content
            // type.
            var json = JsonConvert.SerializeObject(nyhedData);
            var data = new StringContent(json, Encoding.UTF8, "application/json");
            // A null reply is mapped to a ResultMessage with Result false rather than returned as
            // null.
            return await PostAsync<ResultMessage>($"/Notifikation/Post", data) ?? new ResultMessage { Result = false };
        }

        /// <summary>
        /// Get all produts on the site
        /// </summary>
        /// <returns>IEnumerable of downloadsite products</returns>
        public async Task<IEnumerable<DsDownloadSiteModel>> HentProdukter()
        {
            // Same null-to-empty-list rule as the news calls.
            return await GetAsync<IEnumerable<DsDownloadSiteModel>>($"/Public/GetControllers") ??
                   new List<DsDownloadSiteModel>();
        }

        /// <summary>
        /// Deleted all news specified by the ids
        /// </summary>
        /// <param name="nyhedIds">Ids of the news to be deleted</param>
        /// <returns>Nothing</returns>
        public async Task SletNyheder(IEnumerable<int> nyhedIds)
        {
            // ParseQueryString on an empty string gives a collection whose ToString writes
            // URL-encoded key=value pairs.
            NameValueCollection queryString = HttpUtility.ParseQueryString(string.Empty);
            // Each id adds the same key again, so ids 3 and 5 give "nyhedIds=3&nyhedIds=5". An
            // empty list leaves the query empty, and a null list throws in the foreach.
            foreach (int id in nyhedIds)
                queryString.Add("nyhedIds", id.ToString());
            // Nothing is read from the reply, so the caller learns of a failure only through an
            // exception from DeleteAsync.
            await base.DeleteAsync($"/Notifikation/SletNyhed?{queryString}");
        }
    }
}
