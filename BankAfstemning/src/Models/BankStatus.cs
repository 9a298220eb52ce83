namespace BankAfstemning.Models
{
    /// <summary>
    /// DSBankAccount.Status of a bank link; 2 is the deleted or closed code that the account
    /// lists leave out, as KontoStatusType.Annal and BankAccountState.Closed.
    /// </summary>
    public enum BankStatus
    {
        Deleted = 2
    }

    /// <summary>
    /// DSBankAccount.Status as it decides whether an account is synced: the numbers of
    /// BankAccountState (Active 1, Closed 2, Mistet 3).
    /// </summary>
    public enum BankAccountStatus
    {
        Enabled = 1,
        Disabled = 2,
        Archived = 3
    }
}
