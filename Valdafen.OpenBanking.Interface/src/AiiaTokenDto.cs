/*
 * Holds the refresh token, access token and redirect URL returned by the token calls.
 */
namespace Valdafen.OpenBanking.Interface
{
    public class AiiaTokenDto
    {
        public string RefreshToken { get; set; }
        public string AccessToken { get; set; }
        public string RedirectUrl { get; set; }
    }
}
