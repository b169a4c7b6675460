/*
 * Reads length-prefixed serialized records back from one session's data file in timestamp order.
 * ReaderBase opens the file under the configured play session's folder and builds range reads from
 * two abstract steps: MoveTo positions the cursor and GetResponses drains items before a cut-off.
 * Reader<T> implements them with a one-item look-ahead (Top) that drops records older than the
 * last one handed out. A corrupt record marks the shared session invalid and ends the stream, and
 * Reader<T>'s range read saves and restores the cursor so it can run between sequential reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRIRETO.Clients.MarketReplay.StoredItems;

namespace BRIRETO.Clients.MarketReplay {
    /// <summary>
    /// BaseReader and the stream are null when Exists was false at construction; Close, Reset and
    /// Reader&lt;T&gt; check for that.
    /// </summary>
    internal abstract class ReaderBase : Adapter {
        public readonly BinaryReader BaseReader;
        private readonly PriceStorage _priceStorage;
        private readonly FileStream _stream;

        public abstract DateTime FirstAvailable { get; }
        public abstract DateTime LastAvailable { get; }
        public abstract List<StoredItem> GetResponses(DateTime dtCutOff);

        public int SubscriptionID = -1;

        protected ReaderBase(PriceStorage priceStorage, Key key)
            : base(key) {
            _priceStorage = priceStorage;
            // The folder is the storage root plus the configured play session name and a trailing
            // backslash, so each session keeps its files in its own subfolder.
            Folder = PriceStorage.StoragePath + priceStorage.Config.PlaySession + @"\";
            if (Exists) {
                // Opened read-only with ReadWrite sharing so the file can still be held open for
                // writing, as Writer does, while it is read.
                _stream = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BaseReader = new BinaryReader(_stream);
            } else {
                _stream = null;
                BaseReader = null;
            }
        }

        protected override string Folder { get; }

        public void Close() {
            if (BaseReader != null) {
                BaseReader.Close();
                _stream.Close();
                _stream.Dispose();
            }
        }

        /// <summary>
        /// Only rewinds the stream; Reader&lt;T&gt;'s look-ahead item and skip timestamp are left
        /// as they were.
        /// </summary>
        internal void Reset() {
            if (BaseReader != null && BaseReader.BaseStream.CanSeek) {
                BaseReader.BaseStream.Seek(0, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// The flag lives on the PriceStorage configuration, not on this reader, so a corrupt
        /// record found by one reader is seen by every reader sharing that configuration.
        /// </summary>
        public bool IsSessionValid {
            get {
                return _priceStorage.Config.IsSessionValid;
            }
            protected set {
                _priceStorage.Config.IsSessionValid = value;
            }
        }

        /// <summary>
        /// Rewinds, then drains and discards everything before dateTime, so the next GetResponses
        /// starts at the first item at or after dateTime.
        /// </summary>
        public virtual void MoveTo(DateTime dateTime) {
            BaseReader.BaseStream.Seek(0, SeekOrigin.Begin);
            GetResponses(dateTime);
        }

        /// <summary>
        /// Returns items with from &lt;= timestamp &lt; to: MoveTo skips earlier ones, then
        /// GetResponses collects up to the exclusive cut-off. An empty file gives an empty list
        /// without moving the stream.
        /// </summary>
        public virtual IEnumerable<StoredItem> Read(DateTime from, DateTime to) {
            if (BaseReader.BaseStream.Length <= 0) {
                return new List<StoredItem>();
            }
            MoveTo(from);
            return GetResponses(to);
        }

        internal void Dump() {
            // Because the cut-off is exclusive, these bounds take every item except any stamped
            // exactly DateTime.MaxValue.
            foreach (var m in Read(DateTime.MinValue, DateTime.MaxValue)) {
                Console.WriteLine(m);
            }
        }
    }

    internal class Reader<T> : ReaderBase where T : StoredItem, new() {
        /// <summary>
        /// The look-ahead item not yet consumed; null means the next record must be read.
        /// </summary>
        private T _top;
        private DateTime? _firstAvailable;
        /// <summary>
        /// The timestamp last handed out; records older than this are skipped.
        /// </summary>
        private DateTime _priorTimestamp = DateTime.MinValue;

        public Reader(PriceStorage ps, Key key)
            : base(ps, key) {
        }

        public T Top {
            get {
                // Reads until an item is found or the stream ends, dropping any record older than
                // the last returned one, so items come out in non-decreasing time. Example: stamps
                // 10, 12, 11, 13 come out as 10, 12, 13.
                while (_top == null && BaseReader != null && BaseReader.BaseStream.Position < BaseReader.BaseStream.Length) {
                    _top = Read();
                    if (_top.Timestamp < _priorTimestamp) { // Out of time sequence, skip the item
                        _top = null;
                    }
                }
                if (_top != null) {
                    _priorTimestamp = _top.Timestamp;
                }
                return _top;
            }
            protected set {
                _top = value;
                if (_top != null) {
                    _priorTimestamp = _top.Timestamp;
                }
            }
        }

        public override void MoveTo(DateTime dateTime) {
            if (BaseReader != null && BaseReader.BaseStream.Length > 0) {
                BaseReader.BaseStream.Seek(0, SeekOrigin.Begin);
                // Primes Top through the setter, so the first record is taken even if older than
                // the current floor, and the floor drops to its stamp before skipping ahead.
                Top = Read();
                GetResponses(dateTime);
            }
        }

        /// <summary>
        /// Each record is a 32-bit length followed by that many serialized bytes, the framing
        /// Writer.Write produces.
        /// </summary>
        protected T Read() {
            try {
                if (BaseReader != null && BaseReader.BaseStream.CanRead) {
                    if (IsSessionValid) {
                        var length = BaseReader.ReadInt32();
                        // A length of zero or less, or one running past the end of the file,
                        // counts as corruption, as does a deserialization failure swallowed below.
                        if (length > 0 && length <= (BaseReader.BaseStream.Length - BaseReader.BaseStream.Position)) {
                            try {
                                return Net.Serializer.Deserialize<T>(BaseReader.ReadBytes(length));
                            } catch {
                            }
                        }
                        // Once false, later calls skip parsing and jump straight to the end, so
                        // nothing more is read from this file.
                        IsSessionValid = false;
                    }
                    //
                    // If corrupt - pass nil data and treat choke as end of data
                    //
                    BaseReader.BaseStream.Position = BaseReader.BaseStream.Length;
                }
                // Both the corrupt path and an unreadable stream return a default-constructed T
                // rather than null.
                return new T();
            } catch (Exception e) {
                // Logs whether the reader and its stream were null, then rethrows the original
                // exception.
                Domain.Common.Logging.Log.WriteLine(Domain.Common.Logging.Severity.Error, "* Read error: _Reader: " + (BaseReader == null ? "null" : "not null") + "BaseStream: " + (BaseReader == null || BaseReader.BaseStream == null ? "null" : "not null" ) + "\r\n" + e);
                throw;
            }
        }

        public override DateTime FirstAvailable {
            get {
                if (_firstAvailable == null) {
                    if (BaseReader.BaseStream.Length == 0) {
                        return DateTime.MinValue;
                    }
                    // Rewinds before and after the read, so asking for FirstAvailable leaves the
                    // cursor at the start of the file; an empty file returns MinValue without
                    // caching.
                    Reset();
                    _firstAvailable = Read().Timestamp;
                    Reset();
                }
                return _firstAvailable.Value;
            }
        }

        public override DateTime LastAvailable {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public override List<StoredItem> GetResponses(DateTime dtCutOff) {
            var retval = new List<StoredItem>();
            // Each pass takes the look-ahead and clears _top so the next Top reads a new record;
            // the first item at or after dtCutOff stays pending. Example: stamps 10, 11, 12 with
            // cut-off 12 return 10 and 11 and leave 12 in Top.
            while (this.Top != null && this.Top.Timestamp < dtCutOff) {
                retval.Add(this.Top);
                _top = null;
            }
            return retval;
        }

        public override IEnumerable<StoredItem> Read(DateTime from, DateTime to) {
            // Reading Top may pull one record; it, the stream position and the skip floor are
            // saved so the range read leaves the sequential cursor where it was. Clearing the
            // floor keeps earlier items in the range from being skipped.
            var oldTop = Top;
            var priorTimestamp = _priorTimestamp;
            var position = BaseReader.BaseStream.Position;
            _priorTimestamp = DateTime.MinValue;
            try {
                return base.Read(from, to);
            } finally {
                BaseReader.BaseStream.Position = position;
                // The setter moves the floor to oldTop's stamp, which is why _priorTimestamp is
                // restored after it.
                Top = oldTop;
                _priorTimestamp = priorTimestamp;
            }
        }
    }
}
