/*
 * Describes one recorded session folder under the storage root: its start time from the folder
 * name, how long it ran, an optional user-set name, and which contracts and how many bytes it
 * holds. The constructor parses the name and scans the folder's .data files for the latest write
 * time to get Range. The contract lists and Volume are filled together by one lazy scan on first
 * use. The custom name persists in a file inside the folder, and sessions order by start time but
 * compare equal by folder name; SessionEventArgs carries one description in an event.
 */
using System;
using System.Globalization;
using System.IO;

namespace BRIRETO.Clients.MarketReplay {
    public class SessionDescription : IComparable<SessionDescription> {
        /// <summary>
        /// Folder names must match this pattern exactly under the invariant culture; it puts the
        /// two-digit day before the month.
        /// </summary>
        public const string SessionFolderFormat = "yyddMMHHmmss";

        public readonly string Folder;
        public readonly DateTime Timestamp;
        public readonly TimeSpan Range;
        /// <summary>
        /// Null until GetDetails runs, which sets all four strings at once, so one scan serves
        /// every property.
        /// </summary>
        private string _doms;
        private string _prices;
        private string _history;
        private string _histograms;

        private string _customName;
        /// <summary>
        /// -1 marks Volume as not yet computed.
        /// </summary>
        private int _volume = -1;

        public SessionDescription(string folder) {
            Folder = folder;
            // Folder is set first because FullPath is built from it. A name that does not parse,
            // or a missing folder, leaves Timestamp and Range at MinValue, which IsValid reports
            // as invalid.
            if (DateTime.TryParseExact(folder, SessionFolderFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out Timestamp) == false || Directory.Exists(this.FullPath) == false) {
                Timestamp = DateTime.MinValue;
                Range = TimeSpan.MinValue;
                return;
            }
            // Starting from Timestamp keeps Range at zero or above when there are no .data files
            // or all were last written before the stated start.
            var latestWrite = Timestamp;
            foreach (var filePath in Directory.GetFiles(FullPath, "*.data")) {
                var aWrite = File.GetLastWriteTime(filePath);
                if (latestWrite < aWrite) {
                    latestWrite = aWrite;
                }
            }

            if (File.Exists(CustomNameFilePath)) {
                // dirinfo holds the custom name as plain text.
                _customName = File.ReadAllText(CustomNameFilePath);
            }

            Range = latestWrite - Timestamp;
        }

        public void SetCustomName(string customName) {
            _customName = customName;
            // Overwrites any existing dirinfo file; the in-memory name is set first, so it shows
            // even if the write throws.
            File.WriteAllText(CustomNameFilePath, customName);
        }

        public string Name {
            get {
                if (!string.IsNullOrEmpty(_customName)) {
                    return _customName;
                }
                // Without a custom name, the start time formatted with the invariant culture is
                // shown; an empty dirinfo file counts as no name.
                return Timestamp.ToString(CultureInfo.InvariantCulture);
            }
        }

        public string Prices {
            get {
                if (_prices == null) {
                    GetDetails();
                }
                return _prices;

            }
        }

        public string DOMs {
            get {
                if (_doms == null) {
                    GetDetails();
                }
                return _doms;
            }
        }

        public string Histograms {
            get {
                if (_histograms == null) {
                    GetDetails();
                }
                return _histograms;
            }
        }

        public string History {
            get {
                if (_history == null) {
                    GetDetails();
                }
                return _history;
            }
        }


        public int Volume {
            get {
                if (_volume == -1) {
                    GetDetails();
                }
                return _volume;
            }
        }

        private string CustomNameFilePath => this.FullPath + "dirinfo";

        public string FullPath => PriceStorage.StoragePath + Folder + @"\";

