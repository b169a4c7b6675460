/*
 * Menu item that stands for one tool strip item or one action as a checkable entry, so that
 * checking it shows, hides or adds a tool on a strip. Built from an existing strip item, its check
 * state mirrors whether that item is shown, and toggling it sets the item's Available. Built from
 * an action, it starts unchecked, and checking it creates a button for the action on the strip of
 * the nearest earlier entry that has an origin. From then on this entry tracks that button as its
 * origin.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking.ToolStrips;
using ToolStrip = BRIRETO.WinForms.Docking.ToolStrips.ToolStrip;

namespace BRIRETO.WinForms.Docking
{
    internal class ControlToolMenuItem: ToolStripMenuItem
    {
        ToolStripItem Origin;
        readonly Action Action;
        
        public ControlToolMenuItem(ToolStripItem Origin)
        {
            this.Origin = Origin;
            
            // For a combo box the text comes from the action bound to it in its action list, so
            // the text stays unset when no action is found.
            if(Origin is ToolComboBox)
            {
            	var al = (Origin as ToolComboBox).ActionList;
            	Action action = al.Find(al.GetAction(Origin));
            	
            	if(action != null)
            	   Text = action.LocalizedText;
            }else
            	Text = Origin.Text;

            ToolTipText = Origin.ToolTipText;

            // An explicit image wins over an image index; the index is copied only when no image
            // is set.
            if (Origin.Image != null)
                Image = Origin.Image;
            else if (Origin.ImageIndex > -1)
                ImageIndex = Origin.ImageIndex;

            ImageTransparentColor = Origin.ImageTransparentColor;
            
            CheckOnClick = true;
            // An item pushed to the overflow still counts as shown, so its entry starts checked.
            Checked = Origin.Available || Origin.IsOnOverflow;
        }

        public ControlToolMenuItem(Action Action)
		{
			this.Action = Action;
        	
        	Image = Action.ShownImage;

            CheckOnClick = true;
            Checked = false;
            Text = Action.LocalizedText;
            ToolTipText = Action.LocalizedToolTipText;
		}
        
        /// <summary> Check state works to add/remove a tool from the choosen strip</summary>
        protected override void OnCheckedChanged(System.EventArgs e)
        {
        	base.OnCheckedChanged(e);
        	
            // Only an entry that already sits in a drop-down acts on the strip.
            if (OwnerItem == null) return;
            
            /// Это элемент тулстрипа, а не действия.
            /// Поэтому он только включает или отключает видимость.
            if(Origin != null) Origin.Available = Checked;
            else {
            /// Это элемент действия, включить его видимость нельзя.
            /// Поэтому создается его копия и добавляется на панель инструментов
            {
            	var menuItem = OwnerItem as ToolStripMenuItem;
            	var id = menuItem.DropDownItems.IndexOf(this);
            	ControlToolMenuItem ocmi = null;
            	
            	// Walks upward to the nearest entry built from a strip item and takes the position
            	// just after that item on its strip, e.g. an origin at index 2 gives insert index
            	// 3.
            	for (int i = id - 1; i >= 0; i--)
                {
                    ocmi = menuItem.DropDownItems[i] as ControlToolMenuItem;
                    if (ocmi.Origin != null)
                    {
                        id = ocmi.Origin.Owner.Items.IndexOf(ocmi.Origin) + 1;
                        break;
                    }
                }
                
                if (ocmi != null && ocmi.Origin != null)
                {
                	var button = StripConfigureForm.CreateButtonFor(Action);
                	if(Action.ShownImage != null)
                		button.DisplayStyle = ToolStripItemDisplayStyle.Image;
                	// Appends when the computed index is past the end of the strip's items,
                	// otherwise inserts at that index.
                	if(id > ocmi.Origin.Owner.Items.Count)
                		ocmi.Origin.Owner.Items.Add(button);
                    else
                        ocmi.Origin.Owner.Items.Insert(id, button);
                	
                	(ocmi.Origin.Owner as ToolStrip).ActionList.SetAction(button, Action.Name);
                	// The new button becomes this entry's origin, so a later uncheck hides it
                	// instead of creating another copy.
                	Origin = button;
                }
            }}


            // After any change the container is flagged as edited and the strip lays itself out
            // again.
            if(Origin != null)
	            {
	            	(Origin.Owner as ToolStrip).DockContainer.MarkEdited();
					(Origin.Owner as ToolStrip).ResumeLayout(true);
				}
            
            (OwnerItem as ShowExtenderToolMenuItem).ShowDropDown();
        }

    }
}
