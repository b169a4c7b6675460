/*
 * A price up-down box that holds its value in an IPriceIntern, which parses, formats and steps the
 * price; the inner TextBox only ever shows that object's formatted text. Key and mouse handlers
 * keep the caret on a single digit so typing overwrites digits in place, and each text change is
 * parsed and reformatted. Plus and minus keys step by one tick, or flip the sign when MinValue
 * allows negatives. Live price updates for the tracked symbol can shrink the tick size to one
 * derived from the last price, kept in a static per-symbol cache shared by every instance.
 */
namespace BRIRETO.Clients.WinForms.Controls {

  using System;
  using System.Windows.Forms;
  using System.ComponentModel;
  using System.Globalization;
  using System.Drawing;
  using System.Collections.Generic;
  using Api;
  using Api.Contracts;
  using Api.Utils;

    public class PriceEditBox : UpDownBase {
    /// <summary>
    /// Default upper bound used by the four-argument SetParameters.
    /// </summary>
    public const double MaxPrice = 1000000.0;

    /// <summary>
    /// Smallest pseudo tick size seen per symbol; an entry is only ever replaced by a smaller
    /// value.
    /// </summary>
    private static readonly Dictionary<string, double> _tickSizes = new Dictionary<string, double>();

    /// <summary>
    /// The editing TextBox inside UpDownBase, found in the constructor; all reading and writing of
    /// the shown text goes through it.
    /// </summary>
    private readonly TextBox _textBox;
    private string _trackedEquitySymbol = null;
    private IPriceIntern _priceIntern;
    /// <summary>
    /// Stops a second "0" substitution when writing SelectedText inside the TextChanged handler
    /// raises TextChanged again.
    /// </summary>
    private bool _reparsing = false;
    /// <summary>
    /// Lets a lone "-" stay visible while the value is zero, since the formatted zero carries no
    /// sign.
    /// </summary>
    private bool _hasMinusWhenZero = false;
    /// <summary>
    /// Starts at double.MaxValue so the first derived tick size is always smaller.
    /// </summary>
    private double _assignedTickSize = double.MaxValue;

    public PriceEditBox() {
      // register event handlers
      KeyDown += new KeyEventHandler(this.priceEditBox_KeyDown);
      KeyUp += new KeyEventHandler(this.priceEditBox_KeyUp);
      KeyPress += new KeyPressEventHandler(this.priceEditBox_KeyPress);
      MouseUp += new MouseEventHandler(this.priceEditBox_MouseUp);
      TextChanged += new EventHandler(priceEditBox_TextChanged);
      Enter += new EventHandler(priceEditBox_Enter);

      // Picks the TextBox out of the child controls that UpDownBase creates.
      foreach (Control ctrl in Controls) {
        if (ctrl is TextBox) {
          _textBox = (TextBox)ctrl;
        }
      }

      // fix AutoSize
      base.AutoSize = false;


      // PriceIntern
      _priceIntern = CreatePriceIntern(4, 0, 0.0001, 0);
    }

    /// <summary>
    /// AutoSize always reads false and its setter ignores the assigned value, so the box keeps the
    /// size it is given.
    /// </summary>
    public override bool AutoSize {
      get {
        return false;
      }
      set {
        
      }
    }

    private static ITalriTia Client { get { return BRIRETO.Clients.WinForms.Classes.Global.Global.Client; } }

    /// <summary>
    /// The step is done inside IPriceIntern. Writing the formatted text raises TextChanged, but the
    /// text already matches the value, so no reparse follows.
    /// </summary>
    public override void DownButton() {
      _priceIntern.Dec();
      _textBox.Text = _priceIntern.ToString();
    }

    public override void UpButton() {
      _priceIntern.Inc();
      _textBox.Text = _priceIntern.ToString();
    }

    protected override void UpdateEditText() {
      _textBox.Text = _priceIntern.ToString();
    }

