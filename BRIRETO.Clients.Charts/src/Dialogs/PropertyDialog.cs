/*
 * Extends the base property dialog with Save as default and New area check boxes and a Cancel
 * button, and offers static entry points that set these controls up for each kind of edit. Each
 * entry point builds a dialog, puts the object into propertyGrid, shows or hides the extra
 * controls, relabels btnClose and shows the dialog modally. It reads the check boxes back only
 * when the result is OK. OnLoad then calls Relayout, which sizes the bottom panel and places the
 * buttons from whichever controls are visible, so visibility must be set before the dialog is
 * shown. Grid events give verb providers a site and pass property changes on to group drawing
 * objects.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Dialogs
{
    public class PropertyDialog : BRIRETO.WinForms.Dialogs.PropertyDialog
    {
        private System.ComponentModel.IContainer components;

        protected System.Windows.Forms.CheckBox chkSaveAsDefault;
        protected System.Windows.Forms.CheckBox chkNewArea;
        protected System.Windows.Forms.Button btnCancel;

        public PropertyDialog()
            : base()
        {
            this.InitializeComponent();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            if (!this.DesignMode)
            {
                this.Relayout();
            }
        }

        /// <summary>
        /// Save as default is shown only when saveDefault is true on entry, and Cancel is hidden,
        /// so btnClose is the only button. A result other than OK returns false and leaves
        /// saveDefault untouched. On OK, saveDefault is overwritten with the check box state, and
        /// the caller does the saving.
        /// </summary>
        public static bool EditChartObject(object someObject, string title, ref bool saveDefault)
        {
            using (PropertyDialog dlg = new PropertyDialog())
            {
                dlg.Text = title;
                dlg.propertyGrid.SelectedObject = someObject;
                dlg.chkNewArea.Visible = false;
                dlg.chkSaveAsDefault.Visible = saveDefault;
                
                dlg.propertyGrid.HelpVisible = false;
                dlg.btnCancel.Visible = false;

                dlg.btnClose.Text = Resources.Localize(@"Close");

                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;

                saveDefault = dlg.chkSaveAsDefault.Checked;

                return true;
            }
        }

        /// <summary>
        /// Edits a series before it is added. New area is enabled only while the main series has no
        /// assigned area, and shown only when the series scale is not None. On OK, defaults are
        /// saved here if requested, and createNewArea becomes true only if the box was both checked
        /// and shown, so a checked but hidden box yields false. Any other result brings the code
        /// editor panel to the front and returns false.
        /// </summary>
        public static bool EditNewSeries(TimeSeriesBase series, ref bool createNewArea)
        {
            using (PropertyDialog dlg = new PropertyDialog())
            {
                dlg.Text = series.Initialized ? series.Title : series.Name;
                dlg.propertyGrid.SelectedObject = series;

                dlg.chkNewArea.Enabled = (series.MainSeries.AssignedArea == null);
                dlg.chkNewArea.Checked = createNewArea;

                bool showCreateNewArea = series.Scale != AreaScale.None;
                dlg.chkNewArea.Visible = showCreateNewArea;

                dlg.btnClose.Text = Resources.Localize(@"OK");
                dlg.btnCancel.Text = Resources.Localize(@"Cancel");

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.chkSaveAsDefault.Checked)
                        ChartConfig.Instance.DefaultSeriesProperties.Save(series);

                    createNewArea = dlg.chkNewArea.Checked && showCreateNewArea;

                    return true;
                }
                else
                    ViewManager.Manager.BringToFront<CodeEditorPanel>();
            }
            return false;
        }

        /// <summary>
        /// A plain OK/Cancel edit of any object with both check boxes hidden; nothing is saved
        /// here.
        /// </summary>
        public static bool EditNew(object obj, string title)
        {
            using (PropertyDialog dlg = new PropertyDialog())
            {
                dlg.Text = title;
                dlg.propertyGrid.SelectedObject = obj;

                dlg.chkNewArea.Visible = false;
                dlg.chkSaveAsDefault.Visible = false;

                dlg.btnClose.Text = Resources.Localize(@"OK");
                dlg.btnCancel.Text = Resources.Localize(@"Cancel");

                return (dlg.ShowDialog() == DialogResult.OK);
            }
        }

        /// <summary>
        /// saveDefault starts as true so that the Save as default box is shown; drawing defaults
        /// then go into the same DefaultSeriesProperties store that series use.
        /// </summary>
        public static bool EditDrawingObject(DrawingObject drObj)
        {
            bool saveDefault = true;
            if (!EditChartObject(drObj, drObj.Title, ref saveDefault))
                return false;

            if (saveDefault)
                ChartConfig.Instance.DefaultSeriesProperties.Save(drObj);

            return true;
        }

        /// <summary>
        /// The top offset of the check box serves as the margin everywhere. Example: with space 8
        /// and a 23-pixel button, a one-row panel is 23 + 16 = 39 high; with both check boxes
        /// visible, two 17-pixel boxes give 17 + 17 + 24 = 58.
        /// </summary>
        private void Relayout()
        {
            // 1) панель кнопок
            int space = this.chkSaveAsDefault.Top;
            int panelHeight = this.btnClose.Height + space * 2;

            // Two rows are needed only when both check boxes are visible; otherwise the button
            // sets the height.
            bool showChkNewArea = this.chkNewArea.Visible && this.chkSaveAsDefault.Visible;

            if (showChkNewArea)
                panelHeight = this.chkNewArea.Height + this.chkSaveAsDefault.Height + 3 * space;

            // возможная максимальная ширина
            int panelWidth = System.Math.Max(chkNewArea.Right, chkSaveAsDefault.Right) + space;
            // The width starts right of whichever check box extends farther, visible or not, and
            // grows by each visible button plus a margin; the total becomes the panel's minimum
            // size.
            if (this.btnClose.Visible)
                panelWidth += this.btnClose.Width + space;
            if (this.btnCancel.Visible)
                panelWidth += this.btnCancel.Width + space;

            this.panel1.MinimumSize = new Size(panelWidth, panelHeight);
            this.panel1.Height = panelHeight;

            // 2) переразмещаем кнопки
            this.btnCancel.Top = this.btnClose.Top = this.chkSaveAsDefault.Top;

            // Buttons are right-aligned with a margin between them: Cancel at the far right with
            // Close to its left, or Close alone at the right when Cancel is hidden.
            if (this.btnCancel.Visible)
            {
                this.btnCancel.Left = this.panel1.Right - space - this.btnCancel.Width;
                this.btnClose.Left = this.btnCancel.Left - space - this.btnClose.Width;
            }
            else
                this.btnClose.Left = this.panel1.Right - space - this.btnClose.Width;
        }

        /// <summary>
        /// Only objects that provide verbs get a PropertyEditorSite, and that site is tied to this
        /// dialog.
        /// </summary>
        private void propertyGrid_SelectedObjectsChanged(object sender, System.EventArgs e)
        {
            var selObject = this.propertyGrid.SelectedObject as IVerbProvider;
            if (selObject != null)
            {
                selObject.Site = new PropertyEditorSite(this, selObject);
            }
        }

        /// <summary>
        /// Group drawing objects receive the descriptor of the changed property after the grid has
        /// set the value.
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (this.propertyGrid.SelectedObject is IGroupDrawingObject gObj)
            {
                gObj.PropertyValueChanged(e.ChangedItem.PropertyDescriptor);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyDialog));
            this.chkSaveAsDefault = new System.Windows.Forms.CheckBox();
            this.chkNewArea = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            this.propertyGrid.SelectedObjectsChanged += new System.EventHandler(this.propertyGrid_SelectedObjectsChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.chkSaveAsDefault);
            this.panel1.Controls.Add(this.chkNewArea);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.SetChildIndex(this.btnClose, 0);
            this.panel1.Controls.SetChildIndex(this.chkNewArea, 0);
            this.panel1.Controls.SetChildIndex(this.chkSaveAsDefault, 0);
            this.panel1.Controls.SetChildIndex(this.btnCancel, 0);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            // 
            // chkSaveAsDefault
            // 
            resources.ApplyResources(this.chkSaveAsDefault, "chkSaveAsDefault");
            this.chkSaveAsDefault.Name = "chkSaveAsDefault";
            this.chkSaveAsDefault.UseVisualStyleBackColor = true;
            // 
            // chkNewArea
            // 
            resources.ApplyResources(this.chkNewArea, "chkNewArea");
            this.chkNewArea.Name = "chkNewArea";
            this.chkNewArea.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PropertyDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "PropertyDialog";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
