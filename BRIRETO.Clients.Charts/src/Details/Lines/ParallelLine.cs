/*
 * Keeps lines that share a group number parallel to one another and links their selection, their
 * lock state and, while a line is active, its other edited properties. Group members are found
 * each time by scanning the owner's drawing objects for other ParallelLine instances with the same
 * GroupNumber. Dragging a corner re-slopes the line to match a base line from its group. With
 * Shift held, the dragged line instead moves freely and every other member is re-sloped to it. A
 * static LastGroupNumber carries the most recently set or activated group into newly created
 * lines.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Details.Lines {
    public class ParallelLine : Line, IGroupDrawingObject {
        /// <summary>
        /// GroupNumber accepts values from 0 up to and including this one, and PlaceTo stops
        /// incrementing here.
        /// </summary>
        const int MAX_GROUP_NUMBER = 32;

        [System.ComponentModel.Browsable(false)]
        public static int LastGroupNumber { get; private set; }

        /// <summary>
        /// Set while Locked is spreading through the group, so calls that members make back on this
        /// line return without repeating the work.
        /// </summary>
        bool _Updating;
        int _GroupNumber;
        /// <summary>
        /// The member whose slope DragCorners copies; it is replaced whenever it is no longer in
        /// this line's group.
        /// </summary>
        ParallelLine _BaseLine;
        /// <summary>
        /// Holds the dragged corner's position while the base line is vertical, so its X can be put
        /// back once the base line has width again.
        /// </summary>
        readonly DrawingObjectPoint _StoredPoint;

        /// <summary>
        /// This line's direction, captured at the start of a Shift drag: the sign of DX, or of DY
        /// when DX is 0.
        /// </summary>
        protected int Sign;

        [System.ComponentModel.DisplayName("Group Number")]
        public int GroupNumber {
            get { return _GroupNumber; }
            set {
                if (_GroupNumber != value) {
                    if (value < 0 || value > MAX_GROUP_NUMBER)
                        throw new System.ArgumentOutOfRangeException("value", "Group Number must be greater than or equal to 0 and less than " + MAX_GROUP_NUMBER);

                    // Deselects the old group's members and selects the new group's, so the
                    // selection follows the group change; this line itself is in neither set.
                    ForEach(pl => { pl.Selected = false; });
                    _GroupNumber = value;
                    LastGroupNumber = value;
                    ForEach(pl => { pl.Selected = true; });
                }
            }
        }

        /// <summary>
        /// Stays true between drags. UpdateSign reads it to capture Sign once per Shift drag and
        /// then clears it, and ResetUpdateBeforeDrag sets it again.
        /// </summary>
        protected bool UpdateBeforeDrag = true;

        public override bool Active {
            get { return base.Active; }
            set {
                base.Active = value;
                if (value)
                    LastGroupNumber = GroupNumber;
                // The group stays selected while any member, this one included, is active, and
                // every other member takes the same Selected value.
                Selected = value || ParallelLines.Any(pl => pl.Active);
                ForEach(pl => { pl.Selected = Selected; });
            }
        }

        [BRIRETO.Clients.WinForms.Panels.Dom.CommonOption]
        [System.ComponentModel.Category("Group")]
        [System.ComponentModel.Description("This will be applied to all Parallel Lines with same Group Number")]
        public override bool Locked {
            get { return base.Locked; }
            set {
                // The equality check plus the guard stop the recursion: a member pushing the value
                // back to this line finds it already set or sees _Updating. The finally block
                // clears the flag even if a setter throws.
                if (Locked != value && !_Updating) {
                    _Updating = true;
                    try {
                        base.Locked = value;
                        ForEach(pl => { pl.Locked = value; });
                    } finally {
                        _Updating = false;
                    }
                }
            }
        }

        public override string Title {
            get {
                string Name = BRIRETO.WinForms.Classes.Resources.Localize(BRIRETO.WinForms.Classes.Tools.ExpandCamelCasing(GetType().Name));
                return BRIRETO.WinForms.Classes.Resources.Localize("{0} #{1} (Group #{2})", Name, ID, GroupNumber);
            }
        }

        protected double DY { get { return Corner2.Y - Corner1.Y; } }
        /// <summary>
        /// Width in index units; zero means the line is vertical, which DragCorners handles
        /// separately.
        /// </summary>
        protected int DX { get { return Corner2.IndexX - Corner1.IndexX; } }

        protected System.Collections.Generic.IEnumerable<ParallelLine> ParallelLines { get { return GetParallelLines(_GroupNumber); } }

        public ParallelLine() {
            // Takes the group last used. While Owner is still null, the group scan yields nothing,
            // so no selection changes happen here.
            GroupNumber = LastGroupNumber;
            _StoredPoint = new DrawingObjectPoint { DrawingObject = this };
        }

        private static bool IsMoveHotKeyPressed() {
            // Both hot keys are Shift, so one key both bumps the group in PlaceTo and switches
            // Drag into group mode.
            return BRIRETO.Clients.Charts.Controls.Chart.ChartControl.IsShiftPressed();
        }
        private static bool IsGroupIncrementHotKeyPressed() {
            return BRIRETO.Clients.Charts.Controls.Chart.ChartControl.IsShiftPressed();
        }

        public void PropertyValueChanged(System.ComponentModel.PropertyDescriptor pd) {
            // Properties marked CommonOption, such as Locked, spread through the group by their
            // own setters, so they are skipped here; a null descriptor is ignored.
            if (pd == null || pd.Attributes.OfType<BRIRETO.Clients.WinForms.Panels.Dom.CommonOption>().Any())
                return;

            // Copies the edited value to every other active ParallelLine in any group, since
            // GetParallelLines is called without a group filter.
            foreach (ParallelLine pl in GetParallelLines()) {
                if (pl.Active)
                    pd.SetValue(pl, pd.GetValue(this));
            }
        }

        public override void PlaceTo(Area area, int position, double value)
        {
            // Holding Shift while placing puts the new line in the next group, up to the maximum.
            if (IsGroupIncrementHotKeyPressed() && GroupNumber < MAX_GROUP_NUMBER)
                GroupNumber++;

            base.PlaceTo(area, position, value);
        }

        protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner) {
            // Moving the whole line, or any drag without Shift, goes through this class's
            // DragCorners and keeps the line parallel to its base. With Shift on a corner, this
            // line moves freely and becomes the base for the rest of the group.
            if (_TouchedObjectCorner == -1 || !IsMoveHotKeyPressed()) {
                DragCorners(deltaX, deltaY, _TouchedObjectCorner);
            } else {
                base.DragCorners(deltaX, deltaY, _TouchedObjectCorner);
                UpdateSign();
                ForEach(
                    pl => {
                        // Each member adopts this line as its base and captures its own Sign. A
                        // zero drag then just recomputes its dragged corner from the new slope.
                        pl.UpdateSign(this);
                        pl.DragCorners(0, 0, _TouchedObjectCorner);
                    }
                );
            }

            Owner.Chart.Invalidate();
        }

        protected internal override void DragCorners(float deltaX, float deltaY, int _TouchedObjectCorner) {
            base.DragCorners(deltaX, deltaY, _TouchedObjectCorner);
            // Falls back to the first member when the stored base has left the group or was never
            // set. With no members, the base stays null and the corner moves freely.
            if (!ParallelLines.Contains(_BaseLine))
                _BaseLine = ParallelLines.FirstOrDefault();

            if (_BaseLine != null && _TouchedObjectCorner != -1) {
                int dx = _BaseLine.DX;
                DrawingObjectPoint dragPoint = _TouchedObjectCorner == 0 ? this.Corner1 : this.Corner2;
                DrawingObjectPoint affixedPoint = _TouchedObjectCorner == 0 ? this.Corner2 : this.Corner1;

                // A vertical base has no slope to copy, so the dragged corner is lined up with the
                // fixed one's X, and its earlier position is saved once.
                if (dx == 0) {
                    if (_StoredPoint.IsUndefined) {
                        _StoredPoint.IndexX = dragPoint.IndexX;
                        _StoredPoint.Y = dragPoint.Y;
                    }
                    dragPoint.IndexX = affixedPoint.IndexX;
                    return;
                }
                else if (!_StoredPoint.IsUndefined) {
                    // The base has width again, so the X saved while it was vertical is restored
                    // to the dragged corner.
                    _StoredPoint.Y = double.NaN;
                    dragPoint.IndexX = _StoredPoint.IndexX;
                }
                if (IsMoveHotKeyPressed()) {
                    // Keeps this line's own length |DX| and picks the side of the fixed corner.
                    // The sign flips when Corner1 is dragged instead of Corner2, and when this
                    // line's captured direction differs from the base's. For dx 5, Corner2 dragged
                    // and equal signs, toLeft is 1 and the corner lands |DX| to the right.
                    int toLeft = Math.Sign(dx) * (_TouchedObjectCorner == 0 ? -1 : 1) * (Sign != _BaseLine.Sign ? -1 : 1);
                    dragPoint.IndexX = affixedPoint.IndexX + Math.Abs(DX) * toLeft;
                }

                // Point-slope form using the base's slope. For base DX 10 and DY 5, a fixed corner
                // at (100, 50) and a dragged X of 120, Y becomes 0.5 * 20 + 50 = 60.
                dragPoint.Y = _BaseLine.DY / dx * (dragPoint.IndexX - affixedPoint.IndexX) + affixedPoint.Y;
            }
        }

        void UpdateSign(ParallelLine baseLine = null) {
            if (UpdateBeforeDrag) {
                // Runs once per Shift drag. The dragging line, called without a base, also
                // subscribes to the chart's key and mouse release so the capture can be reset.
                Sign = DX != 0 ? Math.Sign(DX) : Math.Sign(DY);
                UpdateBeforeDrag = false;
                if (baseLine == null) {
                    Owner.Chart.KeyUp += ResetUpdateBeforeDrag;
                    Owner.Chart.MouseUp += ResetUpdateBeforeDrag;
                } else {
                    _BaseLine = baseLine;
                }
            }
        }

        void ResetUpdateBeforeDrag(object sender, System.EventArgs e) {
            // Resets this line and its group when Shift is no longer down or the left mouse button
            // is released, then unsubscribes so the handlers do not pile up across drags.
            if (!UpdateBeforeDrag && (!IsMoveHotKeyPressed() || (e is System.Windows.Forms.MouseEventArgs && ((System.Windows.Forms.MouseEventArgs)e).Button == System.Windows.Forms.MouseButtons.Left))) {
                UpdateBeforeDrag = true;
                ForEach(pl => { pl.UpdateBeforeDrag = true; });
                Owner.Chart.KeyUp -= ResetUpdateBeforeDrag;
                Owner.Chart.MouseUp -= ResetUpdateBeforeDrag;
            }
        }

        void ForEach(Action<ParallelLine> action) {
            GetParallelLines(_GroupNumber).ForEach(action);
        }

        System.Collections.Generic.IEnumerable<ParallelLine> GetParallelLines(int groupIndex = -1) {
            if (Owner != null) {
                // Copies the list first so callers can change drawing objects while the sequence
                // is iterated. The sequence is lazy, so each enumeration scans again and sees
                // current group numbers.
                System.Collections.Generic.List<DrawingObject> objs = Owner.DrawingObjects.List.ToList();
                foreach (DrawingObject obj in objs) {
                    ParallelLine pl = obj as ParallelLine;

                    if (pl != null && pl != this) {
                        // A groupIndex of -1 returns ParallelLines from every group; this line is
                        // never included.
                        if (groupIndex == -1 || pl.GroupNumber == groupIndex) {
                            yield return pl;
                        }
                    }
                }
            }
        }
    }
}
