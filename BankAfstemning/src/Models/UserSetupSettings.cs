/*
 * Per-user choice of the account-restriction strategy used by User.GetAllowedAccountSql; it
 * defaults to Old.
 */
namespace BankAfstemning.Models
{
    public class UserSetupSettings
    {
        public BankafstemningEnum.AttachedLevel ShowAttachedLevel { get; set; } = BankafstemningEnum.AttachedLevel.Old;
    }
}
