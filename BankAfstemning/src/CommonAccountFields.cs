/*
 * Holds one bank account's fields for display, with DisplayName attributes supplying the Danish
 * captions. A few read-only properties derive values from the stored ones: table names chosen by
 * ReconciliationType, a likvid status text, and follow-up dates computed from the cron text in
 * DatoFml. Date and formula evaluation swallow every exception and return null, so a bad
 * expression blanks one cell instead of failing the whole row. Two int-keyed dictionaries collect
 * per-key text values, and later writes to a key replace earlier ones.
 */
using BankAfstemning.Cron;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BankAfstemning.Models;
using BankAfstemning.Formel;
using DevExpress.Data.Filtering;
using BankAfstemning.Integration;

namespace BankAfstemning
{
    public class CommonAccountFields
    {

        /// <summary>
        /// Compared case-insensitively against Type, so "manuel" and "MANUEL" also mark the account
        /// as manual.
        /// </summary>
        private const string ManuelString = "Manuel";

        [DisplayName("Type")]
        public string Type { get; set; } = "";

        [DisplayName("Mapped bankkonto")]
        public string MappingInfo { get; set; } = "";

        [DisplayName("Finanspost oprindelse")]
        public ReconType ReconciliationType { get; set; } = ReconType.BririZaTransaction;


        [DisplayName("Finanspost importtype")]
        public BankFileParser.Enums.FileBankType ReconciliationFileBankType { get; set; } = BankFileParser.Enums.FileBankType.UnKnown;


        public CommonAccountFields()
        {
            // Created here so the Add methods can write into them straight away.
            AdrFunkNameValue = new Dictionary<int, string>();
            TagValue = new Dictionary<int, string>();
        }

        [DisplayName("Konto")]
        public string Art { get; set; }

        [DisplayName("Finansenhedsgruppe")]
        public string FinSelskabsGruppe { get; set; }

        [DisplayName("Reg.Nr.")]
        public string BankCode { get; set; }


        [DisplayName("Kontonummer")]
        public string AccountNumber { get; set; }

        [DisplayName("Bank")]
        public string ProviderId { get; set; }

        [DisplayName("Banknavn")]
        public string ProviderName { get; set; }

        [DisplayName("Konto navn")]
        public string Name { get; set; }


        [DisplayName("Sidste post d.")]
        public DateTime? SidstePostDato { get; set; }

        [DisplayName("Sidst synk ok")]
        public DateTime? LastSyncronizedOk { get; set; }

		[DisplayName("Nøgle")]
		public int AccountId { get; set; }


        [DisplayName("Bankkonto banksync status")]
        public string SyncStatus { get; set; }
        
        [DisplayName("Sidste banksynk")]
        public DateTime? LastBankSync { get; set; }





        [DisplayName("Saldo")]
        public decimal BookedBalance { get; set; }


        public string ExternalTableName
        {
            get
            {
                // Every ReconType other than BririZaTransaction maps to the DS financial tables.
                if (ReconciliationType == ReconType.BririZaTransaction)
                    return "FinPos";
                else return "DSFinancialTransaction";
            }

        }

        public string ExternalLinkTableName
        {
            // Mirrors ExternalTableName: BririZaTransaction links through DSExternalTransaction,
            // and any other type links through DSExternalFinancialTransaction.
            get
            {
                if (ReconciliationType == ReconType.BririZaTransaction)
                    return "DSExternalTransaction";
                else return "DSExternalFinancialTransaction";
            }

        }

        public bool IsManual => Type.Equals(ManuelString, StringComparison.InvariantCultureIgnoreCase);


        [DisplayName("Kommentar")]
        public string Kommentar { get; set; }

        public string Bban { get; set; }

        public string Iban { get; set; }

        public int? AnsvarligId { get; set; }

        [DisplayName("Ansvarlig")]
        public string Ansvarlig { get; set; }

        [DisplayName("Kredit Ramme")]
        public decimal? KreditRamme { get; set; }

