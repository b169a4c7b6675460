/*
 * Lets components edited in the chart property dialog offer commands. An IVerbProvider supplies
 * DesignerVerbExt items. PropertyEditorSite acts as the component's site and menu command service,
 * and its Verbs property hands those items out after attaching the owning PropertyDialog to each.
 * A verb flagged to close the editor hides and closes that dialog before its handler runs.
 * SeriesListViewItem is a separate list row that shows one series' title and name.
 */
using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.WinForms;
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Dialogs
{
    /// <summary>An object that offers commands (verbs) in the chart's property dialog.</summary>
    public interface IVerbProvider : System.ComponentModel.IComponent
    {
        /// <summary>
        /// Read again every time the site's Verbs property is read, so it may yield fresh or reused
        /// verb objects.
        /// </summary>
        System.Collections.Generic.IEnumerable<DesignerVerbExt> Verbs { get; }

        /// <summary>
        /// Returned as the Name of the site that hosts this component.
        /// </summary>
        string Name { get; }
    }

    /// <summary>
    /// Verb support for chart designer.
    /// </summary>
    public class DesignerVerbExt : DesignerVerb
    {
        /// <summary>
        /// When true, Invoke hides and closes PropertyEditor before the handler passed to the
        /// constructor runs.
        /// </summary>
        public readonly bool ClosePropertyEditor;

        /// <summary>
        /// Filled in only when PropertyEditorSite.Verbs lists this verb. It stays null otherwise,
        /// and Invoke then skips the closing step even if ClosePropertyEditor is true.
        /// </summary>
        internal PropertyDialog PropertyEditor;

        public DesignerVerbExt(string Text, bool ClosePropertyEditor, EventHandler handler)
            : base(Text, handler)
        {
            this.ClosePropertyEditor = ClosePropertyEditor;
        }

        public override void Invoke()
        {
            // The dialog is hidden and closed first, and base.Invoke runs the handler afterwards.
            if (ClosePropertyEditor && PropertyEditor != null)
            {
                PropertyEditor.Visible = false;
                PropertyEditor.Close();
            }

            base.Invoke();
        }
    }

    /// <summary>
    /// Verb support for chart designer.
    /// </summary>
    internal class PropertyEditorSite : System.ComponentModel.ISite, IServiceProvider, IMenuCommandService
    {
        private readonly IVerbProvider _component;
        private readonly PropertyDialog _propertyDialog;

        public PropertyEditorSite(PropertyDialog propertyDialog, IVerbProvider component)
        {
            _component = component;
            _propertyDialog = propertyDialog;
        }

        #region ISite Members

        public System.ComponentModel.IComponent Component
        {
            get { return _component; }
        }

        public System.ComponentModel.IContainer Container
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public bool DesignMode
        {
            // Always reports run-time mode, never design mode.
            get { return false; }
        }

        public string Name
        {
            get { return _component.Name; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion ISite Members

        #region IServiceProvider Members

        /// <summary>
        /// Only IMenuCommandService is answered, with this site itself. Any other requested type
        /// yields null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IMenuCommandService))
                return this;

            return null;
        }

        #endregion IServiceProvider Members

        #region IMenuCommandService Members

        void IMenuCommandService.AddCommand(MenuCommand command)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IMenuCommandService.AddVerb(DesignerVerb verb)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuCommand IMenuCommandService.FindCommand(CommandID commandID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IMenuCommandService.GlobalInvoke(CommandID commandID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IMenuCommandService.RemoveCommand(MenuCommand command)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IMenuCommandService.RemoveVerb(DesignerVerb verb)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IMenuCommandService.ShowContextMenu(CommandID menuID, int x, int y)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        DesignerVerbCollection IMenuCommandService.Verbs
        {
            get
            {
                // A new collection is built on every read. Each verb gets this site's dialog
                // assigned, replacing any dialog set by an earlier read. A verb's closing target
                // is therefore the dialog of the site that listed it most recently.
                var col = new DesignerVerbCollection();

                // With no component, an empty collection is returned.
                if (_component != null)
                    foreach (DesignerVerbExt verb in _component.Verbs)
                    {
                        verb.PropertyEditor = _propertyDialog;
                        col.Add(verb);
                    }

                return col;
            }
        }

        #endregion IMenuCommandService Members
    }

    /// <summary>
    /// Panel item with associated series object.
    /// </summary>
    internal class SeriesListViewItem : ListViewItem
    {
        public BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase TimeSeries;

        public SeriesListViewItem(BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase TimeSeries)
        {
            this.TimeSeries = TimeSeries;

            // Called here so the row shows the series' title and name as soon as it is created.
            Update();
        }

        public void Update()
        {
            // Clearing first means repeated calls leave the title plus exactly one name column,
            // instead of appending another name each time.
            SubItems.Clear();

            this.Text = this.TimeSeries.Title;
            SubItems.Add(this.TimeSeries.Name);
        }
    }
}
