/*
 * Sync outcome codes: five base values plus alias names.
 */
namespace ApiGateway {
	public enum SyncResult {
	    Ok = 0,
	    Fail = 1,
	    NoData = 2,
	    NotConnected = 3,
	    AccessDenied = 4,
	    // The names that 008 uses for the same results
	    Success = Ok,
	    Failed = Fail,
	    Error = Fail,
	    NoNewData = NoData,
	    No_New_Data = NoData,
	    LoginFailed = NotConnected,
	    Login_Error = NotConnected,
	    ConnectionError = NotConnected,
	    AccountLocked = AccessDenied
	}
}
