/*
 * A toolbar that can be rearranged at run time, floated in its own small window, and saved to and
 * restored from XML. Dragging it off its panel builds a FloatingPanelForm around it. Moving that
 * window over a side panel of the owning DockContainer, or closing it, calls DockBack to rejoin a
 * panel, and the DockContainer's FloatingToolStrips list tracks which strips are floating. In
 * run-time design mode, items can be dropped onto it from a configuration drag. WriteState and
 * ReadState record the panel, bounds, name, visibility and stretch, while the DockContainer
 * handles the items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Xml;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
	[TypeConverter(typeof(ToolStripTypeConverter))]
	public class ToolStrip : ToolStripUnhidden, IViewState
	{
		/// <summary>
		/// Global switch read by OnEndDrag; when false, dragging a strip off its panel does not
		/// create a floating window.
		/// </summary>
		public static bool AllowFloatingPanel=true;
		private bool _designAtRuntime;
		private DockContainer _dockContainer;
		/// <summary>
		/// Set by ReadState when a Panel attribute is present; for a floating strip these are the
		/// screen coordinates that WriteState stored.
		/// </summary>
		internal Rectangle FloatingBounds;
		/// <summary>
		/// Panel the strip was dragged from, or the panel picked in FloatingPanelForm.OnMove;
		/// DockBack rejoins it.
		/// </summary>
		private ToolStripPanel _oldPanel;
		/// <summary>
		/// Requested visibility, kept apart from base.Visible, which reads false while a parent is
		/// hidden; this is the value WriteState saves.
		/// </summary>
		private bool _visible=true;
		private bool _lastVisible=false;

		public ToolStrip()
		{
			AutoSize=true;
			CanOverflow=true;
			Stretch = false;
			GripStyle=ToolStripGripStyle.Visible;
		}

		/// <summary>
		/// Turning design mode on removes the trailing ExtenderToolMenuItem and enables dropping;
		/// if the strip is shown, it also removes every unavailable item. Turning it off appends a
		/// fresh ExtenderToolMenuItem when there are items, and derives a name if Text is empty.
		/// </summary>
		internal bool DesignAtRuntime
		{
			get{ return _designAtRuntime;}
			set
			{
				if (_designAtRuntime!=value)
				{
					_designAtRuntime=value;
					AutoSize=true;
					AllowDrop=value;
					if (value)
					{
						GripStyle=ToolStripGripStyle.Visible;
						if(Items.Count>0 && Items[Items.Count-1] is ExtenderToolMenuItem)
						{
							Items.RemoveAt(Items.Count-1);
						}
						if (Visible)
						{
							// Walks backwards so removing an item does not shift the indexes still
							// to visit.
							for (int i=Items.Count-1;i>=0;i--)
							{
								ToolStripItem item=Items[i];
								if(!item.Available)
								{
									Items.RemoveAt(i);
								}
							}
						}
					}
					else if (Items.Count>0)
					{
						Items.Add(new ExtenderToolMenuItem());
						if (string.IsNullOrEmpty(Text))
						{
							ResearchToolbarName();
						}
					}
				}
			}
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			// Only a ConfDragObject payload is accepted, and only as a move; anything else gets no
			// drop effect.
			drgevent.Effect=drgevent.Data.IsDragged<ConfDragObject>()?DragDropEffects.Move:DragDropEffects.None;
		}

		internal ActionList.ActionList ActionList
		{
			get { return DockContainer.ActionList; }
		}
		/// <summary>
		/// Resolved lazily from three levels up (panel, ToolStripContainer, DockContainer), so
		/// first use needs the strip to sit in a docked panel. The cached reference is dropped when
		/// that container is disposed.
		/// </summary>
		internal DockContainer DockContainer
		{
			get
			{
				if (_dockContainer == null)
				{
					AttachDockContainer(Parent.Parent.Parent as DockContainer);
				}
				return _dockContainer;
			}
		}
		/// <summary>
		/// Throws on null, which is what the lazy getter hits if the control three levels up is not
		/// a DockContainer.
		/// </summary>
		private void AttachDockContainer(DockContainer dc)
		{
			if (dc == null)
				throw new ArgumentNullException("dc");

			if (_dockContainer != null)
			{
				DetachDockContainer();
			}
			_dockContainer = dc;
			_dockContainer.Disposed+=DockContainerDisposed;
			
		}
		private void DetachDockContainer()
		{
			_dockContainer.Disposed-=DockContainerDisposed;
			_dockContainer = null;
		}

		private void DockContainerDisposed(object sender,EventArgs e)
		{
			DetachDockContainer();
		}

		#region drag

		/// <summary>
		/// A drop carrying a tree node creates a new button from that node. Otherwise the dragged
		/// item is moved: dropping it onto itself does nothing, and a menu item is swapped for a
		/// button bound to the same action. The item lands after the target when the cursor is
		/// right of the target's midpoint. For example, a target spanning 40 to 64 has midpoint 52,
		/// so a drop at 55 inserts one index later. With no target, the item is appended.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);
			ConfDragObject dro = drgevent.Data.Dragged<ConfDragObject>();
			ToolStripItem item = dro.Item;
			BaseNode node = dro.Node;
			Point ClientPoint=new Point(drgevent.X,drgevent.Y);
			// Drag event coordinates are in screen space, so they are converted before hit-testing
			// items.
			ClientPoint=PointToClient(ClientPoint);
			ToolStripItem target=GetItemAt(ClientPoint);
			string action = null;
			if (node != null)
			{
				item = node.CreateButton();
			}
			else
			{
				if (target == item)
				{
					return;
				}
				// The action name is read before the item is detached, so it can be reattached to
				// the inserted item below.
				action = ActionList.GetAction(item);
				item.Owner = null;
				if (item is ToolMenuItem)
				{
					item = StripConfigureForm.CreateButtonFor(ActionList.Find(action));
				}
			}
			if (target == null)
			{
				Items.Add(item);
			}
			else
			{
				int i = Items.IndexOf(target);
				int x = (target.Bounds.Left + target.Bounds.Right) / 2;
				if (ClientPoint.X > x)
					i++;
				Items.Insert(i, item);
			}
			if (node != null)
			{
				node.AfterInsert(item);
			}
			else if (action != null)
			{
				ActionList.SetAction(item, action);
			}
			// Flags the layout as changed once the item is in place.
			DockContainer.MarkEdited();
		}
		#endregion

		private void OverflowOpened(object sender, EventArgs e)
		{
			OverflowButton.DropDown.Show(new Point(300, 300));
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == 0x21 && m.Result == new IntPtr(2))
			{
				m.Result = new IntPtr(1);
			}
		}
		/// <summary>
		/// Looks up a non-public ToolTip property by reflection and, when one is found, clears all
		/// of its entries each time the strip changes parent.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			PropertyInfo p = GetType().GetProperty("ToolTip", BindingFlags.Instance | BindingFlags.NonPublic);
			if (p != null)
			{
				ToolTip tt = p.GetValue(this, null) as ToolTip;
				if (tt != null)
				{
					tt.RemoveAll();
				}
			}
		}
		/// <summary>
		/// Runs after the base drag handling, which may already have joined the strip back to its
		/// starting panel. If the pointer ends outside the strip's own bounds, the strip floats.
		/// The window's client area is the sum of the item sizes along the orientation by the
		/// strip's thickness across it. For example, items 23, 23 and 40 wide on a horizontal strip
		/// 25 high give 86 by 25.
		/// </summary>
		protected override void OnEndDrag(EventArgs e)
		{
			base.OnEndDrag (e);
			if(!DesignAtRuntime && AllowFloatingPanel)
			{
				// Make sure the end drag was due to a drag too far away, and not a EndDrag because a
				// drag to an acceptable bar succeeded.
					Point MousePos=MousePosition;
					MousePos=Parent.PointToClient(MousePos);
				if (!Bounds.Contains(MousePos))
				{
					_oldPanel=Parent as ToolStripPanel;
					Size toolStripSize = new Size();
					// The new panel needs to be larger than the current toolstrip.
					for (int i = 0; i < Items.Count; i++)
					{
						if (Orientation == Orientation.Horizontal)
						{
							toolStripSize.Width += this.Items[i].Width;
						}
						else
						{
							toolStripSize.Height += this.Items[i].Height;
						}
					}

					if (Orientation == Orientation.Horizontal)
					{
						toolStripSize.Height += Height;
					}
					else
					{
						toolStripSize.Width += Width;
					}

					// MousePosition is in screen coordinates, matching the manual start position
					// that the floating form uses.
					CreateFloatingPanel(new Rectangle(MousePosition,toolStripSize));
				}
				
			}
		}
		/// <summary>
		/// Acts only while a FloatingPanelForm hosts the strip. It rejoins the remembered panel at
		/// the form's location converted to that panel's client space, or else the DockContainer's
		/// toolStripContainer. It then restores the overflow layout, refreshes grip styles and
		/// removes the strip from the floating list.
		/// </summary>
		internal void DockBack()
		{
			FloatingPanelForm fpf=FindForm() as FloatingPanelForm;
			if(fpf!=null)
			{
				LayoutStyle=ToolStripLayoutStyle.StackWithOverflow;
				if(_oldPanel!=null)
				{
					_oldPanel.Join(this,_oldPanel.PointToClient(fpf.Location));
				}
				else
				{
					DockContainer.toolStripContainer.Join(this,fpf.Location);
				}
				DockContainer.UpdateGripStyle();

				DockContainer.FloatingToolStrips.Remove(this);
			}
		}
		/// <summary>
		/// Closing the form runs its OnClosed, which docks the strip back and then hides it.
		/// </summary>
		internal void CloseFloatingPanel()
		{
			FloatingPanelForm panel=FindForm() as FloatingPanelForm;
			if (panel != null)
			{
				panel.Close();
			}
		}
		/// <summary>
		/// The form's constructor moves the strip into it. The Contains check keeps the list free
		/// of duplicates, since ReadState may already have registered a floating strip.
		/// </summary>
		internal void CreateFloatingPanel(Rectangle Bounds)
		{
			FloatingPanelForm pForm=new FloatingPanelForm(this,Bounds);
			pForm.Show();
			if (!DockContainer.FloatingToolStrips.Contains(this))
			{
				DockContainer.FloatingToolStrips.Add(this);
			}
		}
		#region floating panel

		/// <summary>
		/// Tool window that hosts one floating strip and keeps its client area equal to the strip's
		/// size.
		/// </summary>
		private class FloatingPanelForm : FormFixedToolStripTip
		{
			readonly ToolStrip _toolStrip;
			/// <summary>
			/// Stays true when the user closes the window, so the strip ends hidden; OnMove clears
			/// it before closing, which docks the strip and keeps it shown.
			/// </summary>
			bool _isHiding = true;

			public FloatingPanelForm(ToolStrip toolStrip,Rectangle bounds)
			{
				_toolStrip=toolStrip;
				FormBorderStyle = FormBorderStyle.FixedToolWindow;
				var parentform = toolStrip.DockContainer.FindForm();
				// Matches the owning form's TopMost, or is topmost when the dock container has no
				// form.
				TopMost = parentform != null ? parentform.TopMost : true;
				StartPosition = FormStartPosition.Manual;
				Location = bounds.Location; 
				ShowInTaskbar = false;
				// The layout style is saved before the strip leaves its panel and reapplied after
				// the strip is added here.
				ToolStripLayoutStyle style = toolStrip.LayoutStyle;
				toolStrip.Parent = null; // release toolStrip from toolbar panel.
				ClientSize = bounds.Size; // Fit the panel to what's inside it.
				Text = "";
				Controls.Add(toolStrip);
				toolStrip.GripStyle = ToolStripGripStyle.Hidden; // hide the grip, because the form will change size.
				toolStrip.LayoutStyle = style;
				toolStrip.Location = new Point(0,0);
			}
			/// <summary>
			/// The dock container's form becomes the owner of this window.
			/// </summary>
			public new void Show()
			{
				// the handle is (re)created when the parent changes 
				// and thus after CreateControl...
				Size clSize=ClientSize;
				base.Show(_toolStrip.DockContainer.FindForm());
				// but the form doesn't correctly resize until shown
				ClientSize=clSize;
			}

			/// <summary>
			/// DockBack runs before the base close handling, while the strip is still on this form,
			/// so its FindForm still returns this form.
			/// </summary>
			protected override void OnClosed(EventArgs e)
			{
				_toolStrip.DockBack();
				base.OnClosed(e);
				if(_isHiding)
				{
					_toolStrip.Visible=false;
				}
			}

			protected override void OnControlAdded(ControlEventArgs e)
			{
				base.OnControlAdded (e);
				ToolStrip toolStrip=e.Control as ToolStrip;
				if(toolStrip!=null)
				{
					toolStrip.Resize+=ToolStrip_Resize;
				}
			}

			protected override void OnControlRemoved(ControlEventArgs e)
			{
				base.OnControlRemoved (e);
				ToolStrip toolStrip=e.Control as ToolStrip;
				if(toolStrip!=null)
				{
					toolStrip.Resize-=ToolStrip_Resize;
				}
			}

			void ToolStrip_Resize(object sender, EventArgs e)
			{
				ClientSize=(sender as Control).Size;
			}

			/// <summary>
			/// A panel is only sought when the dock container is visible, toolbars are shown and
			/// not locked, and the float overlaps the toolStripContainer. A panel wins when its
			/// overlap with the float exceeds both a third of the float's area and any earlier
			/// best. For example, a 120 by 30 float gives a 1200 threshold, so a 100 by 20 overlap
			/// of 2000 selects that panel and raises the bar to 2000. Failing that, a panel whose
			/// bounds contain the pointer is picked.
			/// </summary>
			protected override void OnMove(EventArgs e)
			{
				base.OnMove(e);
				if (Visible && _toolStrip.DockContainer.Visible && !_toolStrip.DockContainer.LockToolBars &&
					_toolStrip.DockContainer.ShowToolBars)
				{
					Rectangle floatingBounds = _toolStrip.DockContainer.RectangleToClient(Bounds);
					Point MousePoint = _toolStrip.DockContainer.PointToClient(MousePosition);
					// Only bother dragging to a panel if this floating form intersects with the form
					// Might as well use 1/3 of the width*height as "Close".
					if (floatingBounds.IntersectsWith(_toolStrip.DockContainer.toolStripContainer.Bounds))
					{
						int Closest = (Bounds.Width * Bounds.Height) / 3;
						ToolStripPanel panel = null;
						// And look for which Panel has the most overlap.
						foreach (Control c in _toolStrip.DockContainer.toolStripContainer.Controls)
						{
							ToolStripPanel tsp = c as ToolStripPanel;
							if (tsp != null)
							{
								Rectangle panelBounds = tsp.Bounds;
								// to get the whole drag bounds, need to show all toolstrips. no existing method to do this.
								// this reflected method is a hack, but all I can find that works.
								System.Reflection.PropertyInfo dragBoundsProp = typeof (ToolStripPanel).GetProperty("DragBounds",
																									System.Reflection.
																										BindingFlags.NonPublic |
																									System.Reflection.
																										BindingFlags.Instance);
								// When the non-public DragBounds property exists, its rectangle is
								// converted from panel to screen to toolStripContainer
								// coordinates; otherwise plain Bounds is used.
								if (dragBoundsProp != null)
								{
									panelBounds = (Rectangle) dragBoundsProp.GetValue(tsp, null);
									panelBounds = tsp.RectangleToScreen(panelBounds);
									panelBounds = _toolStrip.DockContainer.toolStripContainer.RectangleToClient(panelBounds);
								}
								Rectangle strict = panelBounds; // how close the mouse must be to make the target.
								panelBounds.Intersect(floatingBounds);
								int size = panelBounds.Width*panelBounds.Height;
								if (Closest < size)
								{
									Closest = size;
									panel = tsp;
								}
								else if (strict.Contains(MousePoint))
								{
									panel = tsp;
								}
							}
						}
						// If the form is >1/3 within a panel, dock it.
						if (panel != null)
						{
							// Docking is done by closing: OnClosed sees _isHiding false, calls
							// DockBack to join this panel, and leaves the strip visible.
							_toolStrip._oldPanel = panel;
							_isHiding = false;
							Close();
						}
					}
				}
			}
		}
		#endregion
		#region state

		/// <summary>
		/// Writes nothing when items are requested but there are none, or when the strip has no
		/// parent; otherwise a null writer throws. A floating strip saves screen coordinates and
		/// its orientation, while a docked one saves the side of its panel. The DockContainer
		/// writes the items.
		/// </summary>
		internal void WriteState(XmlWriter state, string elementName, bool writeItems)
		{
			if (writeItems)
			{
				if (Items.Count == 0)
					return;
			}
			if (state == null)
				throw new ArgumentNullException("state");
			
			if (Parent == null)
			{
				return;
			}
			state.WriteStartElement(elementName);

			try
			{
				string fName = null;
				Rectangle loc = Bounds;
				if (FindForm() is FloatingPanelForm)
				{
					fName = "Floating";
					// Since these are on a floating form, need the SCREEN coordinates 
					loc = Parent.RectangleToScreen(loc);
					state.WriteAttributeString("Orientation", Orientation.ToString());
				}
				else
				{
					// A docked strip's grandparent is taken to be the ToolStripContainer; a panel
					// matching none of its four sides writes no Panel attribute.
					ToolStripContainer tsc = Parent.Parent as ToolStripContainer;
					if (Parent == tsc.TopToolStripPanel)
					{
						fName = "Top";
					}
					else
						if (Parent == tsc.RightToolStripPanel)
						{
							fName = "Right";
						}
						else
							if (Parent == tsc.BottomToolStripPanel)
							{
								fName = "Bottom";
							}
							else
								if (Parent == tsc.LeftToolStripPanel)
								{
									fName = "Left";
								}
				}
				if (fName != null)
				{
					state.WriteAttributeString("Panel", fName);
				}
				state.WriteAttributeString("Left", loc.Left.ToString());
				state.WriteAttributeString("Top", loc.Top.ToString());
				state.WriteAttributeString("Width", loc.Width.ToString());
				state.WriteAttributeString("Height", loc.Height.ToString());
				state.WriteAttributeString("Name", Text);
				state.WriteAttributeString("Visible", _visible.ToString());
				state.WriteAttributeString("LastVisible", _lastVisible.ToString());
				state.WriteAttributeString("Stretch", Stretch.ToString());
				if (writeItems)
				{
					DockContainer.WriteToolStipItems(ActionList, state, Items);
				}
			}
			finally
			{
				state.WriteEndElement();
			}
		}
		/// <summary>
		/// Form used through IViewState: the element is named after the runtime type, and items are
		/// included.
		/// </summary>
		public void WriteState(XmlWriter state)
		{
			WriteState(state,GetType().Name,true);
		}

		public void ReadState(XmlElement state)
		{
			ReadState(state,Parent.Parent as ToolStripContainer,true);
		}
		/// <summary>
		/// Missing attributes leave current values; Left brings Top with it, and Width brings
		/// Height. With a Panel attribute, Floating sets the layout style from the saved
		/// orientation and registers the strip as floating. A side name joins that panel at the
		/// saved location, and an unknown name rejoins the current parent panel.
		/// </summary>
		public void ReadState(XmlElement state,ToolStripContainer  toolStripContainer,bool readItems)
		{
			Point loc=Location;
			Size size = Size;
			if (state.Attributes["Left"] != null)
			{
				loc.X = int.Parse(state.Attributes["Left"].Value);
				loc.Y = int.Parse(state.Attributes["Top"].Value);
				if (state.Attributes["Width"] != null)
				{
					size.Width = int.Parse(state.Attributes["Width"].Value);
					size.Height = int.Parse(state.Attributes["Height"].Value);
				}
				if (state.Attributes["Stretch"] != null)
				{
					Stretch = bool.Parse(state.Attributes["Stretch"].Value );
				}
			}
			ToolStripPanel toolStripPanel = Parent as ToolStripPanel;

			if (state.Attributes["Panel"] != null)
			{
				FloatingBounds = new Rectangle(loc, size);
				string fName = state.Attributes["Panel"].Value;
				if (fName == "Floating")
				{
					//Create toolStrip a floating ToolStrip. First, turn off Dock and Anchor
					AutoSize = false;
					ToolStripLayoutStyle style = ToolStripLayoutStyle.HorizontalStackWithOverflow;
					if (state.Attributes["Orientation"] != null)
					{
						if (state.Attributes["Orientation"].Value == "Vertical")
						{
							style = ToolStripLayoutStyle.VerticalStackWithOverflow;
						}
					}
					// toolStrips handle rearranging themselves when in a floating panel (docked via properties), 
//					so top and left related properties don't need to be saved
					LayoutStyle = style;
					AttachDockContainer(toolStripContainer.Parent as DockContainer);
					DockContainer.FloatingToolStrips.Add(this);
				}
				else
				{
					if (fName == "Top")
					{
						toolStripPanel = toolStripContainer.TopToolStripPanel;
					}
					else
						if (fName == "Right")
						{
							toolStripPanel = toolStripContainer.RightToolStripPanel;
						}
						else
							if (fName == "Bottom")
							{
								toolStripPanel = toolStripContainer.BottomToolStripPanel;
							}
							else
								if (fName == "Left")
								{
									toolStripPanel = toolStripContainer.LeftToolStripPanel;
								}

					// Now float the panel.
					toolStripPanel.Join(this, loc);
				}
			}

			if (state.Attributes["Name"] != null)
			{
				Text = state.Attributes["Name"].Value;
			}
			bool visible = true;
			if (state.Attributes["Visible"] != null)
			{
				// bool.TryParse sets the value to false when the text does not parse, so an
				// unreadable flag hides the strip.
				bool.TryParse(state.Attributes["Visible"].Value, out visible);
			}
			Visible = visible;
			if (state.Attributes["LastVisible"] != null)
			{
				bool.TryParse(state.Attributes["LastVisible"].Value, out _lastVisible);
			}

			if(readItems)
			{
				ReadItems(state);
			}
		}
		internal void ReadItems(XmlElement state)
		{
			SuspendLayout();
			DockContainer.ReadToolStripItems(ActionList, state, Items);
			ResearchToolbarName();
			// Checked before the extender item is appended, so a strip with no loaded items is
			// hidden.
			Visible = Items.Count > 0 && Visible;
			Items.Add(new ExtenderToolMenuItem());
			ResumeLayout();
			
			AutoSize = true;
		}
	#endregion
		/// <summary>
		/// Hides the base property so the requested state is stored in _visible before being passed
		/// on.
		/// </summary>
		public new bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				base.Visible = _visible;
			}
		}
		internal bool LastVisible
		{
			get { return _lastVisible; }
			set { _lastVisible = value; }
		}

		/// <summary>
		/// Runs only when Text is empty and takes the localized group text of the first item whose
		/// action name resolves; with no match, Text stays empty.
		/// </summary>
		void ResearchToolbarName()
		{
			if (string.IsNullOrEmpty(Text))
			{
				foreach (ToolStripItem item in Items)
				{
					var action=ActionList.GetAction(item);
					if(!string.IsNullOrEmpty(action))
					{
						ActionList.Action act = ActionList.Find(action);
						if (act != null)
						{
							Text = act.Group.LocalizedText;
							return;
						}
					}
				}
			}
		}
	}
}
