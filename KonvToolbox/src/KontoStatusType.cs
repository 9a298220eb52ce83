namespace KonvToolbox
{
    /// <summary>
    /// Status codes of a bank account (DSBankAccount.Status). Annal, the annulled account, is the
    /// closed state, code 2.
    /// </summary>
    public enum KontoStatusType
    {
        Annal = 2
    }
}
