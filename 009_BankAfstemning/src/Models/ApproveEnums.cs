using BankAfstemning.BankafstemningEnum;
using KonvToolbox;
using BankAfstemning.Cron;

namespace BankAfstemning.Models
{
   public enum UnmergeLevel
   {
      Selected,
      FilteretItems,
      All
   }
   /// <summary>
   /// All equals Accept | Approve (1 | 2 = 3) numerically, although the enum is not marked Flags.
   /// </summary>
   public enum ApproveLevel
   {
      None = 0,
      Accept = 1,
      Approve = 2,
      All = 3
   };

   public enum GodkendelseType
   {
      Default = 0,
      ApproveWithNote = 1,
      ApproveWithoutNote = 2
   };

   /// <summary>
   /// Ingen is last, so the default value 0 is Belob.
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
   /// None is 0, so an unset value reads as None.
   /// </summary>
   public enum MappedType
   {
      None,
      Mapped,
      WrongMapped,
      Returned,
      Ignored,
      Duplicate
   }

   /// <summary>
   /// Numbering starts at 1, so the default value 0 matches no member.
   /// </summary>
   public enum ReconType
   {
      [StringValue("Valdafen Bolig finanspost")]
      BririZaTransaction = 1,
      [StringValue("Importeret finanspost")]
      ExternalTransaction = 2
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

   public enum SyncLevel
   {
      One,
      Selected,
      Visible,
      All
   }

   public enum TagType
   {
      [StringValue("Simple")]
      Simple,
      [StringValue("Formula")]
      Formula
   }

   /// <summary>
   /// Values follow declaration order from 0, so inserting a member shifts the later ones.
   /// </summary>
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
   /// Implicit values run from 0 to 9, and None is the default. Inserting a member shifts every
   /// later value.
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
   }
}
