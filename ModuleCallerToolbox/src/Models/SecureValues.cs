namespace ModuleCallerToolbox.Models
{
    /// <summary>
    /// Authentication and customer data that the services send to the module service
    /// </summary>
    public class SecureValues
    {
        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="serviceNo">Servicenumber, identifier for the customer/user</param>
        /// <param name="customerNo">Customernumber, identifier for the customer/user</param>
        public SecureValues(string apiKey, string clientKey, string clientSecret, int serviceNo, string customerNo)
        {
            ApiKey = apiKey;
            ClientKey = clientKey;
            ClientSecret = clientSecret;
            ServiceNo = serviceNo;
            CustomerNo = customerNo;
        }

        public string ApiKey { get; }

        public string ClientKey { get; }

        public string ClientSecret { get; }

        public int ServiceNo { get; }

        public string CustomerNo { get; }
    }
}
