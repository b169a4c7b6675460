/*
 * Lets a UITypeEditor run inside a tool strip dropdown. When the dropdown opens,
 * ToolStripDropDownUIEditorHost creates the editor and passes itself as the service provider, so
 * the editor gets this object as its IWindowsFormsEditorService and shows its control in the
 * dropdown. ToolStripTypeEditor is a dropdown button whose dropdown edits a color, starting from
 * white.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
	#region ToolStripDropDownUIEditorHost class
	/// <summary>
	/// Provides editor specific information to a dropdown.
	/// </summary>
	public class ToolStripDropDownUIEditorHost : ToolStripDropDown, System.IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
	{
		readonly Type _editorType;
		object _value;
		public ToolStripDropDownUIEditorHost(Type editorType,object value)
		{
			_editorType=editorType;
			_value=value;
		}
		protected override void OnOpened(EventArgs e)
		{
			System.Drawing.Design.UITypeEditor editor = Activator.CreateInstance(_editorType) as System.Drawing.Design.UITypeEditor;
			// The edited value replaces _value and becomes the starting value the next time the
			// dropdown opens.
			_value=editor.EditValue(this,_value);
		}
		public new object GetService(Type serviceType)
		{
			if(serviceType==typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
			{
				return this;
			}
			return base.GetService(serviceType);
		}
		#region System.Drawing.Design.IWindowsFormsEditorService Members

		public void CloseDropDown()
		{
			if(Visible)
			{
				Close();
			}
		}

		/// <summary>
		/// Replaces the dropdown's items with the editor's control and returns only once the
		/// dropdown is hidden, pumping messages meanwhile so the editor stays responsive.
		/// </summary>
		public void DropDownControl(Control control)
		{
			Items.Clear();
			Items.Add(new ToolStripControlHost(control));
			while(Visible)
			{
				Application.DoEvents();
			}
		}

		public DialogResult ShowDialog(Form dialog)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
	}
	#endregion
	#region ToolStripTypeEditor class
	public class ToolStripTypeEditor : ToolStripDropDownButton
	{
		protected override ToolStripDropDown CreateDefaultDropDown()
		{
			return new ToolStripDropDownUIEditorHost(typeof(System.Drawing.Design.ColorEditor),Color.White);
		}}
	#endregion
}
