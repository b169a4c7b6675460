/*
 * Colors an instruction's quantity red when the row is checked and the first fill with the same
 * price has a negative ToBeAllocated; otherwise the base colorer decides. Fills are fetched
 * through the delegate on each call, so the color follows the current fills.
 */
using BRIRETO.WinForms.ExtList.Colors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
    public class QtyColorer : Colorer<Instruction>
    {
        private readonly Func<IEnumerable<Fill>> _currentFills;
        private readonly Func<Instruction, bool> _isChecked;
        public QtyColorer(Func<IEnumerable<Fill>> currentFills, Func<Instruction, bool> isChecked)
        {
            _currentFills = currentFills;
            _isChecked = isChecked;
        }
        public override Color Get(Instruction item)
        {
            if (_isChecked(item))
            {
                // Only the first fill with exactly equal price is considered, even if several
                // match.
                var matchingFill = _currentFills().FirstOrDefault(f => f.Price == item.Price);
                if (matchingFill != null && matchingFill.ToBeAllocated < 0)
                {
                    return Color.Red;
                }
            }
            return base.Get(item);
        }
    }
}
