/*
 * Hosts a UITypeEditor outside a property grid by acting as the IWindowsFormsEditorService that
 * the editor asks for. EditValue creates the popup form and hands it to the editor as service
 * provider. The editor then calls DropDownControl, which sizes the form around the editor's
 * control and shows it modally over the owner. The popup closes on Return, Escape, the OK or
 * Cancel buttons, a left mouse click on the form, or when another form becomes active. Only the
 * Cancel button sets IsCancelled, which makes EditValue give back the original value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BRIRETO.WinForms.Classes
{
    public class ModalDesignerForm : Form, IServiceProvider, IWindowsFormsEditorService
    {
        // External
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true)]
        public static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, bool fWaitAll, int dwMilliseconds, int dwWakeMask);
        // WinForms dialog support
        #region Editor Dialog Support

        /// <summary>
        /// So that derivatives can hook into his.
        /// </summary>
        protected override CreateParams CreateParams
        {
            // Style bits are OR-ed onto the base parameters, so everything the base form sets is
            // kept.
            get
            {
                // Found on msdn.microsoft.com in "Controls in the UI are AC -> resemble Toolbars" from 2007-04-11
                // Create the form as a popup form 
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= Win32Api.WS_EX_TOOLWINDOW;
                createParams.Style |= Win32Api.WS_BORDER | Win32Api.WS_POPUP;

                // Hook it into the parent windows.
                if (Parent != null)
                {
                    // The parent's handle becomes the native parent of the popup window when it is
                    // created.
                    createParams.Parent = Parent.Handle;
                }

                return createParams;
            }
        }

        protected override void OnMouseDown(MouseEventArgs me)
        {
            if (me.Button == MouseButtons.Left)
            {
                // Clicks dismiss the popup by hiding it rather than closing it; base mouse
                // handling still runs afterwards.
                Visible = false;
            }

            base.OnMouseDown(me);
        }

        /// <summary>
        /// Pumps messages while the form stays visible, calling MsgWaitForMultipleObjects with a
        /// 250 ms timeout between passes. It returns once any close path hides the form.
        /// </summary>
        public void DoModalLoop()
        {
            while (Visible)
            {
                Application.DoEvents();
                MsgWaitForMultipleObjects(0, System.IntPtr.Zero, true, 250, 255);
            }
        }
        /// <summary>
        /// Hooks the click-outside behaviour. Found on msdn.microsoft.com in "Controls in the UI are AC -> resemble Toolbars" from 2007-04-11
        /// </summary>
        /// <param name="m">The m.</param>
        protected override void WndProc(ref Message m)
        {
            // For WM_ACTIVATE, LParam carries the handle of the other window involved in the
            // activation change. The check runs only while the popup is showing.
            if ((m.Msg == Win32Api.WM_ACTIVATE) && (Visible))
            {
                if (m.LParam.ToInt32() != 0)
                {
                    Control parentControl = Control.FromHandle(m.LParam);

                    if (parentControl != null)
                    {
                        Form parentForm = parentControl.FindForm();

                        // When this popup is deactivated in favour of a window on another form, it
                        // hides itself and swallows the message, which gives the
                        // close-on-click-outside behaviour.
                        if ((parentForm.Handle != Handle) && (m.WParam.ToInt32() == Win32Api.WA_INACTIVE))
                        {
                            Visible = false;
                            return;
                        }
                    }
                }
            }

            base.WndProc(ref m);
        }
        #endregion
        
        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <typeparam name="EditorType">The type of the editor type.</typeparam>
        /// <param name="Owner">The owner.</param>
        /// <param name="Location">The location.</param>
        /// <param name="ShowOKCancel">if set to <c>true</c> [show ok cancel].</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static object EditValue<EditorType>(Form Owner, Point Location, bool ShowOKCancel, object value, Action<EditorType> init)
            where EditorType : UITypeEditor, new()
        {
            // The form must exist before the editor runs, because the editor reaches
            // DropDownControl through the service provider passed below.
            var f = new ModalDesignerForm(Owner, Location, ShowOKCancel);
            var editor = new EditorType();
            // init lets the caller configure the editor instance before it edits.
            if (init != null) init(editor);
            System.IServiceProvider isp = f;
            // The editor gets the form as its IServiceProvider, and through GetService it receives
            // the same form as IWindowsFormsEditorService.
            object val = editor.EditValue(isp, value);



            // The caller's original value wins only when buttons were shown and Cancel was
            // clicked; otherwise whatever the editor returned is passed back.
            if (ShowOKCancel && f.IsCancelled) { val = value; }
            f.Dispose();

            return val;
        }

        /// <summary>
        /// Edits the value without initializing the editor.
        /// </summary>
        public static object EditValue<EditorType>(Form Owner, Point Location, bool ShowOKCancel, object value)
            where EditorType : UITypeEditor, new()
        {
            return EditValue<EditorType>(Owner, Location, ShowOKCancel, value, null);
        }









        // Very simple form, nothing much here yet. 
        // The whole reason it's here is that this is a designer component which cannot run without a form.
        // Derives from Form for ease of use.




        private Button btnCancel;
        private Button btnOK;
        private Panel panelButtons;
        private readonly bool ShowOKCancel;
        /// <summary>
        /// Set only by btnCancel_Click and read by EditValue once the editor has returned.
        /// </summary>
        private bool IsCancelled = false;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ModalDesignerForm));
            panelButtons = new Panel();
            btnCancel = new Button();
            btnOK = new Button();
            panelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // panelButtons
            // 
            resources.ApplyResources(panelButtons, "panelButtons");
            panelButtons.Controls.Add(btnCancel);
            panelButtons.Controls.Add(btnOK);
            panelButtons.Name = "panelButtons";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // ModalDesignerForm
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            CancelButton = btnCancel;
            Controls.Add(panelButtons);
            Name = "ModalDesignerForm";
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK only closes the form; the editor's value is kept because IsCancelled stays false.
            Close();
        }

        public DialogResult ShowDialog(Form dialog)
        {
            // Shows the editor's own dialog modally over the owner of this popup.
            return dialog.ShowDialog(Owner);
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            IsCancelled = true;
            Close();
        }

        /// <summary>
        /// Owner and Location are applied after InitializeComponent, so they override values set
        /// from resources. StartPosition Manual keeps the form at Location instead of letting
        /// Windows place it.
        /// </summary>
        public ModalDesignerForm(Form Owner, Point Location, bool ShowOKCancel) : base()
        {
            InitializeComponent();
            this.Owner = Owner;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            TopMost = false;
            ShowInTaskbar = false;
            this.ShowOKCancel = ShowOKCancel;
            this.Location = Location;
        }

        #region IServiceProvider Members

        /// <summary>
        /// Only IWindowsFormsEditorService is answered by the form itself; every other request
        /// falls through to the base component's service lookup.
        /// </summary>
        public object GetService(Type serviceType)
        {
            // service IWindowsFormsEditorService should define close criteria
            if (serviceType == typeof(IWindowsFormsEditorService))
                return this;
            return base.GetService(serviceType);
        }
        #endregion

        #region IWindowsFormsEditorService Members

        /// <summary>
        /// Hack in those two key-presses to close the form..
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Return and Escape close the popup through CloseDropDown before the normal dialog-key
            // handling runs.
            if ((keyData == Keys.Return) || (keyData == Keys.Escape))
                CloseDropDown();

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Here for Debug Breakpoints only
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        public void CloseDropDown()
        {
            // Does nothing when a click or a deactivation has already hidden the popup.
            if (Visible)
                Close();
        }

        /// <summary>
        /// Sizing example: a 200×100 control with buttons shown and a 30-pixel button panel gives a
        /// client size of 202×132; without buttons the panel is hidden and the size is 202×102. The
        /// control is docked to fill and brought to the front, so it takes the space the other
        /// docked controls leave. ShowDialog blocks here until the popup closes.
        /// </summary>
        public void DropDownControl(Control control)
        {
            control.Dock = DockStyle.Fill;
            var size = control.Size;
            size.Width += 2;
            size.Height += 2 + (ShowOKCancel ? panelButtons.Height : 0);
            panelButtons.Visible = ShowOKCancel;

            ClientSize = size;

            Controls.Add(control);
            control.BringToFront();
            ShowDialog(Owner);
        }
        #endregion
    }
}
