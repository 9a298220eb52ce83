namespace KonvBririZaToolbox.Kode
{
    /// <summary>
    /// Code groups (KodeTabelGruppe) of the LikvidStatus codes: group 1 holds the open accounts.
    /// </summary>
    public enum LikvidkontoStatus
    {
        Åben = 1
    }

    /// <summary>
    /// Status codes of a bank account (DSBankAccount.Status): 2 is the closed account.
    /// </summary>
    public enum Status
    {
        Lukket = 2
    }

    /// <summary>
    /// Status codes of a bank account (DSBankAccount.Status) in approval terms: 2 is the account
    /// that is closed and approved.
    /// </summary>
    public enum Godkendelsesstatus
    {
        LukketGodkendt = 2
    }

    /// <summary>
    /// What an account is reconciled against (DSBankAccount.ReconciliationType): 1 is the bank
    /// reconciliation against the ledger postings (FinPos).
    /// </summary>
    public enum ReconciliationType
    {
        Bank = 1
    }
}
