/*
 * Flattens a bank account, its linked external account and optionally one bank transaction into
 * plain property objects. Each property carries a Danish caption through DisplayName.
 * FormulaHelper builds these objects: the account and transaction builders share one private fill
 * step, while the tag builder copies a smaller set from CommonAccountFields.
 * TransactionFormulaField adds transaction values and gives two inherited properties new captions
 * without adding storage.
 */
using System.ComponentModel;
using BankAfstemning.Models;

namespace BankAfstemning.Formel
{

    /// <summary>
    /// The shared field set, whose DisplayName captions are what property grids and data-bound
    /// views show as labels. Nullable members stay null when the source has no value, while the
    /// non-nullable balances and ids fall back to zero.
    /// </summary>
    public class BaseFormulaField
    {
        [DisplayName("Finansenhed")]
        public int? FinSelskabNr { get; set; }

        [DisplayName("Kontonr.")]
        public string Art { get; set; }

        [DisplayName("Reg.Nr.")]
        public string BankCode { get; set; }

        [DisplayName("BankKontonr.")]
        public string AccountNumber { get; set; }

        [DisplayName("Finansenhedsgruppe")]
        public string FinSelskabsGruppe { get; set; }

        [DisplayName("Bank")]
        public string Provider { get; set; }

        [DisplayName("Banknavn")]
        public string ProviderName { get; set; }

        [DisplayName("Bankkontonavn")]
        public string BankKontonavn { get; set; }

        [DisplayName("Kredit ramme")]
        public decimal? KreditRamme { get; set; }

        [DisplayName("Gruppenavne")]
        public string GruppeNavne { get; set; }

        [DisplayName("Kontonavn")]
        public string Kontonavn { get; set; }

        [DisplayName("Kontoalias")]
        public string Kontoalias { get; set; }

        [DisplayName("Tilgængelig")]
        public decimal AvailableBalance { get; set; }

        [DisplayName("Saldo")]
        public decimal BookedBalance { get; set; }

        [DisplayName("Sidst synk.")]
        public System.DateTime? LastSyncronized { get; set; }

        [DisplayName("Sidst banksynk.")]
        public System.DateTime? LastBankSync { get; set; }

        [DisplayName("Sidst synk. ok")]
        public System.DateTime? LastSyncronizedOk { get; set; }

        [DisplayName("Sidste synk. resultat")]
        public string LastSyncronizedResult { get; set; }

        [DisplayName("Sidste post dato")]
        public System.DateTime? SidstePostDato { get; set; }

        [DisplayName("Likvidkonto status")]
        public int? LikvidStatus { get; set; }

        [DisplayName("Afstemt til dato")]
        public System.DateTime? AfstemtTilDato { get; set; }

        [DisplayName("Afstemt af")]
        public string AfstemtAf { get; set; }

        [DisplayName("Sidste godkendt dato")]
        public System.DateTime? GodkendtSidstDato { get; set; }

        [DisplayName("BankKonto status")]
        public string BankKontoStatus { get; set; }

        [DisplayName("Kommentar")]
        public string Comment { get; set; }

        /// <summary>
        /// Zero when no external account is linked, because the fill step uses 0 for a missing one.
        /// </summary>
        [DisplayName("Likvidkonto Id")]
        public int LikvidKontoId { get; set; }

        [DisplayName("Bankkonto Id")]
        public int BankAccountId { get; set; }
    }

    public static class FormulaHelper
    {
        /// <summary>
        /// Copies account-level values from bankAccount, and identity, grouping and naming values
        /// from externalAccount. externalAccount may be null, which leaves its fields null and
        /// LikvidKontoId at 0.
        /// </summary>
        private static void FillBaseFormulaField(this BaseFormulaField input, BankAccount bankAccount, ExternalAccount externalAccount)
        {

            // Without a bank account nothing is filled, even when externalAccount is given, so the
            // object keeps all its defaults.
            if (bankAccount == null)
            {
                return;
            }

            input.FinSelskabNr = externalAccount?.FinSelskabNr;
            input.Art = externalAccount?.Art;
            input.BankCode = externalAccount?.BankCode;
            input.AccountNumber = externalAccount?.AccountNumber;
            input.FinSelskabsGruppe = externalAccount?.FinSelskabsGruppe;
            input.Provider = externalAccount?.ProviderId;
            input.ProviderName = bankAccount.ProviderName;
            input.BankKontonavn = bankAccount.Name;
            input.KreditRamme = bankAccount.KreditRamme;
            input.GruppeNavne = bankAccount.Grupper;
            input.Kontonavn = externalAccount?.ArtNavn;
            input.Kontoalias = externalAccount?.ArtAlias;
            input.AvailableBalance = bankAccount.AvailableBalance;
            input.BookedBalance = bankAccount.BookedBalance;
            input.LastSyncronized = bankAccount.LastSyncronized;
            input.LastBankSync = bankAccount.LastBankSync;
            input.LastSyncronizedOk = bankAccount.LastSyncronizedOk;
            input.LastSyncronizedResult = bankAccount.LastSyncronizedResult;
            input.SidstePostDato = bankAccount.SidstePostDato;
            input.LikvidStatus = bankAccount.LikvidStatus;
            input.AfstemtTilDato = bankAccount.AfstemtTilDato;
            input.AfstemtAf = bankAccount.AfstemtAf;
            input.GodkendtSidstDato = bankAccount.GodkendtSidstDato;
            input.BankKontoStatus = bankAccount.StatusStr;
            input.Comment = bankAccount.Kommentar;
            input.LikvidKontoId = externalAccount?.AccountId ?? 0;
            input.BankAccountId = bankAccount.AccountId;
        }

