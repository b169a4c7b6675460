using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking.Split
{
	public class HSplit : SplitContainer, IResizeByRequest
	{
		public HSplit()
		{
			Orientation = Orientation.Vertical;
			Sites.Add(new DockSiteSplit(this, DockPlace.Bottom, 0.20, 5));
			Sites.Add(new DockSiteSplit(this, DockPlace.Top, 0.20, 5));
		}
		#region IResizeByRequest Members
		/// <summary>
		/// Ask the container to resize one of its controls.
		/// This can lead to reduce the size of another control, the control itself,or to resize the container.
		/// </summary>
		/// <param name="sender">The control requesting the resizing</param>
		/// <param name="deltaSize">
		/// The delta, in pixels for the width and the height. Can be negative, or zero.
		/// </param>
		/// <returns>true if the request could be propagated</returns>
		public bool ResizeRequest(Control sender, Size deltaSize)
		{
			if (sender != One && sender != Two)
			{
				return false;
			}
			SuspendLayout();
			try
			{
				Panel1.MinimumSize=new Size(0,0);
				Panel2.MinimumSize=new Size(0,0);
				if (deltaSize.Width < 0)
				{
					MoveSplit(sender, deltaSize.Width);
					deltaSize.Width = 0;
				}
				else if (deltaSize.Width > 0)
				{
					Control other = sender == One ? Two : One;
					int MyTarget = Math.Max(other.MinimumSize.Width,other.Width - deltaSize.Width);
					int Shift = other.Width - MyTarget;
					if (Shift > 0)
					{
						MoveSplit(sender, Shift);
						deltaSize.Width -= Shift;
					}
				}
				if (deltaSize.Height != 0 || deltaSize.Width !=0)
				{
					int sendw = sender.Parent.Width + deltaSize.Width;
					bool callAnswer=DockContainer.CallParentResizeRequest(this, deltaSize);
					MoveSplit(sender, sendw - sender.Parent.Width);
					return callAnswer;
				}
				return true;
			}
			finally
			{
				UpdateMinSize();
				ResumeLayout();
			}
		}
		void MoveSplit(Control sender, int deltaWidth)
		{
			// deltaWidth positif si on doit s'agrandir et que le splitter va vers la droite
			int d = (sender == One?1:-1)*deltaWidth;
			Ratio = Math.Max(0.01, (1.0 * (Panel1.Width +  d))/(ClientRectangle.Width - Splitter.Width) );
		}


		#endregion
		public override void UpdateMinSize()
		{
			base.UpdateMinSize();
			Size s1 = One != null ? One.MinimumSize : new Size(0, 0);
			Size s2 = Two != null ? Two.MinimumSize : new Size(0, 0);
			MinimumSize=new Size
				(
				s1.Width + s2.Width + Splitter.Width,
				Math.Max(s1.Height,s2.Height)
				);
			DockContainer.PropagateMinSize(this);
		}
	}
}
