/*
 * A combo box for order quantities that lists preset quantities scaled by a multiplier and capped
 * at MaxValue. It accepts digits, plus K and M shorthand once the cap exceeds 1000. Every text
 * change is parsed and reformatted through the client's kilo-number helpers. Value reads the text
 * back as an integer, with 0 for anything unparsable, and every write reformats the text and
 * clamps it to MaxValue.
 */
namespace BRIRETO.Clients.WinForms.Controls {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows.Forms;
    using Classes;
    using System.Linq;
    using BRIRETO.Api;
    using BRIRETO.Api.Contracts;
    using BRIRETO.WinForms.Classes;

    public class QuantityEditor : ComboBox {
    private const string ZeroItemName = "None";
    private int _maxValue;
    private int _multiplier;

    public QuantityEditor() {
      // Two characters until MaxValue sets the length from its own digit count.
      MaxLength = 2;
    }

    public int Value {
      get {
        if (string.IsNullOrEmpty(Text.Trim())) {
          return 0;
        }

        try {
          // A '.' is allowed only with a K or M suffix: "1.5K" parses, while "1.5" reads as 0.
          if (Text.Contains(".")) {
            switch (Text.ToUpper()[Text.Length - 1]) {
              case 'K':
              case 'M':
                break;
              default:
                return 0;
            }
          }

          return (int)Classes.Global.Global.Client.Strings.ParseKiloNumber(Text).GetValueOrDefault();
        } catch {
          return 0;
        }
      }

      set {
        ApplyValue(value);
      }
    }

    [DefaultValue(false)]
    public bool ZeroItem { get;set;}

    public int MaxValue {
      get { return _maxValue; }
      set {
        if (_maxValue == value) return;

        _maxValue = value;

        // MaxLength becomes the cap's digit count: 5000 gives 4.
        if (_maxValue > 0) {
          MaxLength = _maxValue.ToString().Length;
        }

        CheckValue();
      }
    }

    void Init2() {
      if (ControlHelper.IsInRuntimeMode(this)) {
        Fill(1);
      }
    }
    
    /// <summary>
    /// The same multiplier again does nothing. _multiplier starts at 0, so the first Fill(1) always
    /// fills the list.
    /// </summary>
    public void Fill(int multiplier) {
      if (_multiplier == multiplier)
        return;

      _multiplier = multiplier;

      Refill();
    }

    private void Refill() {
      var text = Text;
      var qtys = new List<object>();

      // Only presets whose scaled value fits under MaxValue are listed; with a cap of 0, none are.
      foreach (int i in Classes.Global.Global.QuantityPred) {
        if (i * _multiplier <= MaxValue)
          qtys.Add(i * _multiplier);
      }

      Items.Clear();
      if (ZeroItem) Items.Add(0);
      Items.AddRange(qtys.ToArray());

      // The typed text survives the refill; an empty box becomes "0", shown as the zero item when
      // ZeroItem is set.
      Text = (text != string.Empty) ? text : "0";

      if (Text == "0" && ZeroItem) {
        Text = ZeroItemName;
      }
    }

    public void RemoveItemsOverMaxQty() {
      MaxValue = Hub.Instance.MaxOrderQty;
      // The matches are copied with ToList first, so Items is not changed while it is being
      // enumerated.
      Items.Cast<object>()
           .Where(item => {
                    int quantity;
                    return int.TryParse(item.ToString(), out quantity) && quantity > MaxValue;
           }).ToList().ForEach(i => Items.Remove(i));
    }

    private void CheckValue() {
      if (Value > MaxValue) {
        Value = MaxValue;
      }
    }

    protected override void OnCreateControl() {
      base.OnCreateControl();
      Init2();
    }

    protected override void OnKeyPress(KeyPressEventArgs e) {
      if ((e.KeyChar >= '0' && e.KeyChar <= '9') ||
          (e.KeyChar == Convert.ToChar(8)) ||
          (MaxValue > 1000 && (e.KeyChar == 'k' || e.KeyChar == 'm' || e.KeyChar == 'K' || e.KeyChar == 'M' || e.KeyChar == '.')) ) {

        base.OnKeyPress(e);
      } else {
        e.Handled = true;
      }
    }

    protected override void OnTextChanged(EventArgs e) {
      base.OnTextChanged(e);

      // Reformatting here sets Text and re-enters this handler; the second pass finds the text
      // already formatted and stops. Text with a '.' is left as typed until its K or M suffix arrives.
      string upper = Text.ToUpper();
      if (upper.Contains(".") && !upper.EndsWith("K") && !upper.EndsWith("M")) {
        return;
      }

      ApplyValue(Value);
    }

    protected override void OnFormat(ListControlConvertEventArgs e) {
      base.OnFormat(e);


      object item = e.ListItem;
      if (item is int) {
        var value = (int)item;

        e.Value = value != 0 ? FormatKiloNumber(value) : ZeroItemName;
      } else {
        e.Value = e.ListItem;
      }
    }

    private static string FormatKiloNumber(int value) {
      return Classes.Global.Global.Client.Strings.FormatKiloNumber(value);
    }

    public void UpdateAssetClass(AssetPolicyType ac) {
      MaxValue = (int) AssetClassConditions.GetPolicy(ac).MaxSupportedQuantity;
    }
    
    /// <summary>
    /// The caret goes to the end after a rewrite so typing continues after the number.
    /// </summary>
    private void ApplyValue(int value) {
      string valueStr = FormatKiloNumber(value);
      if (Text != valueStr) {
        Text = value == 0 && ZeroItem ? ZeroItemName : valueStr;

        SelectionStart = Text.Length;
        SelectionLength = 0;
      }

      CheckValue();
    }
  }
}
