/*
 * Declares the program's enum sets: license levels, a sync validation level, attachment levels,
 * experimental switches with a default on/off value per member, a re-posting type and start
 * states. Many members are aliases that share another member's value. Such names parse to the same
 * number, and a switch cannot hold a separate case label for each of them.
 */
using System.ComponentModel.DataAnnotations;

namespace BankAfstemning.BankafstemningEnum
{
   /// <summary>
   /// Basis is 0, Normal 1 and Bankkassen 2. Every alias below equals 0 or 1, so six names share
   /// the value 1, and Enum.ToString on 1 may return any one of them.
   /// </summary>
   public enum LicensType
   {
      Basis,
      Normal,
      Bankkassen,
      // The product and feature names that the program checks; a higher value includes the lower.
      BankafstemningOld = Basis,
      BankafstemUdvidet = Normal,
      Plus = Normal,
      FULL = Normal,
      OpenApi = Normal,
      TilmeldingAdresseFunk = Normal
   }

   /// <summary>
   /// None is 0, Warning 1 and Error 2, so default(SyncValidationControlLevel) is None.
   /// </summary>
   public enum SyncValidationControlLevel
   {
      None,
      Warning,
      Error
   }

   public enum AttachedLevel
   {
      /// <summary>
      /// Old is -1, so None, declared next without a value, gets 0, then Own 1 and Chosen 2.
      /// </summary>
      Old = -1,
      None,
      Own,
      Chosen,
      AlleKonti = None,
      EgneKonti = Own,
      ValgteKonti = Chosen
   }

   /// <summary>
   /// Members are numbered 0 to 13 in declaration order. DefaultBoolEnum.GetBoolValue reads the
   /// DefaultBoolValue of each member, so Attune gives false and AttuneHandleTopButtons gives true.
   /// DefaultBoolEnum.Parse(typeof(Experimental), true) returns the first member declared with
   /// true, AttuneHandleTopButtons, and Parse with false returns AttunedOptimize.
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
      AddTilbageFortAlone,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( false )]
      Konvtekstbox,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( false )]
      Attune,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( false )]
      Performance,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( false )]
      IsAttunedExperiment1,
      [CanUserChangeValue( true )]
      [DefaultBoolValue( false )]
      GetStatementPeriod
   }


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
      Splash,
      // The program's names: an unattended start syncs, any other start shows the main form.
      AutoSync = AutoFetch,
      MainForm = Splash
   }
}
