using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Controls
{
    /// <summary>One price editor whose value is a factor from a base price (or an exact price).</summary>
    public class PriceSelector
    {
        public Label CaptionLabel;
        /// <summary>The leg is a limit (profit side) rather than a stop (loss side).</summary>
        public bool IsLimit;
        public PriceEditBox PriceEditor;
        public bool CanSetExactPrice;
        public bool MinValueToTickSize;
        public bool IsBuy;
        /// <summary>The value in the units of the selector's price type.</summary>
        public double Factor;
    }

    /// <summary>
    /// Holds the factors of its price editors in one price type (points, ticks, currency or exact
    /// price), converts them when the type changes, and offers the types in a context menu.
    /// </summary>
    public class PriceEditorTypeSelector : Component
    {
        private PriceSelector[] _selectors = new PriceSelector[0];
        private IContract _contract;
        private ContextMenuStrip _menu;

        public PriceEditorTypeSelector()
        {
        }

        public PriceEditorTypeSelector(IContainer container) : this()
        {
            container.Add(this);
        }

        public event EventHandler Changed;

        public bool SkipUpdatingFactorEditors { get; set; }

        public BracketPriceType PriceType { get; private set; }

        public PriceSelector[] Selectors
        {
            get => _selectors;
            set
            {
                foreach (var s in _selectors.Where(s => s.PriceEditor != null))
                    s.PriceEditor.TextChanged -= Editor_TextChanged;
                _selectors = value ?? new PriceSelector[0];
                foreach (var s in _selectors.Where(s => s.PriceEditor != null))
                    s.PriceEditor.TextChanged += Editor_TextChanged;
            }
        }

        public double this[int index]
        {
            get => _selectors[index].Factor;
            set => SetFactor(_selectors[index], value);
        }

        public double this[PriceEditBox editor]
        {
            get => Find(editor).Factor;
            set => SetFactor(Find(editor), value);
        }

        private PriceSelector Find(PriceEditBox editor) => _selectors.First(s => s.PriceEditor == editor);

        private void SetFactor(PriceSelector selector, double value)
        {
            selector.Factor = value;
            SetFactorEditorValue(selector.PriceEditor, value);
        }

        /// <summary>Sets the contract and the price type; held factors are converted to the new type.</summary>
        public void SetOptions(IContract contract, BracketPriceType priceType)
        {
            _contract = contract;
            if (priceType != PriceType)
            {
                foreach (var s in _selectors)
                    s.Factor = FromPoints(s, ToPoints(s, s.Factor, PriceType), priceType);
                PriceType = priceType;
            }
            foreach (var s in _selectors.Where(s => s.PriceEditor != null))
            {
                s.PriceEditor.TextChanged -= Editor_TextChanged;
                ConfigureEditor(s);
                s.PriceEditor.TextChanged += Editor_TextChanged;
            }
            if (_menu != null)
                foreach (ToolStripMenuItem item in _menu.Items)
                    item.Checked = (BracketPriceType)item.Tag == PriceType;
        }

        private void ConfigureEditor(PriceSelector s)
        {
            var editor = s.PriceEditor;
            var value = s.Factor;
            switch (PriceType)
            {
                case BracketPriceType.FactorInCurrency:
                    if (_contract == null)
                        editor.setParameters(2, 0, 0.01, value);
                    else
                        editor.setParameters(2, _contract.PriceMultiplier, _contract.TickSize * _contract.ContractSize, value);
                    break;
                case BracketPriceType.FactorInTicks:
                    editor.setParameters(0, 0, 1, value);
                    break;
                default:
                    if (_contract == null)
                        editor.setParameters(4, 0, 0.0001, value);
                    else
                        editor.setParameters(_contract, value);
                    break;
            }
            if (s.MinValueToTickSize && !(PriceType == BracketPriceType.ExactPrice && s.CanSetExactPrice))
            {
                if (PriceType == BracketPriceType.FactorInTicks)
                    editor.MinValue = 1;
                else
                    editor.SetMinValueToTickSize(_contract);
            }
            SetFactorEditorValue(editor, value);
        }

        private double ReferencePrice => _contract?.CurrentPrice?.LastPrice ?? 0;

        private static double Direction(PriceSelector s) => (s.IsLimit ? 1 : -1) * (s.IsBuy ? 1 : -1);

        private double ToPoints(PriceSelector s, double value, BracketPriceType type)
        {
            switch (type)
            {
                case BracketPriceType.FactorInCurrency: return value / (_contract?.ContractSize ?? 1);
                case BracketPriceType.FactorInTicks: return value * (_contract?.TickSize ?? 1);
                case BracketPriceType.ExactPrice: return !s.CanSetExactPrice || value == 0 ? value : (value - ReferencePrice) * Direction(s);
                default: return value;
            }
        }

        private double FromPoints(PriceSelector s, double points, BracketPriceType type)
        {
            switch (type)
            {
                case BracketPriceType.FactorInCurrency: return points * (_contract?.ContractSize ?? 1);
                case BracketPriceType.FactorInTicks: return _contract == null || _contract.TickSize == 0 ? points : Math.Round(points / _contract.TickSize);
                case BracketPriceType.ExactPrice: return s.CanSetExactPrice ? ReferencePrice + points * Direction(s) : points;
                default: return points;
            }
        }

        /// <summary>The value the editor shows for its held factor.</summary>
        public double CalculateFactorEditorValue(PriceEditBox editor) => Find(editor).Factor;

        public void SetFactorEditorValue(PriceEditBox editor, double value)
        {
            if (!SkipUpdatingFactorEditors && editor != null)
                editor.Price = value;
        }

        /// <summary>Takes the editor's value as its factor.</summary>
        public void UpdatePrices(PriceEditBox editor)
        {
            if (editor != null)
                Find(editor).Factor = editor.Price;
        }

        private void Editor_TextChanged(object sender, EventArgs e)
        {
            UpdatePrices(sender as PriceEditBox);
            Changed?.Invoke(sender, e);
        }

        /// <summary>Builds the menu of price types; a given handler replaces the own switch of type.</summary>
        public void FillContextMenu(EventHandler onClick)
        {
            _menu = new ContextMenuStrip();
            foreach (BracketPriceType type in Enum.GetValues(typeof(BracketPriceType)))
            {
                if (type == BracketPriceType.ExactPrice && !_selectors.Any(s => s.CanSetExactPrice))
                    continue;
                var item = new ToolStripMenuItem(Resources.Localize(type.ToString().ExpandCamelCasing())) { Tag = type, Checked = type == PriceType };
                item.Click += onClick ?? MenuItem_Click;
                _menu.Items.Add(item);
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            SetOptions(_contract, (BracketPriceType)((ToolStripItem)sender).Tag);
            Changed?.Invoke(this, e);
        }

        public void SetContextMenuHolders(Control[] holders)
        {
            foreach (var holder in holders)
                holder.ContextMenuStrip = _menu;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _menu?.Dispose();
            base.Dispose(disposing);
        }
    }
}
