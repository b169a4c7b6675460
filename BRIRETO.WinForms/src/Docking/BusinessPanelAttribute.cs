using System;
using System.IO;
using System.Reflection;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.WinForms.Docking
{
    /// <summary> Attribute that has standard attributes for window panel</summary>
    public class BusinessPanelAttribute: Attribute
    {
        /// <summary> Identifies a request for new view</summary>
        public const string NewViewRequest = "new";

        /// <summary> Identifies a request for new view by cloning</summary>
        public const string CloneViewRequest = "clone";

        /// <summary>Name of static method that creates new views</summary>
		/// <remarks> May be null if creating new views is not supported</remarks>
		public string CreateViewMethodName { get; set; } = NewViewRequest;

		/// <summary>Category of a window</summary>
		private string _category = string.Empty;

		/// <summary>Category of a window to which it-self is assigned</summary>
        /// <remarks>If windows cannot have subcategories, is the same as <see cref="Category"/></remarks> 
		private string _superCategory = string.Empty;

		/// <summary> Initializes a new instance</summary>
		public BusinessPanelAttribute(string category)
		{
			_category = category;
		}

		/// <summary> Whether the dock form of the window can be resized</summary>
		public bool CanResizeDockForm { get; set; } = true;

		/// <summary> Whether to show form after loading or waiting for operator to do that</summary>
		public bool ActivateInForm { get; set; }

		/// <summary> Default height of the window </summary>
		/// <remarks> -1 means that as deafult value is used</remarks>
		public int DefaultHeight { get; set; } = -1;

		/// <summary> Default width of the window </summary>
		/// <remarks> -1 means that as deafult value is used</remarks>
		public int DefaultWidth { get; set; } = -1;

		/// <summary> Whether the window can be single or multiple </summary>
		public MultipleMode MultipleMode { get; set; } = MultipleMode.Multiple;

		/// <summary> Localized category of the panel window</summary>
		public string Category
        {
        	get { return Resources.Localize(_category); }
        	set { _category = value; }
        }

		/// <summary> Whether to show the toolstrip when window is visible </summary>
		public bool DefaultShowTools { get; set; }

		/// <summary> Whether to merge menu with others in the MDI form</summary>
		public bool MergedMenu { get; set; }

		/// <summary> Whether the window can be single or multiple </summary>
		public bool Multiple => MultipleMode == MultipleMode.Multiple || MultipleMode == MultipleMode.MultipleExtendedMenu;

		/// <summary> Order for ordering panels in menu </summary>
        public int Order { get; set; }

        
		/// <summary> Occurs when after execute Show method the panel should be closed without any reaction to end user</summary>
		public bool ReleaseAutoShow { get; set; }

		/// <summary> Title to be used in main menu. </summary>
		/// <remarks> If not set, <see cref="Category"/> is used</remarks> 
		public string SuperCategory
        {
        	get { return string.IsNullOrEmpty(_superCategory) ? Category : Resources.Localize(_superCategory); }
            set { _superCategory = value; }
        }

        String _tabHeader;
		/// <summary> Title to be used as view's page control tab's header. If not set the Title is used</summary>
		public string TabHeader
		{
			get { return Resources.Localize(_tabHeader); }
			set { _tabHeader = value; }
		}

		/// <summary> Find static method with specified name and 1 argument of the panel and trying to pass original as a parameter</summary>
		/// <param name="panelType"></param>
		/// <returns>Null if no method found, BasePanel - otherwise</returns>
		public BasePanel CallNewViewRequest(Type panelType, BasePanel original)
		{
			if (String.IsNullOrEmpty(CreateViewMethodName))
				return null;

			if (CreateViewMethodName == CloneViewRequest && original != null)
			{
				StringWriter sw = new StringWriter();
				Serializer.Get(original.GetType()).Serialize(sw, original);
				StringReader sr = new StringReader(sw.ToString());
				return Serializer.Get(original.GetType()).Deserialize(sr) as BasePanel;
			}

			if (CreateViewMethodName == NewViewRequest || CreateViewMethodName == CloneViewRequest)
			{
				BasePanel result = Activator.CreateInstance(panelType) as BasePanel;
				new TryAttachPresenter(StaticAccess.GetInstance).TryAttach(result);
				return result;
			}

			MethodInfo callable = panelType.GetMethod(CreateViewMethodName, BindingFlags.Public | BindingFlags.Static);
			if (callable == null)
				throw new Exception("Invalid method name: " + panelType.Name + "." + CreateViewMethodName);

			try
			{
				return callable.Invoke(null, new object[] { original }) as BasePanel;
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

    }}
