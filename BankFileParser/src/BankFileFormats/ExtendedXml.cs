namespace BankFileParser.BankFileFormats
{
    /// <summary>
    /// ExtendedXml is another name of GeneralXmlV1Fil. BankFileReader finds the format class by the name that
    /// the value prints, and that can be any of its names, so each name has its class.
    /// </summary>
    public class ExtendedXml : GeneralXmlV1Fil
    {
    }
}
