namespace BankFileParser.BankFileFormats
{
    /// <summary>
    /// XmlXslType is another name of GeneralXmlV1Fil. BankFileReader finds the format class by the name that
    /// the value prints, and that can be any of its names, so each name has its class.
    /// </summary>
    public class XmlXslType : GeneralXmlV1Fil
    {
    }
}
