/*
 * Holds the filter settings for a transaction search as plain settable properties: account,
 * amount, text, date, finance-unit and reconciliation ranges, plus note texts and a row limit.
 * GetTopString is its only logic and turns the row limit into a query fragment.
 */
using System;

namespace BankAfstemning.Args
{
   public class FindTransationsArgs
   {
      public int FinselskabNr { get; set; }
      public string Konto { get; set; }
      public double? FraBelob { get; set; }
      public double? TilBelob { get; set; }
      public int AmountSearchType { get; set; }
      public string Text { get; set; }
      public DateTime From { get; set; }
      public DateTime To { get; set; }
      public int DateSearchType { get; set; }
      public int MaxItemsCount { get; set; }
      public bool UseValuta { get; set; }
      public int AccountSearchType { get; set; }
      public string TilKonto { get; set; }
      public int FinansEnhedsSearchType { get; set; }
      public int FromFinansEnhed { get; set; }
      public int ToFinansEnhed { get; set; }
      public bool MedtagDubletter { get; set; }
      public int AccountId { get; set; }
      public bool SearchInMappedAccount { get; set; }
      public int? DsGruppeId { get; set; }
      public int AfstemDateSearchType { get; set; }
      public DateTime? AfstemFrom { get; set; }
      public DateTime? AfstemTo { get; set; }

      public string AfstemtAfText { get; set; }

      public string AfstemNoteText { get; set; }

      public string PosteringsNoteText { get; set; }


      /// <summary>
      /// Gives " TOP n " when MaxItemsCount is positive, so 50 gives " TOP 50 ", padded on both
      /// sides so it can sit between words of a query. Zero or a negative count gives an empty
      /// string, which adds no row limit.
      /// </summary>
      public string GetTopString()
      {
         return MaxItemsCount > 0 ? $" TOP {MaxItemsCount} " : string.Empty;
      }
   }
}
