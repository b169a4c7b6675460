/*
 * Guard helpers: NotNull throws ArgumentNullException on null, and NotNullOrEmpty throws
 * ArgumentException on a null or empty string, neither naming the parameter.
 */
using System;

namespace BRIRETO.Common.Utils
{
	public class GFAssert
	{
		#region Assertions
		//***************************************
		public static void NotNull ( object obj )
		{
			if ( obj == null ) throw new ArgumentNullException ();
		}

		//***************************************
		public static void NotNullOrEmpty ( string str )
		{
			if ( string.IsNullOrEmpty ( str ) ) throw new ArgumentException ();
		}
		#endregion
	}
}
