/*
 * Extends the rich text box with nested update batching, trimming to MaxLength, clickable marked
 * ranges and caret hiding for read-only display. Link text carries a hidden URL marker after its
 * first character and after its last. AppendText writes it when DetectUrls finds a URL,
 * AppendTextAsLink writes it directly, and InsertLink writes it while also hiding '#target' after
 * the visible text. FindByMarker turns marker pairs into ranges of Text, RescanUrls keeps them in
 * _Links, and RemarkUrls gives them the link effect. HitTest looks pointer positions up in _Links
 * for clicks, the hand cursor and tooltip requests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BRIRETO.WinForms
{
    /// <summary>
    /// Passed to LinkToolTipRequest handlers; a handler supplies text by assigning ToolTip, and
    /// OnLinkToolTipRequested uses that text only when Handled is true.
    /// </summary>
    public class ToolTipRequestEventArgs : EventArgs
    {
        public bool Handled { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private string _ToolTip;
        /// <summary>
        /// Assigning a value different from the current one marks the request handled, so the
        /// constructor already sets Handled when it gets a non-null toolTip; assigning the same
        /// value leaves Handled as it was.
        /// </summary>
        public string ToolTip { get => _ToolTip; set { if (_ToolTip != value) { Handled = true; _ToolTip = value; } } }

        public string Link { get; }

        /// <summary>
        /// Marked text with the markers removed but before the split at '#'.
        /// </summary>
        public string LinkText { get; }

        public ToolTipRequestEventArgs(string link, string linkText, string toolTip = null)
        {
            Link = link;
            LinkText = linkText;
            ToolTip = toolTip;
        }
    }

    /// <summary> Paragraph alignment of the rich edit control (PFA_* values) </summary>
    public enum TextAlign
    {
        Left = 1,
        Right = 2,
        Center = 3,
        Justify = 4
    }

    /// <summary> Line spacing rule of the rich edit control (bLineSpacingRule values) </summary>
    public enum LineSpacing
    {
        Single = 0,
        OnePointFive = 1,
        Double = 2,
        AtLeast = 3,
        Exactly = 4,
        Multiple = 5
    }

    /// <summary>
    /// A range given as positions in the Text string, the same string FindByMarker searches for
    /// markers.
    /// </summary>
    public struct TextPosition
    {
        /// <summary>
        /// Left at its default, so it is {0, 0}; HitTest returns it when no range is hit.
        /// </summary>
        public static TextPosition Empty;

        public int StartIndex;

        public int Length;
    }

    public class ScrollableRichTextBox : RichTextBox
    {
        /// <summary>
        /// Marker kept as hidden text around link ranges; AppendText rejects it as a caller marker
        /// so link ranges and caller ranges stay apart.
        /// </summary>
        private const string _UrlMarker = "‍";

        /// <summary>
        /// Matches an http, https, ftp or ftps scheme, '://', a host of at least two dot-separated
        /// word parts, then a tail that must end in a character from the last class; backtracking
        /// lets that tail take the host's last character when no path follows.
        /// </summary>
        private const string _UrlPattern = @"((ht|f)tp(s?)):\/\/[\w\-_]+(\.[\w\-_]+)+([\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])";

        /// <summary>
        /// Raised while the pointer is over a marked range; while no handler is attached,
        /// OnMouseMove skips hit testing and clears tooltips.
        /// </summary>
        public event EventHandler<ToolTipRequestEventArgs> LinkToolTipRequest;

        private static readonly Regex _UrlRegex = new Regex(_UrlPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Finds an &lt;a ...&gt;...&lt;/a&gt; tag; non-greedy, so each match stops at the first
        /// closing tag.
        /// </summary>
        private static readonly Regex _TagRegex = new Regex("(<a.*?>.*?</a>)", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Removes each tag together with the whitespace around it, leaving the visible text of an
        /// anchor.
        /// </summary>
        private static readonly Regex _TextRegex = new Regex(@"\s*<.*?>\s*", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Captures the href value between double quotes.
        /// </summary>
        private static readonly Regex _LinkRegex = new Regex("href=\\\"(.*?)\\\"", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Single tooltip for the control; its Tag holds the StartIndex of the range the current
        /// tooltip belongs to.
        /// </summary>
        private readonly ToolTip _ToolTip = new ToolTip();

        /// <summary>
        /// Hides the base property, which the constructor turns off; when true, AppendText splits
        /// URLs into marked ranges and RescanUrls and RemarkUrls keep _Links filled.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [DefaultValue(false)]
        public bool DetectUrls { get; set; }

        /// <summary>
        /// Changing the font re-runs RemarkUrls so the marked ranges get the link effect again.
        /// </summary>
        public override Font Font { get => base.Font; set { base.Font = value; RemarkUrls(); } }

        /// <summary>
        /// Assigning Text clears the control and goes through AppendText, so URL detection applies
        /// to assigned text; a null or empty value leaves the control empty.
        /// </summary>
        public override string Text
        {
            get => base.Text;

            set
            {
                try
                {
                    // The update bracket makes clearing and appending redraw once, and the closing
                    // EndUpdate collects the marked ranges again.
                    BeginUpdate();
                    base.Text = null;
                    AppendText(value, false, Color.Empty, null);
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Hides the base ReadOnly. Unless AlwaysShowCaret is set, TabStop follows the new value
        /// and the caret is hidden while read-only.
        /// </summary>
        public bool ReadOnly
        {
            get => base.ReadOnly;

            set
            {
                base.ReadOnly = value;
                if (!AlwaysShowCaret)
                {
                    TabStop = value;
                    if (base.ReadOnly)
                        HideCaret(Handle);
                }
            }
        }

        /// <summary>
        /// When true, this class never hides the caret and never collapses the selection, whatever
        /// ReadOnly is.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [DefaultValue(false)]
        public bool AlwaysShowCaret { get; set; }

        /// <summary>
        /// Shown as AutoSize in the designer. Turning it on asks the control for its content size
        /// at once; the answer arrives in OnContentsResized, which then sizes the control to the
        /// content.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [DefaultValue(false)]
        [Category("Layout")]
        [DisplayName("AutoSize")]
        public bool ContentAutoSize { get => _ContentAutoSize; set { if (_ContentAutoSize != value) { _ContentAutoSize = value; if (_ContentAutoSize) SendMessage(new HandleRef(this, Handle), EM_REQUESTRESIZE, 0, IntPtr.Zero); } } }

        /// <summary>
        /// The getter reads the paragraph format of the selection and falls back to Left when the
        /// returned mask lacks the alignment bit. The setter sends only the alignment bit, so other
        /// paragraph settings stay.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [DefaultValue(TextAlign.Left)]
        public TextAlign SelectionAlignment
        {
            get
            {
                var format = new PARAFORMAT() { cbSize = Marshal.SizeOf(typeof(PARAFORMAT)) };
                SendMessage(new HandleRef(this, Handle), EM_GETPARAFORMAT, SCF_SELECTION, ref format);
                return (format.dwMask & PFM_ALIGNMENT) != 0 ? (TextAlign)format.wAlignment : TextAlign.Left;
            }

            set
            {
                var format = new PARAFORMAT() { cbSize = Marshal.SizeOf(typeof(PARAFORMAT)), dwMask = PFM_ALIGNMENT, wAlignment = (short)value };
                SendMessage(new HandleRef(this, Handle), EM_SETPARAFORMAT, SCF_SELECTION, ref format);
            }
        }

        /// <summary>
        /// Selection is allowed during an update, with AlwaysShowCaret, or when editable; otherwise
        /// OnSelectionChanged and OnMouseMove collapse it. The update-count term lets this class
        /// select ranges itself inside a read-only box.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected bool CanSelectText => _UpdateCount != 0 || AlwaysShowCaret || !ReadOnly;

        /// <summary>
        /// Turns off the base control's own URL detection so only the marker scheme produces links.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ScrollableRichTextBox()
        {
            AlwaysShowCaret = false;
            DetectUrls = false;
            base.DetectUrls = false;
        }

        /// <summary>
        /// Appends text, dropping leading lines to respect MaxLength; with DetectUrls, each URL is
        /// written as a link range and the text around it carries the caller's marker. marker
        /// labels the appended text for GetMarkedPositions and must differ from the URL marker. A
        /// null or empty text does nothing, not even scrolling.
        /// </summary>
        public void AppendText(string text, bool scrollToEnd, Color color, Font font, string marker = null)
        {
            if (_UrlMarker == marker)
                throw new ArgumentException("marker cannot be equals to the url marker");
            if (string.IsNullOrEmpty(text))
                return;
            try
            {
                BeginUpdate();
                // Each pass cuts everything up to and including the first newline; without a
                // newline the cut starts after the last character, so all text goes. Example:
                // MaxLength 10, Text 'abc\ndefg' (8 chars), appending 'xyz' (3): 11 > 10, so Text
                // becomes 'defg' and 7 fits. The TextLength check ends the loop once the box is
                // empty, even when text alone is too long.
                while (TextLength > 0 && (TextLength + text.Length) > MaxLength)
                {
                    var src = Text;
                    var indx = src.IndexOf("\n");
                    if (indx < 0)
                        indx = src.Length - 1;
                    // Goes through the overridden Text setter, which re-appends the rest through
                    // AppendText.
                    Text = src.Substring(indx + 1);
                }
                if (DetectUrls)
                {
                    var matches = _UrlRegex.Matches(text);
                    if (matches.Count > 0)
                    {
                        int startIndx = 0;
                        foreach (Match match in matches)
                        {
                            int len = match.Length;
                            int indx = match.Index;
                            var prefix = text.Substring(startIndx, indx - startIndx);
                            InternalAppendText(prefix, color, font, marker);
                            InternalAppendText(match.Value, color, font, _UrlMarker);
                            startIndx = indx + len;
                        }
                        // Only the tail after the last URL is kept; when the text ends with a URL
                        // nothing is left, and returning still runs the finally block, so
                        // EndUpdate and scrolling happen.
                        if (startIndx < text.Length)
                            text = text.Substring(startIndx);
                        else
                            return;
                    }
                }
                if (!string.IsNullOrEmpty(text))
                    InternalAppendText(text, color, font, marker);
            }
            finally
            {
                EndUpdate();
                // Scrolling comes after EndUpdate, when redrawing is back on.
                if(scrollToEnd)
                    DoScrollToEnd();
            }
        }

        /// <summary>
        /// Sends a scroll-to-bottom message; the caret and selection are not moved.
        /// </summary>
        public void DoScrollToEnd()
        {
            if(Handle != IntPtr.Zero)
                SendMessage(new HandleRef(this, Handle), WM_VSCROLL, SB_BOTTOM, IntPtr.Zero);
        }

        /// <summary>
        /// Lazily yields each marked range from left to right. length starts at 0 so the first
        /// search begins at index 0, and each later search begins just past the previous range.
        /// Text is read again at each step, so changing the text while enumerating changes what
        /// follows.
        /// </summary>
        public IEnumerable<TextPosition> GetMarkedPositions(string marker)
        {
            var length = 0;
            var startIndex = 0;
            while (FindByMarker(marker, ref startIndex, ref length))
                yield return new TextPosition() { StartIndex = startIndex, Length = length };
        }

        /// <summary>
        /// Starts a nested update. Only the outermost call saves the current event mask while
        /// setting it to zero and turns redrawing off; inner calls only count. Each call needs a
        /// matching EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            if (_UpdateCount == 0)
            {
                // Stop redrawing:  
                _EventMask = SendMessage(new HandleRef(this, Handle), EM_SETEVENTMASK, 0, 0);
                SendMessage(new HandleRef(this, Handle), WM_SETREDRAW, 0, IntPtr.Zero);
            }
            ++_UpdateCount;
        }

        /// <summary>
        /// Ends one level; an unmatched call is ignored. When the count returns to zero, redrawing
        /// and the saved event mask come back, the marked ranges are collected again, a
        /// content-size request is sent and the control repaints.
        /// </summary>
        public void EndUpdate()
        {
            if (_UpdateCount > 0)
            {
                --_UpdateCount;
                if (_UpdateCount == 0)
                {
                    SendMessage(new HandleRef(this, Handle), WM_SETREDRAW, 1, IntPtr.Zero);
                    SendMessage(new HandleRef(this, Handle), EM_SETEVENTMASK, 0, _EventMask);
                    RescanUrls(); // no TextChanged came while the event mask was off
                    SendMessage(new HandleRef(this, Handle), EM_REQUESTRESIZE, 0, IntPtr.Zero);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Strips the URL marker and every given marker from the string; an empty string among
        /// markers makes Replace throw.
        /// </summary>
        public static string RemoveMarkers(string text, params string[] markers)
        {
            text = text.Replace(_UrlMarker, "");
            foreach (var marker in markers)
                text = text.Replace(marker, "");
            return text;
        }

        /// <summary>
        /// Appends text as a link range in black with the current font, without DetectUrls
        /// splitting, MaxLength trimming or scrolling.
        /// </summary>
        public void AppendTextAsLink(string text)
        {
            InternalAppendText(text, Color.Black, Font, _UrlMarker);
        }

        /// <summary>
        /// Inserts a link at the caret without replacing anything.
        /// </summary>
        public void InsertLink(string text, string hyperlink)
        {
            InsertLink(text, hyperlink, SelectionStart);
        }

        public void InsertLink(string text, string hyperlink, int position, int replaceLength = 0)
        {
            if (position < 0 || position > Text.Length)
                throw new ArgumentOutOfRangeException("position");

            BeginUpdate();
            try
            {
                var len = text.Length + hyperlink.Length + 1;
                Select(position, replaceLength);
                // Both strings are escaped for RTF; \v turns hidden text on before '#hyperlink'
                // and \v0 turns it off.
                SelectedRtf = @"{\rtf1\ansi " + GetRtfString(text) + @"\v #" + GetRtfString(hyperlink) + @"\v0}";
                Select(position, len);
                SetSelectionLink(true);
                Select(position + len, 0);
                Select(position + 1, 0);
                SelectedText = _UrlMarker;
                Select(position + len + 1, 0);
                SelectedText = _UrlMarker;
                SelectionLength = 0;
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Sets or clears only the link effect on the selection, since the mask holds just CF_LINK;
        /// other character formatting is kept.
        /// </summary>
        public void SetSelectionLink(bool link = true)
        {
            var cf = new CHARFORMAT2A() { cbSize = Marshal.SizeOf(typeof(CHARFORMAT2A)), dwMask = CF_LINK, dwEffects = link ? CF_LINK : 0 };
            SendMessage(new HandleRef(this, Handle), EM_SETCHARFORMAT, SCF_SELECTION, ref cf);
        }

        /// <summary>
        /// Builds a string with the URL marker after the first character and at the end, the layout
        /// FindByMarker expects. Example: 'abc' becomes 'a', marker, 'bc', marker; a one-character
        /// string gets both markers after it. The markers are plain characters here, not hidden
        /// text; null or empty is returned unchanged.
        /// </summary>
        public static string MarkAsUrl(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return $"{text[0]}{_UrlMarker}{(text.Length == 1 ? null : text.Substring(1))}{_UrlMarker}";
        }

        /// <summary>
        /// Applies a line spacing rule and value to the selected paragraphs with ReadOnly off for
        /// the duration; the finally block restores ReadOnly through this class's setter, before
        /// EndUpdate.
        /// </summary>
        public void SetSelectionLineSpacing(LineSpacing rule, int space = 1)
        {
            var ro = ReadOnly;
            try
            {
                BeginUpdate();
                ReadOnly = false;
                var format = new PARAFORMAT() { cbSize = Marshal.SizeOf(typeof(PARAFORMAT)), dwMask = PFM_LINESPACING, dyLineSpacing = space, bLineSpacingRule = (byte)rule };
                SendMessage(new HandleRef(this, Handle), EM_SETPARAFORMAT, SCF_SELECTION, ref format);
            }
            finally
            {
                ReadOnly = ro;
                EndUpdate();
            }
        }

        public void ReplaceAHrefTags()
        {
            while (true)
            {
                var tagMatch = _TagRegex.Match(Text);
                if (!tagMatch.Success)
                    break;

                var tag = tagMatch.Groups[1].Value;

                var text = _TextRegex.Replace(tag, "");
                var link = string.Empty;
                var href = _LinkRegex.Match(tag);
                if (href.Success)
                    link = href.Groups[1].Value;

                InsertLink(text, link, tagMatch.Index, tagMatch.Length);
            }
        }

        /// <summary>
        /// Collects the marked ranges again, gives each non-empty one the link effect, then
        /// collapses the selection. _Remarking is set around the batch so the RescanUrls inside the
        /// closing EndUpdate returns at once instead of rebuilding _Links. Does nothing unless
        /// DetectUrls is on.
        /// </summary>
        private void RemarkUrls()
        {
            if (DetectUrls)
            {
                RescanUrls();
                try
                {
                    this._Remarking = true;
                    BeginUpdate();
                    foreach (var link in _Links)
                    {
                        Select(link.StartIndex, link.Length);
                        if (!string.IsNullOrEmpty(SelectedText))
                            SetSelectionLink(true);
                    }
                    SelectionLength = 0;
                }
                finally
                {
                    EndUpdate();
                    _Remarking = false;
                }
            }
        }

        /// <summary>
        /// Detect marked  areas
        /// </summary>
        private void RescanUrls()
        {
            // _Links is left as it is while RemarkUrls runs or while DetectUrls is off, so HitTest
            // then uses the last collected ranges.
            if (!_Remarking)
            {
                if (DetectUrls)
                {
                    _Links.Clear();
                    foreach (var link in GetMarkedPositions(_UrlMarker))
                        _Links.Add(link);
                }
            }
        }

        /// <summary>
        /// Finds the next marker pair at or after startIndex + length. startIndex is moved back one
        /// from the first marker to take in the character before it, and length runs up to and
        /// including the second marker. Example: 'xhMttpM' with M at 2 and 6, start 0, length 0:
        /// startIndex becomes 1, length 6-1+1 = 6, giving 'hMttpM'; the next call begins at 7. A
        /// marker at index 0 gives StartIndex -1, which HitTest skips. Returns false when fewer
        /// than two markers remain.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private bool FindByMarker(string marker, ref int startIndex, ref int length)
        {
            startIndex += length;
            startIndex = Text.IndexOf(marker, startIndex, StringComparison.Ordinal);
            if (startIndex >= 0)
            {
                var endIndx = Text.IndexOf(marker, startIndex-- + 1, StringComparison.Ordinal);
                if (endIndx >= 0)
                {
                    length = endIndx - startIndex + 1;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Appends at the end with optional color and font, restoring a prior non-empty selection
        /// afterwards. With a marker, the text is written as RTF: first character, hidden marker,
        /// rest, hidden marker. The URL marker also switches the link effect on before and off
        /// after, so later typing is not a link.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void InternalAppendText(string text, Color color, Font font, string marker = null)
        {
            try
            {
                BeginUpdate();
                var detect = !string.IsNullOrEmpty(marker);
                var isUrl = detect && _UrlMarker == marker;
                // -1 means no selection was present; otherwise this holds the selection's start
                // for restoring.
                var hasSelection = -1;
                var selectionLength = SelectionLength;
                if (selectionLength > 0)
                    hasSelection = SelectionStart;
                var length = TextLength;
                // Color and font are set on the empty selection at the end, so they apply to the
                // inserted text.
                Select(length, 0);
                if (color != Color.Empty)
                    SelectionColor = color;
                if (font != null)
                    SelectionFont = font;
                if (detect && text.Length > 0)
                {
                    if (isUrl)
                        SetSelectionLink(true);
                    var text2 = GetRtfString(text.Substring(1));
                    // Example: text 'http' with marker M gives {\rtf1\ansi h{\v M}ttp{\v M}}; the
                    // doubled braces are literal braces in string.Format.
                    SelectedRtf = string.Format(@"{{\rtf1\ansi {1}{{\v {0}}}{2}{{\v {0}}}}}", GetRtfString(marker), GetRtfString(text.Substring(0, 1)), text2);
                }
                else
                    SelectedText = text;
                // For a URL, the caret is always left after the text so the link effect can be
                // turned off there; otherwise a prior selection is restored.
                if (isUrl || hasSelection == -1)
                {
                    Select(length + text.Length, 0);
                    if (isUrl)
                        SetSelectionLink(false);
                }
                else
                    Select(hasSelection, selectionLength);
            }
            finally
            {
                EndUpdate();
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            InternalHideCaret();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            InternalHideCaret();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            InternalHideCaret();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            InternalHideCaret();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            InternalHideCaret();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            InternalHideCaret();
            // Also re-requests the content size on resize when ContentAutoSize is on.
            if (ContentAutoSize)
                SendMessage(new HandleRef(this, Handle), EM_REQUESTRESIZE, 0, IntPtr.Zero);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Runs on each handle creation, so a recreated handle gets the typography option too.
            SendMessage(new HandleRef(this, Handle), EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            // While not selectable, any selection is collapsed and the caret hidden. BeginUpdate
            // raises the update count, which makes CanSelectText true, so a nested
            // SelectionChanged during the clear does not run this branch again.
            if (!CanSelectText)
            {
                BeginUpdate();
                try
                {
                    SelectionLength = 0;
                    HideCaret(Handle);
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnContentsResized(ContentsResizedEventArgs e)
        {
            base.OnContentsResized(e);
            // e.NewRectangle holds the size the content asks for; the control takes it only with
            // ContentAutoSize.
            if (ContentAutoSize)
                this.Size = e.NewRectangle.Size;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Every text change collects and reformats the marked ranges again when DetectUrls is
            // on.
            RemarkUrls();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnLinkClicked(LinkClickedEventArgs e)
        {
            // Records that the control raised LinkClicked itself so OnClick does not raise it a
            // second time, and passes on the link text cleaned by CleanupLink.
            _LinkClickRaised = true;
            var linkText = e.LinkText;
            var args = new LinkClickedEventArgs(CleanupLink(ref linkText));
            base.OnLinkClicked(args);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var text = Text;
            // Raises LinkClicked for a click on a marked range when none was recorded since the
            // last click, using that range's text from Text; the flag is reset after every click.
            if (!_LinkClickRaised && HitTest(PointToClient(MousePosition), text, out TextPosition pos))
                OnLinkClicked(new LinkClickedEventArgs(text.Substring(pos.StartIndex, pos.Length)));
            _LinkClickRaised = false;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Collapsing on every move keeps dragging from selecting in a non-selectable box.
            if (!CanSelectText)
                SelectionLength = 0;
            // Hit testing and tooltips run only with a handler attached. A new tooltip is
            // requested when none is shown or the pointer reached a range with a different
            // StartIndex; Tag holds a boxed int, so Equals compares values.
            if (LinkToolTipRequest != null)
            {
                var text = Text;
                if (HitTest(e.Location, text, out TextPosition pos))
                {
                    Cursor = Cursors.Hand;
                    var oldtoolTip = _ToolTip.GetToolTip(this);
                    if (string.IsNullOrEmpty(oldtoolTip) || !pos.StartIndex.Equals(_ToolTip.Tag))
                    {
                        _ToolTip.Tag = pos.StartIndex;
                        _ToolTip.SetToolTip(this, OnLinkToolTipRequested(text.Substring(pos.StartIndex, pos.Length), oldtoolTip));
                    }
                    // Returning keeps the hand cursor and tooltip; every other path resets the
                    // cursor and removes all tooltips.
                    return;
                }
            }
            Cursor = Cursors.Default;
            this._ToolTip.RemoveAll();
        }

        /// <summary>
        /// Maps a client point to a character index and returns the first range in _Links that
        /// contains it; an empty text argument falls back to Text. Example: range {4, 6}, index 9
        /// hits since 4 &lt;= 9 &lt; 10, while index 10 misses. Ranges with a negative start or
        /// zero length never match.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private bool HitTest(Point location, string text, out TextPosition textPosition)
        {
            var indx = GetCharIndexFromPosition(location);
            if (string.IsNullOrEmpty(text))
                text = Text;
            if (indx < text.Length)
            {
                foreach (var link in _Links)
                {
                    if (link.StartIndex >= 0 && link.Length > 0 && indx >= link.StartIndex && indx < link.StartIndex + link.Length)
                    {
                        textPosition = link;
                        return true;
                    }
                }
            }
            textPosition = TextPosition.Empty;
            return false;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual string OnLinkToolTipRequested(string link, string toolTip)
        {
            if (LinkToolTipRequest != null)
            {
                var args = new ToolTipRequestEventArgs(CleanupLink(ref link), link, toolTip);
                LinkToolTipRequest(this, args);
                if (args.Handled)
                    return args.ToolTip;
            }
            return null;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void InternalHideCaret()
        {
            if (!AlwaysShowCaret && ReadOnly)
                HideCaret(Handle);
        }

        private static string CleanupLink(ref string link)
        {
            link = RemoveMarkers(link);
            var target = link.Split('#').Last();
            var match = _UrlRegex.Match(link);
            var targetMatch = _UrlRegex.Match(target);
            if (match.Success && match.Length == link.Length && !(targetMatch.Success && targetMatch.Length == target.Length))
                return link;
            return target;
        }

        private static string GetRtfString(string value)
        {
            StringBuilder stringBuilder = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '\\':
                    case '{':
                    case '}':
                        stringBuilder.Append(@"\" + ch);
                        continue;
                    default:
                        if (ch <= '\u007F')
                        {
                            stringBuilder.Append(ch);
                            continue;
                        }
                        stringBuilder.AppendFormat(@"\u{0:d}?", (int)ch);
                        continue;
                }
            }
            return stringBuilder.ToString();
        }

        #region WinAPI

        /// <summary>
        /// Managed layout of the rich edit character format; cbSize is set from Marshal.SizeOf, and
        /// callers here fill in only cbSize, dwMask and dwEffects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct CHARFORMAT2A
        {
            public int cbSize;

            public int dwMask;

            public int dwEffects;

            public int yHeight;

            public int yOffset;

            public int crTextColor;

            public byte bCharSet;

            public byte bPitchAndFamily;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szFaceName;

            public short wWeight;

            public short sSpacing;

            public int crBackColor;

            public int lcid;

            public int dwReserved;

            public short sStyle;

            public short wKerning;

            public byte bUnderlineType;

            public byte bAnimation;

            public byte bRevAuthor;
        }

        /// <summary>
        /// Laid out with the extended paragraph fields, so Marshal.SizeOf gives the size of the
        /// larger structure; callers fill in cbSize, dwMask and only the fields that mask names.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct PARAFORMAT
        {
            public int cbSize;

            public uint dwMask;

            public short wNumbering;

            public short wReserved;

            public int dxStartIndent;

            public int dxRightIndent;

            public int dxOffset;

            public short wAlignment;

            public short cTabCount;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] rgxTabs;

            public int dySpaceBefore;

            public int dySpaceAfter;

            public int dyLineSpacing;

            public short sStyle;

            public byte bLineSpacingRule;

            public byte bOutlineLevel;

            public short wShadingWeight;

            public short wShadingStyle;

            public short wNumberingStart;

            public short wNumberingStyle;

            public short wNumberingTab;

            public short wBorderSpace;

            public short wBorderWidth;

            public short wBorders;
        }

        /// <summary>
        /// Message numbers and flag values for the SendMessage calls in this class.
        /// </summary>
        private const int CF_LINK = 32;

        private const int EM_GETPARAFORMAT = 1085;

        private const int EM_REQUESTRESIZE = 1089;

        private const int EM_SETCHARFORMAT = 1092;

        private const int EM_SETEVENTMASK = 1093;

        private const int EM_SETPARAFORMAT = 1095;

        private const int EM_SETTYPOGRAPHYOPTIONS = 1226;

        private const int PFM_ALIGNMENT = 8;

        private const int PFM_LINESPACING = 256;

        private const int SB_BOTTOM = 7;

        private const int SCF_SELECTION = 1;

        private const int WM_SETREDRAW = 11;

        private const int WM_USER = 1024;

        private const int WM_VSCROLL = 277;

        private const int TO_ADVANCEDTYPOGRAPHY = 1;

        // The rich edit messages exist only on Windows; elsewhere (Mono) they are skipped.
        private static readonly bool _Native = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Each wrapper forwards to user32 only on Windows and otherwise returns zero, so elsewhere
        /// BeginUpdate saves 0 as the event mask and the SelectionAlignment getter returns Left.
        /// </summary>
        private static int SendMessage(HandleRef hWnd, int msg, int wParam, int lParam) => _Native ? NativeSendMessage(hWnd, msg, wParam, lParam) : 0;

        private static IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, IntPtr lParam) => _Native ? NativeSendMessage(hWnd, msg, wParam, lParam) : IntPtr.Zero;

        private static IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref CHARFORMAT2A lParam) => _Native ? NativeSendMessage(hWnd, msg, wParam, ref lParam) : IntPtr.Zero;

        private static IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref PARAFORMAT lParam) => _Native ? NativeSendMessage(hWnd, msg, wParam, ref lParam) : IntPtr.Zero;

        private static int HideCaret(IntPtr hwnd) => _Native ? NativeHideCaret(hwnd) : 0;

        [DllImport("user32", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        private static extern int NativeSendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

        [DllImport("user32", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(HandleRef hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("user32", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(HandleRef hWnd, int msg, int wParam, ref CHARFORMAT2A lParam);

        [DllImport("user32", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(HandleRef hWnd, int msg, int wParam, ref PARAFORMAT lParam);

        [DllImport("user32.dll", EntryPoint = "HideCaret")]
        private static extern int NativeHideCaret(IntPtr hwnd);

        private bool _ContentAutoSize;

        /// <summary>
        /// Event mask saved by the outermost BeginUpdate and restored by the matching EndUpdate.
        /// </summary>
        private int _EventMask;

        /// <summary>
        /// Nesting depth of BeginUpdate calls; a nonzero value also makes CanSelectText true.
        /// </summary>
        private int _UpdateCount;

        /// <summary>
        /// Marked ranges from the last RescanUrls, used by HitTest and RemarkUrls.
        /// </summary>
        private List<TextPosition> _Links = new List<TextPosition>();

        /// <summary>
        /// True while RemarkUrls runs, so RescanUrls leaves _Links alone.
        /// </summary>
        private bool _Remarking;

        /// <summary>
        /// Set by OnLinkClicked and cleared at the end of OnClick.
        /// </summary>
        private bool _LinkClickRaised;

        #endregion WinAPI
    }
}
