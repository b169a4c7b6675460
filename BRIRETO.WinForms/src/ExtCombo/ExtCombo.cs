using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.WinForms.ExtCombo
{
    [Browsable(false)]
    public class ExtCombo<T> : ComboBox
    {
        protected Formatter<T> m_Formatter;
        /// <summary>
        /// Gets or sets a value indicating whether [force calculate screen size].
        /// </summary>
        /// <value><c>true</c> if [force calculate screen size]; otherwise, <c>false</c>.</value>
        protected bool CheckScreenSize;

        public ExtCombo() : this(new List<T>())
        {
        }

        public ExtCombo(IEnumerable<T> list) : this(list, DefaultFormatter)
        {
        }

        protected List<T> m_Values = new List<T>();
        protected string _emptyItem = "<...>";

        public ExtCombo(IEnumerable<T> list, Formatter<T> formatter)
        {
            Load(list, formatter);
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownHeight = 150;
            DisabledBackColor = Color.FromKnownColor(KnownColor.ButtonFace);
            DisabledForeColor = Color.FromKnownColor(KnownColor.GrayText);
        }

        public virtual void UpdateUI()
        {
            Refresh();
        }

        protected virtual void Reload(IEnumerable<T> newlist)
        {
            Load(newlist, m_Formatter);
        }

        public void Load(IEnumerable<T> list)
        {
            Load(list, DefaultFormatter);
        }

        public void Load(IEnumerable<T> list, Formatter<T> formatter)
        {
            m_Formatter = formatter;
            m_Values = new List<T>(list);
            if (IsHandleCreated) LoadList();
        }

        protected static Formatter<T> DefaultFormatter = Singleton<Formatter<T>>.Instance;

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
    

        /* when assigning a new comboBox.Text dotNet compares it to appropriate item text, finally it calls OnSelectedIndexChanged
         * setting Text and selecting appropriate item value is a mess, efforts to catch or override this dotNet's processing have failed
         * so better to leave it and handle current comboBox value not with TryParse and Control Focus issues, but with TryCatch, 
         * as it suggested here: http://stackoverflow.com/questions/2840882/generating-exception-while-reading-combobox-value
         * besides if we want to really read comboBox value (between symbols '=' and ',' entered, not an appropriate item value)
         * we'd better set it appropriately (comboBox.Text = Convert.ToString(enteredValue), than read it.
         */
        
        /// <summary>
        /// Gets or sets the text associated with this control (safe way)
        /// </summary>
        public override string Text
        {
            get
            {
                try
                {
                    return base.Text;
                }
                catch
                {
                    return string.Empty;
                }
            } 
            set
            {
                base.Text = value;
            }
        }

        protected void LoadList()
        {
            Items.Clear();

            if (ControlHelper.IsInRuntimeMode(this))
            {
                Items.AddRange(m_Values.ConvertAll(item => (object) item).ToArray());
                AutoResize();
            }
        }

        protected virtual void FillItems()
        {
            if (IsHandleCreated && Items.Count == 0)
            {
                LoadList();
            }
        }

        /// <summary>
        /// Automatically resizes max visible dropdown item
        /// </summary>
        public void AutoResize()
        {
            if (DroppedDown)
            {
                return;
            }

            int width = Width;

            var font = Font;
            int scrollBarWidth = SystemInformation.VerticalScrollBarWidth*2;

            foreach (T item in m_Values)
            {
                Size size = TextRenderer.MeasureText(m_Formatter.Get(item), font);
                width = Math.Max(width, size.Width + scrollBarWidth);
            }
            width = Math.Min(512, width);

            if (CheckScreenSize)
            {
                int maxWidth = Screen.FromControl(this).Bounds.Width;

                // don't use drop down on small desktop
                var point = PointToScreen(new Point(width, 0));
                if (maxWidth < point.X)
                {
                    width -= (point.X - maxWidth);
                    width = Math.Max(Width, width);
                }
            }

            if (DropDownWidth != width)
            {
                DropDownWidth = width;
            }
        }

        public void AdjustWidth(   )
        {
            int scrollBarWidth = SystemInformation.VerticalScrollBarWidth * 2;
            int minWidth = TextRenderer.MeasureText(SelectedValue == null ? string.Empty : SelectedValue.ToString(), Font).Width + scrollBarWidth;

            if (minWidth > Width)
            {
                // adjust width
                Width = minWidth;
            }
        }

        public Color DisabledForeColor { get; set; }

        public Color DisabledBackColor { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            string text;
            if (e.Index >= 0 && e.Index < m_Values.Count)
            {
                text = m_Formatter.Get( m_Values[e.Index] );
            }
            else
            {
                text = _emptyItem;
            }

            Color foreColor = e.ForeColor;

            if (!Enabled)
            {
                var backBrush = new SolidBrush(DisabledBackColor);
                e.Graphics.FillRectangle(backBrush, e.Bounds);
                backBrush.Dispose();

                foreColor = DisabledForeColor;
            }
            else
            {
                e.DrawBackground();
            }

            using (var foreBrush = new SolidBrush( foreColor ))
            {
                e.Graphics.DrawString(text, e.Font, foreBrush, e.Bounds);
            }
            base.OnDrawItem(e);
        }

        
        public virtual T SelectedValue
        {
            get
            {
                // if there is no contained item, return null
                if (SelectedIndex >= 0 && SelectedIndex < m_Values.Count)
                {
                    return m_Values[SelectedIndex];
                }
                else
                {
                    return default(T);
                }
            }

            set
            {
                if (value != null)
                {
                    if ((m_Values.Count == 0) || (Items.Count == 0))
                    {
                        FillItems();
                    }
                }

                int index = m_Values.IndexOf(value);
                SelectedIndex = Math.Min(index, Items.Count - 1);
            }
        }
    }
}
