/*
 * Decides at startup which license tier the program runs under and who the logged-in user is.
 * CheckLicense loads service details from the license database into SystemData, then asks the
 * license service about the normal program code and, failing that, the light one. A valid answer
 * also stores the license version, system variables and the Viia client id and secret.
 * ValidateLogin tries domain, automatic and server logins in turn and falls back to a login
 * dialog; each path that sets ActiveUser then returns IsSuperLogin's result, which can grant the
 * SYSOP account administrator rights. Both rely on ServiceDetaljer, which only CheckLicense sets
 * in this code.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BankAfstemning;
using BankAfstemning.Extensions;
using KonvToolbox;
using ModuleCallerToolbox;
using ModuleCallerToolbox.Entities.Models;
using TalroZa.Db;
using Version = System.Version;

namespace BankAfstemningUI.Security {
    public static class LicenseCheck {
        public static bool CheckLicense() {
            // Loaded outside the try block, so a database failure here propagates to the caller
            // instead of producing false.
            var client = new ValdafenLicenseDatabase(SystemData.Instance.ValdafenDb.Connectionstring);
            SystemData.Instance.ServiceDetaljer = client.FindServiceDetaljer();

            try {
                // Starts at the extended tier and is lowered to BankafstemningOld when only the
                // light code validates, or when the tvingbasis parameter exists, which forces the
                // basic tier even on a valid normal license.
                SystemData.Instance.ProgramLicens = BankafstemningEnum.LicensType.BankafstemUdvidet;
                bool retval = CheckProgramCode(SystemData.Instance.ProgramCodeNormal);
                if (!retval) {
                    retval = CheckProgramCode(SystemData.Instance.ProgramCodeLight);
                    if (retval) {
                        SystemData.Instance.ProgramLicens = BankafstemningEnum.LicensType.BankafstemningOld;
                    }
                }

                if (retval && SystemData.Instance.Pars.ValueExists("tvingbasis")) {
                    SystemData.Instance.ProgramLicens = BankafstemningEnum.LicensType.BankafstemningOld;
                }

                return retval;
            } catch {
            }

            // Any exception during validation ends here, and ProgramLicens keeps whatever value
            // was last assigned.
            return false;
        }

        /// <summary>
        /// Asks the license service whether programCode is licensed, passing the entry assembly
        /// version (empty if unavailable) and forcing validation when the ForcedValidation
        /// parameter exists. On a valid result it copies the result's version, properties and
        /// license data into SystemData; any exception is swallowed and the current value of valid
        /// is returned.
        /// </summary>
        static bool CheckProgramCode(int programCode) {
            var forceValidation = SystemData.Instance.Pars.ValueExists("ForcedValidation");
            var valid = false;
            LicenseService ls = new("YOUR_APP_ID", "Spring", "YOUR_APP_KEY", Convert.ToInt32(SystemData.Instance.ServiceDetaljer.ServiceNr), SystemData.Instance.ServiceDetaljer.Debitor);
            try {
                Task<LicenseResultV4> task = Task.Run(() => ls.IsLicenseValidV4(programCode, forceValidation, true, Assembly.GetEntryAssembly()?.GetName().Version.ToString() ?? string.Empty));
                // Blocks the calling thread until the service answers; a faulted task rethrows
                // here as an AggregateException, which the catch below absorbs.
                LicenseResultV4 res = task.Result;
                if (res != null) {
                    valid = res.IsValid;
                }

                if (valid) {
                    if (res.VersionInfo != null) {
                        // The text of VersionInfo must parse as a System.Version such as 2.1.0, in
                        // the form major.minor[.build[.revision]].
                        SystemData.Instance.LicenseVersion = new Version(res.VersionInfo.ToString());
                    }

                    string licensData = res.LicensData;
                    SystemData.Instance.SetSystemVariables(res.Properties);
                    // License data is looked up in order: the result's LicensData, then a property
                    // named LicensData, then the built-in default.
                    if (string.IsNullOrWhiteSpace(licensData)) {
                        // try read licensdata from public field
                        licensData = SystemData.Instance.GetSystemValueFromField(res.Properties.ToList(), "LicensData", string.Empty);
                    }

                    if (string.IsNullOrEmpty(licensData)) {
                        licensData = "bririza_sandbox-YOUR_CLIENT_ID|YOUR_CLIENT_SECRET"; //default modulgatecode
                    }

                    if (!string.IsNullOrEmpty(licensData)) {
                        // The first '|'-separated segment becomes the client id and the second the
                        // secret; a sandbox prefix switches to the test API, which the built-in
                        // default always does.
                        SystemData.Instance.UseTestApi = licensData.StartsWith("bririza_sandbox");
                        var split = licensData.Split('|');
                        SystemData.Instance.ViiaClientId = split[0];
                        SystemData.Instance.ViiaClientSecret = split[1];
                    }
                }
            } catch {
            }

            return valid;
        }

        /// <summary>
        /// Grants administrator rights by adding Administrator and removing the NoAccess and
        /// GDPRUdf flags, each step reassigning UserType from the extension's return value; a user
        /// who is already admin is left untouched. Always returns 0, the same code IsSuperLogin
        /// returns for ordinary users.
        /// </summary>
        public static int SetAdminRights() {
            if (SystemData.Instance.ActiveUser.IsAdmin) {
                return 0;
            }

            SystemData.Instance.ActiveUser.UserType = SystemData.Instance.ActiveUser.UserType.AddUserSecurityType(UserSecurityType.Administrator);
            SystemData.Instance.ActiveUser.UserType = SystemData.Instance.ActiveUser.UserType.RemoveUserSecurityType(UserSecurityType.NoAccess);
            SystemData.Instance.ActiveUser.UserType = SystemData.Instance.ActiveUser.UserType.RemoveUserSecurityType(UserSecurityType.GDPRUdf);
            return 0;
        }

        /// <summary>
        /// Returns 0 for any name other than SYSOP (compared case-insensitively), so ordinary users
        /// pass straight through. For SYSOP it returns 1 when the service has no debitor, grants
        /// admin rights without prompting on the Valdafen domain, and otherwise requires
        /// SysopSecurityDlg to close with OK; any other dialog result gives 1.
        /// </summary>
        public static int IsSuperLogin(string username) {
            if (!username.Equals("SYSOP", StringComparison.InvariantCultureIgnoreCase)) {
                return 0;
            }
            if (string.IsNullOrWhiteSpace(SystemData.Instance.ServiceDetaljer.Debitor)) {
                return 1;
            }

            if (AdHelper.IsValdafenDomain()) {
                return SetAdminRights();
            }

            SysopSecurityDlg dlg = new();
            dlg.ShowDialog();
            if (dlg.DialogResult != System.Windows.Forms.DialogResult.OK) {
                return 1;
            }

            return SetAdminRights();
        }

        /// <summary>
        /// On the Valdafen domain a non-blank username is accepted if the user exists, without
        /// checking the password, and 2 is returned otherwise. Off the domain it tries, in order:
        /// automatic login as the Windows user when enabled and no username was given, a server
        /// login with the supplied username and password, and finally the login dialog.
        /// </summary>
        public static int ValidateLogin(string username, string password) {
            var handler = new UserHandler(SystemData.Instance.ValdafenDb);
            if (AdHelper.IsValdafenDomain() && !string.IsNullOrWhiteSpace(username)) {
                if (handler.BoligUserExists(username)) {
                    SystemData.Instance.ActiveUser = SystemData.Instance.UserHandler.GetUser(username);
                    return IsSuperLogin(username);
                }

                return 2;
            }

            // Tjek om automatisk logon er slået til
            var autologin = KonvBririZaToolbox.Db.BririZaDatabase.DoSql<int>(SystemData.Instance.ValdafenDb.DbConnection, "select PropertyValue from OpsaetningProperty o (NOLOCK) where o.PropertyNavn like 'SecLogonAutoLogonEnabled'", true);
            // Automatic login is on if either the system setting is set or the database property
            // equals 1; it applies only when no username was passed and the Windows account exists
            // as a user, otherwise control falls through to the credential checks.
            if (SystemData.Instance.SystemSetting.AutoLogin || autologin == 1) {
                if (string.IsNullOrEmpty(username)) {
                    SystemData.Instance.LogHandler.LogDebug("AutoLogin");
                    if (handler.BoligUserExists(System.Environment.UserName)) {
                        SystemData.Instance.ActiveUser = SystemData.Instance.UserHandler.GetUser(Environment.UserName);
                        return IsSuperLogin(Environment.UserName);
                    }
                }
            }

            // A blank username or password skips this server call entirely, leaving the check at
            // the next step to the second Login call.
            if (!string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password) && SystemData.Instance.UsdServerHandler.Login(SystemData.Instance.ServiceDetaljer.ServiceNr, username, password, false, "")) {
                SystemData.Instance.ActiveUser = SystemData.Instance.UserHandler.GetUser(username);
                return IsSuperLogin(username);
            }

            using var dlg = new LoginDlg(username);
            SystemData.Instance.LogHandler.LogDebug("ServiceDetaljer.ServiceNr:" + SystemData.Instance.ServiceDetaljer.ServiceNr);
            if (!SystemData.Instance.UsdServerHandler.Login(SystemData.Instance.ServiceDetaljer.ServiceNr, username, password, false, "")) {
                // The splash screen is hidden before the dialog opens so it cannot cover it;
                // cancelling returns 1 without changing ActiveUser.
                Program.SplashForm?.Hide();
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    SystemData.Instance.ActiveUser = SystemData.Instance.UserHandler.GetUser(dlg.UserName);
                    return IsSuperLogin(dlg.UserName);
                }

                return 1;
            }

            return 2;
        }
    }
}