    /// <summary>
    /// With no modifiers, arrows and Backspace drop the one-digit selection, so adjustSelection on
    /// KeyUp can pick the digit at the new caret.
    /// </summary>
    private void priceEditBox_KeyDown(object sender, KeyEventArgs e) {
      if (e.Modifiers == 0) {
        if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left || e.KeyCode == Keys.Back) {
          _textBox.SelectionLength = 0;
          return;
        }
      }

      // Plus steps up only when negatives are not allowed; otherwise the key is ignored here.
      if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus) {
        if (_priceIntern.MinValue >= 0.0) {
          UpButton();
          return;
        }
        return;
      }

      // When negatives are not allowed, minus steps down; otherwise it starts or flips the sign.
      if (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus) {
        if (_priceIntern.MinValue >= 0.0) {
          DownButton();
          return;
        }

        // With everything selected, entry restarts as a bare "-"; TextChanged then sets
        // _hasMinusWhenZero.
        if (_textBox.SelectionLength == _textBox.Text.Length) {
          _textBox.Text = "-";
          _textBox.SelectionStart = 1;
          _textBox.SelectionLength = 0;
          return;
        }

        // change minus sign
        int rightFromSel = _textBox.Text.Length - _textBox.SelectionStart;
        // The caret keeps its distance from the right end because the sign changes the length. For
        // "12.50" with the caret at 3, rightFromSel is 2; the text becomes "-12.50" and the caret
        // moves to 4, still just before "50".
        _priceIntern.Value = -_priceIntern.Value;
        _textBox.Text = _priceIntern.ToString();

        int selStart = _textBox.Text.Length - rightFromSel;
        if (selStart < 0) selStart = 0;
        _textBox.SelectionStart = selStart;
        return;
      }
    }

    /// <summary>
    /// '.', ',' and space never insert text; they move the caret or step the value.
    /// </summary>
    private void priceEditBox_KeyPress(object sender, KeyPressEventArgs e) {
      if ("., ".IndexOf(e.KeyChar) != -1) {
        // Only with a bare caret inside the text: the character under it is selected so it can be
        // inspected.
        if (_textBox.SelectionStart < _textBox.Text.Length && _textBox.SelectionLength == 0) {
          _textBox.SelectionLength = 1;
          // If that character is a separator, the caret steps over it.
          if ("., ".IndexOf(_textBox.SelectedText) != -1) {
            _textBox.SelectionStart++;
          } else if ("/" == _textBox.SelectedText && _textBox.Text.IndexOfAny(new char[] { ',', '.' }) == -1) { 


              if (_textBox.Text.StartsWith("-")) {
              DownButton();
              }
              else {
                UpButton();
              }
              


            // The separator is looked up again in the text written by the step; if one now exists,
            // the caret lands just after it.
            int decSeparatorPos = _textBox.Text.IndexOfAny(new char[] { ',', '.' });
            if (decSeparatorPos == -1) {

              if (_textBox.Text.StartsWith("-")) {
                UpButton();
              }
              else {
                DownButton();
              }
              
            } else {
                _textBox.SelectionStart = decSeparatorPos + 1;
            }
          }
        }
        // Separators are always swallowed; the decimal point comes from the formatting alone.
        e.Handled = true;
        return;
      }

      // special backspace handling
      if (e.KeyChar == 8) {
        // Backspace to the right of the separator zeroes the selected digit instead of deleting
        // it, so the fraction keeps its length. For "12.345" with '4' selected at 4, the text
        // becomes "12.305" and the caret moves to 3, where KeyUp selects '3'.
        int sepAt = _textBox.Text.IndexOfAny(new char[] { '.', ',' });
        if (sepAt != -1) {
          if (sepAt < _textBox.SelectionStart) {
            _textBox.SelectionLength = 1;
            _textBox.SelectedText = "0";
            _textBox.SelectionStart -= 2;
            e.Handled = true;
            return;
          }
        }
      } else

      if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar)) {
        // Every character other than a digit or a control character is dropped.
        e.Handled = true;
      }
    }

    private enum SelectionSource { Mouse, Keyboard }

    private void priceEditBox_KeyUp(object sender, KeyEventArgs e) {
      adjustSelection(SelectionSource.Keyboard);
    }

    private void priceEditBox_MouseUp(object sender, MouseEventArgs e) {
      adjustSelection(SelectionSource.Mouse);
    }

    /// <summary>
    /// The colour is red for a negative value or a pending lone minus. A reparse runs only when the
    /// text differs from the formatted value, with any pending "-" prefix included.
    /// </summary>
    private void priceEditBox_TextChanged(object sender, EventArgs e) {
      ForeColor = System.Drawing.Color.FromKnownColor((_priceIntern.Value < 0.0 || _hasMinusWhenZero) ? KnownColor.Red : KnownColor.WindowText);

      // commit changes
      if (_textBox.Text != (_hasMinusWhenZero ? "-" : "") + _priceIntern.ToString()) { // value changed
        // An empty box counts as zero.
        if (_textBox.Text == "") {
          _priceIntern.Value = 0.0;
        } else if (_textBox.Text == "-") {
          // A lone "-" starts a negative entry at zero.
          _hasMinusWhenZero = true;
          _priceIntern.Value = 0.0;
        } else if (_textBox.TextLength == 1 && char.IsDigit(_textBox.Text, 0)) { // typed one digit in empty box
          // A single digit typed into an empty box is parsed directly, without IPriceIntern.
          _priceIntern.Value = double.Parse(_textBox.Text, CultureInfo.InvariantCulture.NumberFormat);
        } else if (!_priceIntern.FromString(_textBox.Text)) {
          // On a parse failure the selection is replaced by "0" once. That raises TextChanged
          // again, and _reparsing stops the nested call from substituting a second time.
          if (!_reparsing) {
            _reparsing = true;
            _textBox.SelectedText = "0";
          }
        }
        _reparsing = false;

        // The caret is saved because assigning Text resets it.
        int origStart = _textBox.SelectionStart;
        int origLen = _textBox.SelectionLength;

        // fix formatting
        string str = _priceIntern.ToString();
        // The "-" prefix survives only while the value is zero; any nonzero value clears the flag.
        if (_hasMinusWhenZero) {
          if (_priceIntern.Value == 0.0) {
            str = "-" + str;
          } else {
            _hasMinusWhenZero = false;
          }
        }

        // This raises TextChanged again, but the text now matches the formatted value, so the
        // nested call only recolours.
        _textBox.Text = str;
        ForeColor = System.Drawing.Color.FromKnownColor((_priceIntern.Value < 0.0 || _hasMinusWhenZero) ? KnownColor.Red : KnownColor.WindowText);

        //restore position
        _textBox.SelectionStart = origStart;
        _textBox.SelectionLength = origLen;
      }
    }

    /// <summary>
    /// Selecting all on entry lets the first key replace the whole value, and makes minus start a
    /// fresh negative entry.
    /// </summary>
    private void priceEditBox_Enter(object sender, EventArgs e) {
      _textBox.SelectAll();
    }

    /// <summary>
    /// Keeps a one-character selection on a digit so the next digit typed overwrites it.
    /// </summary>
    private void adjustSelection(SelectionSource source) {
      if (_textBox.SelectionLength == 0) {
        // '/' ends the digit area when present; otherwise the end of the text does.
        int lastDigitPos = _textBox.Text.IndexOf('/');
        if (lastDigitPos == -1) lastDigitPos = _textBox.TextLength;

        // A caret at or past the end stays there for whole numbers, so digits can be appended.
        // With a separator it moves back onto the last digit: "1.25" with the caret at 4 moves to
        // 3 and selects '5'.
        if (_textBox.SelectionStart >= lastDigitPos) {
          if (Math.Max(_textBox.Text.IndexOf('.'), _textBox.Text.IndexOf(',')) == -1) {
            _textBox.SelectionStart = lastDigitPos;
            return;
          } else {
            _textBox.SelectionStart = lastDigitPos - 1;
          }
        }

        if (char.IsDigit(_textBox.Text, _textBox.SelectionStart)) {
          _textBox.SelectionLength = 1;
        }
      } else {
        // A mouse selection always widens to the whole text; a keyboard selection is kept only if
        // it covers exactly one character.
        switch (source) {
          case SelectionSource.Mouse:
            _textBox.SelectAll();
            break;
          case SelectionSource.Keyboard:
            if (_textBox.SelectionLength != 1) {
              _textBox.SelectAll();
            }
            break;
        }
      }
    }

    [Description("get/set price value")]
    public double Price {
      // A missing value reads as 0.
      get { return _priceIntern.Value.GetValueOrDefault(); }
      // Each setter rewrites the text from IPriceIntern, so the box always shows the formatted
      // value.
      set {
        _priceIntern.Value = value;
        _textBox.Text = _priceIntern.ToString();
      }
    }

    [Description("get/set min price value")]
    public double MinValue {
      get { return _priceIntern.MinValue; }
      set {
        _priceIntern.MinValue = value;
        _textBox.Text = _priceIntern.ToString();
      }
    }

    [Description("get/set max price value")]
    public double MaxValue {
      get { return _priceIntern.MaxValue; }
      set {
        _priceIntern.MaxValue = value;
        _textBox.Text = _priceIntern.ToString();
      }
    }

    /// <summary>
    /// A failed parse is ignored; the box then shows whatever value IPriceIntern still holds.
    /// </summary>
    [Browsable(false)]
    public override string Text {
      get { return _priceIntern.ToString(); }
      set {
        _priceIntern.FromString(value);
        _textBox.Text = _priceIntern.ToString();
      }
    }

    /// <summary>
    /// Replaces the IPriceIntern entirely and clears _trackedEquitySymbol, so later price updates
    /// are ignored by CheckForNewTickSize.
    /// </summary>
    public void SetParameters(int priceFormat, int PriceMultiplier, double tickSize, double value, double minValue, double maxValue) {
      _priceIntern = CreatePriceIntern(priceFormat, PriceMultiplier, tickSize, value, minValue, maxValue);
      _textBox.Text = _priceIntern.ToString();
      _trackedEquitySymbol = null;
    }

    /// <summary>
    /// Uses the default range 0 to MaxPrice.
    /// </summary>
    public void SetParameters(int priceFormat, int PriceMultiplier, double tickSize, double value) {
      SetParameters(priceFormat, PriceMultiplier, tickSize, value, 0.0, MaxPrice);
    }

    /// <summary>
    /// Keeps the current MinValue and MaxValue.
    /// </summary>
    public void setParameters(int priceFormat, int PriceMultiplier, double tickSize, double value) {
      SetParameters(priceFormat, PriceMultiplier, tickSize, value, MinValue, MaxValue);
    }

    /// <summary>
    /// The client builds format and tick from the contract; the current range carries over.
    /// </summary>
    public void setParameters(IContract contract, double value) {
      _priceIntern = Client.Strings.CreatePriceIntern(contract, value, _priceIntern.MinValue, _priceIntern.MaxValue);
      _textBox.Text = _priceIntern.ToString();
    }

    public void AssignTrackingContract(IContract contract) {
      _trackedEquitySymbol = null;
    }

    #region Tick Size

    /// <summary>
    /// Returns the smallest of the contract tick, the tick derived from the last price and the
    /// cached tick. With contract tick 0.01 and last price 0.5, the derived 0.001 wins.
    /// </summary>
    private static double GetBestTickSize(IContract contract) {
      double tickSize = contract.TickSize;

      if (contract.CurrentPrice != null) {
        double alternateTickSize = GetTicketSizeFromLastPrice(contract.CurrentPrice.LastPrice);
        if (alternateTickSize < tickSize)
          tickSize = alternateTickSize;
      }

      double priceCheckedTickSize;
      if (_tickSizes.TryGetValue(contract.Symbol, out priceCheckedTickSize)) {
        if (priceCheckedTickSize < tickSize)
          tickSize = priceCheckedTickSize;
      }

      return tickSize;
    }

    /// <summary>
    /// Prefers the cached tick for the symbol, then the contract tick, and uses 0 for a null
    /// contract.
    /// </summary>
    public void SetMinValueToTickSize(IContract contract) {
      if (contract != null && _tickSizes.ContainsKey(contract.Symbol)) {
        MinValue = _tickSizes[contract.Symbol];
      } else {
        MinValue = contract == null ? 0.0 : contract.TickSize;
      }
    }

    /// <summary>
    /// Subscribes once the control exists and unsubscribes in Dispose; with no Client, no price
    /// updates arrive.
    /// </summary>
    protected override void OnCreateControl() {
      base.OnCreateControl();

      if (Client != null) {
        Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
      }
    }

    private void TalriTia_OnPriceChanged(ITalriTia sender, PriceChangedEventArgs e) {
      CheckForNewTickSize(e.Contract, e.Price);
    }

    /// <summary>
    /// The derived tick is applied only if it is smaller than the contract tick, than this box's
    /// last assigned tick and than the cached entry.
    /// </summary>
    private void CheckForNewTickSize(IContract contract, IPrice price) {
      if (_trackedEquitySymbol == null || _trackedEquitySymbol != contract.Symbol || contract.CurrentPrice == null) {
        return;
      }

      var tickSize = contract.TickSize;
      var pseudoTickSize = GetTicketSizeFromLastPrice(price.LastPrice);
      if (pseudoTickSize >= tickSize || pseudoTickSize >= _assignedTickSize) return;

      double interestingTickSize;
      if (_tickSizes.TryGetValue(contract.Symbol, out interestingTickSize)) {
        if (pseudoTickSize >= interestingTickSize) {
          return;
        } else {
          _tickSizes[contract.Symbol] = pseudoTickSize;
        }
      } else {
        _tickSizes.Add(contract.Symbol, pseudoTickSize);
      }

      _assignedTickSize = pseudoTickSize;
      // The digit count is the string length minus the "0." prefix: for 0.001 it is 5 - 2 = 3. The
      // current Price carries over.
      _priceIntern = CreatePriceIntern((pseudoTickSize.ToString()).Length - 2, 0, pseudoTickSize, Price);
      _textBox.Text = _priceIntern.ToString();

    }

    IPriceIntern CreatePriceIntern(int priceFormat, int priceMultiplier, double tickSize, double value) {
      return Client.Strings.CreatePriceIntern(priceFormat, priceMultiplier, tickSize, value);
    }

    IPriceIntern CreatePriceIntern(int priceFormat, int priceMultiplier, double tickSize, double value, double minValue, double maxValue) {
      return Client.Strings.CreatePriceIntern(priceFormat, priceMultiplier, tickSize, value, minValue, maxValue);
    }

    /// <summary>
    /// aka PseudoTickSize
    /// </summary>
    private static double GetTicketSizeFromLastPrice(double price) {
      // A price of 1 or more gives 2 decimals (0.01), 0.1 up to 1 gives 3 (0.001), and below 0.1
      // gives 4 (0.0001).
      int digitsAfterComaMoreThanTickSizeDesc = 2 +
        (price < 1.0 ? 1 : 0) +  // 0.XX
        (price < 0.1 ? 1 : 0);   // 0.00X

      var tickSizeForLastPrice = 1.0 / Math.Pow(10.0, digitsAfterComaMoreThanTickSizeDesc);

      return tickSizeForLastPrice;
    }

    
    #endregion

    /// <summary>
    /// The client's event holds a reference to this control, so the handler is removed before
    /// disposal.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (Client != null) {
        Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
      }

      base.Dispose(disposing);
    }
  }
}
