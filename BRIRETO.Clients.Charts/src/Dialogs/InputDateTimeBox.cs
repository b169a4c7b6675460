/*
 * Asks for a date, optionally with a time, in a small topmost modal box. The picked value is
 * written back through the ref parameter only when OK is pressed.
 */
#pragma warning disable CA2213
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Dialogs;

internal class InputDateTimeBox : Form
{
  public InputDateTimeBox() { InitializeComponent(); }

  public static bool Execute(Form Owner, bool ShowTime, ref DateTime dt)
  {
    using var frm = new InputDateTimeBox();
    // Without ShowTime the picker shows month, day and year only. With ShowTime a 24-hour
    // hours:minutes part is added after a space.
    var format = "MM/dd/yyyy";
    if (ShowTime)
      format += " HH:mm";
    frm.dateTimePicker1.CustomFormat = format;
    frm.dateTimePicker1.Value = dt;
    // On cancel, dt keeps its incoming value and the method returns false.
    if (frm.ShowDialog(Owner) != DialogResult.OK) return false;
    dt = frm.dateTimePicker1.Value;
    return true;
  }

  #region Windows Form Designer generated code

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    var resources = new ComponentResourceManager(typeof(InputDateTimeBox));
    label1 = new Label();
    dateTimePicker1 = new DateTimePicker();
    btnOK = new Button();
    btnCancel = new Button();
    SuspendLayout();
    // 
    // label1
    // 
    resources.ApplyResources(label1, "label1");
    label1.Name = "label1";
    // 
    // dateTimePicker1
    // 
    resources.ApplyResources(dateTimePicker1, "dateTimePicker1");
    dateTimePicker1.Format = DateTimePickerFormat.Custom;
    dateTimePicker1.Name = "dateTimePicker1";
    // 
    // btnOK
    // 
    btnOK.DialogResult = DialogResult.OK;
    resources.ApplyResources(btnOK, "btnOK");
    btnOK.Name = "btnOK";
    btnOK.UseVisualStyleBackColor = true;
    // 
    // btnCancel
    // 
    btnCancel.DialogResult = DialogResult.Cancel;
    resources.ApplyResources(btnCancel, "btnCancel");
    btnCancel.Name = "btnCancel";
    btnCancel.UseVisualStyleBackColor = true;
    // 
    // InputDateTimeBox
    // 
    AcceptButton = btnOK;
    resources.ApplyResources(this, "$this");
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    Controls.Add(btnCancel);
    Controls.Add(btnOK);
    Controls.Add(dateTimePicker1);
    Controls.Add(label1);
    FormBorderStyle = FormBorderStyle.FixedToolWindow;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "InputDateTimeBox";
    ShowInTaskbar = false;
    TopMost = true;
    ResumeLayout(false);
    PerformLayout();
  }

  private IContainer components;
  private Label label1;
  private DateTimePicker dateTimePicker1;
  private Button btnOK;
  private Button btnCancel;

  #endregion
}
#pragma warning restore CA2213