        [DisplayName("Poster pr. uge.")]
        public decimal WeekAvg { get; set; }

        [DisplayName("Poster pr. måned")]
        public decimal MonthAvg { get; set; }



        [DisplayName("UltimoDiff")]
        public decimal? UltimoDiff { get; set; }


        [DisplayName("Alarm")]
        public string Alarm { get; set; }

        [DisplayName("Afstemt af")]
        public string AfstemtAf { get; set; }

        [DisplayName("Valutakonto")]
        public bool BenytValuta { get; set; }

        [DisplayName("Fjern autoposteringer")]
        public bool IsCashPool { get; set; }

        [DisplayName("Likvidkonto status")]
        public int? LikvidStatus { get; set; }

        public string LikvidStatusAsString
        {
            get
            {
                // A null LikvidStatus is looked up as code 0; if no code matches, an empty string
                // is returned.
                KonvBririZaToolbox.Kode.Kode kode = BoligKoder.GetByKodeId(BoligKoder.LikvidKoder, LikvidStatus.GetValueOrDefault());

                return kode?.KodeTekst ?? string.Empty;
            }
        }


        [DisplayName("Finansenhed")]
        public int? FinSelskabNr { get; set; }

        [DisplayName("FinansenhedTekst")]
        public string FinansenhedTekst => FinSelskabNr.GetValueOrDefault() == 0 ? null : FinSelskabNr.ToString();

        [DisplayName("Finansenhedsnavn")]
        public string FinSelskabsNavn { get; set; }

        public string DatoFml { get; set; }

        [DisplayName("OpfolgningdatoNext")]
        public DateTime? Dato
        {
            get
            {
                try
                {
                    // Blank cron text means no follow-up is scheduled.
                    if (string.IsNullOrWhiteSpace(DatoFml)) return null;
                    // Gives the next fire time of the cron expression; PriorDato uses the same
                    // text to get the previous one.
                    return CronUtility.GetNextFireDate(DatoFml);
                }
                catch
                {
                    // Any parse or evaluation failure is shown as no date.
                    return null;
                }
            }
        }

        [DisplayName("Opfolgningdato")]
        public DateTime? PriorDato
        {
            get
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(DatoFml)) return null;
                    return CronUtility.GetPriorDate(DatoFml);
                }
                catch
                {
                    return null;
                }
            }
        }


        public Dictionary<int, string> AdrFunkNameValue { get; set; }

        public Dictionary<int, string> TagValue { get; set; }

        public void AddAdrFunkNameValue(int adrfunk, string value)
        {
            // Writing through the indexer replaces the value of an existing key, where
            // Dictionary.Add would throw on a duplicate.
            AdrFunkNameValue[adrfunk] = value;
        }

        public void AddTagValue(int tag, string value)
        {
            TagValue[tag] = value;
        }

        public string DoFormula(string formula, TagFormulaField formelValues)
        {
            // Both null and empty formulas give null without trying to parse.
            if (string.IsNullOrEmpty(formula)) return null;
            try
            {
                // The first four characters are dropped as a prefix before the pattern replacement
                // and parsing; a formula shorter than four characters makes Substring throw, and
                // the catch below turns that into null.
                var criteriaOperator = CriteriaOperator.Parse(ColInfoHelper.ReplacePattern<TagFormulaField>(formula.Substring(4)));

                // The evaluator resolves property names in the criteria through the property
                // descriptors of formelValues, so the formula can refer to any of that object's
                // public properties.
                var eval = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(TypeDescriptor.GetProperties(formelValues), criteriaOperator);
                var result = eval.Evaluate(formelValues);
                // A null result and a failed parse or evaluation both end as null.
                if (result != null)
                    return result.ToString();
            }
            catch
            {
            }

            return null;
        }

        public string GetBankUrl()
        {
            // The mapping from provider id to URL is done entirely by ProviderHandler.
            return ProviderHandler.ProviderIdToBankUrl(ProviderId);
        }



    }
}
