namespace BankFileParser.Interfaces
{
    /// <summary>
    /// Base interface of every bank file format; BankFile implements it.
    /// </summary>
    public interface IBankFile
    {
    }
}
