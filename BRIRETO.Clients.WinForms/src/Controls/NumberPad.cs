/*
 * A keypad control that turns button clicks into one number. Digit buttons report the number on
 * their face, the zero button reports 0 and the default button reports -1. Each number is stored
 * in Selected and raised through NumberSelected. Assigning Options relabels the nine digit
 * buttons.
 */
namespace BRIRETO.Clients.WinForms.Controls {
  using System;
  using Panels.Dom;
  using System.Windows.Forms;

    public partial class NumberPad : UserControl {
    public delegate void NumberSelectedDelegate(int number);

    public NumberPad() {
      InitializeComponent();
    }

    private void btnDefault_Click(object sender, EventArgs e) {
      Fire(-1);
    }

    private void btnZero_Click(object sender, EventArgs e) {
      Fire(0);
    }

    private void buttonN_Click(object sender, EventArgs e) {
      Fire(int.Parse((sender as Button).Text));
    }

    private void Fire(int number) {
      this.Selected = number;
      if (NumberSelected != null)
        NumberSelected(number);
    }
    public event NumberSelectedDelegate NumberSelected;

    private DomOptions _Options;
    public DomOptions Options {
      get { return _Options; }
      set {
        _Options = value;
        SetOptions();
      }
    }

    /// <summary>
    /// -2 means no button has been pressed yet, which keeps it apart from the -1 sent by the
    /// default button.
    /// </summary>
    public int Selected = -2;

    private void NumberPad_Load(object sender, EventArgs e) {

      
    }

    private void SetOptions() {
      for (int i = 1; i <= 9; i++) {
        Controls.Find("btnNumber" + i, true)[0].Text = Options.NumPadNumbers[i - 1].ToString();
      }
    }
  }
}
