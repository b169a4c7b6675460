/*
 * Maps invalid-field validation types to display names. Only the account and contract ID types
 * have entries; any other type yields None.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Orders.Drafts.Validation.InvalidFields;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes
{
	public static class ValidationMessageMapping
	{
		private static Dictionary<Type, string> ValidationErrorToDisplayName = new Dictionary<Type, string> 
		{
			{ typeof (UndefinedAccountIDField), "Account" },
			{ typeof (UndefinedContractIDField), "Contract" }
		};

		public static Option<string> ToDisplayName(Type type)
		{
			return ValidationErrorToDisplayName.Lookup(type);
		}
	}
}
