namespace BankFileParser.Models
{
    /// <summary>
    /// The names use an Imt prefix; the order of the values sets their underlying numbers.
    /// </summary>
    public enum FileInfoMessageType
    {
        ImtInformation,
        ImtWarning,
        ImtError,
        ImtSucces
    }
}
