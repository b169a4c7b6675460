using System.Collections.Generic;

namespace BRIRETO.Domain.Strategies
{
	/// <summary>
	/// Specifies option types for any leg of a strategy (put or call).
	/// </summary>
	internal class OptionTypePolicy
	{
		public class Put : IOptionTypePolicy
		{
			public IEnumerable<bool?> GetValues { get { yield return true; } }

			public bool IsValid(bool isPut)
			{
				return isPut;
			}
		}

		public class Call : IOptionTypePolicy
		{
			public IEnumerable<bool?> GetValues { get { yield return false; } }

			public bool IsValid(bool isPut)
			{
				return !isPut;
			}
		}

		public class Ignore : IOptionTypePolicy
		{
			public IEnumerable<bool?> GetValues { get { yield return default(bool?); } }

			public bool IsValid(bool isPut)
			{
				return true;
			}
		}
	}
}
