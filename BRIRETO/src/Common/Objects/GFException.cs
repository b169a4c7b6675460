/*
 * An application exception that carries an error key plus an ordered list of string parameters,
 * added one at a time with AddParameter.
 */
using System;
using System.Collections.Generic;

using BRIRETO.Common.Utils;

namespace BRIRETO.Common.Objects
{
	//**************************************************************************
	public class GFException : System.ApplicationException
	{
		#region Members
		private string _ErrorKey;
		private List<string> _ListParameters;
		#endregion

		//************************************
		public GFException ( string errorKey )
		{
			// The empty-string default is overwritten at once by errorKey, which is stored as
			// given, even when null.
			_ErrorKey = string.Empty;
			_ListParameters = new List<string> ();

			_ErrorKey = errorKey;
		}

		//************************************
		public string ErrorKey
		{
			get { return _ErrorKey; }
			set { _ErrorKey = value; }
		}

		//************************************
		public string[] Parameters
		{
			// ToArray returns a new array on each call, so changing it does not change the stored
			// parameters.
			get { return _ListParameters.ToArray (); }
		}

		//************************************
		public void AddParameter ( string parameter ) { _ListParameters.Add ( parameter ); }
		//************************************
	}
	//**************************************************************************
}
