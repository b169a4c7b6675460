using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.SPHeader
{
    public enum HeaderSectionSortMarks
    {
        NoSort,
        Up,
        Down
    }

    public delegate void HeaderSectionWidthConformableEventHandler(object sender, HeaderSectionWidthConformableEventArgs ea);

    /// <summary> A section being resized: the handler may change or refuse the new width </summary>
    public class HeaderSectionWidthConformableEventArgs : EventArgs
    {
        public HeaderSectionWidthConformableEventArgs(HeaderSection section, int index, int width)
        {
            Section = section;
            Index = index;
            Width = width;
        }

        public HeaderSection Section { get; }
        public int Index { get; }
        public int Width { get; set; }
        public bool Accepted { get; set; } = true;
    }

    /// <summary> One column caption of a <see cref="Header"/> </summary>
    public class HeaderSection
    {
        private string _text = string.Empty;
        private int _width = 100;

        internal Header Owner;

        public HeaderSection()
        {
        }

        public HeaderSection(string text, int width)
        {
            _text = text ?? string.Empty;
            Width = width;
        }

        public string Text
        {
            get => _text;
            set
            {
                _text = value ?? string.Empty;
                Owner?.Invalidate();
            }
        }

        public int Width
        {
            get => _width;
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(value), ErrMsg.NegVal());
                _width = value;
                Owner?.Invalidate();
            }
        }

        /// <summary> The owner's DrawItem event paints the section </summary>
        public bool OwnerDraw { get; set; }

        public HeaderSectionSortMarks SortMark { get; set; }

        public object Tag { get; set; }
    }

    public class HeaderSectionCollection : IEnumerable<HeaderSection>
    {
        private readonly List<HeaderSection> _list = new List<HeaderSection>();
        private readonly Header _owner;

        internal HeaderSectionCollection(Header owner)
        {
            _owner = owner;
        }

        public int Count => _list.Count;

        public HeaderSection this[int index]
        {
            get
            {
                if (index < 0 || index >= _list.Count)
                    throw new ArgumentOutOfRangeException(nameof(index), ErrMsg.IndexOutOfRange());
                return _list[index];
            }
        }

        public int Add(HeaderSection section)
        {
            Insert(_list.Count, section);
            return _list.Count - 1;
        }

        public void Insert(int index, HeaderSection section)
        {
            if (section == null)
                throw new ArgumentNullException(nameof(section), ErrMsg.NullVal());
            if (section.Owner != null)
                throw new ArgumentException(ErrMsg.SectionIsAlreadyAttached(section.Text));
            if (index < 0 || index > _list.Count)
                throw new ArgumentOutOfRangeException(nameof(index), ErrMsg.IndexOutOfRange());
            _list.Insert(index, section);
            section.Owner = _owner;
            _owner.Invalidate();
        }

        public bool Contains(HeaderSection section) => section != null && _list.Contains(section);

        public int IndexOf(HeaderSection section) => _list.IndexOf(section);

        public void Remove(HeaderSection section)
        {
            if (!_list.Remove(section))
                throw new ArgumentException(ErrMsg.SectionDoesNotExist(section?.Text));
            section.Owner = null;
            _owner.Invalidate();
        }

        public void RemoveAt(int index) => Remove(this[index]);

        public void Clear()
        {
            foreach (var section in _list)
                section.Owner = null;
            _list.Clear();
            _owner.Invalidate();
        }

        public IEnumerator<HeaderSection> GetEnumerator() => _list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _list.GetEnumerator();
    }

    /// <summary>
    /// Column header bar: sections side by side, resizable by dragging their right edge,
    /// painted by the control or by the owner (DrawItem).
    /// </summary>
    public class Header : Control
    {
        private const int GripWidth = 4;
        private int _tracking = -1;
        private int _trackStartX;
        private int _trackStartWidth;

        public Header()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            Sections = new HeaderSectionCollection(this);
            Height = 20;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HeaderSectionCollection Sections { get; }

        public event DrawItemEventHandler DrawItem;

        /// <summary> A section's width is being changed by the mouse </summary>
        public event HeaderSectionWidthConformableEventHandler SectionTracking;

        public Rectangle GetSectionRect(int index)
        {
            int x = 0;
            for (int i = 0; i < index; i++)
                x += Sections[i].Width;
            return new Rectangle(x, 0, Sections[index].Width, ClientSize.Height);
        }

        /// <summary> Index of the section under the point, -1 if none </summary>
        public int GetSectionAt(Point point)
        {
            int x = 0;
            for (int i = 0; i < Sections.Count; i++)
            {
                x += Sections[i].Width;
                if (point.X < x) return i;
            }
            return -1;
        }

        private int GetDividerAt(int px)
        {
            int x = 0;
            for (int i = 0; i < Sections.Count; i++)
            {
                x += Sections[i].Width;
                if (Math.Abs(px - x) <= GripWidth) return i;
            }
            return -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, ClientRectangle);
            for (int i = 0; i < Sections.Count; i++)
            {
                var section = Sections[i];
                var r = GetSectionRect(i);
                if (!e.ClipRectangle.IntersectsWith(r)) continue;
                if (section.OwnerDraw && DrawItem != null)
                {
                    DrawItem(this, new DrawItemEventArgs(e.Graphics, Font, r, i, DrawItemState.None, ForeColor, BackColor));
                    continue;
                }
                ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
                var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.HorizontalCenter;
                TextRenderer.DrawText(e.Graphics, section.Text, Font, Rectangle.Inflate(r, -2, 0), ForeColor, flags);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            _tracking = GetDividerAt(e.X);
            if (_tracking >= 0)
            {
                _trackStartX = e.X;
                _trackStartWidth = Sections[_tracking].Width;
                Capture = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_tracking >= 0)
            {
                var args = new HeaderSectionWidthConformableEventArgs(Sections[_tracking], _tracking, Math.Max(0, _trackStartWidth + e.X - _trackStartX));
                SectionTracking?.Invoke(this, args);
                if (args.Accepted && _tracking < Sections.Count)
                    Sections[_tracking].Width = Math.Max(0, args.Width);
            }
            else
                Cursor = GetDividerAt(e.X) >= 0 ? Cursors.VSplit : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_tracking >= 0)
            {
                _tracking = -1;
                Capture = false;
            }
            base.OnMouseUp(e);
        }
    }
}
