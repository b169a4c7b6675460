/*
 * CompilerErrorExtList fills the list with the errors from a CompilerResults, copying them into
 * its own list first and then loading them through a lazy iterator.
 */
using BRIRETO.WinForms.ExtList;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	internal class CompilerErrorExtList : BaseExtList<CompilerError>
	{
		private IEnumerable<CompilerError> Errors
		{
			get
			{
				if (_errors != null)
					foreach (var error in _errors)
						yield return error;
			}
		}

		private List<CompilerError> _errors;

		public void Load(CompilerResults results)
		{
			// The list is cleared before the null check, so passing null results leaves it empty.
			Clear();

			if (results == null)
				return;

			_errors = new List<CompilerError>();
			foreach (CompilerError error in results.Errors)
				_errors.Add(error);

			Load(Errors);
		}
	}
}
