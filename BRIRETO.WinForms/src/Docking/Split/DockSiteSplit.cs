/*
 * Dock site for split containers that accepts a control only when the base site allows it and it
 * is not already the control shown in either pane.
 */
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking.Split
{
	public class DockSiteSplit : DockSite
	{
		
		
		public DockSiteSplit(SplitContainer owner,DockPlace place,double ratio,int width) : base(owner,place,ratio,width)
		{
		}
		SplitContainer SplitContainer
		{
			get{return _Owner as SplitContainer;}
		}
		public override bool IsAllowable(Control dp)
		{
			return base.IsAllowable(dp) && dp!=SplitContainer.One && dp!=SplitContainer.Two;		}
	}
}
