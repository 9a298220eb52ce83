namespace KonvBririZaToolbox.Bolig4Integration
{
    /// <summary>
    /// What an approval with comment is given for.
    /// </summary>
    public enum GodkendtTyper
    {
        Bankbogfoering
    }
}
