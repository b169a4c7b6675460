/*
 * Defines the serializable records of a money ledger (transactions, categories and accounts) and
 * an undo snapshot of a whole DataFile. Each record writes itself as a standalone XML fragment
 * with GetXmlString, and its static CreateFromXmlNode rebuilds a new instance from such a node.
 * Only Guid ids are written for links between records, so a loaded record carries ids but null
 * Category, Account and related-transfer references until other code sets them. DataFileMemento
 * copies a DataFile with BinaryFormatter at construction; Restore snapshots the target's current
 * DataFile, swaps in the stored copy, and returns the new snapshot so the swap can itself be
 * reversed.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary; 
using BRIRETO.Common.Encryption;
using BRIRETO.Common.GenericUndoRedo;
using BRIRETO.Common.Utils;
using BRIRETO.Localization;
using System.Collections.Generic;


namespace BRIRETO.Common.Objects
{
    /// <summary>
    /// BinaryFormatter throws when it meets an object whose type lacks this attribute, so any graph
    /// that a DataFileMemento serializes and that holds a Transaction depends on it.
    /// </summary>
    [Serializable()]
    public class Transaction
    {
        /// <summary>
        /// Every new instance gets a fresh id; CreateFromXmlNode then overwrites it with the stored
        /// one.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private TransactionType _transactionType = TransactionType.Credit;
        private Guid _relatedTransferTransactionId = Guid.Empty;
        /// <summary>
        /// The link is kept two ways: GetXmlString writes only the id, never this object, so after
        /// loading it stays null until it is set again from the id. Category and Account below
        /// follow the same pattern.
        /// </summary>
        private Transaction _relatedTransferTransaction = null;
        private Guid _categoryId = Guid.Empty;
        private Guid _accountId = Guid.Empty;


        private Category _category = null;
        private Account _account = null;
        private DateTime _transactionTimeStamp = DateTime.MinValue;
        private decimal _value = 0;
        private string _comments = string.Empty;
        /// <summary>
        /// GetXmlString does not write this field, so a transaction rebuilt from XML starts with a
        /// balance of 0.
        /// </summary>
        private decimal _balanceAfterThis = 0;
        /// <summary>
        /// CreateFromXmlNode replaces this with the stored value, so DateTime.Now stands only for
        /// objects created in code.
        /// </summary>
        private DateTime _updateDate = DateTime.Now;
        /// <summary>
        /// The only optional element in the XML; when it is missing on load, the value stays empty.
        /// </summary>
        private string _importId = string.Empty;


        // Properties

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public TransactionType TransactionType
        {
            get { return _transactionType; }
            set 
            { 
                _transactionType = value; 
            }
        }

        public Guid RelatedTransferTransactionId
        {
            get { return _relatedTransferTransactionId; }
            set 
            { 
                _relatedTransferTransactionId = value; 
            }
        }

        public Transaction RelatedTransferTransaction
        {
            get { return _relatedTransferTransaction; }
            set 
            { 
                _relatedTransferTransaction = value; 
            }
        }

        public Guid CategoryId
        {
            get { return _categoryId; }
            set 
            { 
                _categoryId = value; 
            }
        }

        public Guid AccountId
        {
            get { return _accountId; }
            set 
            { 
                _accountId = value; 
            }
        }

        public Category Category
        {
            get { return _category; }
            set { _category = value; }
        }
        public Account Account
        {
            get { return _account; }
            set { _account = value; }
        }

        public DateTime TransactionTimeStamp
        {
            get { return _transactionTimeStamp; }
            set { _transactionTimeStamp = value; }
        }

        public decimal Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string Comments
        {
            get { return _comments; }
            set 
            { 
                _comments = value; 
            }
        }

        public decimal BalanceAfterThis
        {
            get { return _balanceAfterThis; }
            set { _balanceAfterThis = value; }
        }

        public DateTime UpdateDate
        {
            get { return _updateDate; }
            set { _updateDate = value; }
        }

        public string ImportId
        {
            get { return _importId; }
            set 
            { 
                _importId = value; 
            }
        }

        public bool IsTransfer()
        {
            // True only for TransferIn and TransferOut; Credit, Debit and any other value give
            // false.
            if (this.TransactionType == TransactionType.TransferIn || this.TransactionType == TransactionType.TransferOut)
                return true;
            else
                return false;
        }

        public bool IsDebitOrTransferOut()
        {
            // True for Debit and TransferOut, the two types that take money out of the account;
            // Credit and TransferIn give false.
            if (this.TransactionType == TransactionType.Debit || this.TransactionType == TransactionType.TransferOut)
                return true;
            else
                return false;
        }

        public Transaction GetShallowCopy()
        {
            // MemberwiseClone copies field values only, so the copy shares the same Category,
            // Account and related Transaction objects with the original; changes to those objects
            // show through both.
            Transaction result = (Transaction)this.MemberwiseClone();
            return result;
        }

        /// <summary>
        /// Writes one &lt;Transaction&gt; element without an XML declaration. Guids are written in
        /// their default string form and the type by its enum name. The balance and the object
        /// references are left out.
        /// </summary>
        public string GetXmlString()
        {
            StringBuilder sb = new StringBuilder();
            System.IO.StringWriter stringWriter = new System.IO.StringWriter(sb);
            System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(stringWriter);
            xmlWriter.WriteStartElement("Transaction");
            xmlWriter.WriteElementString("Id", this._id.ToString());
            xmlWriter.WriteElementString("TransactionType", this._transactionType.ToString());
            xmlWriter.WriteElementString("RelatedTransferTransactionId", this._relatedTransferTransactionId.ToString());
            xmlWriter.WriteElementString("CategoryId", this._categoryId.ToString());
            xmlWriter.WriteElementString("AccountId", this._accountId.ToString());
            xmlWriter.WriteStartElement("TransactionTimeStamp");
            // WriteValue for a DateTime writes the XML Schema date-time form, which DateTime.Parse
            // in CreateFromXmlNode reads back.
            xmlWriter.WriteValue(this._transactionTimeStamp);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("Value");
            // Formatted with GFAppInfo.GFCulture and read back with decimal.Parse using that same
            // culture, so the decimal separator agrees in both directions; with a comma culture,
            // 12.5 becomes "12,5".
            xmlWriter.WriteValue(this._value.ToString(GFAppInfo.GFCulture));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("Comments");
            // CDATA keeps characters such as < and & in comments unescaped; on load, InnerText
            // returns the bare text.
            xmlWriter.WriteCData(_comments);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("UpdateDate");
            xmlWriter.WriteValue(_updateDate);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ImportId");
            xmlWriter.WriteCData(_importId);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // The writer must be flushed and closed before sb is read; otherwise part of the
            // element can still sit in the writer's buffer.
            xmlWriter.Flush();
            xmlWriter.Close();
            stringWriter.Close();
            stringWriter.Dispose();
            // The trailing newline lets callers join fragments from many records one per line.
            string result = string.Format("{0}{1}", sb.ToString(), Environment.NewLine);

            return result;
        }

        /// <summary>
        /// Returns a new object based on the xml node passed to it
        /// </summary>
        /// <param name="transactionNode"></param>
        /// <returns></returns>
        public static Transaction CreateFromXmlNode(XmlNode transactionNode)
        {
            Transaction newTransaction = new Transaction();
            // Each element read here is required: SelectSingleNode returns null for a missing one,
            // so .InnerText throws, and a malformed Guid or enum name throws as well.
            newTransaction.Id = new Guid(transactionNode.SelectSingleNode("Id").InnerText);
            newTransaction.TransactionType = (BRIRETO.Common.Objects.TransactionType)Enum.Parse(typeof(BRIRETO.Common.Objects.TransactionType), transactionNode.SelectSingleNode("TransactionType").InnerText);
            newTransaction.RelatedTransferTransactionId = new Guid(transactionNode.SelectSingleNode("RelatedTransferTransactionId").InnerText);
            newTransaction.CategoryId = new Guid(transactionNode.SelectSingleNode("CategoryId").InnerText);
            newTransaction.AccountId = new Guid(transactionNode.SelectSingleNode("AccountId").InnerText);
            // DateTime.Parse uses the current culture, but the ISO form written by GetXmlString
            // parses the same under any culture.
            newTransaction.TransactionTimeStamp = DateTime.Parse(transactionNode.SelectSingleNode("TransactionTimeStamp").InnerText);
            newTransaction.Value = decimal.Parse(transactionNode.SelectSingleNode("Value").InnerText, GFAppInfo.GFCulture);
            newTransaction.Comments = transactionNode.SelectSingleNode("Comments").InnerText;
            newTransaction.UpdateDate = DateTime.Parse(transactionNode.SelectSingleNode("UpdateDate").InnerText);
            XmlNode ImportIdNode = null;

            // Unlike the elements above, ImportId is checked for null, so nodes without it still
            // load.
            ImportIdNode = transactionNode.SelectSingleNode("ImportId");
            if (ImportIdNode != null)
                newTransaction.ImportId = ImportIdNode.InnerText;


            // The Category, Account and RelatedTransferTransaction references are still null at
            // this point, and BalanceAfterThis is 0.
            return newTransaction;
        }
    }

    /// <summary>
    /// Sorts by Name through IComparable but defines equality and hashing by Id, so two categories
    /// with the same name compare as 0 yet are Equal only when their Ids match.
    /// </summary>
    [Serializable()]
    public class Category : IComparable 
    {
        private Guid _id = Guid.NewGuid();
        private string _name = string.Empty;
        /// <summary>
        /// Not written by GetXmlString, so a category rebuilt from XML starts with an empty list.
        /// </summary>
        private List<Transaction> _transactions = new List<Transaction>();
        private DateTime _lastUpdate = DateTime.Now;

        // Properties

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        public List<Transaction> Transactions
        {
            get { return _transactions; }
            set { _transactions = value; }
        }
        
        public DateTime LastUpdate
        {
            get { return _lastUpdate; }
            set { _lastUpdate = value; }
        }

        public override string ToString()
        {
            return _name;
        }

        public Category GetShallowCopy()
        {
            // The copy shares the same Transactions list as the original, so adding to or removing
            // from one changes the other.
            Category result = (Category) this.MemberwiseClone();
            return result;
        }

        /// <summary>
        /// Writes Id, Name in CDATA and LastUpdate in a &lt;Category&gt; element, ending with a
        /// newline like Transaction.GetXmlString.
        /// </summary>
        public string GetXmlString()
        {
            StringBuilder sb = new StringBuilder();
            System.IO.StringWriter stringWriter = new System.IO.StringWriter(sb);
            System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(stringWriter);
            xmlWriter.WriteStartElement("Category");
            xmlWriter.WriteElementString("Id", this._id.ToString());
            xmlWriter.WriteStartElement("Name");
            xmlWriter.WriteCData(this._name);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("LastUpdate");
            xmlWriter.WriteValue(this._lastUpdate);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.Flush();
            xmlWriter.Close();
            stringWriter.Close();
            stringWriter.Dispose();
            string result = String.Format("{0}{1}", sb.ToString(), Environment.NewLine);
            return result;
        }

        /// <summary>
        /// Returns a new object based on the xml node passed to it
        /// </summary>
        /// <param name="categoryNode"></param>
        /// <returns></returns>
        public static Category CreateFromXmlNode(XmlNode categoryNode)
        {
            Category newCategory = new Category();
            // Id, Name and LastUpdate are all required; a missing element or a malformed Guid or
            // date throws.
            newCategory.Id = new Guid(categoryNode.SelectSingleNode("Id").InnerText);
            newCategory.Name = categoryNode.SelectSingleNode("Name").InnerText;
            newCategory.LastUpdate = DateTime.Parse(categoryNode.SelectSingleNode("LastUpdate").InnerText);
            return newCategory;
        }

        #region IComparable Members

        public int CompareTo(object other)
        {
            // A null argument, or one that is not a Category, returns 1, so this instance counts
            // as greater and sorts after it.
            if (other == null)
                return 1;
            if (!(other is Category))
                return 1;
            else
            {
                Category otherCategory = (Category)other;
                // Uses the culture-sensitive string.CompareTo, so "Food" against "Rent" returns a
                // negative number and the category named Food sorts first.
                return this._name.CompareTo(otherCategory.Name);
            }
        }
        #endregion

        public override bool Equals(object other)
        {
            if (other == null)
                return false;
            if (!(other is Category))
                return false;
            else
            {
                Category otherCategory = (Category)other;
                // Only Id takes part; two instances with different names but the same Id are
                // equal.
                return this.Id.Equals(otherCategory.Id);
            }
        }

        public override int GetHashCode()
        {
            // Built from Id to match Equals. Because Id has a public setter, changing it after the
            // object has gone into a hash-based collection leaves it filed under the old hash.
            return this.Id.GetHashCode();
        }
    }

    /// <summary>
    /// Shaped like Category but without ordering or equality overrides, so two Account instances
    /// are equal only when they are the same object.
    /// </summary>
    [Serializable()]
    public class Account
    {
        private Guid _id = Guid.NewGuid();
        private string _name = string.Empty;
        private List<Transaction> _transactions = new List<Transaction>();
        private string _currencyCode = string.Empty;
        /// <summary>
        /// Only CurrencyCode is persisted; this object is null after CreateFromXmlNode until it is
        /// looked up from the code.
        /// </summary>
        private Currency _currency;
        /// <summary>
        /// Not written by GetXmlString, so an account rebuilt from XML has an empty key.
        /// </summary>
        private string _firstClosingBalanceKey = string.Empty;
        private DateTime _lastUpdate = DateTime.Now;

        // Properties

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        public List<Transaction> Transactions
        {
            get { return _transactions; }
            set { _transactions = value; }
        }

        public string CurrencyCode
        {
            get { return _currencyCode; }
            set { _currencyCode = value; }
        }

        public Currency Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public string FirstClosingBalanceKey
        {
            get { return _firstClosingBalanceKey; }
            set { _firstClosingBalanceKey = value; }
        }
        
        public DateTime LastUpdate
        {
            get { return _lastUpdate; }
            set { _lastUpdate = value; }
        }

        public override string ToString()
        {
            return _name;
        }

        public string GetXmlString()
        {
            StringBuilder sb = new StringBuilder();
            System.IO.StringWriter stringWriter = new System.IO.StringWriter(sb);
            System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(stringWriter);
            xmlWriter.WriteStartElement("Account");
            xmlWriter.WriteElementString("Id", this._id.ToString());
            xmlWriter.WriteStartElement("Name");
            xmlWriter.WriteCData(this._name);
            xmlWriter.WriteEndElement();
            // Unlike Name, the code is written as plain escaped text, not CDATA.
            xmlWriter.WriteElementString("CurrencyCode", _currencyCode);
            xmlWriter.WriteStartElement("LastUpdate");
            xmlWriter.WriteValue(this._lastUpdate);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.Flush();
            xmlWriter.Close();
            stringWriter.Close();
            stringWriter.Dispose();
            string result = String.Format("{0}{1}", sb.ToString(), Environment.NewLine);
            return result;
        }

        /// <summary>
        /// Returns a new object based on the xml node passed to it
        /// </summary>
        /// <param name="accountNode"></param>
        /// <returns></returns>
        public static Account CreateFromXmlNode(XmlNode accountNode)
        {
            Account newAccount = new Account();
            newAccount.Id = new Guid(accountNode.SelectSingleNode("Id").InnerText);
            newAccount.Name = accountNode.SelectSingleNode("Name").InnerText;
            // CurrencyCode is required here, even though an empty code written by GetXmlString
            // reads back as an empty string.
            newAccount.CurrencyCode = accountNode.SelectSingleNode("CurrencyCode").InnerText;
            newAccount.LastUpdate = DateTime.Parse(accountNode.SelectSingleNode("LastUpdate").InnerText);
            return newAccount;
        }
    }

    /// <summary>
    /// Used to support undo and redo commands. 
    /// The point is to manage the action name along with the object's state in one place.
    /// </summary>
    public class DataFileMemento : IMemento<IDataFileOwner>
    {
        #region Fields

        /// <summary>
        /// Label of the action whose state this memento holds, exposed through ActionName.
        /// </summary>
        private String _actionName;

        /// <summary>
        /// This is where we store the data file object's data so that we can restore it later.
        /// </summary>
        private MemoryStream _backup;

        #endregion

        #region Constructor

        /// <summary>
        /// This constructor serializes the dataFile parameter so that the memory
        /// MemoryStream object contains the object's current data, which is the
        /// data we want to be able to revert back to when the Restore method is
        /// called.
        /// </summary>
        /// <param name="dataFile"></param>
        /// <param name="actionName"></param>
        public DataFileMemento(DataFile dataFile, String actionName)
        {
            _actionName = String.Empty;
            _actionName = actionName;
            this._backup = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            // BinaryFormatter writes a deep copy of everything reachable from dataFile, so later
            // edits to the live objects leave the snapshot unchanged; every type in that graph
            // must be serializable.
            formatter.Serialize(this._backup, dataFile);
            // Rewinds the stream so that Deserialize in Restore starts reading at the first byte
            // rather than at the end.
            this._backup.Seek(0, SeekOrigin.Begin);
        }

        #endregion

        #region IMemento<IDataFileOwner> Members

        /// <summary>
        /// Replaces the target's object's DataFile object with what
        /// was serialized in the constuctor. 
        /// </summary>
        /// <param name="target"></param>
        /// <param name="actionName"></param>
        /// <returns></returns>
        public IMemento<IDataFileOwner> Restore(IDataFileOwner target, string actionName)
        {
            // The target's present state is captured before it is overwritten and then returned,
            // so the caller can later restore back to the state this call replaces.
            IMemento<IDataFileOwner> currentState =
                new DataFileMemento(target.DataFile, actionName);
            BinaryFormatter formatter = new BinaryFormatter();
            // Deserialize leaves the stream at its end and nothing rewinds it, so each memento is
            // meant to be restored once; the as-cast yields null if the stream does not hold a
            // DataFile.
            DataFile backupState = formatter.Deserialize(this._backup) as DataFile;
            target.DataFile = backupState;
            return currentState;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by the constructor and by Restore through the new memento it creates, which carries
        /// the actionName passed to Restore.
        /// </summary>
        public String ActionName
        {
            get { return this._actionName; }
            set { this._actionName = value; }
        }

        #endregion
    }
}
