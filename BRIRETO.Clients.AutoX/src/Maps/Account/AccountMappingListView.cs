/*
 * Keeps account mappings and shows them in an editable list view. Each mapping pairs a workspace
 * path and an account with its own list of symbol mappings. AccountMappingExtList loads
 * CaptureManager.Instance.Config.AccountMappings as soon as it is constructed.
 * AccountMappingExtView shows WorkspaceName and Account as columns. Mappings sort by workspace
 * first, then by account.
 */
using System;

using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;


using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Clients.AutoX.TS;


namespace BRIRETO.Clients.AutoX.Maps.Account
{
	[XmlSerializable]
	public class AccountMapping : IComparable<AccountMapping>
	{
		public string Workspace = string.Empty;
		public string Account = string.Empty;
		public List<SymbolMapping> SymbolMappings = new List<SymbolMapping>();

		public AccountMapping() { }

		public AccountMapping(string workspace, string account)
		{
			Workspace = workspace;
			Account = account;
		}

		public string WorkspaceName
		{
			get
			{
				// Example: with MyWorkPath "C:\Work", a Workspace of "c:\work\Alpha.wsp" shows as
				// "Alpha" because the directories match when case is ignored. A workspace in any
				// other directory shows its full path.
				string fileName = Path.GetFileNameWithoutExtension(Workspace);
				//Was symbol directory from MyWorkspace?
				if (Path.GetDirectoryName(Workspace)?.ToLower() != CaptureManager.Instance.Config.MyWorkPath.ToLower())
					//Use the symbol spec when not from MyWorkspace
					fileName = Workspace;
				return fileName;
			}
		}

		public SymbolMapping Find(string tsSymbol)
		{
			SymbolMapping cd = new SymbolMapping(tsSymbol);

			// BinarySearch finds the entry reliably only if SymbolMappings is kept sorted by TS,
			// the one field SymbolMapping compares. A miss gives a negative index, and then null
			// is returned.
			int index = SymbolMappings.BinarySearch(cd);
			if (-1 < index)
				return SymbolMappings[index];
			else
				return null;
		}

		public int CompareTo(AccountMapping other)
		{
			int comp = Workspace.CompareTo(other.Workspace);
			return (0 != comp)
				? comp
				: Account.CompareTo(other.Account);
		}
	}

	public class AccountMappingExtList : ExtList<AccountMapping>
	{
		public AccountMappingExtList()
		{
			Load(CaptureManager.Instance.Config.AccountMappings);
		}
	}

	public class AccountMappingExtView : ExtView<AccountMapping>
	{
		public AccountMappingExtView() :
			base(
				ThisColumn,
				new Column<string>("Workspace", am => am.WorkspaceName),
				new Column<string>("Account", am => am.Account))
		{
		}
	}

	public class AccountMappingListView : EditableListView<AccountMapping, AccountMappingExtList>
	{
		public AccountMappingListView() : base(new AccountMappingExtView())
		{
		}
	}
}
