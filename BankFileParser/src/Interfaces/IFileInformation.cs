/*
 * Declares the file-level details of an imported bank file: registration and account number, file
 * name, Leverancenr, KtoPstLbNr and a balance.
 */
namespace BankFileParser.Interfaces
{
    public interface IFileInformation
    {
        string BankKontoNr { get; set; }
        string BankRegNr { get; set; }
        string Filnavn { get; set; }
        string KtoPstLbNr { get; set; }
        string Leverancenr { get; set; }
        decimal Saldo { get; set; }
    }
}
