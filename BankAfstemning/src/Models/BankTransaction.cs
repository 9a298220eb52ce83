/*
 * BankTransaction is one imported bank transaction on top of the shared mapped and dirty-tracking
 * state in BaseTransAction. It adds text, balance, type, duplicate-check results and user marks.
 * Its marking methods all go through MarkTransaction, which stamps or clears the mark fields and
 * then calls Taint so the change is seen as unsaved. IsAutoTransaction classifies the transaction
 * against a configured list of internal counter-entry types.
 */
using System;
using System.Collections.Generic;
using BankAfstemning.Properties;
using BankAfstemning.Utility;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Extensions;
using KonvBririZaToolbox.Kode;
using System.ComponentModel;
using System.Linq;
using System.Data.SqlClient;
using BankAfstemning.BankafstemningEnum;
using BankAfstemning.Update;

namespace BankAfstemning.Models
{
    public class BankTransaction : BaseTransAction
    {
        public int BankAccountId { get; set; }
        public int CustomerId { get; set; }
        public int UserId { get; set; }
        public int HiddenSort { get; set; }
        public string Id { get; set; }
        public string NagId { get; set; }

        /// <summary>
        /// The starting value is a sentinel meaning "not set". CreationDate replaces it with the
        /// booking Date.
        /// </summary>
        private DateTime _creationDate = new DateTime(1900,1,1);

        [DisplayName("Oprettelsesdato")]
        public DateTime CreationDate
        {
            get
            {
                // The first read after the sentinel copies Date into the field, so later reads
                // keep that value even if Date changes.
                if (_creationDate <= new DateTime(1900, 1, 1))
                    _creationDate = Date;

                return _creationDate;
            }
            set
            {
                // Assigning the sentinel or anything earlier stores Date instead.
                _creationDate = value <= new DateTime(1900, 1, 1) ? Date : value;
            }
        }

        [DisplayName("Bogføringstekst")]
        public string Text { get; set; }

        [DisplayName("Saldo")]
        public decimal? Balance { get; set; }

        [DisplayName("Transaktionstype")]
        public string Type { get; set; }

        [DisplayName("Valuta")]
        public string Currency { get; set; }

        [DisplayName("Status")]
        public string State { get; set; }

        [DisplayName("Ekstradata")]
        public string ExtraData { get; set; }

        [DisplayName("Notat")]
        public string UserMessage { get; set; }

        [DisplayName("Autoafstemt")] 
        public bool IsAutoMapped { get; set; }

        [DisplayName("Rest")] 
        public decimal RemainingAmount { get; set; }

        [DisplayName("Kladdelinje")]
        public int KladdeLinId { get; set; }

        public bool Remove { get; set; }

        public bool IsDeleted { get; set; }

        [DisplayName("DuplicateLevel")]
        public DubletLevel DuplicateLevel { get; set; }

        [DisplayName("Dubletniveau")]
        public string DuplicateLevelStr { get; set; } = Resource.DuplicateCalc_Beregnes;

        public DateTime? MarkedDate { get; set; }
        public string Markedcomment { get; set; }
        public string MarkedBy { get; set; }

        public bool DuplicateChecked { get; set; }
        public InternalDubletLevel IntDuplicateLevel { get; set; }
        public List<FileAttachment> AttachedFiles { get; set; } = new List<FileAttachment>();

        /// <summary>
        /// InternalCounterEntries is a "|"-separated list of transaction types matched
        /// case-insensitively, so "A|B" matches Type "a". With the experimental balance check on, a
        /// matching type also needs Balance exactly 0, and a null Balance fails that check.
        /// </summary>
        public bool IsAutoTransaction
        {
            get
            {
                var autotr = SystemData.Instance.InternalCounterEntries;

                if (string.IsNullOrWhiteSpace(autotr))
                    return false;

                var autos = autotr.Split('|').ToList();

                if(ExperimentalFeatures.Instance.IsExperimentalTypeActive(BankafstemningEnum.Experimental.ValidateBalanceOnInternalCounterEntries))
                {
                    if (autos.Exists(t => t.Equals(Type, StringComparison.InvariantCultureIgnoreCase)))
                        return (Balance == 0);

                    return false;
                }

                return autos.Exists(t=>t.Equals(Type, StringComparison.InvariantCultureIgnoreCase));
            }
        }

        #region static

        /// <summary>
        /// True when any transaction on the given account has a row in DSTransactionMapping.
        /// </summary>
        public static bool MappingExists(int bankid)
        {
            return BririZaDatabase.Exists(SystemData.Instance.ValdafenDb.DbConnection,
                                            $@"select * from DSTransactionMapping M (NOLOCK)
where M.DSBankTransactionId in (select DSBankTransactionId from DSBankTransaction (NOLOCK)
where DSBankAccountId = {bankid})");
        }

        public void DoRemove()
        {
            Remove = true;
            Taint();
        }

        /// <summary>
        /// Marks or unmarks as a duplicate and always flags the transaction for removal.
        /// </summary>
        public void MarkDubletTransactions(bool marker, string comment)
        {
            MarkTransaction(marker,comment,true);
        }

        /// <summary>
        /// marker true stamps the time, comment and current user, and false clears all three.
        /// remove only ever sets Remove and never resets it. Taint runs in every case.
        /// </summary>
        public void MarkTransaction(bool marker, string comment, bool remove)
        {
            if(remove)
                Remove = true;

            if(marker)
            {
                MarkedDate = DateTime.Now;
                Markedcomment = comment;
                MarkedBy = SystemData.Instance.ActiveUser.UserInit;
            }
            else
            {
                MarkedDate = null;
                Markedcomment = null;
                MarkedBy = null;
            }

            Taint();
        }

        /// <summary>
        /// Adds a mark without flagging the transaction for removal.
        /// </summary>
        public void Mark(string comment)
        {
            MarkTransaction(true,comment,false);
        }

        #endregion

    }
}
