/*
 * Extends the WinForms property grid so that, while Localized is on, each selected object's type
 * gets a LocalizedTypeDescriptionProvider registered once, and all of them are removed again when
 * localization is turned off or the grid is disposed. Assigning SelectedObject detaches the
 * PropertyChanged handler from the old object, assigns the new one with reflection and security
 * permissions asserted, and then attaches to it, so change notifications refresh the grid.
 * KeyHandler windows subclass the inner grid view and its child controls. When the selected
 * property carries OnlyNumericInputAttribute, CharPress drops typed characters that cannot belong
 * to a number. A context menu toggles the help pane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Controls
{
    public class PropertyGrid : System.Windows.Forms.PropertyGrid
    {
        /// <summary>
        /// Non-null exactly when Localized is true; lists the types that already have a provider,
        /// so each type is registered only once.
        /// </summary>
        private List<Type> _localizedTypes;
        /// <summary>
        /// Kept so RemoveProviders can unregister exactly the providers this grid added to the
        /// global TypeDescriptor.
        /// </summary>
        private readonly Dictionary<Type, TypeDescriptionProvider> _providers = new Dictionary<Type, TypeDescriptionProvider>();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiHelpPane;

        /// <summary>
        /// Runs the localized constructor first, then joins the designer container, so container
        /// must not be null.
        /// </summary>
        public PropertyGrid(System.ComponentModel.IContainer container) : this(true)
        {
            container.Add(this);
        }

        /// <summary>
        /// Describes the currently selected grid item; rebuilt on every selection change and read
        /// by CharPress.
        /// </summary>
        protected readonly PropertyInfo selectedInfo = new PropertyInfo();
        /// <summary>
        /// Holds the handlers for the lifetime of their source handles and lets
        /// Source_HandleDestroyed find the one to release.
        /// </summary>
        protected readonly List<KeyHandler> keyHandlers = new List<KeyHandler>();

        public PropertyGrid(bool localized = true)
        {
            InitializeComponent();

            // Hooks the view itself and the children it has now; ControlAdded covers editing
            // controls the view creates later.
            CreateKeyHandler(PropertyGridView);
            PropertyGridView.ControlAdded += PropertyGridView_ControlAdded;
            foreach (var c in PropertyGridView.Controls)
            {
                Control control = c as Control;
                CreateKeyHandler(control);
            }

            Localized = localized;
        }

        void PropertyGridView_ControlAdded(object sender, ControlEventArgs e)
        {
            CreateKeyHandler(e.Control);
        }

        /// <summary>
        /// Searches direct children and their children, matching by text or by type name.
        /// </summary>
        protected Control PropertyGridView
        {
            get
            {
                return Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(control.Controls.Cast<Control>())) // under Mono the view sits in a border control
                    .FirstOrDefault(control => control.Text == "PropertyGridView" || control.GetType().Name == "PropertyGridView");
            }
        }

        public bool Localized
        {
            get { return _localizedTypes != null; }
            set
            {
                // Providers are removed before the list is dropped; turning localization back on
                // starts with an empty list, so types are registered again on their next
                // selection.
                if (!value) { RemoveProviders(); }
                _localizedTypes = value ? (_localizedTypes ?? new List<Type>()) : null;
            }
        }

        private void RemoveProviders()
        {
            foreach (var pair in _providers) { TypeDescriptor.RemoveProvider(pair.Value, pair.Key); }
            _providers.Clear();
        }

        public new object SelectedObject
        {
            get { return base.SelectedObject; }
            set
            {
                // The provider is added before the base assignment so the grid reads the new
                // object's properties through it.
                if (value != null && Localized)
                {
                    var type = value.GetType();
                    if (!_localizedTypes.Contains(type))
                    {
                        var provider = new LocalizedTypeDescriptionProvider(type);
                        TypeDescriptor.AddProvider(provider, type);
                        _providers[type] = provider;
                        _localizedTypes.Add(type);
                    }
                }

                // Must run while base.SelectedObject still refers to the old object;
                // RegisterPropertyChangedEvent then reads the new one. For null, or for objects
                // without INotifyPropertyChanged, both calls do nothing.
                UnregisterPropertyChangedEvent();
                WithAllPermissions(() =>
                {
                    base.SelectedObject = value;
                });
                RegisterPropertyChangedEvent();
            }
        }

        public override void Refresh()
        {
            WithAllPermissions(base.Refresh);
        }

        public void ExpandAllGridItems()
        {
            WithAllPermissions(base.ExpandAllGridItems);
        }

        /// <summary>
        /// The reflection assert wraps the security assert, and each one is reverted in its own
        /// finally block, even when the action throws.
        /// </summary>
        private void WithAllPermissions(Action action)
        {
            WithReflectionPermission(() =>
            {
                WithSecurityPermission(action);
            });
        }

        private void WithReflectionPermission(Action action)
        {
            new System.Security.Permissions.ReflectionPermission(System.Security.Permissions.PermissionState.Unrestricted).Assert();
            try
            {
                action();
            }
            finally { System.Security.CodeAccessPermission.RevertAssert(); }
        }

        private void WithSecurityPermission(Action action)
        {
            new System.Security.Permissions.SecurityPermission(System.Security.Permissions.PermissionState.Unrestricted).Assert();
            try
            {
                action();
            }
            finally { System.Security.CodeAccessPermission.RevertAssert(); }
        }

        /// <summary>
        /// Any change reported by the selected object refreshes the whole grid through the
        /// overridden Refresh, so permissions are asserted again.
        /// </summary>
        void selectedObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Refresh();
        }

        void RegisterPropertyChangedEvent()
        {
            if (base.SelectedObject is System.ComponentModel.INotifyPropertyChanged notifyPropertyChanged) { notifyPropertyChanged.PropertyChanged += selectedObject_PropertyChanged; }
        }

        void UnregisterPropertyChangedEvent()
        {
            if (base.SelectedObject is System.ComponentModel.INotifyPropertyChanged notifyPropertyChanged) { notifyPropertyChanged.PropertyChanged -= selectedObject_PropertyChanged; }
        }

        /// <summary>
        /// Reading source.Handle creates the handle if needed; AssignHandle subclasses that window
        /// so its WM_CHAR messages pass through KeyHandler.WndProc.
        /// </summary>
        protected KeyHandler CreateKeyHandler(Control source)
        {
            KeyHandler handler = new KeyHandler(this, source);
            handler.AssignHandle(source.Handle);
            source.HandleDestroyed += new EventHandler(Source_HandleDestroyed);
            keyHandlers.Add(handler);
            return handler;
        }

        private void Source_HandleDestroyed(object sender, EventArgs e)
        {
            var source = sender as Control;
            if (source == null) { return; }

            // The break is required: removing from keyHandlers while the Where query enumerates it
            // would fail on the next step, so only the first handler for this source is released.
            foreach (var handler in keyHandlers.Where(handler => handler.Source == source))
            {
                handler.Source.HandleDestroyed -= Source_HandleDestroyed;
                handler.ReleaseHandle();
                keyHandlers.Remove(handler);
                break;
            }            
        }

        protected override void OnSelectedGridItemChanged(SelectedGridItemChangedEventArgs e)
        {            
            base.OnSelectedGridItemChanged(e);

            // Reset first so that category rows, which have no descriptor, leave no numeric
            // restriction from an earlier selection.
            selectedInfo.Reset();
            if (SelectedGridItem?.PropertyDescriptor == null) { return; }

            foreach (var attribute in SelectedGridItem.PropertyDescriptor.Attributes)
            {
                if (attribute.GetType() == typeof(OnlyNumericInputAttribute))
                {
                    selectedInfo.OnlyNumericInput = attribute as OnlyNumericInputAttribute;
                    continue;
                }
            }
        }

        /// <summary>
        /// Setting handled drops the character. Example with a culture whose decimal separator is
        /// ",": '7' and ',' pass, '.' and 'x' are dropped. The culture strings are compared to a
        /// one-character string, so a separator longer than one character never matches.
        /// </summary>
        protected void CharPress(KeyHandler sender, char character, ref bool handled)
        {
            if (selectedInfo.OnlyNumericInput == null) { return; }
            var ni = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            var c = character.ToString();

            if (!(char.IsControl(character) || char.IsDigit(character) || (c == ni.NumberDecimalSeparator) || (c == ni.PositiveSign) || (c == ni.NegativeSign)))
            {
                handled = true;
            }
        }

        #region PropertyGrid

        /// <summary>
        /// Syncs the check mark with HelpVisible each time the menu opens, because the pane can
        /// also be shown or hidden in code.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            tsmiHelpPane.Checked = HelpVisible;
        }

        private void tsmiHelpPane_Click(object sender, EventArgs e)
        {
            HelpVisible = !HelpVisible;
        }

        /// <summary>
        /// Marker attribute with no data; its presence alone turns on the filter in CharPress.
        /// </summary>
        [AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
        public sealed class OnlyNumericInputAttribute : Attribute { }

        protected class PropertyInfo
        {
            public OnlyNumericInputAttribute OnlyNumericInput;
            public void Reset()
            {
                OnlyNumericInput = null;
            }
        }

        /// <summary>
        /// Subclasses a native window to inspect WM_CHAR before the control sees it; every other
        /// message is forwarded unchanged.
        /// </summary>
        protected class KeyHandler : NativeWindow
        {
            const int WM_CHAR = 0x0102;

            public readonly Control Source;
            public readonly PropertyGrid Owner;

            public KeyHandler(PropertyGrid owner, Control source)
            {
                Owner = owner;
                Source = source;
            }
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == KeyHandler.WM_CHAR)
                {
                    // For WM_CHAR, WParam carries the character code.
                    var key = (char)m.WParam.ToInt32();
                    // Backspace (code 8) always passes without consulting CharPress.
                    if (key == (char)8) { base.WndProc(ref m); return; }
                    var handled = false;
                    Owner.CharPress(this, key, ref handled);
                    // An unhandled character is forwarded; a handled one returns without calling
                    // the base procedure, so the control never receives it.
                    if (!handled) { base.WndProc(ref m); return; }
                    return;
                }
                base.WndProc(ref m);
            }
        }

        protected override void OnSelectedObjectsChanged(EventArgs e)
        {

            base.OnSelectedObjectsChanged(e);
        }

        /// <summary>
        /// Climbs from the selected item to the top of the item tree; null when nothing is
        /// selected.
        /// </summary>
        GridItem Root
        {
            get
            {
                if (SelectedGridItem == null) { return null; }
                var grid = SelectedGridItem;
                while (grid.Parent != null) { grid = grid.Parent; }
                return grid;
            }
        }

        /// <summary>
        /// Depth-first search that descends only into category and root items and returns the first
        /// item whose descriptor name matches, or null.
        /// </summary>
        GridItem Find(GridItem parent, string Name)
        {
            foreach (GridItem item in parent.GridItems)
            {
                if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == Name) { return item; }

                if (item.GridItemType == GridItemType.Category || item.GridItemType == GridItemType.Root)
                {
                    GridItem childSearch = Find(item, Name);
                    if (childSearch != null) { return childSearch; }
                }
            }

            return null;
        }

        /// <summary>
        /// Selects the grid item whose descriptor name matches pi.Name and expands it if it can;
        /// exceptions during selection are swallowed and leave the selection as it was.
        /// </summary>
        public void SelectProperty(object Object, System.Reflection.PropertyInfo pi)
        {
            GridItem item = Find(Root, pi.Name);
            if (item == null) { return; }

            try
            {
                SelectedGridItem = item;
                if (item.Expandable) { item.Expanded = true; }
            }
            catch { }
        }
        #endregion



        /// <summary>
        /// Unhooks the selected object and unregisters the global providers before the base
        /// disposal; exceptions from disposal are swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    UnregisterPropertyChangedEvent();
                    RemoveProviders();

                    if (components != null) { components.Dispose(); }
                }
                base.Dispose(disposing);
            }
            catch { }
        }

        /// <summary>
        /// Designer-generated setup: builds the context menu with the help-pane item, wires its
        /// events and applies texts and layout from the class's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyGrid));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiHelpPane = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiHelpPane});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tsmiHelpPane
            // 
            this.tsmiHelpPane.Name = "tsmiHelpPane";
            resources.ApplyResources(this.tsmiHelpPane, "tsmiHelpPane");
            this.tsmiHelpPane.Click += new System.EventHandler(this.tsmiHelpPane_Click);
            // 
            // propertyGrid
            // 
            this.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this, "$this");
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
