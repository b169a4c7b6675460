/*
 * Shows instructions as an editable list with check boxes in which Enter accepts an edit; loading
 * replaces the items and checks every row.
 */
using System.Collections.Generic;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	public class InstructionListView:ExtEditableListView<Instruction, BaseExtList<Instruction>, InstructionView>
	{
		public InstructionListView()
		{
			CheckBoxes = true;
			AcceptChangesOnEnter = true;
		}

		internal void Load(IEnumerable<Instruction> instructions)
		{
			List.Load(instructions);
			CheckAll();
		}
	}
}
