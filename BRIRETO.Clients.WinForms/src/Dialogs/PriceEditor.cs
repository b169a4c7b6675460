/*
 * Pops up one or two scrolling columns of prices spaced Step apart and reports the rows chosen
 * through Finished. Run centers each column with Go; arrow buttons, a 33 ms timer and the mouse
 * wheel shift each column's Base through Scroll, and RefreshItems rebuilds its rows. Clicking a
 * row or pressing Enter commits, Escape or deactivation reports nulls, and price updates only
 * repaint the high, low and last marks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class PriceEditor : Form
    {
        /// <summary>
        /// These bound the primary column only; the secondary column is never clamped.
        /// </summary>
        public double MaxValue = double.MaxValue;
        public double MinValue = double.MinValue;

        private readonly bool ShowSecondary;

        /// <summary>
        /// Step applied on each timer tick while an arrow button is held; zero stops it.
        /// </summary>
        private double Delta, Delta2;
        private readonly double OriginalPrice, OriginalPrice2;
        /// <summary>
        /// Null is what Finished receives when the edit is cancelled.
        /// </summary>
        private double? Price = 0, Price2 = 0;
        /// <summary>
        /// Value of the bottom row; each row above it is one Step higher.
        /// </summary>
        private double Base, Base2;
        private readonly double Step;
        readonly IContract _contract;
        readonly PriceType? OffsetType;

        private readonly StringFormat m_fmt = new StringFormat();

        private ITalriTia Client { get { return Global.Client;} }

        public PriceEditor()
        {
            InitializeComponent();
        }

        public PriceEditor(double price, double price2, bool showSecondary, object tag, double tick, IContract contract) :
            this(price, price2, showSecondary, tag, tick, contract, null)
        {
        }

        public PriceEditor(double price, double price2, bool showSecondary, object tag, double tick, IContract contract, PriceType? offsetType)
            : this()
        {
            OffsetType = offsetType;
            OriginalPrice = price;
            OriginalPrice2 = price2;
            ShowSecondary = showSecondary;
            if (OffsetType != null)
            {
                // Offset mode uses one tick for points, GetCurrencyStep for currency and 1 for
                // percent; otherwise the caller's tick is used.
                Step = (OffsetType == PriceType.Points ? contract.TickSize : (OffsetType == PriceType.Currency ? GetCurrencyStep(contract) : 1));
            }
            else
            {
                Step = tick;                
            }
            Tag = tag;
            lbItems.MouseWheel += lbItems_MouseWheel;
            lbItems2.MouseWheel += lbItems_MouseWheel;
            m_fmt.Alignment = StringAlignment.Center;
            _contract = contract;

            panel2.Visible = ShowSecondary;
            labelPrice.Visible = ShowSecondary;
            if (ShowSecondary)
            {
                // Equal minimum and maximum widths lock the form to one button width, or two plus
                // 10 pixels when the secondary column is shown.
                MinimumSize = new Size(btnDown.Width * 2 + 10, MinimumSize.Height);
                MaximumSize = new Size(btnDown.Width * 2 + 10, MaximumSize.Height);
            }
            else
            {
                MinimumSize = new Size(btnDown.Width, MinimumSize.Height);
                MaximumSize = new Size(btnDown.Width, MaximumSize.Height);
            }

        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Removed again in PriceEditor_Closing.
            if (!DesignMode)
            {
                Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
            }
        }
        
        private void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs e)
        {
            // Rows keep their values; repainting refreshes only the high, low and last colors.
            if (_contract.ID == e.Contract.ID)
            {
                lbItems.Invalidate();        
                lbItems2.Invalidate();
            }
        }

        public event OnFinishedDelegate Finished;
        public delegate void OnFinishedDelegate(double? Price, double OriginalPrice, double? Price2, double OriginalPrice2, object Tag);

        #region Scroll functions

        private void btnUp_Click(object sender, EventArgs e)
        {
            Scroll(-Step, sender==btnUp2);
            // Focus returns to the list because the mouse wheel picks its column by which list is
            // focused.
            if (sender == btnUp)
                lbItems.Focus();
            else lbItems2.Focus();            
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            Scroll(Step, sender == btnDown2);
            if (btnDown == sender)
                lbItems.Focus();
            else lbItems2.Focus();
        }

        private void btnUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender == btnUp)
            {
                Delta = Step;    
            }
            else
            {
                Delta2 = Step;    
            }
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender == btnUp)
            {
                Delta = 0;    
            }
            else
            {
                Delta2 = 0;    
            }
        }

        private void btnDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender == btnDown)
            {
                Delta = -Step;    
            }
            else
            {
                Delta2 = -Step;    
            }
            
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender == btnDown)
            {
                Delta = 0;    
            }
            else
            {
                Delta2 = 0;    
            }            
        }

        private void Scroll(double tick, bool secondary)
        {
            if (secondary)
            {
                Base2 += tick;    
            }
            else
            {
                Base += tick;
                Base = Math.Max(Base, MinValue);
                // Runs after the minimum clamp, so it wins when the range is narrower than the
                // window: with MaxValue 100, Step 0.25 and 10 rows, Base stops at 97.5.
                if (Base + Count*Step > MaxValue)
                {
                    Base = MaxValue - Count*Step;
                }
            }
            RefreshItems(secondary);
        }

        #endregion

        /// <summary>
        /// A client height of 161 with 16-pixel items gives 160 / 16 = 10 rows.
        /// </summary>
        private int Count { get { return (lbItems.ClientRectangle.Height - 1) / lbItems.ItemHeight; } }

        /// <summary>
        /// Integer division puts price (Count + 1) / 2 steps above Base: 10 rows, Step 0.25 and
        /// price 100 give Base 98.75, rows from 101 down to 98.75, and the price fifth from the
        /// top.
        /// </summary>
        public void Go(double price, bool secondary)
        {
            if (secondary)
            {
                Price2 = price;
                Base2 = price - ((Count + 1) / 2) * Step;
            }
            else
            {
                Price = price;
                if (MaxValue != double.MaxValue)
                {
                    // Caps the centering point so the window's top stays within MaxValue: MaxValue
                    // 100, Step 0.25, 10 rows and price 99.5 give Base 97.5, while Price stays
                    // 99.5.
                    price = Math.Min(price - ((Count + 1) / 2) * Step + Count * Step, MaxValue) + (((Count + 1) / 2) * Step - Count * Step);
                }
                Base = price - ((Count + 1) / 2) * Step;
                // With MinValue 0, Step 0.25, 10 rows and price 0.5, Base becomes 0 and the
                // selection moves to the middle row, 1.25.
                if (Base < MinValue)
                {
                    Base = MinValue;
                    Price = Base + ((Count + 1) / 2) * Step;
                }
            }
            RefreshItems(secondary);
        }

        private void RefreshItems(bool secondary)
        {
            ListBox lb = secondary ? lbItems2 : lbItems;
            double baseValue = secondary ? Base2 : Base;
            lb.Items.Clear();
            for (int i = 0; i < Count; i++)
            {
                // Inserting at index 0 puts the highest value on top.
                lb.Items.Insert(0, baseValue + i*Step);
            }
            // Selection matches by double equality, so only a row whose computed value equals the
            // price exactly can be selected.
            lb.SelectedItem = secondary ? Price2 : Price;
        }

        private void lbItems_MouseWheel(object sender, MouseEventArgs e)
        {
            // Integer math: one notch (Delta 120) with 3 scroll lines moves 3 steps, and a delta
            // under 40 moves none; the focused list picks the column.
            Scroll(Step*(e.Delta*SystemInformation.MouseWheelScrollLines/120), lbItems2.Focused);                                    
        }

        private void lbItems_MouseUp(object sender, MouseEventArgs e)
        {
            Finish();
        }

        private void DOMQty_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview routes keys here first: Escape (27) cancels with nulls, Enter (13)
            // commits, and other keys pass on.
            e.Handled = true;
            if (e.KeyChar == 27)
            {
                Price = null;
                Price2 = null;
                Finish();
                return;
            }

            if (e.KeyChar == 13)
            {
                Finish();            
                return;
            }

            e.Handled = false;
        }

        private void Finish()
        {
            // Copied before Close so Finished reports these values even if a handler run during
            // closing nulls the fields.
            var price = Price;
            var price2 = Price2;
            Close();
            if (Finished != null)
                Finished(price, OriginalPrice, price2, OriginalPrice2, Tag);
        }
       
        private void PriceEditor_Activated(object sender, EventArgs e)
        {
            if (ShowSecondary)
            {
                Width = 210;    
            }
            else
            {
                Width = 100;
            }
            lbItems.Focus();
        }

        private void lbItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender == lbItems)
            {
                if (lbItems.SelectedItem != null)
                {
                    Price = (double) lbItems.SelectedItem;
                }
            }
            else
            {
                if (lbItems2.SelectedItem != null)
                {
                    Price2 = (double) lbItems2.SelectedItem;
                }
            }
        }

        private void PriceEditor_Deactivate(object sender, EventArgs e)
        {
            // A click elsewhere cancels just like Escape.
            Price = null;
            Price2 = null;
            Finish();
        }

        static readonly Color HIGH = System.Drawing.Color.Green;
        static readonly Color LOW = System.Drawing.Color.Red;
        static readonly Color LAST = System.Drawing.Color.Blue;

        private void lbItems_DrawItem(object sender, DrawItemEventArgs e)
        {
            var lbox = sender as ListBox;
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < lbox.Items.Count)
            {
                var item = (double)lbox.Items[e.Index];
                // Absolute prices drop the sign; offsets keep it.
                if (OffsetType == null) item = Math.Abs(item);
                var text = Format(item) ?? "";
                var color = e.ForeColor;
                
                // Only absolute prices get marks, compared by formatted text rather than doubles
                // in the order high, low, last, so the first match sets the color.
                if (OffsetType == null && _contract.CurrentPrice!=null)
                {
                    var price = _contract.CurrentPrice;
                    if (Format(price.HighPrice) == text) color = HIGH;
                    else if (Format(price.LowPrice) == text) color = LOW;
                    else if (Format(price.LastPrice) == text) color = LAST;
                }

               using (var brush = new SolidBrush(color))
                   e.Graphics.DrawString(text, e.Font, brush, e.Bounds, m_fmt);
            }
        }

        /// <summary>
        /// Points and absolute prices use the contract's own formatting; percent and currency
        /// values go through the client's helper with their own step.
        /// </summary>
        string Format(double price)
        {
            if(OffsetType == null || OffsetType==PriceType.Points)
                return _contract.PriceToString(price);
            if (OffsetType == PriceType.Percents)
                return Client.Strings.PriceToString(0, 0, 1.0, price);
            return Client.Strings.PriceToString(2, _contract.PriceMultiplier, GetCurrencyStep(_contract), price);
        }

        /// <summary>
        /// TickSize 0.25 times ContractSize 50 gives 12.5; 0.0001 times 10 gives 0.001, which is
        /// raised to 0.01.
        /// </summary>
        static double GetCurrencyStep(IContract contract)
        {
            return Math.Max(0.01, contract.TickSize*contract.ContractSize);
        }

        private void PriceEditor_Closing(object sender, CancelEventArgs e)
        {
            // Stopping the timer first keeps held-button scrolling off a closing form.
            ScrollTimer.Stop();
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
        }

        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            // Both columns may scroll on the same tick.
            if (Delta != 0)
            {
                Scroll(Delta, false);
            }
            if (Delta2 != 0)
            {
                Scroll(Delta2, true);
            }
        }

        /// <summary>
        /// Show runs before Go, so Count uses the list's height on the shown form; subscribe to
        /// Finished before calling.
        /// </summary>
        public void Run()
        {
            Show();
            Go(OriginalPrice, false);
            Go(OriginalPrice2, true);
        }

        
    }
}
