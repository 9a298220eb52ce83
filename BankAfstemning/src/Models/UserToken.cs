/*
 * Shape of the JSON payload decoded from the login token; User.ExtractConsentId reads only
 * consentIds.
 */
namespace BankAfstemning.Models
{
    public class UserToken
    {
        /// <summary>
        ///     The user tag in the token
        /// </summary>
        public string userId { get; set; }

        public string clientId { get; set; }

        public string consentIds { get; set; }

        public string role { get; set; }

        public string sessionId { get; set; }

        /// <summary>
        /// nbf, exp and iat follow the JWT time claims and are held as whole seconds in an int.
        /// </summary>
        public int nbf { get; set; }

        public int exp { get; set; }

        public int iat { get; set; }
    }
}
