/*
 * Holds market replay settings, raises events when playback-related values change, and persists
 * itself as XML attributes plus a nested Schedule element. The property setters raise their event
 * only on a real change. Enabled also re-announces an invalid session when it is set to its
 * current value. Sessions lists subfolders of the price storage path and keeps those that
 * SessionDescription accepts as valid.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Msgs;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRIRETO.Clients.MarketReplay
{
    public class MarketReplayConfig : IXmlSerializable
    {
        double _speedMultiplier = 100;
        bool _enabled;
        bool _recordingEnabled;
        bool _paused;
        /// <summary>
        /// Session name used until a saved one is read from XML.
        /// </summary>
        string _playSession = "080409150200";// default session
        bool _isSessionValid = true;
        internal DateTime Position = DateTime.MinValue;

        public int MinimumRecordingMinutes = 5;
        public int KeepDays = 14;
        public bool ShowDisclaimer = true;
        public bool Realistic = true;
        public int RealisticTimeout = 3600;
        public bool Independent;
        public int Top;
        public int Left;

        public DateTime StartRecording { get; internal set; } = DateTime.MinValue;

        public const int SimulationStep = 16;
        public const int OrderCommandProcessingTime = 50;
        public const bool UseLocalTimestamps = false;

        public event Action SpeedChanged;
        public event Action EnabledChanged;
        public event Action ScheduleChanged;
        public event Action SessionValidChanged;
        public event Action RecordingEnabledChanged;
        public event Action<SessionDescription> SessionRemoved;

        Schedule _schedule;

        public Schedule Schedule
        {
            get
            {
                return _schedule;
            }
            set
            {
                _schedule = value;
                ScheduleChanged?.Invoke();
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Setting the same value again re-runs the invalid-session check, so listeners can
                // warn about a bad session again.
                if (value != _enabled)
                {
                    _enabled = value;
                    EnabledChanged?.Invoke();
                }
                else
                    RaiseSessionValidChanged();
            }
        }

        public bool Paused
        {
            get
            {
                return _paused;
            }
            set
            {
                if (value != _paused)
                {
                    _paused = value;
                    // Pausing changes the effective playback speed, so speed listeners are told,
                    // but only while replay is on.
                    if (Enabled)
                        SpeedChanged?.Invoke();
                }
            }
        }

        public bool RecordingEnabled
        {
            get
            {
                // Recording is reported off during replay; the stored choice is kept and returns
                // once replay is disabled.
                return _recordingEnabled && !Enabled;
            }
            set
            {
                if (value != _recordingEnabled)
                {
                    _recordingEnabled = value;
                    RecordingEnabledChanged?.Invoke();
                }
            }
        }

        public bool Completed { get; internal set; }

        public double SpeedMultiplier
        {
            get
            {
                return _speedMultiplier;
            }
            set
            {
                // Ignores values equal to the current one so SpeedChanged does not fire without a
                // change.
                if (Math.Abs(value - _speedMultiplier) > double.Epsilon)
                {
                    _speedMultiplier = value;
                    SpeedChanged?.Invoke();
                }
            }
        }

        public DateTime SpeedUpTarget { get; set; }

        public string PlaySession
        {
            get
            {
                return _playSession;
            }
            set
            {
                // The session cannot be switched while replay is running; such assignments are
                // dropped.
                if (!Enabled)
                    _playSession = value;
            }
        }

        public bool IsSessionValid
        {
            get
            {
                return _isSessionValid;
            }
            internal set
            {
                if (_isSessionValid != value)
                {
                    _isSessionValid = value;
                    RaiseSessionValidChanged();
                }
            }
        }

        void RaiseSessionValidChanged()
        {
            // Fires only when the session is invalid and replay is enabled.
            if (!_isSessionValid && _enabled)
                SessionValidChanged?.Invoke();
        }

        public override string ToString()
        {
            return "Market Replay";
        }

        internal void FireSessionRemoved(SessionDescription session)
        {
            SessionRemoved?.Invoke(session);
        }

        internal IEnumerable<SessionDescription> Sessions
        {
            get
            {
                if (!Directory.Exists(PriceStorage.StoragePath))
                    return Enumerable.Empty<SessionDescription>();
                // Each folder name becomes a SessionDescription; folders that fail its validity
                // check are left out.
                return Directory.GetDirectories(PriceStorage.StoragePath)
                    .Select(sDir => new SessionDescription(Path.GetFileNameWithoutExtension(sDir)))
                    .Where(sd => sd.IsValid);
            }
        }


        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An element without attributes leaves every field at its current value.
            if (!reader.MoveToFirstAttribute())
                return;
            do
            {
                // Unknown attribute names are ignored; the names here must match those written in
                // WriteXml.
                switch (reader.Name)
                {
                    case "SpeedMultiplier":
                        // Parsed with the invariant culture to match how WriteXml formats it; a
                        // failed TryParse stores 0 or false, not the previous value.
                        double.TryParse(reader.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _speedMultiplier);
                        break;
                    case "RecordingEnabled":
                        bool.TryParse(reader.Value, out _recordingEnabled);
                        break;
                    case "PlaySession":
                        _playSession = reader.Value;
                        break;
                    case "MinimumRecordingMinutes":
                        int.TryParse(reader.Value, out MinimumRecordingMinutes);
                        break;
                    case "KeepDays":
                        int.TryParse(reader.Value, out KeepDays);
                        break;
                    case "ShowDislaimer":
                        bool.TryParse(reader.Value, out ShowDisclaimer);
                        break;
                    case "Independent":
                        bool.TryParse(reader.Value, out Independent);
                        break;
                    case "Left":
                        int.TryParse(reader.Value, out Left);
                        break;
                    case "Top":
                        int.TryParse(reader.Value, out Top);
                        break;
                }
            } while (reader.MoveToNextAttribute());

            // Returns from the attributes to the element so IsEmptyElement reports on the element
            // itself.
            reader.MoveToElement();

            // A non-empty element holds the serialized Schedule as its only child; assigning it
            // raises ScheduleChanged.
            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement();
                Schedule = BRIRETO.WinForms.Storage.Serializer.Deserialize<Schedule>(reader);
                reader.ReadEndElement();
            }
            else
                reader.Skip();
        }

        /// <summary>
        /// Enabled, Paused, Realistic and RealisticTimeout are not written, so they do not survive
        /// a save and reload.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("MarketReplayConfig");
            writer.WriteAttributeString("SpeedMultiplier",SpeedMultiplier.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("PlaySession",PlaySession);
            // Writes the stored flag rather than the property, so a recording preference made
            // while replay was on is not saved as off.
            writer.WriteAttributeString("RecordingEnabled",_recordingEnabled.ToString());
            writer.WriteAttributeString("MinimumRecordingMinutes",MinimumRecordingMinutes.ToString());
            writer.WriteAttributeString("KeepDays",KeepDays.ToString());
            writer.WriteAttributeString("ShowDislaimer",ShowDisclaimer.ToString());
            writer.WriteAttributeString("Independent", Independent.ToString());
            writer.WriteAttributeString("Left", Left.ToString());
            writer.WriteAttributeString("Top", Top.ToString());
            BRIRETO.WinForms.Storage.Serializer.Serialize(writer, Schedule);
            writer.WriteEndElement();
        }
    }
}
