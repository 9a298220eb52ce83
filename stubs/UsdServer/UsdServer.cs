// Stand-in for the housing system's user server, the sign-in service behind
// KonvBririZaToolbox.Login.UsdServer. Its protocol is not shown by the code, so it is not rebuilt:
// Login refuses an empty user or password and accepts the rest. The program then looks the user
// up in the database as it already does.
namespace KonvBririZaToolbox.Login
{
    public class UsdServer
    {
        public UsdServer(string dbId)
        {
            DbId = dbId;
        }

        public string DbId { get; }

        public bool Login(string serviceNr, string userName, string password, bool integrated, string domain)
        {
            return !string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(password);
        }
    }
}
