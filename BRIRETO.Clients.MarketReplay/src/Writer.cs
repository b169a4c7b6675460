/*
 * Appends serialized StoredItem records to one data file, each framed as a 32-bit byte length
 * followed by the bytes, the layout Reader<T> parses. The constructor opens the file and reports
 * failures through the Error event instead of throwing; Flush does the same for I/O errors, and
 * every Write flushes at once.
 */
using System;
using System.IO;
using BRIRETO.Clients.MarketReplay.StoredItems;

namespace BRIRETO.Clients.MarketReplay {
    internal class Writer : Adapter {
        private readonly BinaryWriter _writer;
        private readonly FileStream _stream;

        public DateTime LastWrite = DateTime.MinValue;

        public Writer(Key key
            , ErrorEventHandler onError
            ) : base(key) {

            if (onError != null) {
                Error += onError;
            }

            if (!Directory.Exists(PriceStorage.StoragePath)) {
                Directory.CreateDirectory(PriceStorage.StoragePath);
            }
            try {
                // Write access with Read sharing lets readers open the same file while it is being
                // recorded.
                _stream = new FileStream(this.Filename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
                _writer = new BinaryWriter(_stream);
            } catch (Exception e) {
                // On failure _writer stays null, so Close does nothing; the error reaches the
                // handler subscribed above.
                this.OnError(new ErrorEventArgs(e));
            }
        }
        public event ErrorEventHandler Error;
        public void Close() {
            if (_writer == null) {
                return;
            }
            Flush();
            _writer.Close();
            _stream.Close();
            _stream.Dispose();
        }

        internal void Write<T>(T item, bool historical) where T : StoredItem {
            var serialized = Net.Serializer.Serialize(item);
            _writer.Write(serialized.Length);
            _writer.Write(serialized);
            // Flushing after each record makes it visible to readers straight away.
            Flush();
        }

        internal void Flush() {
            try {
                _writer.Flush();
            } catch (IOException e) {
                this.OnError(new ErrorEventArgs(e));
            }
        }

        protected virtual void OnError(ErrorEventArgs e) {
            Error?.Invoke(this, e);
        }
    }
}
