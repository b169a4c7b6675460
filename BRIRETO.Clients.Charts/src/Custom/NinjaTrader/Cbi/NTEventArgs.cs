using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Base NinjaTrader.Cbi EventArgs class
	/// </summary>
	public abstract class NTEventArgs : EventArgs
	{
		///<summary>
		///</summary>
		public abstract ClassId ClassId { get; }

		/// <summary>
		/// Extended constructor with sender uid, error, & native error
		/// </summary>
		/// <param name="sender">The object that fired the event</param>
		/// <param name="errorCode">Error code associated with the event</param>
		/// <param name="nativeError">Native error string associated with the event</param>
		protected NTEventArgs(object sender, ErrorCode errorCode, string nativeError)
		{
			Sender = sender;
			Error = errorCode;
			NativeError = nativeError;
		}

		/// <summary>
		/// Error code associated with the event
		/// </summary>
		public ErrorCode Error { get; set; }

		/// <summary>
		/// Native error string associated with the event
		/// </summary>
		public string NativeError { get; set; }

		/// <summary>
		/// The object that fired the event
		/// </summary>
		public object Sender { get; set; }
	}
}
