namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Indicates how a connection is to handle a given value
	/// </summary>
	public class ConnectOptions
	{
		/// <summary>
		/// Backup server name
		/// </summary>
		public string Backup { get; set; }

		/// <summary>
		/// Connect on startup
		/// </summary>
		public bool ConnectOnStartup { get; set; }

		/// <summary>
		/// Connect market data
		/// </summary>
		public bool DataConnection { get; set; }

		/// <summary>
		/// Connection mode
		/// </summary>
		public Mode Mode { get; set; }

		/// <summary>
		/// Server name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Password
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// Encrypted password
		/// </summary>
		public string PasswordEncrypted { get; set; }

		/// <summary>
		/// Data feed
		/// </summary>
		public Provider Provider { get; set; }

		/// <summary>
		/// Simulate OCO partial fills
		/// </summary>
		public bool SimOcoPartialFills { get; set; }

		///<summary>
		///</summary>
		public virtual string TrackID { get; private set; }

		/// <summary>
		/// User
		/// </summary>
		public string User { get; set; }
	}
}
