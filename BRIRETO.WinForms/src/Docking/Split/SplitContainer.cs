/*
 * Abstract two-pane container whose panes each show one control, reachable as One and Two. Adding
 * or removing a pane's control rewires its text tracking and recomputes minimum sizes, so the
 * splitter cannot squeeze either pane below its control's minimum. WriteState saves the split
 * ratio followed by both children, and ReadState expects that order, building One from the first
 * child element and Two from the last.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Globalization;

namespace BRIRETO.WinForms.Docking.Split
{
	public abstract class SplitContainer : SplitContainerBase, IDockingContainer,IViewState, IUpdateMinSize
	{
		/// <summary>
		/// Subclasses such as HSplit add their dock sites here in their constructors; DockSites
		/// exposes the same list.
		/// </summary>
		protected DockSiteList Sites = new DockSiteList();
		protected SplitContainer()
		{
			Panel1.ControlAdded += Panel_ControlAdded;
			Panel1.ControlRemoved += Panel_ControlRemoved;
			Panel2.ControlAdded += Panel_ControlAdded;
			Panel2.ControlRemoved += Panel_ControlRemoved;
			TabStop = false;
		}
		public Control One
		{
			get
			{
				return Panel1.Controls.Count>0 ? Panel1.Controls[0]:null;
			}
			// Clearing first keeps each panel to a single control, which the getters rely on by
			// reading index 0.
			set
			{
				Panel1.Controls.Clear();
				Panel1.Controls.Add(value);
			}
		}
		public Control Two
		{
			get
			{
				return Panel2.Controls.Count > 0 ? Panel2.Controls[0] : null;
			}
			set
			{
				Panel2.Controls.Clear();
				Panel2.Controls.Add(value);
			}
		}
		#region ISplitContainer Members
		public DockSiteList DockSites
		{
			get{return Sites;}
		}
		// permet de lever l'ambiguite (entre Control et BandPanel
		public new Rectangle ClientRectangle
		{
			get{return base.ClientRectangle;}
		}
		#endregion
		#region state recording

		public void WriteState(XmlWriter state)
		{
			state.WriteStartElement(GetType().Name);
			try
			{
				state.WriteStartAttribute("Ratio");
				state.WriteString(Ratio.ToString(CultureInfo.InvariantCulture.NumberFormat));
				(One as IViewState).WriteState(state);
				(Two as IViewState).WriteState(state);
			}
			finally
			{
				state.WriteEndElement();
			}
		}
		public void ReadState(XmlElement state)
		{
			Ratio = double.Parse(state.Attributes["Ratio"].Value, CultureInfo.InvariantCulture.NumberFormat);
			One =
				ViewManager.Manager.CreateControl(state.FirstChild as XmlElement, Panel1.ClientSize, null);
			Two =
				ViewManager.Manager.CreateControl(state.LastChild as XmlElement, Panel2.ClientSize, null);
		}
		#endregion
		/// <summary>
		/// Copies each control's minimum onto its panel, then turns the panel minimums into
		/// splitter limits along the split axis: widths when vertical, heights otherwise. For
		/// example, minimum widths of 150 and 80 on a vertical split give MinSize 150 and MinExtra
		/// 80.
		/// </summary>
		public virtual void UpdateMinSize()
		{
			// If we have no panels, leave as is.
			if (One != null)
				Panel1.MinimumSize =One.MinimumSize;
			if(Two!=null)
				Panel2.MinimumSize =Two.MinimumSize;

			Splitter.MinSize =Orientation == Orientation.Vertical
				                  ? Panel1.MinimumSize.Width
				                  : Panel1.MinimumSize.Height;

			Splitter.MinExtra =Orientation == Orientation.Vertical
				                   ? Panel2.MinimumSize.Width
				                   : Panel2.MinimumSize.Height;
		}

		/// <summary>
		/// Unhooks the panel handlers that the constructor added.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			Panel1.ControlAdded -= Panel_ControlAdded;
			Panel1.ControlRemoved -= Panel_ControlRemoved;
			Panel2.ControlAdded -= Panel_ControlAdded;
			Panel2.ControlRemoved -= Panel_ControlRemoved;
		}
		void Panel_ControlRemoved(object sender, ControlEventArgs e)
		{
			e.Control.TextChanged -= Control_TextChanged;
			e.Control.Enter -= Control_TextChanged;
			UpdateMinSize();
		}

		void Panel_ControlAdded(object sender, ControlEventArgs e)
		{
			e.Control.TextChanged += Control_TextChanged;
			e.Control.Enter += Control_TextChanged;
			// The container's Text follows the most recently added control.
			Text = e.Control.Text;
			UpdateMinSize();
		}

		/// <summary>
		/// Also wired to Enter, so focusing a pane copies its text; a text change only counts while
		/// that control holds the focus.
		/// </summary>
		void Control_TextChanged(object sender,EventArgs e)
		{
			Control c=sender as Control;
			if(c.ContainsFocus)
			{
				Text=c.Text;
			}
		}
	}
}
