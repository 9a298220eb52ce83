/*
 * Configuration source giving the base URL, client id and secret, plus an IsValid check.
 */
namespace Valdafen.OpenBanking.Interface
{
    public interface IOpenBankingConfig
    {
        string BaseUrl { get; }
        string ClientId { get; }

        bool IsValid();
        string GetClientSecret();
    }
}
