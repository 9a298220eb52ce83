/*
 * Bit flags for user rights. Each member is a single power of two from 1 to 524288, except User,
 * which is 0. Rights combine with |, so Administrator | ReadOnly is 5. The aliases reuse the same
 * bits, so HardDelete and KontoforbindelseSletEndelig test the same right.
 */
using System;
using BankAfstemning.BankafstemningEnum;
using BankAfstemning.Interface;

namespace BankAfstemning.Extensions
{
   [Flags]
   public enum UserSecurityType
   {
      /// <summary>
      /// User holds no bit, so HasFlag(User) is true for every value, and a plain user is a value
      /// with no bits set.
      /// </summary>
      User = 0,
      Administrator = 1,
      AccountSetup = 2,
      ReadOnly = 4,
      AccountGroup = 8,
      AccountConnect = 16,
      PokeMon = 32,
      DenyAllMenu = 64,
      AllowAutoKontering = 128, // obsolete don't use
      UserInAddress = 256,
      UserOnlyInAddress = 512,
      AllowShowAll = 1024,
      AllowMultiAccept = 2048,
      AccountHardDelete = 4096,
      DenyAutoAccept = 8192,
      DividedApprove = 16384,
      DividedAccept = 32768,
      ApproveSelf = 65536,
      DisableMarkAsDoNotReconsiliate = 131072,
      NoAccess = 262144,
      GDPRUdf = 524288,
      // The names that the user setup screen uses for the same rights.
      Admin = Administrator,
      KontoforbindelseTilmeld = AccountSetup,
      BenytkundegruppesKonti = AccountGroup,
      KontoforbindelseLuk = AccountConnect,
      PaaVentUdenAdgang = PokeMon,
      PaavegneUdenAdgang = DenyAllMenu,
      AutoSave = AllowAutoKontering,
      AadresseFunkTilmeld = UserInAddress,
      AadresseFunkLukTilmeld = UserOnlyInAddress,
      ShowAll = AllowShowAll,
      MultiAccept = AllowMultiAccept,
      HardDelete = AccountHardDelete,
      KontoforbindelseSletEndelig = AccountHardDelete,
      AcceptUserChanges = DividedApprove,
      ApproveBankaccountWithoutChanges = DividedAccept,
      AcceptOwnUserChanges = ApproveSelf,
      DoNotReconcile = DisableMarkAsDoNotReconsiliate,
   }
}
