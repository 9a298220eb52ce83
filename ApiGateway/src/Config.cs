/*
 * Carries open banking client credentials and one base URL, picked once at construction, and
 * checks that none of them is blank.
 */
using Valdafen.OpenBanking.Interface;

namespace ApiGateway {
	public class Config: IOpenBankingConfig {
		public Config(string clientId, string clientSecret, bool sandbox, string prodUrl, string sandboxUrl) {
			ClientId = clientId;
			ClientSecret = clientSecret;
			// BaseUrl has no setter, so changing environment needs a new instance.
			BaseUrl = sandbox ? sandboxUrl : prodUrl;
		}

		public bool IsValid() {
			return (
				!string.IsNullOrWhiteSpace(BaseUrl) &&
				!string.IsNullOrWhiteSpace(ClientId) &&
				!string.IsNullOrWhiteSpace(ClientSecret)
			);
		}

		public string GetClientSecret() {
			return ClientSecret;
		}

		public string BaseUrl { get; }
		public string ClientId { get; set; }
		public string ClientSecret { get; set; }
	}
}
