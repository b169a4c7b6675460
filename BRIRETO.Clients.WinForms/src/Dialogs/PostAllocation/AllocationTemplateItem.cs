using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	[XmlSerializable]
	public class AllocationTemplateItem
	{
		public AllocationTemplateItem() { }
		/// <summary>Account spec</summary>
		public string Spec { get; set; }

		/// <summary>ClearingHouseID for external account</summary>
		public int CHID { get; set; }

		/// <summary>Firm ID for external account</summary>
		public string FirmID { get; set; }
	}
}
