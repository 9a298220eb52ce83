using System.ComponentModel.DataAnnotations;

namespace BankAfstemning.BankafstemningEnum
{
   public enum LicensType
   {
      Basis,
      Normal
   }

   public enum SyncValidationControlLevel
   {
      None,
      Warning,
      Error
   }

   public enum AttachedLevel
   {
      /// <summary>
      /// Old is set to -1 so None, Own and Chosen keep the values 0, 1 and 2.
      /// </summary>
      Old = -1,
      None,
      Own,
      Chosen
   }

   /// <summary>
   /// Every member carries DefaultBoolValue. A new member without it reads as false through
   /// DefaultBoolEnum. Attribute order on a member does not matter.
   /// </summary>
   public enum Experimental
   {
      [DefaultBoolValue( false )]
      [CanUserChangeValue( true )]
      AttunedOptimize,
      [DefaultBoolValue( true )]
      [CanUserChangeValue( true )]
      AttuneHandleTopButtons,
      [DefaultBoolValue( false )]
      [CanUserChangeValue( true )]
      FindBankTransactionIdsOnSave,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( false )]
      UseLazyLoadOnReport,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( false )]
      UserFetchOnlyForPeriod,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( true )]
      HideNonTranslatedProperties,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( false )]
      UpdateMappingError,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( true )]
      ValidateBalanceOnInternalCounterEntries,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( true )]
      AddTilbageFortAlone
   }


   /// <summary>
   /// Explicit numbers keep each value fixed if members are reordered.
   /// </summary>
   public enum OmposteringsType
   {
      None = 0,
      Postering = 1,
      Transaktion = 2,
      Korsel = 3,
      Workflow = 4,
   }

   public enum StartStates
   {
      None,
      AutoFetch,
      Splash
   }
}
