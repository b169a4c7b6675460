/*
 * Shows a modal dialog for picking a custom bar period through a TimeframeControl and returns the
 * chosen Timeframe, or default(Timeframe) when the user does not confirm with OK. The constructor
 * seeds the control with the incoming period and its sub-period. Both Execute overloads create,
 * configure, show and dispose the form in one call.
 */
#pragma warning disable CA2213
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Dialogs;

internal class CustomTimeframeForm : DialogBase
{
  private const int POS_DELTA = 10;

  public CustomTimeframeForm(Timeframe timeframe, bool nLineBreakEnabled)
  {
    InitializeComponent();
    timeframeControl.Timeframe = timeframe;
    // When the incoming timeframe has no sub-period, the control starts from a one-minute
    // sub-period.
    timeframeControl.SubTimeframe = timeframe.SubTimeframe?.Value ?? new Timeframe(BarUnit.Minutes, 1);

    if (!nLineBreakEnabled)
    {
      timeframeControl.DisableNLineBreak();
      Height -= 50;
    }
  }

  public static Timeframe Execute(Timeframe timeframe, bool hasVolume, bool nLineBreakEnabled)
  {
    using var frm = new CustomTimeframeForm(timeframe, nLineBreakEnabled);
    frm.timeframeControl.VolumeEnabled = hasVolume;
    // This overload moves the dialog POS_DELTA pixels right and down from its starting position.
    // The other overload keeps that position and always leaves N-line-break enabled.
    frm.Top += POS_DELTA;
    frm.Left += POS_DELTA;
    return frm.ShowDialog() != DialogResult.OK ? default : frm.timeframeControl.Timeframe;
  }

  public static Timeframe Execute(Timeframe timeframe, bool hasVolume)
  {
    using var frm = new CustomTimeframeForm(timeframe, true);
    frm.timeframeControl.VolumeEnabled = hasVolume;
    return frm.ShowDialog() != DialogResult.OK ? default : frm.timeframeControl.Timeframe;
  }

  #region Windows Form Designer generated code

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    // InitializeComponent in this form never assigns components, so the null check is what lets
    // Dispose run without failing.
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
    var resources = new ComponentResourceManager(typeof(CustomTimeframeForm));
    panel1 = new Panel();
    btnCancel = new Button();
    btnOK = new Button();
    timeframeControl = new TimeframeControl();
    panel1.SuspendLayout();
    SuspendLayout();
    //
    // panel1
    //
    panel1.Controls.Add(btnCancel);
    panel1.Controls.Add(btnOK);
    resources.ApplyResources(panel1, "panel1");
    panel1.Name = "panel1";
    //
    // btnCancel
    //
    resources.ApplyResources(btnCancel, "btnCancel");
    btnCancel.DialogResult = DialogResult.Cancel;
    btnCancel.Name = "btnCancel";
    btnCancel.UseVisualStyleBackColor = true;
    //
    // btnOK
    //
    resources.ApplyResources(btnOK, "btnOK");
    btnOK.DialogResult = DialogResult.OK;
    btnOK.Name = "btnOK";
    btnOK.UseVisualStyleBackColor = true;
    //
    // timeframeControl
    //
    resources.ApplyResources(timeframeControl, "timeframeControl");
    timeframeControl.HideSessionBoundsCheckbox = false;
    timeframeControl.Name = "timeframeControl";
    timeframeControl.VolumeEnabled = true;
    //
    // CustomTimeframeForm
    //
    resources.ApplyResources(this, "$this");
    AutoScaleMode = AutoScaleMode.Font;
    Controls.Add(panel1);
    Controls.Add(timeframeControl);
    Name = "CustomTimeframeForm";
    panel1.ResumeLayout(false);
    ResumeLayout(false);
  }

  private IContainer components;
  private TimeframeControl timeframeControl;
  private Panel panel1;
  private Button btnCancel;
  private Button btnOK;

  #endregion
}
#pragma warning restore CA2213
