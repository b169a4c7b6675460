/*
 * Implements a Windows Forms chart control that owns an X axis, a stack of Areas built from the
 * current ChartProfile, crosshair cursors, a selection band and a horizontal scroll bar. Drawing
 * happens in two passes. RefreshBuffer renders grids, axes, areas and separators into a
 * BufferedGraphics buffer. Each paint then copies that buffer to the screen and overlays
 * crosshairs, runners and post-draw layers through DrawQuick. Invalidation, data-changed,
 * style-changed and last-bar notifications are coalesced by flags and posted through BeginInvoke,
 * so a burst of calls collapses into one pass. Mouse and keyboard handlers drive scrolling,
 * zooming, area resizing and drawing placement, while auto-annotation providers are cloned per
 * history series and their annotations are indexed and placed on bars.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.Charts.Controls.Chart.Details;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Domain.Common.Structures;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Storage;
using Lines = BRIRETO.Clients.Charts.Details.Lines;

namespace BRIRETO.Clients.Charts.Controls.Chart
{
    public class ChartControl : Control
    {
        #region Auto-Annotations

        /// <summary>
        /// Templates registered through Add. Each one is cloned for every eligible history series
        /// into AnnotationProviderInstances, and only those clones are activated and subscribed to.
        /// </summary>
        internal List<IAutoAnnotationProvider> AnnotationProviders = new List<IAutoAnnotationProvider>();
        /// <summary>
        /// Live clones. Each carries its own History and is the sender of the Changed, Add, Remove
        /// and AnnotationChanged events handled below.
        /// </summary>
        internal List<IAutoAnnotationProvider> AnnotationProviderInstances = new List<IAutoAnnotationProvider>();

        /// <summary>
        /// Maps a provider instance, and a tag/value pair of it, to the drawing objects created for
        /// its annotations, so that changes and removals can reach those objects directly.
        /// </summary>
        readonly AnnotationIndex _annotationIndex = new AnnotationIndex();

        /// <summary>
        /// Gets list of AutoAnnotations (attached to this chart)
        /// </summary>
        [Browsable(false)]
        public IEnumerable<IAutoAnnotationProvider> AutoAnnotationProviders { get { return AnnotationProviderInstances; } }

        /// <summary>
        /// Adds supplementary annotations
        /// </summary>
        public void Add(IAutoAnnotationProvider AutoAnnotationProvider)
        {
            // Registering the same template twice is ignored. Otherwise it is cloned for every
            // source already in the profile; HistoryAnnotationsAdd covers sources added later.
            if (AnnotationProviders.IndexOf(AutoAnnotationProvider) != -1)
                return;
            AnnotationProviders.Add(AutoAnnotationProvider);
            foreach (HistoryTimeSeries hts in CurrentProfile.Sources)
                AssignAnnotationProvider(AutoAnnotationProvider, hts);
        }

        void AssignAnnotationProvider(IAutoAnnotationProvider AutoAnnotationProvider, HistoryTimeSeries hts)
        {
            // MasterOnly providers are attached to the profile's master series only and are
            // skipped for every other source.
            if (hts != CurrentProfile.MasterSeries && AutoAnnotationProvider.MasterOnly)
                return;

            // Each series gets its own clone of the template. Stored properties for the clone are
            // loaded from the profile's annotation storage before it is activated.
            IAutoAnnotationProvider Provider = AutoAnnotationProvider.Clone();
            AnnotationProviderInstances.Add(Provider);
            CurrentProfile.AutoAnnotationStorage.GetProps(Provider);

            // All four handlers are attached before Activate, and RemoveInstance detaches the same
            // four.
            Provider.Changed += AutoAnnotationProvider_Changed;
            Provider.Add += AutoAnnotationProvider_Add;
            Provider.Remove += AutoAnnotationProvider_Remove;
            Provider.AnnotationChanged += AutoAnnotationProvider_AnnotationChanged;

            Provider.Activate();
            // History is assigned after Activate.
            Provider.History = hts;

            // An initial batch for the visible window is requested only when the master series has
            // bars, passing the time of day of the last master bar. With an empty master series
            // the instance still stays registered.
            if (AxisX.MasterSeries.Count > 0)
                Add(Provider.Get(AAHead, AAEnd, State.Timeframe, AxisX.MasterSeries.GetIndex(AxisX.MasterSeries.Count - 1).Timestamp.TimeOfDay));
        }

        void AutoAnnotationProvider_Changed(object sender, EventArgs e)
        {
            // A provider-wide change drops this provider's indexed and drawn annotations and
            // requests the whole window from AAHead to AAEnd again. Nothing happens while the
            // master series is empty.
            if (AxisX.MasterSeries.Count == 0)
                return;
            IAutoAnnotationProvider Provider = sender as IAutoAnnotationProvider;
            _annotationIndex.Remove(Provider);
            ClearAAnnotations(AA => AA.Provider == Provider, false);
            Add(Provider.Get(AAHead, AAEnd, State.Timeframe, AxisX.MasterSeries.GetIndex(AxisX.MasterSeries.Count - 1).Timestamp.TimeOfDay));
        }

        void AutoAnnotationProvider_Add(IAutoAnnotation annotation)
        {
            // Turns one annotation into a drawing object on the area of its history's main series.
            // The annotation is dropped when the history, a visible main series, the master
            // series, the master index for its time or the bar at that index is missing.
            HistoryTimeSeries history = annotation.Provider.History;
            if (history == null)
                return;
            
            DataSeries series = history.MainSeries;
            if (series == null || !series.Visible)
                return;

            ComposedMasterSeries instrMasterSeries = AxisX.MasterSeries;
            if (instrMasterSeries == null)
                return;

            DateTime time = annotation.Point;
            // Maps the annotation time to a master-series index, passing the history's
            // ShowOpenTimes flag to the lookup.
            IndexPoint index = instrMasterSeries.GetIndex(time, false, history.ShowOpenTimes);
            if (index == null)
                return;

            StockPoint stock = series.Find(index.X, true) as StockPoint;
            if (stock == null)
                return;

            // If the found bar already closed at or before the annotation time, the annotation
            // moves to the next bar. For example, a bar stamped 10:00 that closes at 10:05, with
            // an annotation at 10:05, hands it to the following bar. The last bar, and bars whose
            // close timestamp equals their open timestamp, are never shifted.
            if (stock.CloseTimestamp <= time && stock.LocalX < series.Count - 1 && stock.CloseTimestamp != stock.Timestamp)
            {
                stock = series[stock.LocalX + 1] as StockPoint;
                index = stock.IndexX;
                if (index == null)
                    return;
            }

            // The annotation builds its own container. Tag keeps the annotation so that Refresh,
            // tooltips and ClearAAnnotations can tell auto-annotation objects apart from other
            // annotations in the area.
            DrawingObject Annotation = annotation.CreateContainer();

            Area Owner = series.AssignedArea;
            Annotation.Owner = Owner;
            Annotation.Tag = annotation;
            Refresh(Annotation);

            Annotation.Corner1.IndexX = index.X;
            // With AnchorTo set, the bar's value for that named series replaces any Price that
            // Refresh applied. Without it, the object is anchored to Close: a zero Price takes the
            // bar's Y, and any other Price is used as given.
            if (!string.IsNullOrEmpty(annotation.AnchorTo))
            {
                Annotation.AnchoredSeries = history.GetReference(annotation.AnchorTo);
                Annotation.Corner1.Y = stock[Annotation.AnchoredSeries.YIndex];
            }
            else
            {
                Annotation.AnchoredSeries = history.GetReference("Close");
                Annotation.Corner1.Y = annotation.Price == 0.0 ? stock.Y : annotation.Price;
            }

            // Owner is null when the series has no assigned area. The object is then not added to
            // any area, but it is still indexed below.
            Annotation.Owner?.Annotations.Add(Annotation);

            _annotationIndex.Add(annotation.Provider, Annotation);

            // Every placed annotation calls InvalidateAll. InternalInvalidate coalesces these
            // calls, so a batch of annotations does not trigger one buffer refresh each.
            InvalidateAll();
        }

        void Refresh(DrawingObject Annotation)
        {
            // Copies text, colours and tooltip from the tagged annotation onto its container. This
            // runs on creation and whenever the provider reports AnnotationChanged for the object.
            IAutoAnnotation AA = Annotation.Tag as IAutoAnnotation;

            if (Annotation is CAText)
            {
                (Annotation as CAText).Text = AA.Text;
                (Annotation as CAText).Color = AA.ForeColor;
            }
            else if (Annotation is Lines.Line)
            {
                Lines.Line line = Annotation as Lines.Line;
                line.LineStyle.Color = AA.BackColor;
                // A line without a usable width takes the master main series width plus one, for
                // example 2 for a series of width 1. If that is still NaN, the width falls back to
                // 1.
                if (line.LineStyle.Width == 0 || double.IsNaN(line.LineStyle.Width))
                    line.LineStyle.Width = CurrentProfile.MasterSeries.MainSeries.Style.Width + 1;
                if (double.IsNaN(line.LineStyle.Width))
                    line.LineStyle.Width = 1;
            }
            Annotation.Tooltip = AA.Tooltip;
            Annotation.BackColor = AA.BackColor;
            // A zero Price means no price override, so the current Y is kept.
            if (AA.Price != 0.0)
                Annotation.Corner1.Y = AA.Price;
        }

        void AutoAnnotationProvider_AnnotationChanged(IAutoAnnotationProvider Provider, string Tag, object Value)
        {
            // Only the objects the index links to this provider, tag and value are refreshed.
            // Their X position is not recalculated.
            foreach (DrawingObject A in _annotationIndex.Find(Provider, Tag, Value))
                Refresh(A);
        }

        void AutoAnnotationProvider_Remove(IAutoAnnotationProvider Provider, string Tag, object Value)
        {
            // The matching index entries are dropped first. Then every drawn annotation of this
            // provider is deleted whose GetTag(Tag) equals Value under object.Equals, which also
            // treats two nulls as equal.
            _annotationIndex.Remove(Provider, Tag, Value);
            ClearAAnnotations(AA => AA.Provider == Provider && object.Equals(Value, AA.GetTag(Tag)), false);
        }

        /// <summary>
        /// Removes supplementary annotations
        /// </summary>
        public void Remove(IAutoAnnotationProvider AutoAnnotationProvider)
        {
            // The template leaves the registry, and every instance whose runtime type equals the
            // template's type is removed. The loop runs backwards because RemoveInstance deletes
            // from the list being walked.
            _annotationIndex.Remove(AutoAnnotationProvider);
            AnnotationProviders.Remove(AutoAnnotationProvider);
            for (int i = AnnotationProviderInstances.Count - 1; i >= 0; i--)
            {
                IAutoAnnotationProvider Provider = AnnotationProviderInstances[i];
                if (Provider.GetType() == AutoAnnotationProvider.GetType())
                    RemoveInstance(Provider);
            }
        }

        void RemoveInstance(IAutoAnnotationProvider _AutoAnnotationProvider)
        {
            // After the four handlers are detached no further callbacks arrive from this instance.
            // Its drawn annotations are then cleared, it leaves the instance list, and it is
            // disposed if it implements IDisposable.
            _AutoAnnotationProvider.Deactivate();
            _AutoAnnotationProvider.Changed -= AutoAnnotationProvider_Changed;
            _AutoAnnotationProvider.Add -= AutoAnnotationProvider_Add;
            _AutoAnnotationProvider.Remove -= AutoAnnotationProvider_Remove;
            _AutoAnnotationProvider.AnnotationChanged -= AutoAnnotationProvider_AnnotationChanged;
            _AutoAnnotationProvider.Deactivate();

            ClearAAnnotations(AA => AA.Provider == _AutoAnnotationProvider, false);
            AnnotationProviderInstances.Remove(_AutoAnnotationProvider);
            (_AutoAnnotationProvider as IDisposable)?.Dispose();
        }

        private void ClearAAnnotations(Predicate<IAutoAnnotation> Condition, bool AndIndex)
        {
            // Walks every area and removes annotations whose Tag is an IAutoAnnotation matching
            // Condition; objects without such a tag are kept. AndIndex would also drop each
            // removed object from the index, but every caller here passes false and updates the
            // index itself.
            foreach (Area area in Areas)
                area.Annotations.List.RemoveIf(drObj =>
                {
                    IAutoAnnotation annotation = drObj.Tag as IAutoAnnotation;
                    if (annotation != null && Condition(annotation))
                    {
                        if (AndIndex)
                            _annotationIndex.Remove(annotation.Provider, drObj);
                        return true;
                    }
                    return false;
                });
        }

        DateTime AAHead
        {
            get
            {
                // First timestamp of the annotation window: one bar before the view's left edge,
                // clamped to bar 0, so ViewPosition 50 gives bar 49's timestamp. A negative
                // position or a missing index yields DateTime.MaxValue, which makes the AAHead <
                // AAEnd test in RefreshAAnnotations fail.
                if (AxisX.ViewPosition >= 0)
                {
                    int head = Math.Max(AxisX.ViewPosition - 1, 0);
                    IndexPoint indexPoint = AxisX.MasterSeries.GetIndex(head);
                    if (indexPoint != null)
                        return indexPoint.Timestamp;
                }
                return DateTime.MaxValue;
            }
        }

        DateTime AAEnd
        {
            get
            {
                // End of the annotation window. The last visible index, ViewPosition + ViewSize -
                // 1, is computed in long to avoid int overflow and clamped to the last bar. When
                // the view reaches the last bar, the end becomes today plus 30 days. One timeframe
                // is added, so a view ending on a 10:00 five-minute bar ends at 10:05. A negative
                // position returns MinValue.
                if (AxisX.ViewPosition >= 0)
                {
                    int last = AxisX.MasterSeries.Count - 1;
                    int end = (int)Math.Min((long)AxisX.ViewPosition + (long)AxisX.ViewSize - 1, last);
                    DateTime time = end == last ? DateTime.Today.AddDays(30) : AxisX.MasterSeries.GetIndex(end).Timestamp;
                    if (time != DateTime.MaxValue)
                        time = time.Add(State.Timeframe.TimeSpan);
                    return time;
                }
                else
                    return DateTime.MinValue;
            }
        }

        internal void RefreshAAnnotations()
        {
            // Rebuilds every auto-annotation for the current window: the index and the drawn
            // annotations are wiped, then each instance is queried again. AdjustLabels calls this
            // on every layout pass, so scrolling and zooming re-query all providers.
            if (AxisX.MasterSeries.Count == 0)
                return;
            ResetAnnotations();
            if (AAHead < AAEnd)
                foreach (IAutoAnnotationProvider Provider in AnnotationProviderInstances)
                    Add(Provider.Get(AAHead, AAEnd, State.Timeframe, AxisX.MasterSeries.GetIndex(0).Timestamp.TimeOfDay));
        }

        private void Add(IEnumerable<IAutoAnnotation> AAnnotations)
        {
            // At most 2001 annotations from one batch are placed. The check runs after each
            // placement and returns once the count passes 2000, leaving the rest of the
            // enumeration unread.
            int count = 0;
            foreach (IAutoAnnotation annotation in AAnnotations)
            {
                AutoAnnotationProvider_Add(annotation);
                if (++count > 2000) return;
            }
        }

        private void ResetAnnotations()
        {
            _annotationIndex.Clear();
            ClearAAnnotations(aa => true, false);
        }

        internal void HistoryAnnotationsAdd(HistoryTimeSeries historyTimeSeries)
        {
            // Called when a source is added: each registered template gets a new clone for it,
            // subject to MasterOnly.
            foreach (IAutoAnnotationProvider AutoAnnotationProvider in AnnotationProviders)
                AssignAnnotationProvider(AutoAnnotationProvider, historyTimeSeries);            
        }

        internal void HistoryAnnotationsRemove(HistoryTimeSeries historyTimeSeries)
        {
            // Removes every instance bound to the removed source, walking backwards because
            // RemoveInstance shrinks the list.
            for (int i = AnnotationProviderInstances.Count - 1; i >= 0; i--)
            {
                IAutoAnnotationProvider Provider = AnnotationProviderInstances[i];
                if (Provider.History == historyTimeSeries)
                    RemoveInstance(Provider);
            }
        }
        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The key is marked handled and is reset only when it is not recognized. Page Down and
            // Page Up scroll by a page, while Left and Right scroll by SmallStep; Page Down and
            // Left pass forward = true. Home and End jump to the ends. Numpad plus zooms to 75% of
            // the bars and numpad minus to 125%.
            e.Handled = true;
            if (e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                Scroll(e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior, e.KeyCode == Keys.Next || e.KeyCode == Keys.Left);
            }
            else if (e.KeyCode == Keys.Home)
            {
                MoveToHead();
            }
            else if (e.KeyCode == Keys.End)
            {
                MoveToEnd();
            }
            else if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Subtract)
            {
                Scale(e.KeyCode == Keys.Add ? 0.75 : 1.25);
            }
            else
                e.Handled = false;
            base.OnKeyDown(e);
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Preview runs before OnKeyDown. Left and Right therefore both move the crosshair one
            // bar here and scroll again in OnKeyDown. Up and Down scroll by SmallStep, with Down
            // moving forward.
            base.OnPreviewKeyDown(e);
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
                MoveCursor(e.KeyCode == Keys.Right);
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                Scroll(false, e.KeyCode == Keys.Down);
        }

        public void RemoveSelectedAnnotations()
        {
            // Iterates over a copy, since removing an object from its owner may change
            // ActiveDrawingObjects. The selected tool is cleared afterwards.
            foreach (DrawingObject drObj in new List<DrawingObject>(CurrentProfile.ActiveDrawingObjects))
                drObj.Owner.DrawingObjects.Remove(drObj);
            SelectedDrawingTool = null;
            InvalidateAll();
        }

        public readonly CursorX CursorX;
        public readonly Selection Selection;
        /// <summary>
        /// Together with NoMouse, this suppresses the crosshair of the first area only; see
        /// DrawCursors.
        /// </summary>
        public bool HideCrosshair = true;

        /// <summary>
        /// Static event that every instance subscribes to in its constructor, so one chart's
        /// UpdateCursors reaches all live charts. Dispose must unsubscribe, or the static event
        /// keeps the control reachable.
        /// </summary>
        static event GlobalCrosshairPositionChanged CrosshairPositionChanged;
        /// <summary>
        /// Shared by all charts. UpdateCursors writes the value, the date and the click flag here
        /// before raising CrosshairPositionChanged.
        /// </summary>
        public static CrosshairPosition GlobalPos;

        [Browsable(false)]
        public CrosshairOnMouse CrosshairOnMouse
        {
            // Without a profile the crosshair follows the mouse.
            get { return CurrentProfile == null ? CrosshairOnMouse.Mouse : CurrentProfile.CrosshairOnMouse; }
        }

        [Browsable(false)]
        public bool GlobalCrosshair { get { return CurrentProfile != null && CurrentProfile.GlobalCrosshair; } }

        bool _AllowDrawingSelection = true;
        [Browsable(false)]
        public bool AllowDrawingSelection
        {
            get { return _AllowDrawingSelection; }
            set
            {
                if (_AllowDrawingSelection != value)
                {
                    _AllowDrawingSelection = value;

                    // Turning selection off deactivates every active drawing object; turning it on
                    // activates nothing.
                    if (!_AllowDrawingSelection)
                        foreach (DrawingObject drObj in new List<DrawingObject>(CurrentProfile.ActiveDrawingObjects))
                            drObj.Active = false;
                }
            }
        }

        public bool AllowDragChart = true;

        /// <summary>
        /// One-shot flag. The SelectedDrawingTool setter reads it to decide whether the previous
        /// tool is deactivated, then sets it back to true, so callers clear it right before an
        /// assignment.
        /// </summary>
        public bool DeactivatePrevious { get; set; } = true;

        public bool CaptureFocus = true;

        /// <summary>
        /// When true, Scale never shows more bars than the working area has pixels, which keeps at
        /// least one pixel per bar.
        /// </summary>
        internal bool ZoomOutLimit = true;

        /// <summary>
        /// Set once a Ctrl-drag has duplicated the active drawings, so one drag clones only once.
        /// OnMouseUp clears it.
        /// </summary>
        bool Cloned = false;

        MouseOperation _CurrentMouseOperation = MouseOperation.Standard;
        [Browsable(false)]
        internal MouseOperation CurrentMouseOperation
        {
            get { return _CurrentMouseOperation; }
            // Changing the value through this setter repaints. Code that assigns
            // _CurrentMouseOperation directly, as placement does, skips that Invalidate.
            private set
            { 
                if (_CurrentMouseOperation != value)
                {
                    _CurrentMouseOperation = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Application may send queries, which deals with ChartControl (chart)
        /// so it needs to decouple overlapping queries.
        /// </summary>
        private readonly object _gate = new object();

        public ChartControl()
        {
            // AxisX, CursorX and Selection are created before CurrentProfile is assigned, because
            // the profile setter runs Initialize and RestoreView, which read AxisX.
            AxisX = new AxisX(this);
            CursorX = new CursorX(this);
            Selection = new Selection(this);
            // Assigning the profile disposes the default profile from the field initializer and
            // runs Initialize. No buffer context exists yet at this point, so the refresh inside
            // it draws nothing.
            CurrentProfile = new ChartProfile();
            ScrollBar = new HScrollBar() { Parent = this, Dock = DockStyle.Bottom };
            ScrollBar.Scroll += scrollBar_Scroll;
            DoubleBuffered = true;
            InitializeToolTips();

            CopyrightEnabled = Clients.WinForms.Classes.Global.ChartStub.CopyrightEnabled;

            // The loading animation is copied from resources; if that fails, _imgLoading stays
            // null.
            try
            {
                _imgLoading = Properties.Resources.loader.Clone() as Bitmap;
            }
            catch (Exception)
            {

            }

            CrosshairPositionChanged += ChartControl_CrosshairPositionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The static subscription is removed first, so crosshair moves in other charts no
                // longer reach this control.
                CrosshairPositionChanged -= ChartControl_CrosshairPositionChanged;

                // Templates are removed backwards, each taking its instances with it, and then
                // disposed if they are disposable. Setting the profile to null disposes the
                // current profile, and the setter installs a default one.
                for (int i = AnnotationProviders.Count - 1; i >= 0; i--)
                {
                    IAutoAnnotationProvider Provider = AnnotationProviders[i];
                    Remove(Provider);
                    (Provider as IDisposable)?.Dispose();
                }
                AnnotationProviders.Clear();
                AnnotationProviderInstances.Clear();
                CurrentProfile = null;

                _ToolTip.Dispose();
                _HoverTimer.Dispose();
                Summary?.Dispose();
                Summary = null;
            }

            base.Dispose(disposing); 
        }

        /// <summary>
        /// Resumes annotations
        /// </summary>
        public void Activate()
        {
            // Resumes only the clones; templates are never activated.
            AnnotationProviderInstances.ForEach(Provider => Provider.Activate());
        }

        /// <summary>
        /// Pauses annotations
        /// </summary>
        public void Deactivate()
        {
            // Also pauses the profile, while Activate touches only the provider instances.
            CurrentProfile?.Deactivate();
            AnnotationProviderInstances.ForEach(provider => provider.Deactivate());
        }

        /// <summary>
        /// BufferedGraphicsManager adds much speed to drawing.
        /// One needs to initialize it somewhere on start.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // In the designer the context stays null, so GetGraphics never allocates a buffer
            // there.
            if (!DesignMode)
                _context = BufferedGraphicsManager.Current;
        }

        #region Scrolling
        void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Dragging the scroll bar sets the first visible bar directly.
            AxisX.ViewPosition = e.NewValue;
        }

        /// <summary>
        /// The scroll bar is needed only when fewer bars are shown than exist.
        /// </summary>
        bool ScrollVisible { get { return AxisX.MasterSeries != null && AxisX.ViewSize < AxisX.Maximum; } }

        /// <summary>
        /// Hides Control.Size for this class's own code. While the scroll bar is visible the
        /// reported height excludes it, so AdjustPositions lays out the chart above the bar.
        /// Callers holding a Control reference still see the full size.
        /// </summary>
        new Size Size { get { return ScrollVisible ? new Size(base.Size.Width, base.Size.Height - ScrollBar.Height) : base.Size; } }
        #endregion

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (DesignMode)
            {
                base.OnPaintBackground(pevent);
                return;
            }
            // A missing buffer is created on demand. When the client size differs from the size of
            // the allocated buffer, the background is cleared first so uncovered strips do not
            // keep old pixels. The buffer is then copied with SourceCopy.
            if (Summary == null)
                RefreshBuffer();
            if (_reserved != ClientSize )
                pevent.Graphics.Clear(BackColor); 
            FlushBuffer(pevent.Graphics);
        }

        void FlushBuffer(Graphics graphics)
        {
            FlushBuffer(graphics, CompositingMode.SourceCopy);
        }

        /// <summary>
        /// SourceCopy overwrites the target for on-screen paints, while GetImage passes SourceOver
        /// when drawing onto a new bitmap.
        /// </summary>
        void FlushBuffer(Graphics graphics, CompositingMode mode)
        {
            graphics.CompositingMode = mode;
            Summary?.Render(graphics);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (DesignMode)
                return;
            if (Summary == null)
                RefreshBuffer();
            if (Summary != null)
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                // Overlay drawing errors are swallowed. debugDump writes a dump at most once a
                // minute, and only then is the error rethrown wrapped in a ChartException.
                try
                {
                    DrawQuick(e.Graphics);
                }
                catch (Exception err)
                {
                    if (debugDump())
                        throw new ChartException("Unexpected exception", err);
                }
                // The loader is centred in the client rectangle: on 800x600 with a 32x32 image it
                // lands at (384, 284). UpdateFrames advances the animation before the frame is
                // drawn.
                if (ShowLoadingImage)
                {
                    ImageAnimator.UpdateFrames();
                    Rectangle loaderRect = ClientRectangle;
                    loaderRect.X += (loaderRect.Width - _imgLoading.Width) / 2;
                    loaderRect.Y += (loaderRect.Height - _imgLoading.Height) / 2;
                    loaderRect.Size = _imgLoading.Size;
                    e.Graphics.DrawImage(_imgLoading, loaderRect);
                }
            }
        }

        private readonly Bitmap _imgLoading;
        
        bool _showLoadingImage;
        public bool ShowLoadingImage
        {
            get { return _showLoadingImage; }
            set
            {
                // Starting registers OnFrameChanged with ImageAnimator so that each frame triggers
                // a repaint. Stopping unregisters it and repaints once to remove the loader.
                if (_showLoadingImage == value)
                    return;
                _showLoadingImage = value;

                if (_showLoadingImage)
                    ImageAnimator.Animate(_imgLoading, OnFrameChanged);
                else
                {
                    ImageAnimator.StopAnimate(_imgLoading, OnFrameChanged);
                    Invalidate();
                }
            }
        }

        void OnFrameChanged(object o, EventArgs e)
        {
            // ImageAnimator raises frame changes on its own thread, so the call is marshalled to
            // the UI thread with BeginInvoke. After disposal the call is ignored.
            if (Disposing || IsDisposed)
                return;
            if (InvokeRequired && IsHandleCreated)
            { 
                lock (this) 
                    BeginInvoke(new EventHandler(OnFrameChanged), new object[] { o, e });
                return;
            }
            Invalidate();
        }

        void DrawQuick(Graphics Graphics)
        {
            try
            {
                // Draws the overlays that change without a buffer refresh on top of the copied
                // buffer, in working-area coordinates. The graphics state is restored afterwards,
                // and InvalidOperationException is ignored.
                GraphicsState PageState = Graphics.Save();
                try
                {
                    Graphics.TranslateTransform(WorkingArea.X, WorkingArea.Y);                    
                    bool ThereIsAFilledSeries = false;
                    foreach (Area Area1 in Areas)
                    {
                        Area1.DrawQuick(Graphics);
                        if (!ThereIsAFilledSeries && Area1.ExistsFilledSeries)
                            ThereIsAFilledSeries = true;
                    }
                    SetAntiAlias(Graphics, false);
                    // When any area has a filled series, background crosshairs are drawn here,
                    // over the fill; otherwise RefreshBuffer already drew them into the buffer.
                    // Foreground crosshairs are drawn on every quick pass.
                    if (ThereIsAFilledSeries)
                        DrawCursors(Graphics, true); // draw the crosshairs before the background
                    DrawCursors(Graphics, false);  // draw the crosshairs after the background
                    SetAntiAlias(Graphics, true);
                    AxisX.DrawRunners(Graphics);
                    foreach (Area Area in Areas)
                        Area.DrawPostQuick(Graphics);
                }
                finally
                {
                    Graphics.Restore(PageState);
                }
            }
            catch (System.InvalidOperationException) { /* no need to bother with this error message */ }
        }
        
        /// <summary>
        /// Crosshair in background (lesser priority) or foreground.
        /// Crosshair on mouse is always visible.
        /// Crosshair on click is visible if (click had no chart dragging) 
        /// or (all most recent clicks had no chart dragging)
        /// </summary>
        /// <param name="background"></param>
        void DrawCursors(Graphics Graphics, bool background)
        {
            // The vertical cursor goes into the background pass in Free mode and into the
            // foreground pass in the other modes. Per-area cursors are split differently: Free and
            // StickyClick draw them in the background pass, and the other modes in the foreground
            // pass.
            if (CrosshairOnMouse == CrosshairOnMouse.None)
                return;

            if (background && CrosshairOnMouse == CrosshairOnMouse.Free ||
                !background && CrosshairOnMouse != CrosshairOnMouse.Free)
                CursorX.Draw(Graphics);

            bool PermitDrawingForeground = CrosshairOnMouse == CrosshairOnMouse.Free || CrosshairOnMouse == CrosshairOnMouse.StickyClick;
            if (background != PermitDrawingForeground)
                return;

            Point pointInClient = PointToClient(Control.MousePosition);

            foreach (Area Area in Areas)
            {
                bool _HideCrosshairComputed = (Area == Areas[0]);
                // In Mouse mode without the global crosshair, only the area under the pointer gets
                // its cursor.
                if (CrosshairOnMouse == CrosshairOnMouse.Mouse && !GlobalCrosshair)
                    if (!Area.Bounds.Contains(pointInClient)) continue;

                // With NoMouse and HideCrosshair both set, the first area is skipped; clearing
                // HideCrosshair draws it regardless.
                if (!(NoMouse && _HideCrosshairComputed) || !HideCrosshair)
                    Area.DrawCursors(Graphics);
            }
        }

        internal Graphics GetGraphics()
        {
            try
            {
            // Reallocates the off-screen buffer when none exists or the client size changed since
            // the last allocation, recording the new size in _reserved. The shared context's
            // MaximumBuffer is set to the client size. An empty size leaves no buffer and returns
            // null, as does a Win32Exception, and RefreshBuffer treats null as nothing to draw.
            if (_context != null)
            { 
                if (Summary == null || ClientSize != _reserved)
                {
                    if (!ClientRectangle.Size.IsEmpty)
                    {
                        _context = BufferedGraphicsManager.Current;
                        _context.MaximumBuffer = ClientRectangle.Size;
                    }
                    else
                        _context.Invalidate();

                    _reserved = ClientRectangle.Size;
                    if (Summary != null)
                    {
                        Summary.Dispose();
                        Summary = null;
                    }
                    if (!ClientRectangle.Size.IsEmpty)
                    {
                        using (var target = CreateGraphics())
                            Summary = _context.Allocate(target, ClientRectangle);
                        // A new buffer starts blank, so a full relayout and redraw is requested.
                        InvalidateAll();
                    }
                }
            }
            return Summary?.Graphics; 
            }
            catch (System.ComponentModel.Win32Exception)
            { return null; }
        }

        /// <summary>
        /// The two settings differ only in SmoothingMode: HighQuality when enabled, HighSpeed when
        /// not. Pixel offset and text hint are the same in both.
        /// </summary>
        internal static void SetAntiAlias(Graphics Graphics, bool Enabled)
        {
            if (Enabled)
            {
                Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
                Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            }
            else
            {
                Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
                Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (DesignMode)
                return;
              // A resize only marks the layout as stale; AdjustPositions recomputes the working
              // area on the next buffer refresh.
              InvalidateAll();
        }

        public void InvalidateAll()
        {
            InvalidateAll(false);
        }
        
        public void InvalidateAll(bool refreshAxes)
        {
            InvalidateAll(refreshAxes, false);            
        }

        public void InvalidateAll(bool refreshAxes, bool forceAdjustLabels)
        {
            // With refreshAxes, the first area's cached Y labels are cleared when either of its
            // axes shows PnL, so they are rebuilt.
            if (refreshAxes)
            {
                Area Area = Areas[0];
                if (Area.AxisY.PnLVisible || Area.AxisY2.PnLVisible)
                {
                    Area.AxisY.Labels.Clear();
                    Area.AxisY2.Labels.Clear();
                }
            }
            _requireAdjustment = true;
            InternalInvalidate(forceAdjustLabels);
        }
        
        internal void InternalInvalidate()
        {
            InternalInvalidate(false);
        }

        private void InternalInvalidate(bool forceAdjustLabels)
        {
            // Coalesces refreshes. The first call posts one RefreshBuffer and sets the flag; later
            // calls post nothing until RefreshBuffer's finally clears it. While a refresh is
            // pending, forceAdjustLabels recomputes the labels immediately. Before the handle
            // exists (Created is false) nothing is posted.
            if (!_internalInvalidateInvoked && Created)
            {
                _internalInvalidateInvoked = true;
                BeginInvoke(RefreshBuffer);
            }
            else if (_internalInvalidateInvoked && forceAdjustLabels)
                AdjustLabels();
        }

        internal void BeginInvoke(Action action)
        {
            // Posts through the shared InvokeControl and drops the action if, by the time it runs,
            // this control has no handle or is disposed.
            Singleton<InvokeControl>.Instance.BeginInvoke<Action>(()=>
                {
                    if (IsHandleCreated && !IsDisposed)
                        action();
                });
        }

        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                // The colour always comes from the current profile; assignments are ignored.
                return CurrentProfile.BackColor;
            }
            set
            {
                
            }
        }

        internal void RefreshBuffer(bool adjustPositions)
        {
            // Optionally marks the layout stale, then draws into the buffer right away.
            if (adjustPositions) _requireAdjustment = true;
            RefreshBuffer();
        }

        internal void RefreshBuffer()
        {
            try 
            {
                // Draws into the buffer from GetGraphics. Errors are swallowed unless debugDump
                // decides to rethrow them.
                RefreshBuffer(GetGraphics());
            }
            catch (Exception err)
            {
                if (debugDump())
                    throw new ChartException("Unexpected exception", err);
            }            
        }        

        #region View resizing
        void AdjustViewSize()
        {
            // The view shows the requested NumberOfBars but never more than max(Maximum, 10): with
            // 50 bars loaded and 200 requested, ViewSize becomes 50 and NumberOfBars is written
            // back as 50. The bar-size baseline is then recorded again.
            AxisX.ViewSize = Math.Min(Math.Max(AxisX.Maximum, 10), CurrentProfile.NumberOfBars);
            CurrentProfile.NumberOfBars = AxisX.ViewSize;
            SaveBarSizes(true);
        }

        void SaveBarSizes(bool force = false)
        {
            // Records the baseline of view size and working-area width only while no baseline
            // exists, unless force is set. RestoreBarSizes resets it to NaN when the view size
            // moves.
            if (!force && !double.IsNaN(_oldWorkingAreaWidth))
                return;

            // A chart without bars has no bar size to keep (its view size is 1). Measured then, a resize
            // before its bars came rescaled it to 10 bars, which its labels set back to 1, on every
            // refresh without end.
            int workAreaWidth = _workingArea.Width;
            if (workAreaWidth <= 0 || AxisX.MasterSeries.Count == 0)
                return;

            _oldViewSize = AxisX.ViewSize;
            _oldWorkingAreaWidth = workAreaWidth;
        }

        void RestoreBarSizes()
        {
            // With KeepBarSize, a width change rescales the view by new width / old width so bars
            // keep their pixel width: 100 bars over 800 px resized to 1200 px calls Scale(1.5),
            // giving 150 bars. If the resulting view size differs from the saved one, the baseline
            // is reset so the next SaveBarSizes records a new one.
            if (_oldWorkingAreaWidth > 0 && Math.Abs(_workingArea.Width - _oldWorkingAreaWidth) > double.Epsilon)
            {
                Scale(_workingArea.Width / _oldWorkingAreaWidth);
                AdjustLabels();
                if (AxisX.ViewSize != _oldViewSize)
                    _oldWorkingAreaWidth = double.NaN;
            }
        }
        #endregion

        private void DrawGridX(Graphics g)
        {
            // Draws vertical grid lines at each X label, extending GridTick pixels below the plot
            // as tick marks. Daily separators use their own pen and stop at the plot bottom. Label
            // positions are relative to the view, hence the added ViewPosition.
            foreach (LabelX label in AxisX.Labels)
            {
                float px = AxisX.PositionToPixels(label.Position + AxisX.ViewPosition);
                g.DrawLine(CurrentProfile.Grid.Grid.Pen, px, 0, px, WorkingArea.Height + GridTick);
            }
            foreach (int Separator in AxisX.DailySeparators)
            {
                float px = AxisX.PositionToPixels(Separator + AxisX.ViewPosition);
                g.DrawLine(CurrentProfile.Grid.DailySeparator.Pen, px, 0, px, WorkingArea.Height);
            }
        }

        /// <summary>
        /// Nesting counter for FreezeXView. While it is above zero, RaiseXViewChanged neither
        /// stores the view nor notifies.
        /// </summary>
        private int _freezeXViewCounter;

        private int _oldViewSize;

        /// <summary>
        /// Baseline used by KeepBarSize; a NaN width means no baseline is recorded.
        /// </summary>
        private double _oldWorkingAreaWidth = double.NaN;

        internal void RefreshBuffer(Graphics graphics)
        {
            try
            {
                if (graphics == null)
                    return;

                // Layout runs only when marked stale. The bar-size baseline is taken before
                // AdjustPositions changes the working area and is applied afterwards.
                if (_requireAdjustment)
                {
                    SaveBarSizes();
                    AdjustPositions(graphics);
                    if (CurrentProfile.KeepBarSize)
                        RestoreBarSizes();
                }

                Graphics Graphics = graphics;
                Graphics.Clear(BackColor);
                Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                Matrix OldMatrix = Graphics.Transform;

                try
                {
                    Graphics.TranslateTransform(WorkingArea.X, WorkingArea.Y);
                    SetAntiAlias(graphics, false);
                    if (CurrentProfile.GridShowVertical) DrawGridX(Graphics);
                    Selection.Draw(Graphics);
                    AxisX.Draw(Graphics);
                    foreach (Area Area in Areas)
                        Area.Refresh(Graphics);
                    bool ThereIsAFilledSeries = false;
                    // A raised 5-pixel separator is drawn below every area except the last,
                    // spanning the full client width. The filled-series check here covers the same
                    // areas.
                    for (int i = 0; i < Areas.Count - 1; i++)
                    {
                        Area Area = Areas[i];
                        if (!ThereIsAFilledSeries && Area.ExistsFilledSeries)
                            ThereIsAFilledSeries = true;
                        ButtonRenderer.DrawButton(Graphics, new Rectangle(-WorkingArea.Left, (int)(Area.PhysicalHeight + Area.PhysicalY - WorkingArea.Top), ClientSize.Width, 5), System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                    }
                    DrawCopyright(Graphics);
                    // if the crosshairs weren't drawn before the background, draw it right away
                    if (!ThereIsAFilledSeries)
                        DrawCursors(graphics, true);
                }
                finally
                {
                    Graphics.Transform = OldMatrix;
                }

                // Repainting the whole client makes OnPaintBackground and OnPaint copy the new
                // buffer to the screen.
                Invalidate(ClientRectangle);
            }
            finally
            {
                // Cleared in finally, even when no graphics were available, so the next
                // InternalInvalidate can post again.
                _internalInvalidateInvoked = false;
            }
        }

        /// <summary>
        /// Pixels per bar: an 800-pixel working area showing 100 bars gives 8.
        /// </summary>
        public float XScale { get { return 1f * WorkingArea.Width / AxisX.ViewSize; } }

        Rectangle _workingArea;
        [Browsable(false)]
        public Rectangle WorkingArea { get { return _workingArea; } }

        private void AdjustPositions(Graphics g)
        {
            bool showSecondary = false;
            foreach (Area Area in Areas)
                showSecondary |= Area.AxisY2.HasAssigned;

            // If no area uses the secondary axis while it is shown, the profile's secondary
            // context axis is switched to None.
            if (!showSecondary && CurrentProfile.ShowSecondaryAxis)
                CurrentProfile.SecondaryContextAxisY = ContextAxisY.None;

            // The flag is cleared both before and after AdjustLabels. AdjustLabels rebuilds the
            // auto-annotations, whose placement calls InvalidateAll and sets the flag again; the
            // second reset keeps that from forcing another layout.
            _requireAdjustment = false;
            // The working area starts after the left margin and the widest left axis label, and
            // ends before the right margin and the widest right label. Its height subtracts the
            // margins and the X axis height from Size, which already excludes a visible scroll
            // bar.
            _workingArea.X = InternalLeftMargin + GetMaxAxisYWidth(AxisType.Left);
            _workingArea.Width = Size.Width - InternalRightMargin - GetMaxAxisYWidth(AxisType.Right) - _workingArea.X;
            _workingArea.Y = InternalTopMargin;
            _workingArea.Height = Size.Height - InternalBottomMargin - AxisX.GetHeight(g) - _workingArea.Y;
            // Area heights are fractions of the plot height that remains after 3 pixels per
            // boundary. With a 400 px plot and two areas at 0.7 and 0.3, the areas get 277.9 px
            // and 119.1 px.
            double adjustableHeight = Math.Max(0, _workingArea.Height - (Areas.Count - 1) * 3);

            float y = _workingArea.Top;
            foreach (Area Area in Areas)
            {
                Area.PhysicalY = y;
                Area.PhysicalHeight = (float)(Area.Height * adjustableHeight);
                y += Area.PhysicalHeight + AreaSeparatorHeight - WorkingArea.Top; 
            }

            AdjustLabels();
            _requireAdjustment = false;
        }

        internal void AdjustLabels()
        {
            // Recomputes the X labels, both Y axes of every area and the scroll bar, then rebuilds
            // the auto-annotations for the new visible range.
            AxisX.AdjustLabels(true);
            foreach (Area Area in Areas)
                Area.AdjustYAxes();
            UpdateScrollBar();

            RefreshAAnnotations();
        }

        private int GetMaxAxisYWidth(AxisType AxisType)
        {
            int Result = 0;
            // Left axes count only when the primary axis is shown, and right axes only when the
            // secondary one is. The result is the widest label among all areas, or 0.
            if (AxisType == AxisType.Left && CurrentProfile.ShowPrimaryAxis || AxisType == AxisType.Right && CurrentProfile.ShowSecondaryAxis)
            {
                foreach (Area Area in Areas)
                {
                    int ResultLabelWidth = AxisType == AxisType.Left ? Area.AxisY.LabelWidth : Area.AxisY2.LabelWidth;
                    Result = Math.Max(Result, ResultLabelWidth);
                }
            }
            return Result;
        }

        private void DrawCopyright(Graphics Graphics)
        {
            if (!CopyrightEnabled)
                return;

            // Drawn at the bottom left of the working area in the grid axis colour, one text line
            // plus 3 pixels above the bottom.
            float h = CopyrightFont.GetHeight(Graphics) + 1;
            using (Brush brush = new SolidBrush(CurrentProfile.GridAxisColor))
                Graphics.DrawString(CopyrightText, CopyrightFont, brush, 3, WorkingArea.Height - 3 - h);
        }

        Font _copyrightFont;

        private Font CopyrightFont
        {
            get
            {
                // The font is cached and rebuilt at 7 points only when the axis font's family or
                // style changes; a change in the axis font's size does not matter.
                if (_copyrightFont == null
                    || !AxisX.Font.FontFamily.Equals(_copyrightFont.FontFamily)
                    || !AxisX.Font.Style.Equals(_copyrightFont.Style))
                {
                    Font baseFont = AxisX.Font;
                    _copyrightFont = new Font(baseFont.FontFamily, 7, baseFont.Style);
                }

                return _copyrightFont;
            }
        }

        private readonly string _defaultCopyrightText = "© " + DateTime.Now.Year + " Example Trading Co.";

        private string CopyrightText
        {
            get
            {
                if (!CopyrightEnabled)
                    return "";

                return _defaultCopyrightText;
            }
        }

        /// <summary>
        /// Read from the global chart stub in the constructor.
        /// </summary>
        internal readonly bool CopyrightEnabled;

        public void SaveAsImage(Stream stream, ImageFormat format)
        {
            using (Image Image = GetImage())
            {
                try
                {
                    // A save failure is shown to the user as a localized alert instead of
                    // propagating; errors inside GetImage still propagate.
                    Image.Save(stream, format);
                }
                catch (Exception e)
                {
                    MessageDialog.AlertLocalized(FindForm(), "Cannot save image: {0}", e.Message);
                }
            }
        }

        public void PrintPaint(Graphics graphics, Rectangle position)
        {
            // Renders the complete chart onto an external surface such as a printer. The buffer
            // pass and the overlay pass both draw straight into the given graphics at position,
            // bypassing the off-screen buffer.
            var state = graphics.Save();
            
            graphics.TranslateTransform(position.X, position.Y);
            RefreshBuffer(graphics);
            DrawQuick(graphics);

            graphics.Restore(state);
        }

        private Image GetImage()
        {
            // Refreshes the off-screen buffer, copies it onto a new client-sized bitmap with
            // SourceOver and adds the overlays. The caller owns the returned bitmap.
            Bitmap bmp = new Bitmap(ClientSize.Width, ClientSize.Height);
            Graphics graphics = Graphics.FromImage(bmp);
            SetAntiAlias(graphics, false);
            RefreshBuffer();
            FlushBuffer(graphics, CompositingMode.SourceOver);
            DrawQuick(graphics);
            graphics.Dispose();
            return bmp;
        }
        
        /// <summary>
        /// ChartControl plays with annotations also online.
        /// That is why it needs this antispam method.
        /// </summary>
        internal void PostDataChanged()
        {
            // Collapses bursts: while a post is pending, further calls are dropped. The flag is
            // cleared just before the handlers run, so a change raised from inside a handler posts
            // again.
            if (DataChanged == null || !Created)
                return;
            if (_postedDataChanged)
                return;
            _postedDataChanged = true;
            BeginInvoke(() =>
            {
                _postedDataChanged = false;
                DataChanged(this, null);
            });
        }

        /// <summary>
        /// Different subscribers may want update chart and all may invoke redrawing with RaiseDataChanged();
        /// For example: subscriber #1 passes in new data in the cycle and triggers Redraw,
        ///     but not all iteration for subscribers is finished yet and not all data rows are passed.
        ///     Subscriber #2 comes and begins demanding update, doing synchronization and ruining the order of triggerings.
        /// Therefore there is a protection.
        /// </summary>
        private bool _postedDataChanged = false;

        internal void RaiseDataChanged()
        {
            // Synchronous counterpart of PostDataChanged, called here from the global crosshair
            // handler.
            DataChanged?.Invoke(this, null);
        }

        internal void GetCustomMinMax(Area area, AxisType axisType, ref double min, ref double max)
        {
            // Subscribers may widen or narrow the Y range through the ref arguments; without
            // subscribers, min and max stay unchanged.
            CustomMinMax?.Invoke(area, axisType, ref min, ref max);
        }

        internal void RaiseCustomPaintEvent(Area Area, Graphics Graphics, PaintStage Stage)
        {
            if (CustomPaint == null)
                return;
            // An OutOfMemoryException from a handler is swallowed; other exceptions propagate.
            try
            {
                CustomPaint(this, new CustomPaintArgs(Area, Graphics, Stage));
            }
            catch (OutOfMemoryException)
            {
            }
        }

        internal void RaiseXViewChanged()
        {
            // Nothing is stored or raised before the handle exists or while the view is frozen.
            // Otherwise the view is saved into State first, then subscribers are notified
            // asynchronously, and errors while posting are ignored.
            if (!Created || _freezeXViewCounter != 0)
                return;
            
            StoreView();

            if (XViewChanged == null)
                return;
            try
            {
                BeginInvoke(XViewChanged, this, null);
            }
            catch { }
        }

        internal void FreezeXView()
        {
            _freezeXViewCounter++;
        }

        internal void UnfreezeXView()
        {
            // Extra unfreezes are clamped at zero.
            _freezeXViewCounter--;

            if (_freezeXViewCounter < 0)
                _freezeXViewCounter = 0;
        }
        
        internal void ResetFreezeXView()
        {
            _freezeXViewCounter = 0;
        }
        
        protected internal void RaiseUpdateLastBar()
        {
            // The flag is cleared before the handlers run, so a PostUpdateLastBar made during them
            // is accepted.
            _raisedUpdateLastBar = false;
            UpdateLastBar?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseTimeSeriesChanged(TimeSeriesBase series, TimeSeriesChangeType changeType)
        {
            TimeSeriesChanged?.Invoke(this, series, changeType);
        }

        protected internal void PostUpdateLastBar()
        {
            // Uses the same coalescing scheme as PostDataChanged.
            if (UpdateLastBar == null || !Created)
                return;
            if (_raisedUpdateLastBar)
                return;
            _raisedUpdateLastBar = true;
            BeginInvoke(RaiseUpdateLastBar);
        }
        
        /// <summary>
        /// Used in series continuation
        /// </summary>
        internal void UpdateLoadingState(ChartContinuesLoadingState contState, DataRange range)
        {
            // Only widens what has to be loaded. A bar count can only grow, and a Days or Weeks
            // range can only move StartDate earlier; for example, Weeks with value 2 gives now
            // minus 14 days. Uninitialized ranges and other range types change nothing.
            if (!range.IsInitialized)
                return;
            switch (range.Range)
            {
                case DataRange.RangeType.Bars:                    
                    contState.BarsNeeded = Math.Max(contState.BarsNeeded, (int)range.Value);
                    return;
                case DataRange.RangeType.Days:
                    DateTime days = DateTime.Now.AddDays(-range.Value);
                    if (contState.StartDate >= days) contState.StartDate = days;
                    return;
                case DataRange.RangeType.Weeks:
                    DateTime weeks = DateTime.Now.AddDays(-range.Value * 7);
                    if (contState.StartDate >= weeks) contState.StartDate = weeks;
                    return;
                default:
                    return;
            }
        }        
         
        /// <summary>
        /// Launch recalc in separate thread. Do not block UI thread.
        /// </summary>
        internal void Recalculate(TimeSeriesBase series, DataChangedMode mode)
        {
            // Hands recalculation to the thread pool together with the current profile; a missing
            // profile or series does nothing.
            if (CurrentProfile == null || series == null)
                return;
            Threading.LaunchCustomIndicatorTasks.Launch(Threading.Pool.Instance, series, mode, CurrentProfile);
        }

        private Size _reserved = new Size();

        /// <summary>
        /// The dump goes to the application's local data folder, named after the executable with a
        /// .chartdump.xml suffix.
        /// </summary>
        internal static string ChartDumpFile { get { return Path.Combine(FolderInfo.AppLocalDataFolder, Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".chartdump.xml"); } }

        DateTime dtLastDump = DateTime.MinValue;

        bool debugDump()
        {
            // Writes the dump at most once per minute and returns true only on those occasions,
            // even if writing failed. Callers rethrow only when it returns true, so errors between
            // dumps are swallowed.
            if ((DateTime.Now - dtLastDump).TotalMinutes > 1)
            {
                string name = ChartDumpFile;
                try
                {
                    using (var sw = new StreamWriter(name))
                    {
                        // The time is recorded only after the file opens, so a failure to open
                        // leaves it unchanged and the next error tries again.
                        dtLastDump = DateTime.Now;
                        SaveToXML(sw);
                    }
                }
                catch
                {
                }

                return true;
            }
            return false;
        }

        public void SaveToXML(StreamWriter streamWriter)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(streamWriter, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("chart_debug");
                // The nested finally blocks close the data and chart_debug elements even when
                // writing one part throws.
                try
                {
                    w.WriteStartElement("data");
                    try
                    {
                        // version holds the calling assembly's full name, and timestamp holds the
                        // UTC time in sortable format.
                        w.WriteAttributeString("version", System.Reflection.Assembly.GetCallingAssembly().GetName().FullName);
                        w.WriteAttributeString("timestamp", DateTime.UtcNow.ToString("s"));
                        AxisX.WriteXml(w);
                        Selection.WriteXml(w);
                        w.WriteStartElement("areas");
                        w.WriteAttributeString("Count", Areas.Count.ToString());
                        foreach (Area Area in Areas)
                            Area.WriteXml(w);
                        w.WriteEndElement();
                    }
                    finally
                    {
                        w.WriteEndElement();
                    }
                    Serializer.Serialize(w, CurrentProfile);
                }
                finally
                {
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }
            }
        }        

        public event EventHandler ProfileChanged;

        [Browsable(false)]
        public ChartProfile CurrentProfile
        {
            get { return _profile; }
            set
            {
                // Profiles are swapped under _gate. The old profile loses its four handlers and is
                // disposed. Assigning the same profile returns at once. A null value installs a
                // default profile without handlers, Initialize or RestoreView.
                lock (_gate)
                {
                    if (_profile == value)
                        return;
                    if (_profile != null) 
                    {
                        _profile.RefreshRequired -= Profile_RefreshRequired;
                        _profile.AreaAdded -= OnAreaAdded;
                        _profile.AreaRemoved -= OnAreaRemoved;
                        _profile.PropertyChanged -= Profile_PropertyChanged;
                        _profile.Dispose();
                    }

                    if (value == null)
                    {
                        _profile = ChartProfile.Default();
                        return;
                    }
                    _profile = value;
                    _profile.RefreshRequired += Profile_RefreshRequired;
                    _profile.AreaAdded += OnAreaAdded;
                    _profile.AreaRemoved += OnAreaRemoved;
                    _profile.PropertyChanged += Profile_PropertyChanged;
                }

                // Outside the lock, the areas are rebuilt from the new profile, the stored view is
                // restored and ProfileChanged fires.
                Initialize();
                RestoreView();
                ProfileChanged?.Invoke(this, null);
            }
        }

        internal void SuspendProfilePropertyChanged()
        {
            // Must be paired with ResumeProfilePropertyChanged, since each resume adds one
            // subscription.
            _profile.PropertyChanged -= Profile_PropertyChanged;
        }

        internal void ResumeProfilePropertyChanged()
        {
            _profile.PropertyChanged += Profile_PropertyChanged;
        }

        void Profile_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // NumberOfBars resizes the view and AllowSelection is copied onto Selection; other
            // property names are ignored.
            if (e.PropertyName == "NumberOfBars")
                AdjustViewSize();
            else if (e.PropertyName == "AllowSelection")
                Selection.Allow = _profile.AllowSelection;
        }

        void Profile_RefreshRequired(object sender, EventArgs e)
        {
            // Areas with unsynchronized axes get MinStep reset to 0 on both Y axes. Each source
            // drawn in such an area then sets its main series' axis step to its contract's tick
            // size.
            foreach (Area area in Areas)
            {
                if (area.AreaProfile != null && !area.AreaProfile.SynchronizedAxes)
                    area.AxisY.MinStep = area.AxisY2.MinStep = 0;
            }

            foreach (HistoryTimeSeries hts in CurrentProfile.Sources)
            {
                if (hts.MainSeries.AssignedArea != null && !hts.MainSeries.AssignedArea.AreaProfile.SynchronizedAxes && hts.ContractInfo != null)
                    hts.MainSeries.AxisY.MinStep = hts.ContractInfo.TickSize;
            }

            InvalidateAll();
        }

        void OnAreaAdded(AreaProfile areaProfile)
        {            
            // Creates an Area for the profile, adds its series, and makes the new Area the owner
            // of the profile's drawing objects.
            Area area = new Area(this, areaProfile, Composition.StaticAccess.IndicatorListChangedEvent);
            Areas.Add(area);
            foreach (TimeSeriesBase s in areaProfile.SeriesList)
                area.AddSeries(s);
            areaProfile.DrawingObjects.List.ForEach(drObject => drObject.Owner = area);
            InvalidateAll();
        }

        void OnAreaRemoved(AreaProfile areaProfile)
        {
            // The selected area is dropped if it belongs to the removed profile; the selected
            // drawing tool is cleared in every case.
            if (SelectedArea != null && SelectedArea.AreaProfile == areaProfile)
                SelectedArea = null;
            SelectedDrawingTool = null;
            Areas.Find(area => area.AreaProfile == areaProfile).IfSome(area => Areas.Remove(area));
            InvalidateAll();
        }
        
        private ComposedMasterSeries CreateMasterSeries()
        {
            return new ComposedMasterSeries(this);
        }

        void Initialize()
        {
            // A new master series is created and every area is rebuilt from the profile in order,
            // then the buffer is redrawn.
            AxisX.MasterSeries = CreateMasterSeries();
            Areas.Clear();            
            foreach (AreaProfile AreaProfile in CurrentProfile.Areas)
                OnAreaAdded(AreaProfile);
            RefreshBuffer();
        }

        #region Frame persistance

        internal void StoreView()
        {
            var master = AxisX.MasterSeries;            
            // The view is not stored when State is missing, when fewer than 10 bars are shown,
            // before layout, when there are no bars, or on minute timeframes under 100 minutes
            // whose last bar is more than 25 minutes old.
            if (State == null || AxisX.ViewSize < 10 || WorkingArea.Width == 0 || master.Count == 0 || State.Timeframe.Unit == BarUnit.Minutes && State.Timeframe.Size < 100 && (DateTime.Now - master.GetIndex(master.Count - 1).Timestamp).TotalMinutes  > 25)
                return;
            // Stores the timestamp of the first bar right of the view plus one timeframe, or
            // MaxValue when the view reaches the last bar. It also stores the bar one view width
            // left of the view. For example, with ViewPosition 500, ViewSize 100 and 1000 bars,
            // that is bar 600 and bar 400.
            int end = AxisX.ViewPosition + AxisX.ViewSize;
            int start = Math.Max(0, AxisX.ViewPosition - AxisX.ViewSize);
            State.ViewRightSideTime = DateTime.MaxValue;
            if (end < master.Count)
            {
                State.ViewRightSideTime = master.GetIndex(end).Timestamp;
                if (State.ViewRightSideTime != DateTime.MaxValue)
                    State.ViewRightSideTime = State.ViewRightSideTime.AddMinutes(State.Timeframe.Minutes);
            }
            if (start < master.Count)
                State.FirstPointTime = master.GetIndex(start).Timestamp;
            State.ViewSize = AxisX.ViewSize;
        }

        internal void RestoreView()
        {            
            // While frozen, any RaiseXViewChanged during the restore neither stores the view nor
            // notifies subscribers.
            FreezeXView();
            try
            {
                if (AxisX.Maximum <= 0)
                    return;
                if (State == null)
                    return;
                // A stored size outside 10..Maximum falls back to showing all bars.
                if (State.ViewSize <= AxisX.Maximum && State.ViewSize >= 10)
                    AxisX.ViewSize = State.ViewSize;
                else
                    AxisX.ViewSize = AxisX.Maximum;
                // MaxValue means the view was at the end, so if the last bar is not visible, the
                // view is moved to end there. Otherwise the added timeframe is removed to find the
                // stored bar, and the view ends just before it: bar 600 with size 100 gives
                // position 500, clamped at 0.
                if (State.ViewRightSideTime == DateTime.MaxValue)
                {
                    if (!AxisX.Inside(AxisX.Maximum - 1))
                        AxisX.ViewPosition = AxisX.Maximum - AxisX.ViewSize;
                }
                else
                {
                    DateTime Date = State.ViewRightSideTime.AddMinutes(-State.Timeframe.Minutes);
                    int X = AxisX.MasterSeries.GetIndex(Date, false, false)?.X ?? 0;
                    if (X - AxisX.ViewSize < 0)
                        AxisX.ViewPosition = 0;
                    else
                        AxisX.ViewPosition = X - AxisX.ViewSize;
                }
                return;
            }
            finally
            {
                UnfreezeXView();
            }
        }

        #endregion

        internal void PostStyleChanged(int startingFrom)
        {
            // Coalesced like PostDataChanged. While a post is pending, later calls are dropped
            // along with their startingFrom, so the first caller's index is used.
            if (!Created || _postedStyleChanged)
                return;

            _postedStyleChanged = true;
            BeginInvoke(() =>
            {
                _postedStyleChanged = false;
                RefillExternalColors(startingFrom);
            });
        }

        private void RefillExternalColors(int startingFrom)
        {
            var profile = CurrentProfile;
            if (profile == null)
                return;

            // Every series except those of colorer indicators first drops its external colours
            // from startingFrom.
            Areas.SelectMany(area => area.SeriesList).Where(dataSeries => dataSeries != null).ForEach(ds =>
            {
                var colorer = ds.TimeSeries as Indicator;
                if (colorer != null && colorer.IsColorer)
                    return;
                ds.ResetExternalColors(startingFrom);
            });

            foreach (var indicator in profile.Indicators.Where(indicator => indicator?.MainSeries?.Count > 0 && indicator.IsColorer).ToList())
            {
                // A colorer paints its source series and also the main series of its master. When
                // the two are the same series, only the source is updated.
                DataSeries source = indicator.SourceSeriesRef?.DataSeries;
                DataSeries toUpdate = indicator.MasterSeries?.MainSeries;
                if (source == toUpdate)
                    toUpdate = null;

                // Starts no later than the last point, so a startingFrom past the end still
                // reprocesses the final point.
                for (int i = Math.Min(startingFrom, indicator.MainSeries.Count - 1); i < indicator.MainSeries.Count; i++)
                {
                    DataPoint p = indicator.MainSeries?[i];
                    DataPointStyle s = p?.Style;

                    if (s == null) continue;
                    Color color = s.Color;
                    int width = s.Width;
                    bool includeBody = s.ExternalColor.IncludeBody;
                    bool paintBar = s.ExternalColor.PaintBar;

                    // A non-empty point without a colour or width takes the indicator's colour or
                    // width. A point left with neither is skipped.
                    if (color == Color.Empty && !p.Empty) color = indicator.Color;
                    if (width == 0 && !p.Empty) width = indicator.MainSeries.Style.Width;
                    if (color == Color.Empty && width <= 0) continue;

                    var pointStyle = source?[i]?.Style;
                    if (pointStyle == null) continue;

                    if (color != Color.Empty)
                        pointStyle.ExternalColor = new ExternalColoring(color, includeBody, paintBar);
                    // Widths add: an indicator width of 3 on a source of width 1 gives 3 + 1 - 1 =
                    // 3, and on width 2 it gives 4.
                    if (width > 0)
                        pointStyle.Width = width + source.Style.Width - 1;

                    if (toUpdate == null) continue;
                    // The master series is coloured only for PaintBar points, keeping IncludeBody
                    // and forcing PaintBar on.
                    if (!paintBar) continue;
                    pointStyle = toUpdate[i]?.Style;
                    if (pointStyle == null) continue;

                    if (color != Color.Empty)
                        pointStyle.ExternalColor = new ExternalColoring(color, includeBody, true);
                    if (width > 0)
                        pointStyle.Width = width + toUpdate.Style.Width - 1;
                }
            }

            InvalidateAll();
        }

        private delegate void GlobalCrosshairPositionChanged(object sender);

        void ChartControl_CrosshairPositionChanged(object sender)
        {
            // Every chart receives each global crosshair move, including the sender; only charts
            // with GlobalCrosshair enabled react. They move each area's horizontal cursor, raise
            // DataChanged and scroll to keep the shared cursor visible.
            if (!GlobalCrosshair)
                return;

            foreach (Area Area in Areas)
                Area.ProcessCursor(GlobalPos.Value, GlobalPos.IsClick);

            RaiseDataChanged();
            Invalidate();           

            SyncViewPosition(sender as ChartControl);
        }

        void SyncViewPosition(ChartControl chartControl, bool keepInCenter = true)
        {
            if (AxisX == null)
                return;

            // Skipped for the chart that moved the cursor and when the X axis keeps the right edge
            // pinned. With keepInCenter, the view recentres only once the cursor leaves it: size
            // 100, position 0 and cursor 150 give position 100.
            if (!AxisX.KeepRight && this != chartControl)
            {
                int halfView = AxisX.ViewSize / 2;
                int left = AxisX.ViewPosition;

                int cursorX = CursorX.Position;

                int borderLeft = left + (keepInCenter ? 0 : halfView);
                int borderRight = left + (keepInCenter ? AxisX.ViewSize : halfView);

                if (cursorX <= borderLeft || cursorX >= borderRight)
                    AxisX.ViewPosition = cursorX - halfView;
            }
        }

        #region Is DataSeries selected
        DataSeries _selectedSeries;

        [Browsable(false)]
        public DataSeries SelectedSeries
        {
            get
            {
                return _selectedSeries;
            }
            internal set
            {
                // At most one series is flagged Selected at a time; changing it raises
                // SelectedObjectChanged.
                if (_selectedSeries == value)
                    return;
                if (_selectedSeries != null)
                    _selectedSeries.Selected = false;
                _selectedSeries = value;
                if (_selectedSeries != null)
                    _selectedSeries.Selected = true;
                RaiseSelectedObjectChanged();
            }
        }
        #endregion

        #region Selected area
        Area _selectedArea;

        [Browsable(false)]
        public Area SelectedArea
        {
            get { return _selectedArea; }
            internal set 
            {
                if (_selectedArea != value)
                {
                    _selectedArea = value;
                    // The profile mirrors the selected area's profile, or null.
                    CurrentProfile.SelectedArea = (_selectedArea != null) ? _selectedArea.AreaProfile : null;

                    RaiseSelectedObjectChanged();
                }
            }
        }

        [Browsable(false)]
        public TimeSeriesBase SelectedTimeSeries
        {
            get
            {
                return SelectedSeries?.TimeSeries;
            }
        }

        [Browsable(false)]
        public IContract SelectedContract
        {
            get
            {
                // Null unless the selected series carries a ContractInfo.
                ContractInfo info = SelectedTimeSeries?.ContractInfo as ContractInfo;
                return info == null ? null : info.Contract;
            }
        }
        #endregion

        #region Selected Annotation
        DrawingObject _selectedDrawingTool;

        [Browsable(false)]
        public DrawingObject SelectedDrawingTool
        {
            get { return _selectedDrawingTool; }
            internal set 
            {
                // The old tool is deactivated unless DeactivatePrevious was cleared for this one
                // assignment, which keeps other tools active; the new tool is activated.
                // DeactivatePrevious goes back to true even when the value did not change.
                if (_selectedDrawingTool != value)
                {
                    // unselect previous
                    if (_selectedDrawingTool != null && DeactivatePrevious)
                        _selectedDrawingTool.Active = false;
                    // select new
                    _selectedDrawingTool = value;
                    if (_selectedDrawingTool != null)
                        _selectedDrawingTool.Active = true;
                    // notify about selection
                    RaiseSelectedObjectChanged();
                }
                DeactivatePrevious = true;
            }
        }
        #endregion
        
        /// <summary>
        /// Any selected object: not only annotations can be selected
        /// </summary>
        public event EventHandler SelectedObjectChanged;

        /// <summary>
        /// Fires off the SelectedObjectChanged event
        /// </summary>
        void RaiseSelectedObjectChanged()
        {
            SelectedObjectChanged?.Invoke(this, null);
        }

        #region Formatting
        public event FormatDelegate AxisPnLFormatter;
        #endregion

        #region Keyboard
        public void MoveCursor(bool forward)
        {
            // Moves the crosshair one bar, never below 0, and scrolls so that it stays inside the
            // view. Stepping past the right edge clamps to the last bar and aligns that bar with
            // the view's right edge.
            int newIndex = CursorX.Position;
            newIndex = newIndex + (forward ? 1 : -1);
            if (newIndex < 0)
                newIndex = 0;
            if (newIndex < AxisX.ViewPosition)
                AxisX.ViewPosition = newIndex;
            else if (newIndex >= AxisX.ViewPosition + AxisX.ViewSize)
            {
                newIndex = Math.Min(newIndex, AxisX.Maximum - 1);
                AxisX.ViewPosition = newIndex - AxisX.ViewSize + 1;
            }
            CursorX.Position = newIndex;
        }
        #endregion

        public bool ZoomSelection()
        {
            // Zooms to the selected bars when at least one end is visible. The ends are ordered
            // first, the view becomes max(10, end - start) bars starting at start, and the
            // selection is cleared. A zero-width selection, or one wholly outside the view, does
            // nothing.
            if (Selection.End == Selection.Start)
                return false;
            
            int start = Selection.Start;
            int end = Selection.End;

            if (start > end)
            {
                var t = end;
                end = start;
                start = t;
            }

            if (AxisX.ViewPosition <= start && start < AxisX.ViewPosition + AxisX.ViewSize ||
                AxisX.ViewPosition <= end && end < AxisX.ViewPosition + AxisX.ViewSize)
            {
                AxisX.ViewSize = Math.Max(10, end - start);
                AxisX.ViewPosition = start;
                Selection.Start = -1;
                return true;
            }
            return false;
        }        

        #region Scroll bar

        internal void UpdateScrollBar()
        {
            ScrollBar.Visible = ScrollVisible;
            if (!ScrollVisible)
                return;
            // The range is padded by one LargeChange so that the highest reachable value equals
            // the last valid ViewPosition. For example, 1000 bars with 200 visible give Maximum
            // 800 + 100 - 1 = 899 and LargeChange 100, so the top value is 800. SmallChange is 5%
            // of the bars, at least 20.
            ScrollBar.Minimum = 0;
            int Delta = AxisX.Maximum - AxisX.ViewSize;
            int TenPercents = Math.Max(100, AxisX.Maximum / 10);
            ScrollBar.Maximum = Delta + TenPercents - 1;
            ScrollBar.Value = Math.Min(ScrollBar.Maximum, AxisX.ViewPosition);
            ScrollBar.LargeChange = TenPercents;
            ScrollBar.SmallChange = Math.Max(20, AxisX.Maximum / 20);
        }

        public void Scale(double value)
        {
            Scale(value, true);
        }

        public void Scroll(bool page, bool forward)
        {
            int Maximum = AxisX.Maximum;
            int NewValue = AxisX.ViewPosition;
            // A page step moves by 10% of the view, and a small step by 3 bars. The result is
            // clamped to [0, Maximum - ViewSize], and the crosshair shifts by the same amount so
            // it stays on the same screen column. With 200 visible bars, one page forward moves 20
            // bars.
            int Change = forward ? 1 : -1;
            if (page)
                NewValue = (int)(NewValue + Change * PageStep * AxisX.ViewSize);
            else NewValue += Change * SmallStep;
            if (NewValue < 0)
                NewValue = 0;
            else if (NewValue + AxisX.ViewSize > Maximum)
                NewValue = Maximum - AxisX.ViewSize;
            int OldValue = AxisX.ViewPosition;
            AxisX.ViewPosition = NewValue;
            CursorX.Position = CursorX.Position + AxisX.ViewPosition - OldValue;
        }

        const int SmallStep = 3;
        const double PageStep = 0.1;

        public void Scale(double value, bool viewRelatively)
        {
            int totalSize = AxisX.Maximum;
            int oldSize = viewRelatively ? AxisX.ViewSize : totalSize;
            // A value below 1 zooms in and above 1 zooms out. The new size is rounded and kept
            // within 10..Maximum, and with ZoomOutLimit it also keeps at least one pixel per bar.
            // When viewRelatively is false, the scale applies to all bars instead of the current
            // view.
            int newSize = (int)Math.Round(oldSize * value);
            if (newSize < 10)
                newSize = 10;
            else if (newSize > totalSize)
                newSize = totalSize;

            if (ZoomOutLimit && newSize > WorkingArea.Width)
                newSize = WorkingArea.Width;

            if (AxisX.ViewSize != newSize)
            {
                // k is always 1 here, so the right edge stays put: 100 bars at position 200 zoomed
                // by 0.75 give 75 bars starting at 225, still ending at 300. The position is then
                // clamped into the data.
                var right = (double)(AxisX.ViewPosition + AxisX.ViewSize);
                var delta = newSize - AxisX.ViewSize;
                var k = (right - AxisX.ViewPosition) / AxisX.ViewSize;
                
                var newPosition = AxisX.ViewPosition;
                newPosition = (int) (newPosition - delta * k);

                if (newPosition < 0)
                    newPosition = 0;
                else if (newPosition + newSize > totalSize)
                    newPosition = totalSize - newSize;
                AxisX.SetView(newSize, newPosition);
            }
        }

        public void MoveToHead()
        {
            AxisX.ViewPosition = 0;
            // Home puts the crosshair on bar 1, and End puts it on the last bar.
            CursorX.Position = 1;
        }

        public void MoveToEnd()
        {
            AxisX.ViewPosition = AxisX.Maximum - AxisX.ViewSize;
            CursorX.Position = AxisX.Maximum - 1;
        }

        public void MoveTo(DateTime dateTime, double Y)
        {
            IndexPoint index = AxisX.MasterSeries.GetIndex(dateTime, false, false);
            if (index == null)
                return;
            // Places the target bar two thirds of the way across: size 90 and index 500 give
            // position 440, clamped to the data. A NaN Y leaves the first area's horizontal cursor
            // unchanged.
            AxisX.ViewPosition = Math.Min(AxisX.Maximum - AxisX.ViewSize, Math.Max(0, index.X - AxisX.ViewSize * 2 / 3));
            CursorX.Position = index.X;            
            if (!double.IsNaN(Y))
                Areas[0].CursorY.Position = Y;
        }

        #endregion


        public event EventHandler DataChanged;
        public event CustomMinMaxEvent CustomMinMax;
        
        public event CustomPaintEvent CustomPaint;

        public event EventHandler XViewChanged;

        /// <summary>
        /// Used for auto-update of last bar
        /// </summary>
        public event EventHandler UpdateLastBar;

        internal string GetAxisPnL(AxisY axisY, double val)
        {
            return axisY.PnLVisible ? AxisPnLFormatter?.Invoke(val) : null;
        }

        public event TimeSeriesChangedDelegate TimeSeriesChanged;

        const int AreaSeparatorHeight = 5;

        const int GridTick = 3;

        public readonly AxisX AxisX;
        internal readonly HScrollBar ScrollBar;
        public readonly IList<Area> Areas = new List<Area>();

        /// <summary>
        /// The crosshair cursor is loaded from the embedded resource on first use and then reused.
        /// </summary>
        readonly LazyValue<Cursor> _crosshairCursor = new LazyValue<Cursor>(() =>
        {
            using (Stream st = ManifestResourceHelper.Crosshair)
                return new Cursor(st);
        });

        /// <summary>
        /// Off-screen buffer holding the static chart image. It is null until GetGraphics allocates
        /// it, and whenever the client size is empty.
        /// </summary>
        internal System.Drawing.BufferedGraphics Summary;

        internal const int DefaultChartLockTimeout = 0;

        /// <summary>
        /// Pixel margins around the working area.
        /// </summary>
        internal const int InternalLeftMargin = 3, InternalRightMargin = 3, InternalTopMargin = 2, InternalBottomMargin = 2;

        /// <summary>
        /// _TouchedObjectCorner is -1 when the body of a drawing, not a corner, is under the
        /// pointer. _ResizingArea is the index of the area whose top edge is being dragged, or -1.
        /// </summary>
        int _TouchedObjectCorner = -1;
        int _ResizingArea = -1;
        /// <summary>
        /// Disables mouse operations; the crosshair still tracks the pointer.
        /// </summary>
        public bool NoMouse;
        public ChartLoadState State;
        private ChartProfile _profile = ChartProfile.Default();
        private bool _requireAdjustment;
        private bool _internalInvalidateInvoked;
        private bool _postedStyleChanged;
        private bool _raisedUpdateLastBar;
        private BufferedGraphicsContext _context;

        #region Mouse handling

        public Point _ContextMenuMousePosition;

        Point _StartMouseOperation, _LastMousePoint;
        /// <summary>
        /// Total drag already applied, in bars and axis units; each move applies only the
        /// difference from it.
        /// </summary>
        PointF _priorDraggedDelta;
        /// <summary>
        /// Sometimes OnMouseMove is called more then once with the same position
        /// </summary>
        Point _lastPointWorkaround;

        DrawingObject _TouchedObject;
        double _ResizingAreaStartHeight;

        /// <summary>
        /// With the left button held over empty chart, selection disabled and dragging allowed, the
        /// default cursor turns into the hand, which FindCurrentMouseOperation reads as DragChart.
        /// </summary>
        private void UpdateMouseCursor(Point Location)
        {
            // During placement the crosshair cursor shows regardless of what lies under the
            // pointer.
            if (_CurrentMouseOperation == MouseOperation.BeginPlacement)
            {
                Cursor = _crosshairCursor.Value;
                return;
            }

            if (MouseButtons == MouseButtons.None)
            {
                // With no button down, a pointer within 3 pixels of an area's top edge becomes a
                // resize handle; the first area is excluded. An exact hit stops the search,
                // otherwise the last area within range wins. The area's current height fraction is
                // kept for the drag.
                int dragIndex = -1;
                for (int i = 1; i < Areas.Count; i++) // ignore the first handle
                {
                    float dist = Math.Abs(Areas[i].PhysicalY - Location.Y - InternalTopMargin);
                    if (dist < 3)
                    {
                        dragIndex = i;
                        if (dist == 0) break;
                    }
                }
                _ResizingArea = dragIndex;
                if (_ResizingArea != -1)
                {
                    _ResizingAreaStartHeight = Areas[_ResizingArea].Height;
                    Cursor = Cursors.HSplit;
                }
                else
                {
                    if (AllowDrawingSelection)
                    {
                        Area Area = FindArea(Location);
                        if (Area != null)
                        {
                            // Selected annotation always takes touch priority
                            Point loc = Location;
                            loc.X -= WorkingArea.X;
                            loc.Y -= (int)Area.PhysicalY;

                            // A corner of the selected, active drawing takes priority; otherwise
                            // the area's own hit test picks the object. A corner shows the
                            // crosshair cursor and the body shows SizeAll.
                            if (SelectedDrawingTool != null && SelectedDrawingTool.Active && SelectedDrawingTool.FindTouchedCorner(loc) != -1 )
                                _TouchedObject = SelectedDrawingTool;
                            else 
                                _TouchedObject = Area.FindTouchedObject(Location);

                            if (_TouchedObject != null)
                            {
                                _TouchedObjectCorner = _TouchedObject.FindTouchedCorner(loc);
                                Cursor = _TouchedObjectCorner == -1 ? Cursors.SizeAll : _crosshairCursor.Value;
                            }
                            else 
                                Cursor = Cursors.Default;
                        }
                        else
                            Cursor = Cursors.Default;
                    }
                    else
                    {
                        _TouchedObject = null;
                        Cursor = Cursors.Default;
                    }
                }
            }
            else if (MouseButtons == MouseButtons.Left && !Selection.Allow && AllowDragChart && Cursor == Cursors.Default)
                if (CurrentMouseOperation == MouseOperation.DragChart || CurrentMouseOperation == MouseOperation.Standard)
                    Cursor = Cursors.Hand;
        }

        private void FindCurrentMouseOperation(Point Location)
        {
            // Refreshes the cursor, then derives the operation. A selected tool without an owner
            // means placement is pending. Without the left button the operation returns to
            // Standard, finishing an open selection band.
            UpdateMouseCursor(Location);
            MouseOperation AMouseOperation = MouseOperation.Standard;
            if (SelectedDrawingTool != null && SelectedDrawingTool.Owner == null)
            {
                _CurrentMouseOperation = MouseOperation.BeginPlacement;
                return;
            }
            else if (MouseButtons != MouseButtons.Left)
            {
                if (_CurrentMouseOperation == MouseOperation.Selection)
                    Selection.Finish();
                CurrentMouseOperation = AMouseOperation;
                return;
            }

            // With the left button down the order is: area resize, chart drag (hand cursor),
            // dragging an unlocked selected drawing inside the working area, then a selection band
            // when selection is allowed.
            if (_ResizingArea > -1)
                AMouseOperation = MouseOperation.ResizeArea;
            else if (Cursor == Cursors.Hand)
            {
                AMouseOperation = MouseOperation.DragChart;
                DeactivateDrawingObjects();
            }
            else if (WorkingArea.Contains(Location))
            {
                if (SelectedDrawingTool != null)
                {
                    if (!SelectedDrawingTool.Locked)
                    {
                        // Ctrl-drag duplicates. Once the drag has moved (non-zero prior delta) and
                        // nothing was cloned yet, every active drawing in the area is cloned into
                        // it, and the copies become active while the originals become inactive.
                        // The copy of the touched object becomes the selection, so the rest of the
                        // drag moves the copies.
                        if (IsControlPressed() && _TouchedObject != null && _TouchedObject.Active && !Cloned && !_priorDraggedDelta.IsEmpty )
                        {
                            Area Area = FindArea(Location);
                            if (Area != null)
                            {
                                List<DrawingObject> originals = new List<DrawingObject>();
                                Area.DrawingObjects.List.ForEach(obj =>
                                {
                                    if (obj.Active)
                                        originals.Add(obj);
                                });
                                foreach (DrawingObject original in originals)
                                {
                                    DrawingObject copy = original.Clone();
                                    copy.Owner = Area;
                                    Area.DrawingObjects.Add(copy);
                                    if (original == _TouchedObject)
                                    {
                                        DeactivatePrevious = false;
                                        _TouchedObject = copy;
                                        SelectedDrawingTool = copy;
                                        original.Active = false;
                                    }
                                    else
                                    {
                                        DeactivatePrevious = false;
                                        copy.Active = true;
                                        original.Active = false;
                                    }
                                }
                                DeactivatePrevious = true;
                                Cloned = true;
                            }
                        }
                        AMouseOperation = MouseOperation.DragDrawing;
                    }
                }
                else if (Selection.Allow)
                    AMouseOperation = MouseOperation.Selection;
            }

            // When the operation changes, the start point and drag delta are reset. Any operation
            // other than Selection clears the selection band, while entering Selection deactivates
            // drawings and starts the band at the pointer.
            if (CurrentMouseOperation != AMouseOperation)
            {
                _StartMouseOperation = Location;
                _priorDraggedDelta = new PointF();
                if (AMouseOperation != MouseOperation.Selection)
                    Selection.Start = -1;
                else if (AMouseOperation != MouseOperation.DragDrawing)
                    DeactivateDrawingObjects();
                CurrentMouseOperation = AMouseOperation;

                if (AMouseOperation == MouseOperation.Selection)
                    Selection.Update(Location.X, Location.X);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Focus is taken on hover only when allowed, with no button down and the form active;
            // an unfocused chart ignores the move.
            if (_lastPointWorkaround == e.Location)
                return;
            _lastPointWorkaround = e.Location;

            if (!Focused && CaptureFocus && e.Button == MouseButtons.None &&
                FindForm() == Form.ActiveForm)
                Focus();
            if (!Focused)
                return;

            StartHoverTimer(e.Location);
            bool CheckCursors = false;
            if (NoMouse)
                CheckCursors = true;
            else
            {
                FindCurrentMouseOperation(e.Location);
                switch (_CurrentMouseOperation)
                {
                    case MouseOperation.Standard:
                        CheckCursors = true;
                        break;
                    case MouseOperation.Selection:
                        Selection.Update(_StartMouseOperation.X, e.Location.X);
                        break;
                    case MouseOperation.ResizeArea:
                        {
                            if (_StartMouseOperation.Y != e.Location.Y)
                            {                                
                                // The height follows the vertical drag as a fraction of the plot.
                                // Starting at 0.3 and moving up 40 px in a 400 px plot asks for
                                // 0.4, and Relayout takes the difference from the area above.
                                double Amount = _ResizingAreaStartHeight + 1.0 * (_StartMouseOperation.Y - e.Location.Y) / WorkingArea.Height;
                                Relayout(_ResizingArea, true, Amount - Areas[_ResizingArea].Height);                                
                            }
                            break;
                        }
                    case MouseOperation.DragDrawing:
                        {
                            if (_TouchedObject == null)
                                break;
                            // With SnapLines, the Y pixel is snapped on the drawing's axis. Deltas
                            // are totals since the drag began, so subtracting the previous total
                            // applies only the increment. Dragging the body moves every active
                            // drawing of the owner, while dragging a corner moves only that
                            // corner.
                            float Y = e.Location.Y;
                            if (CurrentProfile.SnapLines)
                                Y = _TouchedObject.AxisY.Snap(Y);
                            var delta = new PointF((float)AxisX.PixelsToPositionDelta(e.Location.X - _StartMouseOperation.X),
                                (float)_TouchedObject.AxisY.PixelsToValueDelta(Y - _StartMouseOperation.Y));

                            if (_TouchedObjectCorner == -1)
                                _TouchedObject.Owner.DrawingObjects.List.ForEach(drObj =>
                            {
                                if (drObj.Active)
                                    drObj.Drag(delta.X - _priorDraggedDelta.X, delta.Y - _priorDraggedDelta.Y, -1);
                            });
                            else
                                _TouchedObject.Drag(delta.X - _priorDraggedDelta.X, delta.Y - _priorDraggedDelta.Y, _TouchedObjectCorner);
                            _priorDraggedDelta = delta;
                            break;
                        }
                    case MouseOperation.DragChart:
                        {
                            // Converts pixels to bars and scrolls opposite to the pointer.
                            // Dragging 2.6 bars right from rest gives count -2, which moves the
                            // view 2 bars earlier, clamped to the data.
                            PointF delta = new PointF((float)AxisX.PixelsToPositionDelta(e.Location.X - _StartMouseOperation.X), 0);
                            int count = (int)(_priorDraggedDelta.X - delta.X);
                            if (count == 0)
                                break;
                            AxisX.ViewPosition = Math.Max(0, Math.Min(AxisX.Maximum - AxisX.ViewSize, AxisX.ViewPosition + count));
                            _priorDraggedDelta = delta;
                            break;
                        }
                    default:
                        break;
                }                                
            }

            // Crosshair modes other than Free and None follow the pointer on move; Free moves only
            // on clicks, in OnMouseClick.
            if (CheckCursors && CrosshairOnMouse != CrosshairOnMouse.Free && CrosshairOnMouse != CrosshairOnMouse.None)
                UpdateCursors(e, false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Focused)
                Focus();

            if (NoMouse)
                return;

            // A placement click puts the tool at the clicked bar and value. When anchors are
            // required, it snaps to the nearest bar of the selected series, or else of the nearest
            // series, and anchors to whichever visible Y value is closest. If the tool ends up
            // owned and unlocked, dragging continues on corner index 1.
            if (_CurrentMouseOperation == MouseOperation.BeginPlacement && SelectedDrawingTool != null)
            {
                DeactivateDrawingObjects();
                Area Area = FindArea(e.Location);
                if (Area != null)
                {                    
                    int Index = AxisX.PixelsToPosition(e.Location.X);
                    double Y = Area.AxisY.PixelsToValue(e.Location.Y);
                    if (SelectedDrawingTool.AnchorsRequired)
                    {
                        DataSeries ClosestSeries = SelectedSeries;
                        if (ClosestSeries == null)
                        {
                            double DistanceToData = 0;
                            ClosestSeries = Area.FindNearestSeries(Index, Y, double.MaxValue, ref DistanceToData);
                        }
                        if (ClosestSeries != null)
                        {
                            DataPoint DataPoint = ClosestSeries.Find(Index, true);
                            // A series on a non-left axis measures Y on its own axis.
                            if (ClosestSeries.TimeSeries.AxisType != AxisType.Left)
                                Y = ClosestSeries.AxisY.PixelsToValue(e.Location.Y);
                            if (DataPoint != null)
                            {
                                int[] CheckYIndexes = ClosestSeries.VisibleYs;
                                double CloserValue = double.MaxValue;
                                Index = DataPoint.X;
                                string CloserName = string.Empty;
                                for (int Index2 = 0; Index2 < CheckYIndexes.Length; Index2++)
                                {
                                    int YIndex = CheckYIndexes[Index2];
                                    if (Math.Abs(DataPoint[YIndex] - Y) < Math.Abs(CloserValue - Y))
                                    {
                                        CloserValue = DataPoint[YIndex];
                                        CloserName = ClosestSeries.YValueNames[YIndex];
                                    }
                                }

                                SelectedDrawingTool.AnchoredSeries = ClosestSeries.TimeSeries.GetReference(CloserName);
                                SelectedDrawingTool.PlaceTo(Area, Index, Y);
                            }
                        }
                    }
                    else
                        SelectedDrawingTool.PlaceTo(Area, Index, Y);

                    if (SelectedDrawingTool.Owner != null && !SelectedDrawingTool.Locked)
                    {
                        _CurrentMouseOperation = MouseOperation.DragDrawing;
                        _StartMouseOperation = e.Location;                        
                        _TouchedObjectCorner = 1;
                        _TouchedObject = SelectedDrawingTool;
                    }
                }
            }
            else
                FindCurrentMouseOperation(e.Location);

            if (_TouchedObject != null)                           
            {                
                // Ctrl-click on an active drawing deactivates it and passes the selection to the
                // last active drawing under the pointer. Otherwise the drawing is selected; Ctrl,
                // Shift or an already active object keeps the other drawings active.
                if (_TouchedObject.Active && IsControlPressed())
                {
                    _TouchedObject.Active = false;
                    if (SelectedDrawingTool == _TouchedObject)
                        SelectedDrawingTool = GetLastActiveDrawingTool(e.Location);
                }
                else
                {
                    bool touchedWasActive = _TouchedObject.Active;
                    DeactivatePrevious = !((IsControlPressed() || IsShiftPressed()) || touchedWasActive);
                    SelectedDrawingTool = _TouchedObject;
                    SelectedDrawingTool.Active = true;
                    DeactivatePrevious = true;
                    if (!((IsControlPressed() || IsShiftPressed()) | touchedWasActive))
                        DeactivateDrawingObjects();
                }
            }
            else
            {
                // A click on empty space clears the selected tool and deactivates every drawing.
                SelectedDrawingTool = null;
                DeactivateDrawingObjects();
            }
        }

        public bool HasSelectedObjects(Point location)
        {
            bool selected = false;
            Area Area = FindArea(location);
            if (Area != null)
            {
                selected = Area.HasSelectedObjects();                
            }

            return selected;
        }

        private DrawingObject GetLastActiveDrawingTool(Point location)
        {
            DrawingObject dobj = null;
            Area area = FindArea(location);
            if (area != null)
            {
                dobj = area.DrawingObjects.FindLast(obj => obj.Active);
            }
            return dobj;
        }

        private bool IsLeftMBPressed(MouseButtons mousebuttons)
        {
            return (mousebuttons & MouseButtons.Left) > 0;
        }

        private bool IsRightMBPressed(MouseButtons mousebuttons)
        {
            return (mousebuttons & MouseButtons.Right) > 0;
        }

        internal static bool IsShiftPressed()
        {
            return (ModifierKeys & Keys.Shift) > Keys.None;
        }

        internal static bool IsControlPressed()
        {
            return (Control.ModifierKeys & Keys.Control) > Keys.None;
        }

        /// <summary>
        /// Deactivates drawing objects
        /// </summary>
        void DeactivateDrawingObjects()
        {
            // The selected tool itself stays active.
            foreach (Area Area in Areas)
                Area.DrawingObjects.List.ForEach(obj => { if (obj != SelectedDrawingTool) obj.Active = false; });
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            
            if (IsDisposed)
                return;
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Right)
                _ContextMenuMousePosition = e.Location;
            else
                _ContextMenuMousePosition = default(System.Drawing.Point);

            if (!NoMouse)
            {
                MouseOperation tmp = CurrentMouseOperation;
                FindCurrentMouseOperation(e.Location);
                // The previous operation is read before it is re-evaluated. A release after a
                // chart drag, a plain click or an empty selection selects the area under the
                // pointer. It selects the nearest series only if the click lies within 5 pixels of
                // a bar's X.
                if (tmp == MouseOperation.DragChart || tmp == MouseOperation.Standard || tmp == MouseOperation.Selection && Selection.IsEmpty)
                {
                    SelectedArea = FindArea(e.Location);
                    if (SelectedArea != null)
                    {
                        int Index = AxisX.PixelsToPosition(e.X);
                        if (Math.Abs((int)(AxisX.PositionToPixels(Index) + WorkingArea.X) - e.X) > 5)
                            SelectedSeries = null;
                        else
                            SelectedSeries = SelectedArea.FindNearestSeries(Index, SelectedArea.AxisY.PixelsToValue(e.Y));
                    }
                }
            }

            Cloned = false;
            _priorDraggedDelta = new PointF();
        }
        #endregion

        public Area FindArea(Point point)
        {
            // Areas are searched top to bottom, and the first whose bottom lies below the point
            // wins. Points outside the working area return null.
            if (WorkingArea.Contains(point))
                foreach (Area Area in Areas)
                    if (point.Y < Area.PhysicalY + Area.PhysicalHeight)
                        return Area;
            return null;
        } 

        #region Relayout
        private void Relayout(int AreaInitiator, bool UpperBound, double Step)
        {
            // Moves Step of height from the neighbouring area (the one above when UpperBound) to
            // the initiator. This is refused for a single area, at the top or bottom edge, for a
            // shrink larger than a third of the initiator, and for a growth larger than a third of
            // the neighbour; with a neighbour of 0.3, steps above 0.1 are ignored.
            if (Areas.Count == 1)
                return;
            Area FirstArea = Areas[AreaInitiator];
            if (Step < 0 && -Step > FirstArea.Height / 3)
                return;
            if (UpperBound && AreaInitiator == 0 || !UpperBound && AreaInitiator == Areas.Count - 1)
                return;
            Area SecondArea = Areas[AreaInitiator + (UpperBound ? -1 : 1)];
            if (Step > 0 && SecondArea.Height / 3 < Step)
                return;
            SecondArea.Height -= Step;
            FirstArea.Height += Step;
            InvalidateAll();
        }
        #endregion

        #region ToolTips
        ToolTip _ToolTip;
        Timer _HoverTimer;
        private void InitializeToolTips()
        {
            _ToolTip = new ToolTip();
            _HoverTimer = new Timer();
            _HoverTimer.Tick += HoverTimer_Tick;
            _HoverTimer.Enabled = false;
            // A 250 ms hover delay, restarted on every mouse move.
            _HoverTimer.Interval = 250;
        }

        private void HoverTimer_Tick(object sender, EventArgs e)
        {
            _HoverTimer.Enabled = false;
            if (!CurrentProfile.ShowTooltips)
                return;
            Point location = PointToClient(Control.MousePosition);
            // The tooltip shows only if the pointer stayed within 5 pixels of the last move. The
            // stored point is then reset, so the tooltip shows once per pause.
            if (Math.Abs(_LastMousePoint.X - location.X) < 5 && Math.Abs(_LastMousePoint.Y - location.Y) < 5)
            {
                ShowToolTip(location);
                _LastMousePoint = default(System.Drawing.Point);
            }
        }

        private void ShowToolTip(Point location)
        {
            // Text is built in try and shown in finally, so every exit shows whatever text was
            // set. GetToolTipText may rewrite it, but the early return for the axis hint skips
            // that handler. Empty text shows nothing.
            string Text = string.Empty;
            try
            {
                if (!NoMouse)
                {
                    Area Area = FindArea(location);
                    if (Area == null)
                    {
                        // Outside the areas, over a visible axis margin, a usage hint is offered.
                        if (Bounds.Contains(location) && (location.X > WorkingArea.Right && CurrentProfile.ShowPrimaryAxis || 
                                                                location.X < WorkingArea.Left && CurrentProfile.ShowSecondaryAxis))
                            Text = Resources.Localize("Use mouse wheel to scroll and scale (with SHIFT)\nDouble click - auto-zoom");
                        return;
                    }
                    int Index = AxisX.PixelsToPosition(location.X);
                    double Y = Area.AxisY.PixelsToValue(location.Y);
                    // A touched drawing, or otherwise an annotation hit under the pointer,
                    // supplies the text when both its corners are resolved. Auto-annotations use
                    // the annotation's own tooltip.
                    DrawingObject HottestObject = _TouchedObject; 
                    if (HottestObject == null)    // mouse is free
                    {
                        Point loc = new Point(location.X - WorkingArea.X, (int)(location.Y - Area.PhysicalY));
                        DrawingObject AnnotationObject = Area.Annotations.List.Find(drObj => drObj.IsTouched(loc));
                        if (AnnotationObject != null)
                            HottestObject = AnnotationObject;
                    }

                    if (HottestObject != null && HottestObject.Corner1.IndexPoint != null && HottestObject.Corner2.IndexPoint != null)
                    {
                        DrawingObject container = HottestObject;
                        Text = container.Tag is IAutoAnnotation ? (container.Tag as IAutoAnnotation).Tooltip : container.Tooltip;
                    }
                    else
                    {
                        // Otherwise the nearest series supplies its title, the bar time in the
                        // profile's time zone and each Y value, labelled "Value" when the series
                        // has a single value.
                        DataSeries ClosestSeries = Area.FindNearestSeries(Index, Y);
                        if (ClosestSeries != null && Index < AxisX.MasterSeries.Count)
                        {                        
                            Text = ClosestSeries.TimeSeries.Title;
                            DataPoint DataPoint = ClosestSeries.Find(Index, false);
                            if (DataPoint != null)
                            {
                                var localtime = (DataPoint is StockPoint && (DataPoint as StockPoint).IndexX != null) ? (DataPoint as StockPoint).IndexX.Timestamp : AxisX.MasterSeries.GetIndex(Index).Timestamp;
                                localtime = CurrentProfile.ApplyTimeZone(localtime);

                                Text += "\n" + AxisX.Format(localtime);
                                for (int YIndex = 0; YIndex < ClosestSeries.CountY; YIndex++)
                                {
                                    Text += "\n";
                                    if (ClosestSeries.CountY == 1 && ClosestSeries.TimeSeries.SubSeries.Count == 1)
                                        Text += "Value: ";
                                    else
                                        Text = Text + ClosestSeries.YValueNames[YIndex] + ": ";
                                    Text += Area.AxisY.Format(DataPoint[YIndex], true);
                                }
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(Text) && Cursor == Cursors.HSplit)
                        Text = Resources.Localize("Press left button and drag mouse up or down to resize area");
                }

                if (GetToolTipText != null)
                {
                    ToolTipEventArgs Args = new ToolTipEventArgs(Text, location.X, location.Y);
                    GetToolTipText(this, Args);
                    Text = Args.Text;
                }
            }
            finally
            {
                if (!string.IsNullOrEmpty(Text))
                {
                    // Shown below the pointer, offset by the cursor height or by 16 px without a
                    // cursor, for 3 seconds.
                    _ToolTip.Show(Text, this, location.X, location.Y + (Cursor.Current == null ? 16 : Cursor.Current.Size.Height), 3000);
                }
            }
        }

        internal void HideToolTip(bool disableToolTip)
        {
            if (disableToolTip)
                _HoverTimer.Enabled = false;
            _ToolTip.Hide(this);
        }


        public event GetToolTipTextDelegate GetToolTipText;

        #endregion

        private void StartHoverTimer(Point Location)
        {
            // Stop followed by Start restarts the interval.
            _HoverTimer.Stop();
            _HoverTimer.Start();
            _LastMousePoint = Location;
        }

        public void BeginPlacement(DrawingObject drObj)
        {
            // Enters placement. The tool becomes selected without deactivating others and has no
            // owner until the next click places it.
            _CurrentMouseOperation = MouseOperation.BeginPlacement;
            DeactivatePrevious = false;
            SelectedDrawingTool = drObj;
            _priorDraggedDelta = new PointF();
        }

        public void CancelPlacement()
        {
            // Assigns the field directly, bypassing the repainting setter.
            _CurrentMouseOperation = MouseOperation.Standard;
            DeactivatePrevious = false;
            SelectedDrawingTool = null;
        }

        #region Mouse crosshair and global crosshair

        private void UpdateCursors(MouseEventArgs e, bool clicked)
        {
            // Moves the vertical cursor to the pointer's bar and the area cursor to its Y. With
            // the global crosshair, the value, the bar timestamp and the click flag go into
            // GlobalPos and all charts are notified. A click that changed the bar redraws the
            // buffer, where background crosshairs can be drawn.
            int oldPosition = CursorX.Position;
            CursorX.Position = AxisX.PixelsToPosition(e.X);
            
            IndexPoint index;

            GlobalPos.IsClick = clicked;
            Area find = FindArea(e.Location);
            if (find != null)
            {
                find.ProcessCursor(e.Y, clicked);
                if (GlobalCrosshair)
                    GlobalPos.Value = find.CursorY.Position;
            }
            if (GlobalCrosshair && AxisX.Inside(CursorX.Position))
            {
                index = AxisX.MasterSeries.GetIndex(CursorX.Position);
                if (index != null)
                {
                    GlobalPos.Date = index.Timestamp;
                    CrosshairPositionChanged(this);
                }
            }

            if ((oldPosition != CursorX.Position) && clicked)
                InvalidateAll();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Clicks place the crosshair in Free and StickyClick modes.
            if (CrosshairOnMouse == CrosshairOnMouse.Free || CrosshairOnMouse == CrosshairOnMouse.StickyClick)
                UpdateCursors(e, true);
        }
        #endregion

        #region Double click and mouse wheel        
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (!Bounds.Contains(e.Location))
                return;

            // Over an axis margin, the wheel acts on the area at the pointer's height: the right
            // margin drives the primary axis and the left margin the secondary. Shift scales that
            // axis depending on which half the pointer is in; otherwise the axis scrolls. Over the
            // plot, Shift zooms (wheel up shows 25% more bars), and the plain wheel pages, with
            // wheel down moving forward.
            if (e.X > WorkingArea.Right || e.X < WorkingArea.Left)
            {
                int workingAreaCenterX = (WorkingArea.Left + WorkingArea.Right) / 2;
                Area area = FindArea(new Point(workingAreaCenterX, e.Location.Y));
                if (area != null)
                {
                    AxisY axisY = e.X > WorkingArea.Right ? area.AxisY : area.AxisY2;
                    if (axisY.Visible)
                    {
                        if (Control.ModifierKeys == Keys.Shift)
                        {
                            bool upper = Math.Sign(area.PhysicalY + area.PhysicalHeight / 2 - e.Y) == 1;
                            axisY.DoScale(Math.Sign(e.Delta) > 0 == upper ? 1.25 : 0.75, upper);
                        }

                        else
                            axisY.Scroll(Math.Sign(e.Delta) > 0);
                    }
                }
            }
            else
                if (Control.ModifierKeys == Keys.Shift)
                    Scale(Math.Sign(e.Delta) > 0 ? 1.25 : 0.75);
                else
                    Scroll(true, Math.Sign(e.Delta) < 0);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (!Bounds.Contains(e.Location))
                return;
            // A double-click on an axis margin resets that axis's bounds; inside the plot it does
            // nothing.
            if (e.X > WorkingArea.Right || e.X < WorkingArea.Left)
            {
                Area area = FindArea(new Point((WorkingArea.Left + WorkingArea.Right) / 2, e.Location.Y));
                if (area != null)
                {
                    AxisY axisY = e.X > WorkingArea.Right ? area.AxisY : area.AxisY2;                    
                    if (axisY.Visible)
                        axisY.ResetBounds();
                }
            }
        }
        #endregion

    }
}
