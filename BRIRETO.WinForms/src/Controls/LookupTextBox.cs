using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.WinForms.Controls {
    public class LookupTextBox<T, TList, TView> : TextBox
        where T : class
        where TList : BaseExtList<T>, new()
        where TView : ExtView<T>, new()
    {
        private const Int32 WM_SETFOCUS = 0x0007; //  OnGotFocus
        private const Int32 WM_KILLFOCUS = 0x0008;  //  OnLostFocus
        private const Int32 WM_PAINT = 0x000F;
        private const Int32 WM_KEYDOWN = 0x0100;
        private const Int32 MaximumDropDownHeight = 300;

        public LookupTextBox(ILookupProvider<T> lookupProvider) {
            SetLookupProvider(lookupProvider);
            PopulateOnLostFocus = true;
            HighlightedTextForeColor = Color.Red;
        }

        public event EventHandler DropDownClosing;
        public event EventHandler DropDownOpening;
        public event EventHandler<EventArgs<T>> SelectedObjectChanged;

        /// <summary>
        /// This flag interrupts reaction to ForeColorChanged event
        /// </summary>
        private Boolean _internalForeColorChange;

        /// <summary>
        /// Flag to remove text changed handler and autolookup
        /// </summary>
        private Boolean _internalTextChanging;

        /// <summary>
        /// Specifies wether the populate is performed on losing focus
        /// </summary>
        public Boolean PopulateOnLostFocus { get; set; }

        /// <summary> Got value from IView </summary>
        [Browsable(false)]
        public ExtView<T> ColumnView =>
            _listView == null ? default(TView) : _listView.ColumnView;

        #region Display

        /// <summary>
        /// Creates a form with handlers for list view.
        /// </summary>
        /// <returns></returns>
        private Form CreateDropDownForm() {
            //  Creating new view
            _listView = new LookupDropDownListView<T, TList, TView>(_hintForeColor);
            _listView.MouseClick += ListViewMouseClick;
            _listView.KeyDown += ListViewKeyDown;
            _listView.ColumnWidthChanged += ListViewColumnWidthChanged;

            //  Create form
            _dropDownForm = new Form {
                TopMost = true,
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                ControlBox = false,
                Text = "",
                StartPosition = FormStartPosition.Manual,
                ShowInTaskbar = false,
                Padding = new Padding(0, 0, 0, 0),
                BackColor = SystemColors.Window,
                MinimumSize = new Size(50, 30),
                Size = new Size(MaximumDropDownHeight, MaximumDropDownHeight),
                Location = Parent.PointToScreen(new Point(Location.X, Location.Y + Height + 1))
            };
            _dropDownForm.Controls.Add(_listView);
            _dropDownForm.LostFocus += DropDownFormLostFocus;
            _dropDownForm.KeyDown += ListViewKeyDown;
            return _dropDownForm;
        }

        /// <summary>
        /// The form containing the view for dropdown
        /// </summary>
        private Form _dropDownForm;

        /// <summary>
        /// Support control for scrollbars accurate work
        /// </summary>
        private BRIRETO.WinForms.ExtListView.ExtListView<T, TList, TView> _listView;
        #endregion

        private MouseClickCatcher _mouseClickCatcher;

        [Browsable(false)]
        public ILookupProvider<T> Provider { get; private set; }

        /// <summary>
        /// The SelectedEntity property to implement SelectedIndexChanged event and easy the changing value to the entity
        /// </summary>
        private T _selectedObject;

        [Browsable(false)] //  To avoid infinite recursion in DFC
        public T SelectedObject {
            get { return _selectedObject; }
            set {
                if (value != null) {
                    Text = value.ToString();
                    SelectionStart = Text.Length;
                }
                else if (_keyPressed == Keys.None) {
                    Text = "";
                }
                SetSelectedInternal(value);
            }
        }

        /// <summary>
        ///The last key pressed. Used to avoid unnecessary work when passive key Up do discard the SelectedObject.
        /// </summary>
        private Keys _keyPressed;
        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);
            //  If you use binding - to avoid setting zero value when drop down list closed by escape button we set flag to true
            _keyPressed = e.KeyCode;
        }

        protected override void OnKeyUp(KeyEventArgs e) {
            _keyPressed = Keys.None;
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Is the current instance dropped down?
        /// </summary>
        public bool IsDroppedDown => _dropDownForm != null;

        /// <summary>
        /// Sets the current element value
        /// </summary>
        /// <param name="value"></param>
        private void SetSelectedInternal(T value) {
            if (!ReferenceEquals(_selectedObject, value)) {
                _selectedObject = value;
                UpdateHighlightForeColor();
                OnSelectedObjectChanged();
            }
        }

        /// <summary>
        /// Raises an event when the SelectedObject changes
        /// </summary>
        protected virtual void OnSelectedObjectChanged() {
            var handler = SelectedObjectChanged;
            if (handler != null) handler(this, new EventArgs<T>(SelectedObject));
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            ForeColor = _normalTextForeColor;
        }

        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
            if (!Focused &&
                (_dropDownForm == null || _dropDownForm != null && !_dropDownForm.ContainsFocus && !_listView.Focused)) {
                if (_dropDownForm != null)
                    DropDownHide(PopulateOnLostFocus);
                UpdateHighlightForeColor();
            }
        }

  
        protected override void OnForeColorChanged(EventArgs e) {
            base.OnForeColorChanged(e);
            if (!_internalForeColorChange)
                _normalTextForeColor = ForeColor;
        }

        private void SetLookupProvider(ILookupProvider<T> lookupProvider) {
            Provider = lookupProvider;
            Provider.SetLookupCallback(LookupResultAvailable);
        }

        public override string Text {
            get { return base.Text; }
            set {
                _internalTextChanging = true;
                base.Text = value;
                _internalTextChanging = false;
            }
        }

        [Category("Appearance")]
        [DefaultValue (null)]
        public string HintText {
            get { return _hintText; }
            set {
                _hintText = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        public Color HintForeColor {
            get { return _hintForeColor; }
            set {
                _hintForeColor = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public Font HintFont {
            get { return _hintFont; }
            set {
                _hintFont = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public Boolean HighlightIncorrectText { get; set; }

        public Color HighlightedTextForeColor { get; set; }

        public Boolean ShouldSerializeHintForeColor() => _hintForeColor != Color.LightGray;

        public Boolean ShouldSerializeHighlightedTextForeColor() => HighlightedTextForeColor != Color.Red;

        private Color _hintForeColor = Color.LightGray;

        private Color _normalTextForeColor = SystemColors.ControlText;

        private void UpdateHighlightForeColor() {
            if (HighlightIncorrectText && !Focused) {
                if (SelectedObject == null && !String.IsNullOrEmpty(Text)) {
                    _internalForeColorChange = true;
                    ForeColor = HighlightedTextForeColor;
                    _internalForeColorChange = false;
                }
                else {
                    ForeColor = _normalTextForeColor;
                }
            }

        }

        /// <summary>
        /// The method executed on text changed event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            if (_internalTextChanging)
                return;

            SetSelectedInternal(default(T));
                //  Because we need to reset selection only if some interaction with text box is performed.
            var fullText = Text.TrimStart();
            fullText = fullText.ToUpper();
            String oldValue;

            // replace all double spaces with single space
            do {
                oldValue = fullText;
                fullText = fullText.Replace("  ", " ");
            }
            while (fullText != oldValue);

            if (fullText.Length == 0) {
                DropDownHide(false);
            }
            else {
                try {
                    Provider.RequireLookup(fullText);
                }
                catch {
                    Provider.StopRequireLookup();
                    DropDownHide(false);
                }
            }
            UpdateHighlightForeColor();
        }

        /// <summary>
        /// To advance standard UI behavior allow to process down and up presses
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private Boolean GlobalKeyDown(Keys key) {
            //  we need to allow dropdown list handle up and down keys and cut them from processing and propagating.
            if (_dropDownForm != null) {
                if (key == Keys.Down) {
                    SelectedIndex++;
                    return true;
                }
                if (key == Keys.Up) {
                    SelectedIndex--;
                    return true;
                }
                if (key == Keys.Escape ||key == Keys.Return || key == Keys.Tab) {
                    //  If we pressed the tab key focus new entity and entity did not get focus - we need to move focus to this one.
                    //  The need of it is exposed in the forms hosted by agreement editor, because when focused form inside LinkedControl - the form do not get focus by the hosting LinkedControl giving the focus to next control from bindings.
                    bool letMoveFocusToParent = Parent != null && !Parent.Focused && key == Keys.Tab;
                    DropDownHide(key == Keys.Return || key == Keys.Tab);
                    if (letMoveFocusToParent) {
                        Classes.Tools.PostMessage(new HandleRef(Parent, Parent.Handle), WM_KEYDOWN, (int)key, 0);
                    }
                    //  for tab key we should let processing continue to take into account the action with focus gaining, key to false.
                    return key != Keys.Tab;
                }
            }
            return false;
        }

        private void DropDownFormLostFocus(object sender, EventArgs e) {
            OnLostFocus(null);
        }

        private void LookupResultAvailable(IEnumerable<T> e) {
            if (!Disposing && !IsDisposed && Parent != null)
                DropDown( e as IList<T> ?? new List<T>(e) );
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                Provider?.StopRequireLookup();
                _mouseClickCatcher?.Dispose();
                _mouseClickCatcher = null;
                _dropDownForm?.Dispose();
                _dropDownForm = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Refills the DDlistview control and performs a visual tuneup to look better
        /// </summary>
        /// <param name="list">The list to add to ddlistview</param>
        private void DropDown(IList<T> list) {
            if (list.Count > 0) { //  if there is something to display
                if (_dropDownForm != null)
                {
                    RefillDropdown(list);
                }
                else
                {
                    _dropDownForm = CreateDropDownForm();
                    RefillDropdown(list);
                    RaiseEvent(DropDownOpening);
                    _dropDownForm.Show(this);
                    _mouseClickCatcher = new MouseClickCatcher(point => {
                                                                    if (Form.ActiveForm != _dropDownForm)
                                                                        DropDownHide(PopulateOnLostFocus);
                                                               },
                        GlobalKeyDown);
                    Focus();
               }
                SelectedIndex = 0;
            }
            else
                DropDownHide(false);
        }
        private void RefillDropdown(IEnumerable<T> list)
        {
            _listView.BeginUpdate();
            try{
                _listView.List.Clear();
                _listView.List.Load(list);
            }
            finally {
                _listView.EndUpdate();
            }

            _dropDownForm.Height = Math.Min(MaximumDropDownHeight,
                ( _listView.List.Count*_listView.Items[0].Bounds.Height)
                + ((SystemInformation.VerticalResizeBorderThickness + SystemInformation.SizingBorderWidth) * 2)
                + (_dropDownForm.HorizontalScroll.Visible ? SystemInformation.HorizontalScrollBarHeight : 0)
                + (Classes.Tools.WindowBorderPadding * 2));
            ListViewColumnWidthChanged(null, null);
        }

        private void ListViewColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            int totalWidth = 0;
            foreach (ColumnHeader ch in _listView.Columns) totalWidth += ch.Width;

            _dropDownForm.Width = (totalWidth
                                + ((SystemInformation.VerticalResizeBorderThickness + SystemInformation.SizingBorderWidth) * 2)
                                + (_dropDownForm.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0)
                                + (Classes.Tools.WindowBorderPadding * 2));
        }

        /// <summary>
        /// Hides visually the current form
        /// </summary>
        /// <param name="isSelectionCommited"></param>
        private void DropDownHide(bool isSelectionCommited)
        {
            RaiseEvent(DropDownClosing);
            var selectedLookJob = _listView?.SelectedObject;
            _dropDownForm?.Hide();
            _mouseClickCatcher?.Dispose();
            _mouseClickCatcher = null;
            Provider?.StopRequireLookup();
            _dropDownForm?.Close();
            _dropDownForm?.Dispose();
            _dropDownForm = null;
            _listView = null;
            if (isSelectionCommited && selectedLookJob != null)
                SelectedObject = selectedLookJob;
        }


        private int SelectedIndex {
            get {
                return _listView.SelectedIndices.Count > 0 ? _listView.SelectedIndices[0] : (-1);
            }
            set {
                if (_listView?.List != null && (value>=0 && value < _listView.List.Count))
                    _listView.SelectedObject = _listView.List[value];
            }
        }

        private void ListViewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return) DropDownHide(e.KeyCode == Keys.Return);
        }

        private void ListViewMouseClick(object sender, MouseEventArgs e) {
            DropDownHide(true);
        }


        private void RaiseEvent(EventHandler handler)
        {
            if (handler != null)
                handler(Parent, new EventArgs());
        }

        protected override void OnTextAlignChanged(EventArgs e)
        {
            base.OnTextAlignChanged(e);
            Invalidate();
        }

        private Font _hintFont;

        private Boolean _drawHintFlag = true;

        private String _hintText;
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_drawHintFlag && String.IsNullOrEmpty(Text))
                DrawHint(e.Graphics);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_SETFOCUS:
                    _drawHintFlag = false;
                    break;
                case WM_KILLFOCUS:
                    _drawHintFlag = !String.IsNullOrEmpty(_hintText);
                    break;
            }

            base.WndProc(ref m);

            if (m.Msg == WM_PAINT &&
                _drawHintFlag &&
                String.IsNullOrEmpty(Text) &&
                !GetStyle(ControlStyles.UserPaint))
                DrawHint();
        }

        protected virtual void DrawHint()
        {
            using (var g = CreateGraphics())
                DrawHint(g);
        }

        protected virtual void DrawHint(Graphics g)
        {
            if (!Enabled)
                return;

            var rect = ClientRectangle;
            var flags = TextFormatFlags.EndEllipsis |
                        TextFormatFlags.NoPadding;

            switch (TextAlign)
            {
                case HorizontalAlignment.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    rect.Offset(0, 1);
                    break;
                case HorizontalAlignment.Left:
                    flags |= TextFormatFlags.Default;
                    rect.Offset(1, 1);
                    break;
                case HorizontalAlignment.Right:
                    flags |= TextFormatFlags.Right;
                    rect.Offset(0, 1);
                    break;
            }
            TextRenderer.DrawText(g, _hintText, _hintFont ?? Font, rect, _hintForeColor, BackColor, flags);
        }
    }
}
