/*
 * A combo box over AlertStateBehaviorType values that leaves out Bucket and can show a tooltip
 * beside the highlighted item while the list is open. Tooltip text comes from a function the
 * caller supplies through SetToolTipTextProvider, and no text is shown until one is set.
 * ShowItemsToolTip is cleared each time the list closes, but AlwaysShowItemsToolTip turns it back
 * on at the next draw. When the selection changes, the control's hover tooltip is set to the new
 * value's text.
 */
using System;
using System.Windows.Forms;

using BRIRETO.Api.Values;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

using LanguageExt;

using static BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors.AlertStateBehaviorType;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Dialogs
{
    public sealed class VolatilityStateBehaviorTypeComboBox : EnumExtCombo<AlertStateBehaviorType>
    {
        Func<AlertStateBehaviorType, string> _getToolTip;

        public bool ShowItemsToolTip  { get; set; }
        public bool AlwaysShowItemsToolTip { get; set; }
        public ToolTip ToolTip { get; } = new ToolTip();

        public VolatilityStateBehaviorTypeComboBox() : base(Singleton<EnumFormatter<AlertStateBehaviorType>>.Instance)
        {
            ExcludeItems = Bucket.Yield();
        }

        public void SetToolTipTextProvider(Func<AlertStateBehaviorType, string> getToolTip)
        {
            _getToolTip = getToolTip;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (CanShowItemToolTip() && e.State.HasFlag(DrawItemState.Selected))
            {
                // The value is looked up by the drawn item's index, and a missing provider gives
                // null, which falls through to the hide below.
                var toolTipText = _getToolTip?.Invoke(m_Values[ e.Index ]);
                if (!String.IsNullOrEmpty(toolTipText))
                {
                    ToolTip.Show(toolTipText, this, e.Bounds.Right, e.Bounds.Bottom);
                    return;
                }
            }
            // Reached whenever no item tooltip is shown, so a tooltip from an earlier highlight
            // does not linger.
            ToolTip.Hide(this);
        }

        bool CanShowItemToolTip()
        {
            if (!DroppedDown)
                return false;
            if (AlwaysShowItemsToolTip)
                ShowItemsToolTip = true;
            if (ShowItemsToolTip)
                return true;
            return false;
        }
        protected override void OnDropDownClosed(EventArgs e)
        {
            ShowItemsToolTip = false;
            base.OnDropDownClosed(e);
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);
            var toolTipText = _getToolTip?.Invoke(SelectedValue);
            // Empty text becomes null so that no blank tooltip is attached.
            ToolTip.SetToolTip(this, String.IsNullOrEmpty(toolTipText) ? null : toolTipText);
        }

        protected override void Dispose(bool disposing)
        {
            // The tooltip is created by this control, so it is released only on an explicit
            // dispose.
            if (disposing)
                ToolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
