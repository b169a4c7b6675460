/*
 * Holds a finance data set of accounts, currencies and categories, with a dirty flag that raises
 * IsDirtyChanged when it changes. GetXmlString writes the accounts, the categories and every
 * account's transactions as one File element built from each item's own XML, and SetXml rebuilds
 * the lists from an XmlDocument. Loading goes accounts, then categories, then transactions,
 * because each transaction is linked to its account and category by an id lookup in lists already
 * filled. Transfers are then paired up, or turned into plain credits and debits.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Text;

using BRIRETO.Common.Utils;

namespace BRIRETO.Common.Objects
{
    //****************************************************************
    [Serializable]
    public class DataFile
    {
        #region Members
        //---------------- File level Members --------------------
        private int _Version;
        private bool _IsDirty;
        private string _Password;

        //---------------- Data Store Lists --------------------
        private List<Account> _Accounts;
        private List<Currency> _Currencies;
        private List<Category> _Categories;

        //---------------- Convenience Pointers --------------------
        private Category _NotSpecifiedCategory;
        #endregion

        #region Events
        /// <summary>
        /// The field-targeted NonSerialized keeps subscribed handlers out of binary serialization
        /// of a DataFile, so a deserialized copy starts with no listeners.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event EventHandler IsDirtyChanged;
        #endregion

        public DataFile()
        {
            // A new file starts at version 1 with an empty password and empty lists;
            // NotSpecifiedCategory stays null until it is set.
            _Version = 1;
            _Password = string.Empty;

            _Accounts = new List<Account>();
            _Currencies = new List<Currency>();
            _Categories = new List<Category>();
        }

        #region Public Properties
        //----------------------------------------
        public int Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        //----------------------------------------
        public bool IsDirty
        {
            get { return _IsDirty; }
            set {
                bool isRaiseIsDirtyChanged = false;
                // Only a real change raises IsDirtyChanged, so setting true twice notifies once.
                if ( !_IsDirty.Equals( value)) isRaiseIsDirtyChanged = true;
                _IsDirty = value; 
                if ( isRaiseIsDirtyChanged ) OnIsDirtyChanged ();
            }
        }

        //----------------------------------------
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        //----------------------------------------
        public List<Account> Accounts
        {
            get { return _Accounts; }
            set { _Accounts = value; }
        }

        //----------------------------------------
        public List<Currency> Currencies
        {
            get { return _Currencies; }
            set { _Currencies = value; }
        }

        //----------------------------------------
        public List<Category> Categories
        {
            get { return _Categories; }
            set { _Categories = value; }
        }

        //----------------------------------------
        private void OnIsDirtyChanged ()
        {
            if ( IsDirtyChanged != null ) IsDirtyChanged ( this, new EventArgs () );
        }

        //----------------------------------------
        public Category NotSpecifiedCategory
        {
            get { return _NotSpecifiedCategory; }
            set { _NotSpecifiedCategory = value; }
        }
        #endregion

        #region Xml Public Methods
        //******************************************
        public string GetXmlString ()
        {
            StringBuilder outerBuilder = new StringBuilder ();
            StringWriter outerWriter = new StringWriter ( outerBuilder );
            // No WriteStartDocument call is made, so the output has no XML declaration, only the
            // File element.
            XmlTextWriter writer = new XmlTextWriter ( outerWriter );

            //------------------------------------------------------
            // START File Level element
            //------------------------------------------------------
            writer.WriteStartElement ( "File" );

            // Write Accounts Collection Element
            writer.WriteStartElement ( "Accounts" );
            string tempString = null;
            // WriteRaw copies each item's string unchanged, so every item's GetXmlString result
            // must already be well-formed for the whole document to be.
            foreach ( Account tempAccount in _Accounts )
            {
                tempString = tempAccount.GetXmlString ();
                writer.WriteRaw ( tempString );
            }

            writer.WriteEndElement ();


            // Write Categories Collection Element
            writer.WriteStartElement ( "Categories" );
            foreach ( Category tempCategory in _Categories )
            {
                tempString = tempCategory.GetXmlString ();
                writer.WriteRaw ( tempString );
            }

            writer.WriteEndElement ();


            // Write Transactions Collection Element
            writer.WriteStartElement ( "Transactions" );
            // Transactions are taken from each account's list in account order, so a transaction
            // held by no account in Accounts is not written.
            foreach ( Account tempAccount in _Accounts )
            {
                foreach ( Transaction tempTrans in tempAccount.Transactions )
                {
                    tempString = tempTrans.GetXmlString ();
                    writer.WriteRaw ( tempString );
                }
            }
            writer.WriteEndElement ();

            // END File Level element
            writer.WriteEndElement ();

            // Flushing and closing before reading the builder puts every buffered character into
            // the returned string.
            writer.Flush ();
            writer.Close ();
            outerWriter.Close ();
            outerWriter.Dispose ();

            return outerBuilder.ToString ();
        }

        //******************************************
        public void SetXml ( XmlDocument xmlDoc, Category notSpecifiedCategory )
        {
            // Loaded items are appended to the existing lists, which are not cleared, so calling
            // this on a filled DataFile adds the new items alongside the old ones.
            XmlNodeList nodes = null;

            //Load the accounts list
            Account tempAcct = null;
            // Accounts load first because the transactions below look up their accounts by id;
            // each account's Currency is searched in Currencies as it stands, so currencies must
            // be filled before this call or Currency ends up null.
            nodes = xmlDoc.SelectNodes ( string.Format ( "{0}/{1}", Account._XML_PATH_TO_NODE_NAME, Account._XML_NODE_NAME ) );
            foreach ( XmlNode n in nodes )
            {
                tempAcct = Account.CreateFromXmlNode ( n );
                tempAcct.Currency = GetCurrencyById ( tempAcct.CurrencyCode );
                _Accounts.Add ( tempAcct );
            }

            Category tempCategory = null;
            nodes = xmlDoc.SelectNodes ( string.Format ( "{0}/{1}", Category._XML_PATH_TO_NODE_NAME, Category._XML_NODE_NAME ) );

            foreach ( XmlNode n in nodes )
            {
                tempCategory = Category.CreateFromXmlNode ( n );
                _Categories.Add ( tempCategory );
            }

            //Load the transactions
            List<Transaction> transfers = new List<Transaction> ();
            Transaction tempTran = null;
            nodes = xmlDoc.SelectNodes ( string.Format ( "{0}/{1}", Transaction._XML_PATH_TO_NODE_NAME, Transaction._XML_NODE_NAME ) );
            foreach ( XmlNode n in nodes )
            {
                tempTran = Transaction.CreateFromXmlNode ( n );
                // A transaction whose AccountId matches no loaded account gets a null Account, and
                // the Add further down then throws NullReferenceException.
                tempTran.Account = GetAccountById ( tempTran.AccountId );

                // An empty CategoryId puts the transaction into the passed notSpecifiedCategory,
                // which must not be null; any other id must match a loaded category or the Add
                // below throws.
                if ( tempTran.CategoryId.Equals ( Guid.Empty ) )
                {
                    tempTran.Category = notSpecifiedCategory;
                    notSpecifiedCategory.Transactions.Add ( tempTran );
                }
                else
                {
                    tempCategory = GetCategoryById ( tempTran.CategoryId, tempTran.TransactionType );
                    tempTran.Category = tempCategory;
                    tempCategory.Transactions.Add ( tempTran );
                }

                tempTran.Account.Transactions.Add ( tempTran );
                // Transfers are collected so they can be paired after all transactions exist,
                // since the related side may come later in the file.
                if ( tempTran.IsTransfer () ) transfers.Add ( tempTran );
            }

            //Setup transfers up correctly
            foreach ( Transaction transfer in transfers )
            {
                // Pairing runs from the TransferOut side, whose RelatedTransferTransactionId names
                // the TransferIn, and both then get object links to each other. For example, out A
                // holding B's Id and in B give A.Related = B, B.RelatedId = A.Id and B.Related =
                // A.
                if ( transfer.TransactionType == TransactionType.TransferOut )
                {
                    Transaction transferIn = transfers.Find ( delegate ( Transaction t ) { if ( t.Id.Equals ( transfer.RelatedTransferTransactionId ) ) return true; else return false; } );
                    if ( transferIn != null )
                    {
                        transfer.RelatedTransferTransaction = transferIn;
                        transferIn.RelatedTransferTransactionId = transfer.Id;
                        transferIn.RelatedTransferTransaction = transfer;
                    }
                    else if ( transfer.TransactionType == TransactionType.TransferIn )
                    {
                        transfer.TransactionType = TransactionType.Credit;
                        transfer.RelatedTransferTransaction = null;
                        transfer.RelatedTransferTransactionId = Guid.Empty;
                    }
                    else if ( transfer.TransactionType == TransactionType.TransferOut )
                    {
                        // A TransferOut whose partner was not found becomes a plain Debit with its
                        // link cleared.
                        transfer.TransactionType = TransactionType.Debit;
                        transfer.RelatedTransferTransaction = null;
                        transfer.RelatedTransferTransactionId = Guid.Empty;
                    }
                }
                else if ( transfer.TransactionType == TransactionType.TransferIn && !transfers.Exists ( delegate ( Transaction t ) { return t.TransactionType == TransactionType.TransferOut && t.RelatedTransferTransactionId.Equals ( transfer.Id ); } ) )
                {
                    transfer.TransactionType = TransactionType.Credit;
                    transfer.RelatedTransferTransaction = null;
                    transfer.RelatedTransferTransactionId = Guid.Empty;
                }
            }
        }
        #endregion

        #region Private Methods
        //******************************************
        private Category GetCategoryById ( Guid id, TransactionType t )
        {
            // List.Find returns null when no category has the id; only the id is compared.
            return _Categories.Find ( delegate ( Category c ) { if ( c.Id.Equals ( id ) ) return true; else return false; } );
        }

        //******************************************
        private Account GetAccountById ( Guid id )
        {
            // Returns null when no account has the id.
            return _Accounts.Find ( delegate ( Account a ) { if ( a.Id.Equals ( id ) ) return true; else return false; } );
        }

        //******************************************
        private Currency GetCurrencyById ( string currencyCode )
        {
            // Matches currencies by their code string through ordinal, case-sensitive
            // string.Equals, returning null when none matches.
            return _Currencies.Find ( delegate ( Currency c ) { if ( c.CurrencyCode.Equals ( currencyCode ) ) return true; else return false; } );
        }
        #endregion
    }
    //****************************************************************
}
