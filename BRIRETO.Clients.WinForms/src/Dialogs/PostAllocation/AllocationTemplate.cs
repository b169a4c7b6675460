using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	/// <summary> A named set of accounts post-allocation instructions are prefilled from </summary>
	[XmlSerializable]
	public class AllocationTemplate
	{
		public string Name { get; set; }

		public List<AllocationTemplateItem> Items { get; set; } = new List<AllocationTemplateItem>();

		public override string ToString() => Name;
	}

	/// <summary> The saved allocation templates (kept in the settings storage) </summary>
	[XmlSerializable]
	public class AllocationTemplates
	{
		public List<AllocationTemplate> Items { get; set; } = new List<AllocationTemplate>();
	}
}
