using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Models;
using System.Threading.Tasks;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for interacting with customer URL's
    /// </summary>
    public class CustomerService : HttpCaller
    {
        /// <summary>
        /// Kept so GetCustomerName can put the customer and service numbers into its query; the
        /// base class receives the same object.
        /// </summary>
        private readonly SecureValues _secureValues;

        /// <summary>
        /// Retrieves the status of a specified program.
        /// </summary>
        /// <param name="type">
        ///     0 - Normal drift
        ///     1 - Systemfejl
        ///     2 - Indsamling
        ///     3 - Planlagt vedligehold
        /// </param>
        /// <param name="programCode">Program code of the program</param>
        /// <returns>If no result is found then "Normal drift" is returned</returns>
        public async Task<string> GetProgramKundeInfo(int type, int programCode)
        {
            // A null reply becomes the text "Normal drift", so this method never returns null. The
            // type value is sent as given.
            return await GetAsync<string>(
                       $"/Log/GetStatus?type={type}&programcode={programCode}") ??
                   "Normal drift";
        }

        /// <summary>
        /// Rerieves the customers name from core
        /// </summary>
        public async Task<string> GetCustomerName()
        {
            // Unlike the status call, a missing name counts as an error. A null reply throws
            // NullReferenceException instead of returning a default.
            return await GetAsync<string>($"/UGate/GetCustomerName?customerNo={_secureValues.CustomerNo}&serviceNo={_secureValues.ServiceNo}") ?? throw new System.NullReferenceException("Customer Name cannot be null.");
        }

        /// <param name="secureValues">Securevalues object containing needed authentication/customer data</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public CustomerService(SecureValues secureValues, string baseAddress = null) : base(secureValues,
            baseAddress)
        {
            // The same instance is also passed to the base constructor, so both read the same
            // values.
            _secureValues = secureValues;
        }

        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="serviceNr">Servicenumber, identifier for the customer/user</param>
        /// <param name="customerNr">Customernumber, identifier for the customer/user</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public CustomerService(string apiKey, string clientKey, string clientSecret, int serviceNr,
            string customerNr, string baseAddress = null) : this(
            new SecureValues(apiKey, clientKey, clientSecret, serviceNr, customerNr), baseAddress)
        {
        }
    }
}
