/*
 * Measures column widths on a background queue so a list can grow columns to fit their text. A
 * caller builds a Request with a cell's text, font, extra space, current width and a
 * ColumnWidthHolder, then passes it to Enqueue on the shared Instance. Measure, the queue's
 * handler, has each request measure its text and report the width to its holder. The holder keeps,
 * for each column, the widest width larger than the column's starting width. The caller later
 * takes those widths with Flush. The holder is locked because Update runs on the queue's thread
 * while Flush may run on another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Utils;
namespace BRIRETO.WinForms.ExtListView {
    class ColumnResizer {
        public static ColumnResizer Instance = new ColumnResizer();
        public const int EmptyColumnWidth = 18;
        /// <summary>
        /// When this many requests are waiting, Enqueue drops new ones without measuring them.
        /// </summary>
        const int MaxCapacity = 100*1000;

        readonly ThreadedQueue<Request> _queue;

        ColumnResizer() {
            // The queue is a background thread, so it does not keep the process alive on exit.
            _queue = new ThreadedQueue<Request>(Measure, null, GetType().Name) {IsBackground = true};
            _queue.Start();
            
        }

        void Measure(Request request) {
            request.Calculate();
        }

        internal void Enqueue(Request columnMeasureRequest) {
            if (_queue.Count >= MaxCapacity) {
                return;
            }
            _queue.Enqueue(columnMeasureRequest);
        }


        public class ColumnWidthHolder {
            readonly Func<bool> _allowColumnAutoShrink;
            readonly SortedList<int, int> _widthCache = new SortedList<int, int>();

            public ColumnWidthHolder(Func<bool> allowColumnAutoShrink) {
                _allowColumnAutoShrink = allowColumnAutoShrink;
            }

            /// <summary>
            /// On a column's first width since the last Flush, the baseline is 0 if auto-shrink is
            /// allowed, else oldWidth. Only a width above the cached or baseline value is stored.
            /// Example without shrink: oldWidth 80, widths 60, 95, 90 leave 95. With shrink, 60
            /// alone is stored.
            /// </summary>
            internal void Update(int columnIndex, int oldWidth, int width) {
                lock(_widthCache) {
                    if (!_widthCache.TryGetValue(columnIndex, out int maxWidth)) {
                        maxWidth = _allowColumnAutoShrink() ? 0 : oldWidth;
                    }

                    if(maxWidth < width) {
                        _widthCache[columnIndex] = width;
                    }
                }
            }

            /// <summary>
            /// Returns a copy of the widths and empties the cache, so each width is handed out
            /// once; returns null when nothing was recorded.
            /// </summary>
            internal SortedList<int, int> Flush() {
                lock(_widthCache) {
                    if (_widthCache.Count == 0) {
                        return null;
                    }

                    var cache = new SortedList<int, int>(_widthCache);
                    _widthCache.Clear();
                    return cache;
                }
            }
        }

        public class Request {
            readonly ColumnWidthHolder _holder;
            readonly int _columnIndex;
            readonly string _text;
            readonly int _additionalSpace;
            readonly Font _font;
            readonly int _oldWidth;

            public Request(ColumnWidthHolder holder, int columnIndex, string text, int additionalSpace, Font font, int oldWidth) {
                // A negative index is rejected here, in the caller's thread, rather than on the
                // queue.
                if(columnIndex < 0) {
                    throw new ArgumentOutOfRangeException("columnIndex");
                }
                _holder = holder;
                _columnIndex = columnIndex;
                _text = text;
                _additionalSpace = additionalSpace;
                _font = font;
                _oldWidth = oldWidth;
            }

            /// <summary>
            /// NoPrefix measures '&amp;' as plain text. Short text is padded to at least
            /// EmptyColumnWidth before the extra space is added: text 10 px wide with
            /// additionalSpace 6 gives 18 + 6 = 24.
            /// </summary>
            int Width => Math.Max(TextRenderer.MeasureText(_text, _font, new Size(), TextFormatFlags.NoPrefix).Width, EmptyColumnWidth) + _additionalSpace;

            public void Calculate() {
                _holder.Update(_columnIndex, _oldWidth, Width);
            }
        }

    }
}
