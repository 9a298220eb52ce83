/*
 * Enumerations for unmerge scope, approval steps, approval note types, match searches, mapping
 * states, reconciliation kinds, duplicate levels and sync scope. Many members are aliases that
 * share a value, so names that read differently parse to the same number and cannot be separate
 * case labels in one switch. Where aliases carry StringValue texts, they repeat the text of the
 * member they alias, so the text is the same whichever name a value resolves to.
 */
using BankAfstemning.BankafstemningEnum;
using KonvToolbox;
using BankAfstemning.Cron;

namespace BankAfstemning.Models
{
   /// <summary>
   /// Selected is 0, FilteretItems 1 and All 2. Single, Soft and Group all equal Selected, and
   /// Current equals FilteretItems, so code cannot tell those names apart.
   /// </summary>
   public enum UnmergeLevel
   {
      Selected,
      FilteretItems,
      All,
      // The names that the screens use for the same levels.
      Single = Selected,
      Soft = Selected,
      Current = FilteretItems,
      Group = Selected,
      AllVisible = All
   }
   /// <summary>
   /// All is 3, the bitwise union of Accept (1) and Approve (2). A test such as (level &amp;
   /// ApproveLevel.Accept) != 0 therefore holds for both Accept and All.
   /// </summary>
   public enum ApproveLevel
   {
      None = 0,
      Accept = 1,
      Approve = 2,
      All = 3,
      // The steps that the screens name: reconciling sets the reconciled-to date (Accept),
      // approving sets the approval (Approve), and a step without divided approval does both.
      Afstemt = Accept,
      Primo = Accept,
      Started = Accept,
      Godkendt = All,
      Manager = Approve,
      AfstemDone = Approve,
      AccountApproval = Approve,
      BankReport = All,
      Possibles = All,
      Discharged = All
   };

   /// <summary>
   /// Godkendt is ApproveWithNote (1), while GodkendtUkontrolleret is ApproveWithoutNote (2).
   /// ApproveLevel.Godkendt is a different enum with the value 3.
   /// </summary>
   public enum GodkendelseType
   {
      Default = 0,
      ApproveWithNote = 1,
      ApproveWithoutNote = 2,
      // The screens' names: a pdf note is the note of the default approval.
      Pdf = Default,
      Note = ApproveWithNote,
      MedNote = ApproveWithNote,
      AfstemMedNote = ApproveWithNote,
      GodkendMedNote = ApproveWithNote,
      Godkendt = ApproveWithNote,
      Intet = ApproveWithoutNote,
      UdenNote = ApproveWithoutNote,
      AfstemUdenNote = ApproveWithoutNote,
      GodkendUdenNote = ApproveWithoutNote,
      GodkendtUkontrolleret = ApproveWithoutNote
   };

   /// <summary>
   /// Numbered 0 to 5 with Ingen last, so default(SearchMatchType) is Belob rather than Ingen.
   /// </summary>
   public enum SearchMatchType
   {
      Belob,
      Delelig,
      Delbar,
      Modulus9,
      DatoSum,
      Ingen
   }

   /// <summary>
   /// None is 0 and Internal 9, so a MappedType left unset reads as None.
   /// </summary>
   public enum MappedType
   {
      None,
      Mapped,
      WrongMapped,
      Returned,
      Ignored,
      Duplicate,
      Normal,
      PartialMapping,
      External,
      Internal
   }

   /// <summary>
   /// Values start at 1, so default(ReconType), which is 0, matches no member and prints as "0".
   /// Manual to ExtremeKontoTerminer (3 to 6) carry no StringValue.
   /// </summary>
   public enum ReconType
   {
      [StringValue("Valdafen Bolig finanspost")]
      BririZaTransaction = 1,
      [StringValue("Importeret finanspost")]
      ExternalTransaction = 2,
      // Postings of the housing system's ledger (FinPos).
      [StringValue("Valdafen Bolig finanspost")]
      ViaBank = BririZaTransaction,
      [StringValue("Valdafen Bolig finanspost")]
      Import = BririZaTransaction,
      [StringValue("Valdafen Bolig finanspost")]
      LikvidKonto = BririZaTransaction,
      // Imported postings (DSFinancialTransaction).
      [StringValue("Importeret finanspost")]
      File = ExternalTransaction,
      [StringValue("Importeret finanspost")]
      Finance = ExternalTransaction,
      [StringValue("Importeret finanspost")]
      Extern = ExternalTransaction,
      [StringValue("Importeret finanspost")]
      Arkiv = ExternalTransaction,
      Manual = 3,
      Tax = 4,
      Vsd = 5,
      ExtremeKontoTerminer = 6
   }

   public enum AutoafstemMetode
   {
      [StringValue( "Dage" )]
      Days = 0,
      [StringValue( "Samme måned" )]
      Month = 1,
      [StringValue( "Bankdage" )]
      BankDays = 2
   }

   /// <summary>
   /// One, Selected, Visible and All are 0 to 3, and each alias equals one of them; SelectedRows
   /// and ChoseAccounts are both 1.
   /// </summary>
   public enum SyncLevel
   {
      One,
      Selected,
      Visible,
      All,
      Single = One,
      SelectedAccount = One,
      SelectedRows = Selected,
      ChoseAccounts = Selected,
      Filtered = Visible,
      Filter = Visible,
      AllAccounts = All
   }

   public enum TagType
   {
      [StringValue("Simple")]
      Simple,
      [StringValue("Formula")]
      Formula,
      // 0 is a value and 1 a formula, as stored in DsRecordTag.
      [StringValue("Simple")]
      Value = Simple,
      [StringValue("Simple")]
      Account = Simple,
      [StringValue("Formula")]
      Amount = Formula
   }

   public enum BankAccountState
   {
      [StringValue("Ingen")]
      None,
      [StringValue("Aktiv")]
      Active,
      [StringValue("Lukket")]
      Closed,
      [StringValue( "Mistet forbindelsen" )]
      Mistet
   }

   /// <summary>
   /// From Amount (2) to FullStateDiff (9), each level is followed directly by its StateDiff twin,
   /// so plain levels are even and StateDiff levels odd. NoLevel (10) to BalanceAndDateMatch (19)
   /// have no StringValue.
   /// </summary>
   public enum DubletLevel
   {
      [StringValue("Ingen")]
      None,
      [StringValue("DubletLevelDoubleMarkedButKept")]
      DoubleMarkedButKept,
      [StringValue("DubletLevelAmount")]
      Amount,
      [StringValue("DubletLevelAmountStateDiff")]
      AmountStateDiff,
      [StringValue("DubletLevelText")]
      Text,
      [StringValue("DubletLevelTextStateDiff")]
      TextStateDiff,
      [StringValue("DubletLevelBalance")]
      Balance,
      [StringValue("DubletLevelBalanceStateDiff")]
      BalanceStateDiff,
      [StringValue("DubletLevelFull")]
      Full,
      [StringValue("DubletLevelFullStateDiff")]
      FullStateDiff,
      NoLevel,
      Duplicate,
      OldDuplicate,
      PossibleDuplicate,
      AmountMatch,
      AmounAndDateMatch,
      TextAndAmountMatch,
      TextAndDateMatch,
      BalanceAndAmountMatch,
      BalanceAndDateMatch
   }
}
