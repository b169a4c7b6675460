/*
 * Defines short string constants, grouped under accounts, categories and transactions, that name
 * XML nodes and attributes. They are compile-time constants and can be read without an instance,
 * while the constructor only runs a license check.
 */
using System.ComponentModel;

namespace BRIRETO.Common.Objects
{
	/// <summary>
	/// Helper class that holds the Xml nodes used for serialization
	/// </summary>
	[LicenseProvider(typeof(CustomLicenseProvider))]
	public class NodeMapper
	{
		/// <summary>
		/// These three names belong to no single group below.
		/// </summary>
		public const string NODE_ID                                   = "id";
		public const string NODE_LAST_UPDATE                          = "lu";
		public const string NODE_NAME                                 = "nm";

		//Accounts node
		public const string ACCOUNTS                                  = "accounts";
		public const string ACCOUNT_NODE                              = "ac";
		public const string ACCOUNT_CURRENCY_CODE                     = "cc";

		//Categories node
		public const string CATEGORIES                                = "categories";
		public const string CATEGORY_NODE                             = "ca";

		//Transactions node
		public const string TRANSACTIONS                              = "transactions";
		/// <summary>
		/// A const value is copied into each calling assembly when that assembly is compiled, so if
		/// any name here changes, the callers must be rebuilt to see it.
		/// </summary>
		public const string TRANSACTION_NODE                          = "tr";
		public const string TRANSACTION_TRANSACTION_TYPE              = "tt";
		public const string TRANSACTION_RELATED_TRANSFER_TRANSACTION_ID = "ri";
		public const string TRANSACTION_CATEGORY_ID                   = "ci";
		public const string TRANSACTION_ACCOUNT_ID                    = "ai";
		public const string TRANSACTION_TRANSACTION_TIME_STAMP        = "ts";
		public const string TRANSACTION_VALUE                         = "vl";
		public const string TRANSACTION_COMMENTS                      = "co";

		public NodeMapper()
		{
			LicenseManager.Validate(typeof(NodeMapper));
		}
	}
}
