namespace ApiGateway {
	/// <summary>
	/// The numbers are set explicitly, so stored or compared values stay fixed if members are
	/// reordered.
	/// </summary>
	public enum SyncResult {
	    Ok = 0,
	    Fail = 1,
	    NoData = 2,
	    NotConnected = 3,
	    AccessDenied = 4
	}
}
