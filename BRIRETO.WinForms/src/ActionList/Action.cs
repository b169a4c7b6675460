using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ActionList
{
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[DefaultProperty("Text")]
	[DefaultEvent("Click")]
	public class Action : Component,  ICloneable
	{
		public object Tag = null;

		internal ActionList ActionList;
		private object _executeOwner;
		private string _name = String.Empty;
		private bool _canLocalizeText;
		private bool _canLocalizeToolTip;
		private string _localizedText;
		private string _text;

		public DateTime IntroductionDate { get; set; } = DateTime.MinValue;

		public List<ActionSupportComponent> Components { get; } = new List<ActionSupportComponent>();

		internal ActionGroup Group => this.ActionList?.FindGroup(this);
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.Shortcut = Keys.None;
			base.Dispose(disposing);
		}

		private bool ShouldSerializeIntroductionDate()
		{
			return IntroductionDate != DateTime.MinValue;
		}

		public override string ToString()
		{
			return Text;
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		public static string GetComponentName(IComponent component, string defaultNameValue)
		{
			if (!String.IsNullOrEmpty(defaultNameValue)) {
				return defaultNameValue;
			}
			return component.Site == null ? String.Empty : (component.Site.Name ?? String.Empty);
		}

		public string Name {
			get {
				var oldName = _name;
				if (Site != null) {
					_name = Site.Name;
				}
				_name = GetComponentName(this, _name);
				if (_name != oldName) {
					ActionList?.OnNameChanged(this, oldName);
				}
				return _name;
			}
			set {
				var oldName = this.Name;
				this._name = value;
				if (Site != null) {
					Site.Name = value;
				}
				ActionList?.OnNameChanged(this, oldName);
			}
		}

		/// <summary>
		/// Get the text with autotranslation
		/// </summary>
		public string LocalizedText
		{
			get
			{
				if (_localizedText == null)
				{
					if (!_canLocalizeText)
						_localizedText = _text;
					else if (_text != null)
						_localizedText = Resources.LocalizeIf(_text);
					if (_localizedText == null)
						_localizedText = Name;
				}
				return _localizedText;
			}
		}

		/// <summary>
		/// Gets or sets a short description text that displays on a context button (or menu item, or toolbar button)
		/// </summary>
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Text
		{
			get { return _text ?? Name; }
			set
			{
				if(!String.IsNullOrEmpty(value) && value != _text)
				{
					_text = value;
					_canLocalizeText = !Resources.IsLocalized(_text);
					_localizedText = null;
					_localizedToolTip = null;
					OnPropChanged(asc =>
					{
						asc.SetText();
						asc.SetToolTipText();
					});
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the action is enabled
		/// </summary>
		private bool _enabled = true;
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					OnPropChanged(asc => asc.SetEnabled());
				}
			}
		}

		private bool ShouldSerializeEnabled()
		{
			return !_enabled;
		}

		/// <summary>
		/// Gets or sets whether the action is checked
		/// </summary>
		private bool _checked;
		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked != value)
				{
					_checked = value;
					OnPropChanged(asc => asc.SetChecked());
				}
			}
		}

		private bool ShouldSerializeChecked()
		{
			return _checked;
		}

		/// <summary>
		/// Gets or sets whether the action's components are visible
		/// </summary>
		private bool _visible = true;
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					OnPropChanged(asc => asc.SetVisible());
				}
			}
		}

		private bool ShouldSerializeVisible()
		{
			return !_visible;
		}

		public bool RefreshControlText { get; set; } = true;
		private bool ShouldSerializeRefreshControlText()
		{
			return !RefreshControlText;
		}

		/// <summary>
		/// Gets or sets a longer description text that displays as a tooltip when hovering over a context button.
		/// </summary>
		private string _localizedToolTip;

		public string LocalizedToolTipText
		{
			get
			{
				if (_localizedToolTip == null)
				{
					if (!_canLocalizeToolTip && _toolTipText != null)
						_localizedToolTip = _toolTipText;
					else
					{
						if (_toolTipText != null)
							_localizedToolTip = Resources.LocalizeIf(_toolTipText);
						else
							_localizedToolTip = RemoveSingleAmpersand(LocalizedText);
					}
				}
				return _localizedToolTip;
			}
		}

		internal static string RemoveSingleAmpersand(string value)
		{
			return String.IsNullOrEmpty(value) ? value : value.Replace("&&", "\u00A0\u00A0").Replace("&", "").Replace("\u00A0\u00A0", "&");
		}

		private string _toolTipText;

		[Localizable(true)]
		public string ToolTipText
		{
			get { return _toolTipText ?? Text; }
			set
			{
				if (_toolTipText != value)
				{
					_toolTipText = RemoveSingleAmpersand(value);
					_localizedToolTip = null;
					_canLocalizeToolTip = !Resources.IsLocalized(_toolTipText);
					OnPropChanged(asc => asc.SetToolTipText());
				}
			}
		}

		internal bool ShouldSerializeToolTipText()
		{
			return !String.IsNullOrEmpty(_toolTipText);
		}

		/// <summary>
		/// Gets the image list from which the component should retrieve its button image.
		/// </summary>
		public ImageList ImageList => this.ActionList?.Images;

		/// <summary>
		/// Image index of an image from the ImageList
		/// </summary>
		private int _imageIndex = -1;
		[TypeConverter(typeof(ImageIndexConverter))]
		[Editor(typeof(ImageMapEditor), typeof(UITypeEditor))]
		public int ImageIndex {
			get {
				if (_imageIndex > -1)
				{
					if (ImageList == null || _imageIndex >= ImageList.Images.Count)
						return -1;
				}
				return _imageIndex;
			}
			set {
				if (value > -1)
					_image = null;
				_imageIndex = value;

				_shownImage = null;
				RefreshImage();
			}
		}

		private bool ShouldSerializeImageIndex()
		{
			return _imageIndex != -1;
		}

		private Image _image;
		public Image Image
		{
			get { return _image; }
			set
			{
				_image = value;
				_imageIndex = -1;

				_shownImage = null;
				RefreshImage();
			}
		}

		private Image _overlayImage;
		public Image OverlayImage
		{
			get { return _overlayImage; }
			set
			{
				_overlayImage = value;
				_shownImage = null;
				RefreshImage();
			}
		}

		/// <summary>
		/// Overlay image index of an image from the ImageList
		/// </summary>
		private int _overlayImageIndex = -1;
		[TypeConverter(typeof(ImageIndexConverter))]
		[Editor(typeof(ImageMapEditor), typeof(UITypeEditor))]
		public int OverlayImageIndex
		{
			get
			{
				if (_overlayImageIndex > -1)
				{
					if (ImageList == null || _overlayImageIndex >= ImageList.Images.Count)
						return -1;
				}
				return _overlayImageIndex;
			}
			set
			{
				if (_overlayImageIndex != value)
				{
					if (value > -1)
						_overlayImage = null;
					_overlayImageIndex = value;
					_shownImage = null;
					RefreshImage();
				}
			}
		}

		private bool ShouldSerializeOverlayImageIndex()
		{
			return _overlayImageIndex != -1;
		}

		/// <summary>
		/// Indicates whether the overlay image should be used. If false, overlay image is not used.
		/// </summary>
		private bool _useOverlayImage;

		[DefaultValue(false)]
		public bool UseOverlayImage
		{
			get { return _useOverlayImage; }
			set
			{
				if (_useOverlayImage != value)
				{
					_useOverlayImage = value;
					_shownImage = null;
					RefreshImage();
				}
			}
		}

		private bool ShouldSerializeName() => !string.IsNullOrEmpty(this.Name);

		internal bool ShouldSerializeText()
		{
			return _text != null;
		}

		internal bool ShouldSerializeImage()
		{
			return Image != null;
		}

		internal bool ShouldSerializeOverlayImage()
		{
			return OverlayImage != null;
		}
		/// <summary>
		/// Gets or sets the action's shortcut
		/// </summary>
		private Keys _shortcut;
		public Keys Shortcut
		{
			get { return _shortcut; }
			set
			{
				if (this.Shortcut != value)
				{
					ActionActivityCatcher.AssignShortcut(this, value, _shortcut);
					_shortcut = value;
					OnPropChanged(asc => asc.SetShortcut());
				}
			}
		}

		private bool ShouldSerializeShortcut()
		{
			return _shortcut != Keys.None;
		}

		/// <summary>
		/// Gets or sets whether an assigned to a menu action should use a split button
		/// </summary>
		[DefaultValue(false)]
		public bool SplitButton { get; set; }

		/// <summary>
		/// Gets or sets whether to show the action as part of current control
		/// </summary>
		[DefaultValue(false)]
		public bool IsLocal { get; set; }

		/// <summary>
		/// Gets or sets whether an action has sub-items
		/// </summary>
		private bool _hasCases;
		public bool HasCases
		{
			get { return _hasCases; }
			set {
				if (_hasCases != value)
				{
					_hasCases = value;
					OnPropChanged(asc => asc.SetCases());
				}
			}
		}

		private bool ShouldSerializeHasCases()
		{
			return _hasCases;
		}

		/// <summary>
		/// Indicates whether an action's case button is checked, never marks it with CheckedMenuGlyph.
		/// </summary>
		private bool _customChecked;
		public bool CustomChecked
		{
			get { return _customChecked; }
			set {
				if (_customChecked != value)
				{
					_customChecked = value;
					OnPropChanged(asc => asc.SetCases());
				}
			}
		}

		private bool ShouldSerializeCustomChecked()
		{
			return _customChecked;
		}

		/// <summary>
		/// Indicates whether cases should be shown in a tree manner. Case as action is a tree parent; case as an object is a tree leaf.
		/// </summary>
		private bool _treeCases;
		public bool TreeCases
		{
			get { return _treeCases; }
			set
			{
				if (_treeCases != value)
				{
					_treeCases = value;
					OnPropChanged(asc => asc.SetCases());
				}
			}
		}

		private bool ShouldSerializeTreeCases()
		{
			return _treeCases;
		}

		private Func<IEnumerable<object>> _getCases;
		/// <summary>
		/// Gets or sets the current collection of cases
		/// </summary>
		private IEnumerable _cases;
		[Browsable(false)]
		public IEnumerable Cases
		{
			get
			{
				var getter = this._getCases;
				var e = getter == null ? null : (IEnumerable)getter();
				return e ?? this._cases;
			}
			set
			{
				if (!ReferenceEquals(this._cases, value))
				{
					if (_cases != null && value != null && EnumEquals(_cases, value))
						return;
					_cases = value;
					OnPropChanged(asc => asc.SetCases());
				}
			}
		}

		/// <summary>
		/// Gets or sets the current collection of cases using a getter function
		/// </summary>

		public void SetCasesFunc(Func<IEnumerable<object>> getCases)
		{
			_getCases = getCases;
			OnPropChanged(asc => asc.SetCases());
		}

		private bool ShouldSerializeCases()
		{
			//designer renders each item on it's own, we don't need to serialize the collection
			return false;
		}

		internal static bool EnumEquals(IEnumerable e1, IEnumerable e2)
		{
			if (ReferenceEquals(e1, e2)) return true;
			if (e1 == null || e2 == null) return false;
			var e1Enum = e1.GetEnumerator();
			var e2Enum = e2.GetEnumerator();
			while (true)
			{
				var m1 = e1Enum.MoveNext();
				var m2 = e2Enum.MoveNext();
				if ((m1 != m2)) return false;
				if (!m1) return true;
				if (!Equals(e1Enum.Current, e2Enum.Current)) return false;
			}
		}

		/// <summary>
		/// Gets or set the SelectedItem for the case dropdown, required for multi-selection
		/// </summary>
		private object _selectedCase;
		public object SelectedCase
		{
			get { return _selectedCase; }
			set
			{
				if (!Equals(_selectedCase, value))
				{
					_selectedCase = value;
					OnPropChanged(asc => asc.SetCases());
				}
			}
		}

		private bool ShouldSerializeSelectedCase()
		{
			//not serializable, default is null
			return false;
		}

		internal ActionCaseDetails GetDetails(object @case, string text)
		{
			if (this.CaseDetails != null)
			{
				var args = new ActionCaseDetails(false, true, @case, null, text, null);
				this.CaseDetails(this, args);
				return args;
			}
			if (@case is Action act)
			{
				return new ActionCaseDetails(act.Checked, act.Enabled, act, act.ShownImage, text, act.LocalizedToolTipText);
			}
			return null;
		}

		/// <summary>
		/// Type of Editor to be used for displaying this instance of an Action
		/// </summary>
		private Type _caseEditor;

		[DefaultValue(null)]
		public Type CaseEditor
		{
			get { return _caseEditor; }
			set {
				if (value == null || value.IsSubclassOf(typeof(UITypeEditor))) {
					_caseEditor = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether events (Click and Update) should be raised for descendant controls
		/// </summary>
		public bool AutoUsing { get; set; } = true;

		private bool ShouldSerializeAutoUsing()
		{
			return !AutoUsing;
		}

		private void OnPropChanged(Action<ActionSupportComponent> method)
		{
			this.Components.ForEach(method);
		}

		public void Add(Component component)
		{
			var support = this.Components.Find(c => c.Component == component);
			if (support == null)
			{
				support = this.ActionList.CreateSupport(this, component);
				if (support != null)
				{
					if (!this.DesignMode)
						support.Subscribe(OnClick);
					support.SetAll();
					this.Components.Add(support);
				}
			}
		}

		protected void OnItemRemoved(object sender, ToolStripItemEventArgs e)
		{
			this.ActionList.SetAction(e.Item, ActionList.NoAction);
		}

		internal void RefreshImage()
		{
			OnPropChanged(asc => asc.SetImage());
		}

		/// <summary>
		/// Image that is really used in action support components. Best ratio for speed is to call it from Update.
		/// </summary>
		private Image _shownImage;
		public Image ShownImage => this._shownImage ?? (this._shownImage = ImposeImages(GetImage(this._image, ImageIndex), this._useOverlayImage ? GetImage(OverlayImage, OverlayImageIndex) : null));

		private Image GetImage(Image image, int imageIndex)
		{
			if (image != null) return image;
			return imageIndex > -1 && imageIndex < this.ActionList.Images.Images.Count ? this.ActionList.Images.Images[imageIndex] : null;
		}

		private static Image ImposeImages(Image image, Image overlayImage)
		{
			if (overlayImage == null && image != null)
				return image;
			if (image == null)
				return null;
			var combinedImage = (Image)image.Clone();
			using (var graphicsHandler = Graphics.FromImage(combinedImage))
			{
				graphicsHandler.DrawImage(overlayImage, new Point(0, 0));
				return combinedImage;
			}
		}

		/// <summary>
		/// Executes an action, i.e. simulates the button press
		/// </summary>
		public void Execute()
		{
			this.OnClick(this, EventArgs.Empty);
		}


		/// <summary>
		/// Removes an action from the owning group
		/// </summary>
		public void Remove()
		{
			this.Group.Actions.Remove(this);
		}

		/// <summary>
		/// Removes the link to a component from the action
		/// </summary>
		public void Remove(Component component)
		{
			var support = this.Components.Find(c => c.Component == component);
			if (support != null)
			{
				if(!this.DesignMode)
					support.Unsubscribe(OnClick);
				this.Components.Remove(support);
			}
		}

		[DefaultValue(true)]
		public bool Configurable { get; set; } = true;

		public event EventHandler Click;

		/// <summary>
		/// Returns an owner of the last Execute call.
		/// </summary>
		public object GetExecuteOwner()
		{
			return _executeOwner;
		}

		public event EventHandler Update;
		public event CaseEventHandler CaseClick;
		public event CaseDetailsEventHandler CaseDetails;

		/// <summary>
		/// Raises the ActionList.Update in case the approporiate attribute is set.
		/// </summary>
		/// <param name="onlyOwn">Only this action needs to be updated.</param>
		internal void OnUpdate(bool onlyOwn) {
			if (this.ActionList.OwnerDisposed)
				return;
			if (this.ActionList.DesignAtRuntime)
			{
				this.Enabled = true;
				return;
			}
			if (Update != null)
			{
				Update(this, EventArgs.Empty);
			}
			else if (!onlyOwn)
			{
				this.ActionList.RaiseUpdate(this);
			}
		}

		/// <summary>
		/// Responds to a click on a descendant. Checks visibility and availability, call Update and raises the Click event.
		/// </summary>
		private void OnClick(object sender, EventArgs args) {
			if (ActionList.DesignAtRuntime || ActionList.OwnerDisposed)
				return;
			_executeOwner = sender;
			if(Click != null || ActionList.IsClickable)
			{
				OnUpdate(false);
				if (!Enabled || !Visible)
					return;
			}
			if(CaseClick == null)
				ActivityMonitor.RaiseNewEvent(this, sender);
			if (Click != null)
				Click(this, args);
			else
				ActionList.RaiseClick(this);
			OnUpdate(false);
		}

		internal void OnCaseClick(object sender, object obj)
		{
			if (ActionList.DesignAtRuntime || obj is Action || Equals(SelectedCase, obj) || ActionList.OwnerDisposed)
				return;
			ActivityMonitor.RaiseNewEvent(this, sender, obj);
			_executeOwner = null;
			SelectedCase = obj;
			CaseClick?.Invoke(this, obj);
		}

		public object Clone()
		{
			return new Action { Text = this.Text };
		}
	}
}