        public static AccountFormulaFields AccountsToAccountFormulaFields(BankAccount bankAccount, ExternalAccount externalAccount)
        {
            // Returns an all-default object when bankAccount is null.
            AccountFormulaFields accountFormulaFields = new AccountFormulaFields();
            accountFormulaFields.FillBaseFormulaField(bankAccount, externalAccount);
            return accountFormulaFields;
        }

        /// <summary>
        /// Copies from a single CommonAccountFields source, so no external account is involved, and
        /// bankAccount must not be null. Fields it does not set, such as AvailableBalance,
        /// Kontonavn and AfstemtTilDato, keep their defaults.
        /// </summary>
        public static TagFormulaField AccountsToTagFormulaField(CommonAccountFields bankAccount)
        {
            TagFormulaField accountFormulaFields = new TagFormulaField();
            accountFormulaFields.FinSelskabNr = bankAccount.FinSelskabNr;
            accountFormulaFields.Art = bankAccount.Art;
            accountFormulaFields.BankCode = bankAccount.BankCode;
            accountFormulaFields.AccountNumber = bankAccount.AccountNumber;
            accountFormulaFields.FinSelskabsGruppe = bankAccount.FinSelskabsGruppe;
            accountFormulaFields.Provider = bankAccount.ProviderId;
            accountFormulaFields.ProviderName = bankAccount.ProviderName;
            accountFormulaFields.BankKontonavn = bankAccount.Name;
            accountFormulaFields.KreditRamme = bankAccount.KreditRamme;
            accountFormulaFields.BookedBalance = bankAccount.BookedBalance;
            accountFormulaFields.LastBankSync = bankAccount.LastBankSync;
            accountFormulaFields.LastSyncronizedOk = bankAccount.LastSyncronizedOk;
            accountFormulaFields.SidstePostDato = bankAccount.SidstePostDato;
            accountFormulaFields.LikvidStatus = bankAccount.LikvidStatus;
            accountFormulaFields.Comment = bankAccount.Kommentar;
            // Both ids take the same AccountId value.
            accountFormulaFields.LikvidKontoId = bankAccount.AccountId;
            accountFormulaFields.BankAccountId = bankAccount.AccountId;


            return accountFormulaFields;
        }

        /// <summary>
        /// Fills the shared fields first and then the transaction's own. bt must not be null, while
        /// a null bankAccount leaves only the transaction fields set.
        /// </summary>
        public static TransactionFormulaField BankTransactionToTransactionFormulaField(BankTransaction bt, BankAccount bankAccount, ExternalAccount externalAccount)
        {
            TransactionFormulaField transactionFormulaField = new TransactionFormulaField();
            transactionFormulaField.FillBaseFormulaField(bankAccount, externalAccount);
            transactionFormulaField.Tekst = bt.Text;
            transactionFormulaField.ExtraData = bt.ExtraData;
            transactionFormulaField.Belob = bt.Amount;
            transactionFormulaField.TransactionType = bt.Type;
            transactionFormulaField.UserMessage = bt.UserMessage;

            return transactionFormulaField;
        }
    }

    public class TagFormulaField : BaseFormulaField { }

    public class AccountFormulaFields : BaseFormulaField { }

    public class TransactionFormulaField : BaseFormulaField
    {
        /// <summary>
        /// Declared again with new only to change the caption. Get and set forward to the base
        /// property, so the value is shared whichever declaration is used.
        /// </summary>
        [DisplayName("Konto")]
        public new string Art
        {
            get { return base.Art; }
            set { base.Art = value; }
        }

        [DisplayName("Tekst")]
        public string Tekst { get; set; }

        [DisplayName("Beløb")]
        public decimal? Belob { get; set; }        

        /// <summary>
        /// Uses the same forwarding. For transactions the caption Kontonr. moves from Art to the
        /// bank account number, which the base class captions BankKontonr.
        /// </summary>
        [DisplayName("Kontonr.")]
        public new string AccountNumber
        {
            get { return base.AccountNumber; }
            set { base.AccountNumber = value; }
        }

        [DisplayName("Transaktionstype")]
        public string TransactionType { get; set; }

        [DisplayName("Ekstradata")]
        public string ExtraData { get; set; }

        [DisplayName("Note")]
        public string UserMessage { get; set; }             
    }
}
