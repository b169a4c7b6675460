using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.WinForms.Docking
{
    /// <summary> Base panel for Dock window </summary>
    [Localized]
    public partial class BasePanel: UserControl, IViewState, IShortcutsInfo
    {
        /// <summary> Initializes a new instance </summary>
        public BasePanel()
        {
            InitializeComponent();

			_category = null;
			
			HeaderText = Category;
			
			//Shortcuts are updated when the view is activated
			actionList.UpdateEnabled = false;
			
			//Add this panel as an owner of actions
			actionList.RegisterShortcutsInfoProvider(this);
        }
        
		/// <summary> Event, that rises from <see cref="CheckShowStatus"/></summary>
		public event EventHandler ShowStatusChanged;
		
		
		protected override void OnHandleCreated(EventArgs eventArgs)
		{
			base.OnHandleCreated(eventArgs);
            Application.Idle += CheckShowStatus_Idle;
		}


		/// <summary> Reference to custom attribute, that is assigned to current type</summary>
		/// <remarks> Can be null, if no attribute is assigned</remarks>
		protected internal BusinessPanelAttribute Attribute
		{
			get
			{
				object[] attrs = GetType().GetCustomAttributes(typeof(BusinessPanelAttribute), true);
				if (attrs.Length == 0) return null;
				return attrs[0] as BusinessPanelAttribute;
			}
		}
		
		
		// Solving the renaming problem in the tab headers for DockForm
        public virtual bool OnTabHeaderRenaming(string text)
        {
        	return false;
        }
        
		// Works with the event DoubleClick OnTabPageHeader
        public virtual void OnTabHeaderRenamed(string text)
        {
        }


		/// <summary> Category name to cluster Windows belonging to a category.</summary>
		[Browsable(false)]
		public string Category
		{
			get
			{
				if (_category != null) 
					return _category;
				
				if (Attribute == null) 
					return GetType().Name;
				
				_category = Attribute.Category;
				return _category;
			}
		}

		private string _category;

		/// <summary> Title</summary>
		[Browsable(false)]
		public virtual string ShortTitle
		{
			get { return HeaderText;}
		}

		/// <summary> Title of the panel window. May be changed while execution.</summary>
		[Browsable(false)]
		[XmlSerializable]
		public virtual string HeaderText
		{
			get
			{
				return Text;
			}
			set
			{
				if (value != Text && !string.IsNullOrEmpty(value))
                {
				    Text = value;
                }
			}
		}

		/// <summary> Custom title of the view window tab</summary>
		/// <remarks> If it is not assigned, <see cref="HeaderText"/> property is used.</remarks> 
		[Browsable(false)]
		public virtual string TabHeader
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(_tabHeader)) 
						return _tabHeader;
				
					if (!string.IsNullOrEmpty(Attribute?.TabHeader)) 
						return Attribute.TabHeader;
				
					return HeaderText;
				}
				catch
				{
					return string.Empty;
				}
			}
			set
			{
				if (_tabHeader != value)
				{
					_tabHeader = value;

					OnTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>Text for Edit field used to initialize renaming. </summary>
		/// <remarks> Used to rename Dock's Tab by if it is not assigned, <see cref="TabHeader"/> property is used.</remarks> 
		public virtual string CustomTabHeaderForRename
		{
			get
			{
				 return TabHeader;
			}
		}
		
		string _tabHeader;

		/// <summary> Get Context Menu assigned to the panel</summary>
		/// <remarks> May be empty.</remarks>
		[Browsable(false)]
		public virtual ContextMenuStrip ContextMenu
		{
			get { return null; }
		}

		/// <summary> Get Tool Strip assigned to the window panel </summary>
		[Browsable(false)]
		public virtual ToolStrip HardCodedToolStrip
		{
			get { return null; }
		}

		/// <summary> Get Menu Strip assigned to the window panel </summary>
		[Browsable(false)]
		public virtual MenuStrip MenuStrip
		{
			get { return null; }
		}

		/// <summary> Get Status Strip assigned to the window panel </summary>
		[Browsable(false)]
		public virtual StatusStrip StatusStrip
		{
			get { return null; }
		}

		/// <summary> Get dock container the window is assigned to </summary>
		/// <remarks> Use this property to control panel movement and visibility.</remarks>
		[Browsable(false)]
		public DockContainer DockContainer
		{
			get 
			{
				Control parent = Parent;
				while(parent != null && !(parent is DockContainer)) parent = parent.Parent;
				return parent as DockContainer;
			}
		}

		/// <summary> Whether tab header can be renamed by user or program </summary>
		public bool AllowTabHeaderRename { get; set; }

		/// <summary> Executed when control is first shown</summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (!DesignMode) CheckShowStatus();
		}

		/// <summary> Create another the same window</summary>
		public BasePanel CreateNewView()
		{
			if (Attribute != null)
				return Attribute.CallNewViewRequest(GetType(), this);
			return Activator.CreateInstance(GetType()) as BasePanel;
		}

		/// <summary> Update short cut assignments from current windows state</summary>
		protected internal void UpdateShortcuts()
		{
			ShortcutManager.Instance.ReadShortcuts(GetType().Name, actionList);
		}

		/// <summary> Last setting of visibility </summary>
		public bool                ShowStatus { get; private set; }

		/// <summary> Method thet raises opening and closing of the window</summary>
		/// <remarks> This method is called when control gets visible or invisible without activation</remarks>
		public void CheckShowStatus()
        {
            if (CurrentShowStatus == ShowStatus || !Created) return;

			// Настройка видимости
			ShowStatus = !ShowStatus;
            if (ShowStatus)
            {
                OnShow();
                if (ContextMenu != null) ContextMenu.Opening += ContextMenu_Opening;
                actionList.UpdateEnabled = true;
                ActivityMonitor.RaiseNewDialog(this);
            }
            else
            {
				DockContainer dc = DockContainer;
		    	if(dc != null) dc.CloseAllFloatingPanels();
		    	actionList.UpdateEnabled = false;
                if (ContextMenu != null) ContextMenu.Opening -= ContextMenu_Opening;
                OnHide();
            }
            
			if (ShowStatusChanged != null) ShowStatusChanged(this, EventArgs.Empty);

        	ViewManager.Manager.UpdateHiddenMenu(this);
        }
        
        private bool CurrentShowStatus
        {
            get { return !_closing && ViewManager.IsOnScreen(this); }
        }

		private void ContextMenu_Opening(object sender, CancelEventArgs e)
		{
			 actionList.ForceUpdate();
		}

		/// <summary> Executed when window is opening</summary>
		protected internal virtual void OnShow()
		{
		}

		/// <summary> Executed when window is closing</summary>
		protected internal virtual void OnHide()
		{}

		/// <summary> Executed when window is closing</summary>
		protected internal virtual void OnClosing(CancelEventArgs e)
		{ }

		private bool _closing;
		/// <summary> Whether panel is only hidden instead of being closed</summary>
		public virtual bool HideOnClose
		{
			get { return false; }
		}
		
		internal void Close(bool saveInRecentViews)
		{
			DockContainer dc = DockContainer;
	        ViewRegistry.Category ct = ViewManager.Manager.ViewRegistry.GetCategory(GetType());
	        if (HideOnClose)
	        {
	        	if (ct != null && dc != null) ct.Prototype = dc.GetConfig();
	        	Parent = null;
	        	return;
	        }
	        
	        Application.Idle -= CheckShowStatus_Idle;
       		_closing = true;
	        CheckShowStatus();
	        foreach (object ctl in Controls)
	        {
	            (ctl as BasePanel)?.CheckShowStatus();
	        }
	        
	        if (ct != null)
	        {
				if (saveInRecentViews)
					ViewManager.Manager.ViewRegistry.GetCategory(GetType()).RemoveAndSaveInRecent(this);
				else
					ViewManager.Manager.ViewRegistry.GetCategory(GetType()).Remove(this);
	        }

	        
	        Parent = null;
	        
	        Dispose();
	        dc?.Dispose();
		}

		protected internal virtual void CopyConfiguration(BasePanel source)
		{}

		/// <summary> Resolve toolstrip's configuration work for current window</summary>
		protected internal virtual void OnToolBarVisibleChanged(bool visible)
		{}

		/// <summary> Get window caption </summary>
		public override string ToString()
		{
			return HeaderText;
		}
		
		/// <summary> Write windowState to XML writer</summary>
		public virtual void WriteState(XmlWriter state)
		{
			XmlSerializer xs = Serializer.Get(GetType());
			xs.Serialize(state, this, Serializer.Namespaces);
		}
		
		/// <summary> Read window state from XML element</summary>
		public virtual void ReadState(XmlElement state)
		{
			
		}
		
		
        private void CheckShowStatus_Idle(object sender, EventArgs e)
        {
        	CheckShowStatus();
        }
        
        /// <summary> Hide all controls that user has not access to </summary>
        /// <remarks> Called after authentication if this panel is active</remarks>
        public virtual void HideInaccessible()
        {}

		#region IShortcutsInfo Members
		/// <summary> Caption of short cuts owner</summary>
		public string OwnerName
		{
			get
			{
				return HeaderText;
			}
		}

		/// <summary> Whether the owner is active</summary>
		public bool Active
		{
			get
			{
				return DockContainer != null && DockContainer.Active;
			}
		}

		/// <summary> Control that holds the short cuts</summary>
		public Control ShortcutScopeControl
		{
			get { return this; }
		}
		#endregion
		
		#region IViewState implementation

		/// <summary> Returns property StoredTag to identify current view</summary>
		public virtual string StoredTag
		{
			get
			{
			    return null;
			}
		}
		#endregion


		/// <summary> Marks current view to be hot</summary>
		public bool Hot
		{
			get
			{
				return DockContainer != null && DockContainer.Hot;
			}
			protected set
			{
				if (Focused) value = false;
				
				// ReSharper disable once UseNullPropagation
				if (DockContainer != null)
					DockContainer.Hot = value;
			}
		}

		/// <summary> Resets the hot mark when the panel gets focus</summary>
		protected override void OnEnter(EventArgs e)
		{
			Hot = false;
			base.OnEnter(e);
		}
		
		
		#region Host component calls
		
		/// <summary> Automatically calls Refresh() method of this window</summary>
		public virtual void AutoRefresh()
		{ }

		/// <summary> Automatically calls Activate() method of this window</summary>
		public void AutoActivate()
		{
			ViewManager.Manager.Activate(this, false);
		}

		/// <summary> Automatically calls Data save method of this window</summary>
		public virtual void AutoSave()
		{ }

		#endregion

	}
}
