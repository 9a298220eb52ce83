/*
 * Three settable strings, Program, Klasse and Navn, that each implementing type must expose.
 */
namespace BankAfstemning.Interface
{
   public interface IFIdentifier
   {
      string Program { get; set; }
      string Klasse { get; set; }
      string Navn { get; set; }
   }
}
