/*
 * BaseTransAction holds the reconciliation state shared by transactions: booking data, flags and
 * the ids of linked transactions. The flag setters raise a private dirty bit only on a real
 * change. IsDirty also reports dirty whenever the linked-id collection has changes. AcceptChanges
 * clears both sources together.
 */
using BankAfstemning.Update;
using System.Collections.Generic;
using System.ComponentModel;

namespace BankAfstemning.Models
{
    public class BaseTransAction
    {
        private bool _isDirty;
        private bool _isMapped;
        private bool _isTilbageFoert;
        private bool _ignore;

        /// <summary>
        /// Clears the linked-id collection's changes too; otherwise IsDirty would stay true.
        /// </summary>
        public virtual void AcceptChanges()
        {
            IsDirty = false;
            LinkedTransactionIds.AcceptChanges();
        }

        /// <summary>
        /// Marks the object dirty from outside, since the IsDirty setter is private.
        /// </summary>
        public void Taint()
        {
            IsDirty = true;
        }

        #region Properties

        public bool IsDirty
        {
            get { return _isDirty || LinkedTransactionIds.IsDirty; }
            private set { _isDirty = value; }
        }

        [DisplayName("Transaktionsid")]
        public int TransactionId { get; set; }

        [DisplayName("Bogføringsdato")]
        public System.DateTime Date { get; set; }

        public bool IsTilbageForChecked { get; set; }

        public int ComparedTransactionId { get; set; }

        public bool Delete { get; set; }

        [DisplayName("Afstemt")]
        public bool IsMapped
        {
            get { return _isMapped; }
            set
            {
                if (_isMapped == value)
                    return;

                _isMapped = value;
                IsDirty = true;
            }
        }

        [DisplayName("Tilbageførsel")]
        public bool IsTilbageFoert
        {
            get { return _isTilbageFoert; }
            set
            {
                if (_isTilbageFoert == value)
                    return;

                _isTilbageFoert = value;
                IsDirty = true;
            }
        }

        [DisplayName("Beløb")]
        public decimal Amount { get; set; }

        [DisplayName("Skal ikke afstemmes")]
        public bool Ignore
        {
            get { return _ignore; }
            set
            {
                if (_ignore == value)
                    return;

                _ignore = value;
                IsDirty = true;
            }
        }

        public MappedType MappingType { get; set; }

        [DisplayName("MappingTypeString")]
        public string MappingTypeString { get; set; }

        /// <summary>
        /// Returns whatever list LinkedTransactionIds.GetList gives back.
        /// </summary>
        public List<int> IsLinked
        {
            get { return LinkedTransactionIds.GetList(); }
        }

        public LinkedTransactionsId LinkedTransactionIds { get; set; } = new LinkedTransactionsId();

        #endregion
    }
}
