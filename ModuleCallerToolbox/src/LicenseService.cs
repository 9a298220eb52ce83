using ModuleCallerToolbox.Base;
using ModuleCallerToolbox.Entities;
using ModuleCallerToolbox.Entities.Models;
using ModuleCallerToolbox.Helpers;
using ModuleCallerToolbox.Models;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ModuleCallerToolbox
{
    /// <summary>
    /// Service used for interacting with license URL's
    /// </summary>
    public class LicenseService : HttpCaller
    {
        /// <summary>
        /// Supplies client key, customer and service numbers to both the local license file check
        /// and the server query.
        /// </summary>
        private readonly SecureValues _secureValues;

        /// <param name="secureValues">Security object containing authentication and customer information</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public LicenseService(SecureValues secureValues, string baseAddress = null) : base(secureValues,
            baseAddress)
        {
            _secureValues = secureValues;
        }

        /// <param name="apiKey">Apikey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientKey">Clientkey. This is fetched from Moduleservice endpoint</param>
        /// <param name="clientSecret">Clientsecret. This is fetched from Moduleservice endpoint</param>
        /// <param name="serviceNr">Servicenumber, identifier for the customer/user</param>
        /// <param name="customerNr">Customernumber, identifier for the customer/user</param>
        /// <param name="baseAddress">Baseuri, if null then the service will default to real site uri</param>
        public LicenseService(string apiKey, string clientKey, string clientSecret, int serviceNr,
            string customerNr, string baseAddress = null) : this(
            new SecureValues(apiKey, clientKey, clientSecret, serviceNr, customerNr), baseAddress)
        {
        }

        /// <summary>
        /// Checks whether requested license is valid for the current service/customer
        /// </summary>
        /// <param name="programCode">Program code identifier of the module</param>
        /// <param name="forceValidation">If forced then license is not validated on valdafen domains</param>
        /// <param name="version">Optional: Specify version</param>
        /// <returns>Resultmessage containing validation message and result</returns>
        public async Task<LicenseResult> IsLicenseValid(int programCode, bool forceValidation, string version = null)
        {
            // The domain check runs first and returns before the local file or the server is
            // consulted. forceValidation is only passed to this check.
            if (IsValdafenDomain(forceValidation))
            {
                return new LicenseResult { IsValid = true, Data = "License is valid on Valdafen Domain" };
            }

            // A local file that matches this customer, service and program code accepts the
            // license without a network call. Otherwise the server decides.
            if (IsLicenseFilePresent(_secureValues.ClientKey) &&
                IsLicenseFileCorrect(_secureValues.ClientKey, _secureValues.CustomerNo,
                    _secureValues.ServiceNo, programCode))
            {
                return new LicenseResult { IsValid = true };
            }

            // For example, customer "C1", service 2 and program 10 give
            // "/License/V2/IsValid?customerNo=C1&serviceNo=2&programCode=10".
            string url = "/License/V2/IsValid";
            url += "?customerNo=" + _secureValues.CustomerNo;
            url += $"&serviceNo={_secureValues.ServiceNo}";
            url += $"&programCode={programCode}";
            // version is added only when it has non-whitespace text, so "" and " " both leave it
            // out.
            if (!string.IsNullOrWhiteSpace(version))
                url += "&version=" + version;

            // A null reply counts as not valid rather than as an error.
            return await GetAsync<LicenseResult>(url) ?? new LicenseResult { IsValid = false };
        }

        /// <summary>
        /// V3 overload. When includeProperties is true, both the domain shortcut and the local file
        /// are skipped, so the result always comes from the server.
        /// </summary>
        public async Task<Models.LicenseResultNew> IsLicenseValid(int programCode, bool forceValidation,
            bool includeProperties, string version = null)
        {
            if (IsValdafenDomain(forceValidation) && includeProperties == false)
            {
                Models.LicenseResultNew result = new Models.LicenseResultNew
                { IsValid = true, Data = "License is valid on Valdafen Domain" };
                return result;
            }

            if (includeProperties == false)
                if (IsLicenseFilePresent(_secureValues.ClientKey) &&
                    IsLicenseFileCorrect(_secureValues.ClientKey, _secureValues.CustomerNo,
                        _secureValues.ServiceNo, programCode))
                    return new Models.LicenseResultNew { IsValid = true };

            // These default to the caller's own numbers and are replaced below only on the domain
            // with includeProperties.
            var custno = _secureValues.CustomerNo;
            var servno = _secureValues.ServiceNo;
            if (IsValdafenDomain(forceValidation) & includeProperties)
            {
                // The fixed customer and service numbers below are sent in place of the caller's
                // own.
                custno = "DSUNIK--";
                servno = 1235;
            }

            string url = "/License/V3/IsValid";
            url += "?customerNo=" + custno;
            url += $"&serviceNo={servno}";
            url += $"&programCode={programCode}";
            // A bool interpolates as "True" or "False".
            url += $"&includeProperties={includeProperties}";
            if (!string.IsNullOrWhiteSpace(version))
                url += "&version=" + version;

            // A null reply counts as not valid.
            return await GetAsync<Models.LicenseResultNew>(url) ?? new Models.LicenseResultNew
            { IsValid = false };
        }

        /// <summary>
        /// For use for third party apps
        /// </summary>
        public async Task<LicenseResult> IsLicenseExternalKeyValid(int programCode, bool forceValidation,
            string externalKey, string externalSecret)
        {
            if (IsValdafenDomain(forceValidation)) 
                return new LicenseResult { IsValid = true, Data = "License is valid on Valdafen Domain" };
            // This overload reads the same three values from _secureValues. The external key and
            // secret only reach the server, never the local file check.
            if (IsLicenseFilePresent(_secureValues.ClientKey) &&
                IsLicenseFileCorrect(_secureValues, programCode))
                return new LicenseResult { IsValid = true };

            return await GetAsync<LicenseResult>(
                       $"/License/IsKeyValid?customerNo={_secureValues.CustomerNo}&serviceNo={_secureValues.ServiceNo}" +
                       $"&programCode={programCode}&ExternalKey={externalKey}&ExternalSecret={externalSecret}") ??
                   new LicenseResult { IsValid = false };
        }

        /// <summary>
        /// Checks whether user/customer requested a valid license
        /// </summary>
        /// <param name="programCode">Program code identifier of the program</param>
        /// <param name="userid">User id, specify user</param>
        /// <param name="unitInfo">Unit information, identifier for user unit</param>
        /// <param name="additional">Additional user data</param>
        /// <param name="forceValidation">If forced then license wont be validated on valdafen domains</param>
        /// <returns>Resultmessage containing validation message and result</returns>
        /// <exception cref="NullReferenceException"></exception>
        public async Task<LicenseResult> IsUserLicenseValid(int programCode, string userid, string unitInfo,
            string additional, bool forceValidation)
        {
            if (IsValdafenDomain(forceValidation))
                return new LicenseResult { IsValid = true, Data = "License is valid on Valdafen Domain" };
            // There is no presence check here, because IsLicenseFileCorrect does its own
            // File.Exists and returns false when the file is missing.
            if (IsLicenseFileCorrect(_secureValues.ClientKey, _secureValues.CustomerNo, _secureValues.ServiceNo,
                    programCode))
                return new LicenseResult { IsValid = true };

            // Unlike the other checks, a null reply throws instead of returning IsValid false.
            return await GetAsync<LicenseResult>(
                       $"/License/IsUserValid?customerNo={_secureValues.CustomerNo}&serviceNo={_secureValues.ServiceNo}" +
                       $"&programCode={programCode}&userId={userid}&unitInfo={unitInfo}&additional={additional}") ??
                   throw new NullReferenceException("License could not be found");
        }

        /// <summary>
        /// Checks whether a license file is present in the running path
        /// </summary>
        /// <param name="clientKey">The clientkey used to discover the license</param>
        private static bool IsLicenseFilePresent(string clientKey)
        {
            // The file is named after the client key in the application base directory, so key
            // "abc" gives "abc.lic" there.
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, clientKey + ".lic"));
        }

        /// <summary>
        /// Checks whether a license file is correct and exists
        /// </summary>
        /// <param name="secureValues">Securevalues containing clientkey, customerno and serviceno</param>
        /// <param name="programCode">The program code of the module</param>
        private static bool IsLicenseFileCorrect(SecureValues secureValues, int programCode) =>
            IsLicenseFileCorrect(secureValues.ClientKey, secureValues.CustomerNo, secureValues.ServiceNo,
                programCode);

        /// <summary>
        /// The file must hold exactly the string KeyValidator.EnCryptString computes from customer,
        /// service and program code. Equals is ordinal, so any extra character fails the check.
        /// </summary>
        private static bool IsLicenseFileCorrect(string clientKey, string customer, int serviceNo, int programCode)
        {
            // This path is relative, so it resolves against the process's current directory.
            if (!File.Exists(clientKey + ".lic")) return false;
            // The using block closes the file even when reading throws.
            using (var reader = new StreamReader(clientKey + ".lic"))
            {
                var result = reader.ReadToEnd();
                string encryptedString = KeyValidator.EnCryptString(customer, serviceNo.ToString(),
                    programCode.ToString());
                return encryptedString.Equals(result);
            }
        }

        /// <summary>
        /// V4 counterpart of the V3 overload, with the same domain and file rules but a different
        /// route and result type.
        /// </summary>
        public async Task<LicenseResultV4> IsLicenseValidV4(int programCode, bool forceValidation,
            bool includeProperties,
            string version = null)
        {
            if (IsValdafenDomain(forceValidation) && includeProperties == false)
            {
                LicenseResultV4 result = new LicenseResultV4 { IsValid = true, Data = "License is valid on Valdafen Domain" };
                return result;
            }

            if (includeProperties == false)
                if (IsLicenseFilePresent(_secureValues.ClientKey) &&
                    IsLicenseFileCorrect(_secureValues.ClientKey, _secureValues.CustomerNo,
                        _secureValues.ServiceNo, programCode))
                    return new LicenseResultV4 { IsValid = true };

            var custNo = _secureValues.CustomerNo;
            var servNo = _secureValues.ServiceNo;
            if (IsValdafenDomain(forceValidation) & includeProperties)
            {
                // Same fixed customer and service numbers as in V3.
                custNo = "DSUNIK--";
                servNo = 1235;
            }

            string url = "/License/V4/IsValid";
            url += "?customerNo=" + custNo;
            url += $"&serviceNo={servNo}";
            url += $"&programCode={programCode}";
            url += $"&includeProperties={includeProperties}";
            if (!string.IsNullOrWhiteSpace(version))
                url += "&version=" + version;

            // A null reply counts as not valid.
            return await GetAsync<LicenseResultV4>(url) ?? new LicenseResultV4 { IsValid = false };
        }
    }
}