        private void GetDetails() {
            _prices = "";
            _doms = "";
            _histograms = "";
            _history = "";
            // Resetting to empty strings and zero before scanning means the lazy getters see
            // non-null values and a Volume other than -1 afterwards, so the scan runs once.
            _volume = 0;

            foreach (var filePath in Directory.GetFiles(PriceStorage.StoragePath + Folder + @"\", "*.data")) {
                var fileName = Path.GetFileName(filePath) ?? "";
                var fileInfo = new FileInfo(filePath);
                var fileLength = (int)fileInfo.Length;
                // Volume adds the byte size of each file with one of the four prefixes, whether or
                // not a contract name can be read from its name.
                var contract = GetContract(fileName);

                // Prefixes match case-insensitively; a file with any other prefix adds neither
                // volume nor a name.
                if (fileName.StartsWith("Price_", StringComparison.InvariantCultureIgnoreCase)) {
                    _volume += fileLength;
                    if (contract != null) {
                        if (_prices.Length > 0) {
                            _prices += ", ";
                        }
                        _prices += contract;
                    }
                } else if (fileName.StartsWith("DOM_", StringComparison.InvariantCultureIgnoreCase)) {
                    _volume += fileLength;
                    if (contract != null) {
                        if (_doms.Length > 0) {
                            _doms += ", ";
                        }
                        _doms += contract;
                    }
                } else if (fileName.StartsWith("Histogram_", StringComparison.InvariantCultureIgnoreCase)) {
                    _volume += fileLength;
                    if (contract != null) {
                        if (_histograms.Length > 0) {
                            _histograms += ", ";
                        }
                        _histograms += contract;
                    }
                } else if (fileName.StartsWith("Tick_", StringComparison.InvariantCultureIgnoreCase)) {
                    _volume += fileLength;
                    if (contract != null) {
                        if (_history.Length > 0) {
                            _history += ", ";
                        }
                        _history += contract;
                    }
                }
            }
        }

        public void Remove() {
            // Deletes the whole session folder and everything in it; a missing folder is ignored.
            var fullPath = Path.Combine(PriceStorage.StoragePath, Folder);
            if (Directory.Exists(fullPath)) {
                Directory.Delete(fullPath, true);
            }
        }

        public bool IsValid => Timestamp != DateTime.MinValue && Range != TimeSpan.MinValue;

        public override string ToString() {
            return Name + ": " + TimespanFormat(Range);
        }

        private static string GetContract(string fileName) {
            // Accepts only three underscore-separated parts ending in pit.data or ele.data,
            // case-insensitively. Example: Price_ABC_pit.data yields DefuscateSymbol("ABC"), while
            // Price_ABC.data or Price_A_B_pit.data yields null.
            string[] parts = fileName.Split('_');
            if (parts.Length != 3 || !(parts[2].Equals("pit.data", StringComparison.InvariantCultureIgnoreCase) || parts[2].Equals("ele.data", StringComparison.InvariantCultureIgnoreCase))) {
                return null;
            }
            return Adapter.DefuscateSymbol(parts[1]);
        }

        internal static string TimespanFormat(TimeSpan range) {
            string days = string.Empty;
            // Days appear only when positive. Example: 1 day 2 h 3 min 4 s gives "1 d 02:03:04";
            // 45 seconds gives "00:00:45".
            if (range.Days > 0) {
                days = String.Format("{0} d ", range.Days);
            }
            return String.Format("{0}{1:00}:{2:00}:{3:00}", days, range.Hours, range.Minutes, range.Seconds);
        }

        public int CompareTo(SessionDescription other) {
            // Orders by parsed start time, so invalid sessions at MinValue sort first; other must
            // not be null.
            return this.Timestamp.CompareTo(other.Timestamp);
        }

        public override bool Equals(object obj) {
            var sessionDescription = obj as SessionDescription;
            // Equality uses only the folder name, compared ordinally and case-sensitively.
            return sessionDescription != null && this.Folder.Equals(sessionDescription.Folder);
        }

        public override int GetHashCode() {
            return 0;
        }
    }

    public class SessionEventArgs : EventArgs {
        public SessionDescription Session;

        public SessionEventArgs(SessionDescription session) {
            Session = session;
        }
    }
}
