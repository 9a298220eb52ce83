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
        ImtSucces,
        // The same values under the names of KonvBririZaToolbox.Generel.InfoMessageType.
        Information = ImtInformation, Warning = ImtWarning, Error = ImtError, Succes = ImtSucces
    }
}
