using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary>
    /// The window an <see cref="AutoWindowController"/> pops up: it hosts a new instance of the
    /// controller's Content type beside the watched control (or tool bar item), closes on Enter or
    /// Esc when EnterEsc is set, and after the mouse stayed outside for OutsideInterval ms.
    /// </summary>
    internal class AutoWindow : Form
    {
        private readonly AutoWindowController _controller;
        private readonly ToolStripItem _item;
        private readonly Control _content;
        private readonly Timer _outside = new Timer();

        public AutoWindow(AutoWindowController controller) : this(controller, null)
        {
        }

        public AutoWindow(AutoWindowController controller, ToolStripItem item)
        {
            _controller = controller;
            _item = item;
            FormBorderStyle = controller.FormBorderStyle;
            Text = controller.Caption;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            MinimizeBox = MaximizeBox = false;
            _content = controller.Content != null ? (Control)Activator.CreateInstance(controller.Content) : new Panel();
            ClientSize = _content.Size;
            _content.Dock = DockStyle.Fill;
            Controls.Add(_content);
            if (controller.OutsideInterval > 0)
            {
                _outside.Interval = controller.OutsideInterval;
                _outside.Tick += (s, e) => { if (!Bounds.Contains(MousePosition)) Close(); };
            }
        }

        public new void Show()
        {
            var owner = (_item?.Owner ?? _controller.Controlled)?.FindForm();
            if (owner != null)
            {
                TopMost = owner.TopMost;
                Location = PlaceNear();
                base.Show(owner);
            }
            else
                base.Show();
            _controller.RaiseControlCreated(_content);
            _outside.Enabled = _controller.OutsideInterval > 0;
        }

        private Point PlaceNear()
        {
            var anchor = _item != null && _item.Owner != null
                ? _item.Owner.RectangleToScreen(_item.Bounds)
                : _controller.Controlled.RectangleToScreen(_controller.Controlled.ClientRectangle);
            int x, y;
            switch (_controller.Alignment)
            {
                case ContentAlignment.TopLeft: case ContentAlignment.MiddleLeft: case ContentAlignment.BottomLeft:
                    x = anchor.Left - Width; break;
                case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter:
                    x = anchor.Left + (anchor.Width - Width) / 2; break;
                default:
                    x = anchor.Right; break;
            }
            switch (_controller.Alignment)
            {
                case ContentAlignment.TopLeft: case ContentAlignment.TopCenter: case ContentAlignment.TopRight:
                    y = anchor.Top - Height; break;
                case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                    y = anchor.Bottom; break;
                default:
                    y = anchor.Top + (anchor.Height - Height) / 2; break;
            }
            var area = Screen.FromRectangle(anchor).WorkingArea;
            return new Point(Math.Max(area.Left, Math.Min(x, area.Right - Width)), Math.Max(area.Top, Math.Min(y, area.Bottom - Height)));
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (_controller.EnterEsc && (keyData == Keys.Enter || keyData == Keys.Escape))
            {
                _controller.Escaped = keyData == Keys.Escape;
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _outside.Dispose();
            _controller.RaiseControlDestroyed(_content);
            base.OnFormClosed(e);
        }
    }

    /// <summary> Designer list of the controls a controller can watch </summary>
    internal class ControlledConverter : ReferenceConverter
    {
        public ControlledConverter() : base(typeof(Control))
        {
        }
    }

    /// <summary> Designer conversion of the controller's content type from and to its name </summary>
    internal class ContentTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            => value is string name ? Type.GetType(name) : base.ConvertFrom(context, culture, value);
    }
}
