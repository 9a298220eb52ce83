/*
 * XmlSerializer classes for a document whose root element Accounts holds repeated Account
 * elements, each with IBAN, name, currency, balance, an end date and repeated Transaction
 * elements. Every class is a plain field-backed property bag, and all mapping rules come from the
 * attributes. Renaming a property therefore changes the expected element name, unless an
 * XmlElement attribute fixes that name.
 */
namespace BankFileParser.Models
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Accounts", Namespace = "", IsNullable = false)]
    public partial class Accounts
    {
        private AccountsAccount[] accountField;

        /// <summary>
        /// The XmlElement attribute makes each Account element a direct child of the root, with no
        /// wrapping array element; their order in the document becomes the array order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Account")]
        public AccountsAccount[] Account
        {
            get
            {
                return this.accountField;
            }
            set
            {
                this.accountField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AccountsAccount
    {
        /// <summary>
        /// EndDate has no DataType setting, so it maps to a full xs:dateTime value, unlike the
        /// date-only transaction dates.
        /// </summary>
        private System.DateTime endDateField;

        private string iBANField;

        private string nameField;

        private string currencyField;

        /// <summary>
        /// Decimals are read in XML number format, with a dot as the decimal point regardless of
        /// the current culture.
        /// </summary>
        private decimal balanceField;

        private AccountsAccountTransaction[] transactionField;

        public System.DateTime EndDate
        {
            get
            {
                return this.endDateField;
            }
            set
            {
                this.endDateField = value;
            }
        }

        public string IBAN
        {
            get
            {
                return this.iBANField;
            }
            set
            {
                this.iBANField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string Currency
        {
            get
            {
                return this.currencyField;
            }
            set
            {
                this.currencyField = value;
            }
        }

        public decimal Balance
        {
            get
            {
                return this.balanceField;
            }
            set
            {
                this.balanceField = value;
            }
        }

        /// <summary>
        /// Repeated Transaction elements sit directly inside their Account, in the same way that
        /// Account elements sit under the root.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Transaction")]
        public AccountsAccountTransaction[] Transaction
        {
            get
            {
                return this.transactionField;
            }
            set
            {
                this.transactionField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AccountsAccountTransaction
    {
        /// <summary>
        /// Id and NagId are ushort, so a non-numeric element value or one outside 0 to 65535 makes
        /// deserialization fail.
        /// </summary>
        private ushort idField;

        private System.DateTime dateField;

        private System.DateTime creationDateField;

        /// <summary>
        /// When a string element is absent, its field stays null.
        /// </summary>
        private string textField;

        /// <summary>
        /// Amount and AccountBalance use the same culture-independent decimal parsing as Balance.
        /// </summary>
        private decimal amountField;

        private string typeField;

        private string currencyField;

        private string stateField;

        private decimal accountBalanceField;

        private string extraDataField;

        private ushort nagIdField;

        public ushort Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// DataType "date" reads and writes only the calendar part, so any time component of the
        /// property is dropped on output.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        /// <summary>
        /// Uses the same date-only mapping as Date.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime CreationDate
        {
            get
            {
                return this.creationDateField;
            }
            set
            {
                this.creationDateField = value;
            }
        }

        public string Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        public decimal Amount
        {
            get
            {
                return this.amountField;
            }
            set
            {
                this.amountField = value;
            }
        }

        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public string Currency
        {
            get
            {
                return this.currencyField;
            }
            set
            {
                this.currencyField = value;
            }
        }

        public string State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        public decimal AccountBalance
        {
            get
            {
                return this.accountBalanceField;
            }
            set
            {
                this.accountBalanceField = value;
            }
        }

        public string ExtraData
        {
            get
            {
                return this.extraDataField;
            }
            set
            {
                this.extraDataField = value;
            }
        }

        public ushort NagId
        {
            get
            {
                return this.nagIdField;
            }
            set
            {
                this.nagIdField = value;
            }
        }
    }
}
