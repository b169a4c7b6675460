/*
 * Swaps the panel's background color as the mouse interacts with it: the hover color on enter, the
 * clicked color on press, and the stored resting color on leave, or on a release outside the
 * panel. The BackColor override records every color set from outside in _backColor. Mouse handlers
 * write base.BackColor directly, so their temporary colors never replace that resting value.
 * Color.Empty in HoverColor or ClickedColor means that state leaves the color unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace BRIRETO.WinForms.Controls {
    public class HoverPanel : ExtPanel {
        private Color _hoverColor = Color.Empty;
        private Color _clickedColor = Color.Empty;
        private Color _backColor;

        public Color HoverColor {
            get { return _hoverColor; }
            set { _hoverColor = value; }
        }
        public Color ClickedColor {
            get { return _clickedColor; }
            set { _clickedColor = value; }
        }

        /// <summary>
        /// Returns false for Color.Empty without touching the color, so OnMouseUp can fall back to
        /// the resting color. It returns true otherwise, even when the color was already applied.
        /// </summary>
        private Boolean ApplyBackColor(Color color) {
            if (color == Color.Empty)
                return false;

            if (color != base.BackColor)
                base.BackColor = color;
            return true;
        }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            ApplyBackColor(HoverColor);
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            if (base.BackColor != _backColor)
                base.BackColor = _backColor;
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            ApplyBackColor(ClickedColor);
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            //  actually, back colors should be applied somewhere through then color selection. Here we shoud use hover color only.
            if (base.BackColor != _backColor) {
                // MousePosition is in screen coordinates, so it is converted before testing
                // whether the button was released over the panel.
                Point point = PointToClient(MousePosition);
                if (ClientRectangle.Contains(point))
                    if (ApplyBackColor(HoverColor))
                        return;
                // Reached when the pointer is outside the panel or HoverColor is Color.Empty.
                base.BackColor = _backColor;
            }
        }

        public override Color BackColor {
            get { return base.BackColor; }
            // Sets both values, so a color assigned in code or in the designer becomes the one
            // restored on leave.
            set { base.BackColor = _backColor = value; }
        }

    }
}
