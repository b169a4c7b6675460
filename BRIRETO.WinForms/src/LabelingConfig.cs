/*
 * Carries the logo, icon and titles shown by the UI, under the XML type name UILabelingConfig.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace BRIRETO.WinForms
{
	[XmlType("UILabelingConfig")]
	public class LabelingConfig
	{
		public Image Logo;
		public Icon Icon;
		public string ShortAppTitle;
		public string AppTitle = "TORLAFEN Generic App";
	}
}
