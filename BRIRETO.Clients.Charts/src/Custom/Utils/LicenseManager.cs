/*
 * Decides whether an indicator type may be used by reading CILicenseAttribute from its assembly.
 * It compares that against the client property "Licensed CI Libraries", which holds ';'-separated
 * entries of the form "developer|library" with an optional "=MMddyy" expiry. Assemblies without
 * the attribute count as licensed. Otherwise the last attribute's ID must match an unexpired
 * entry, or its developer must be the logged-in user. A single shared instance listens for login
 * completion and resets its record of already-warned libraries, so an expiry alert appears at most
 * once per library per login session.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;
using System;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
    internal class LicenseManager
    {
        public static LicenseManager Instance = new LicenseManager(Global.Client);

        // External Developer CI Libraries must be licensed
        // "External" means - developer signed this attribute
        private readonly ITalriTia _client;

        // client stores there all warning messages about indicators with license expired
        // and does not show them twice in the client session
        private readonly SortedList<string, string> _expiredAndWarned = new SortedList<string, string>();

        private LicenseManager(ITalriTia client)
        {
            _client = client;
            _client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
        }

        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __) => _expiredAndWarned.Clear();

        public License Check(System.Type indicatorType)
        {
            // When disconnected, the result is Unknown before attributes or properties are read,
            // and no alert is shown.
            if (!_client.Connection.Aggregate.IsConnected)
                return License.Unknown;

            // Step 1. Is it licensed library?
            var attributes = indicatorType.Assembly
                .GetCustomAttributes(typeof(CILicenseAttribute), true)
                .OfType<CILicenseAttribute>()
                .ToList();

            if (attributes.IsEmpty())
                return License.Licensed;

            // Step 2. Check to see if the library is licensed
            var licensed = GetLicensedLibrariesFromProperty().IfNone(() => new string[0]);

            // Multiple attributes OK. The last must match
            var lastAttribute = attributes.Last();

            // Any Some date, including MaxValue for entries without expiry, maps to Licensed; None
            // maps to Unlicensed.
            var result = Check(
                    licensedLibs: licensed,
                    developerID: lastAttribute.DeveloperID,
                    id: lastAttribute.ID).Match(
                _ => License.Licensed,
                () => License.Unlicensed);

            // The alert is shown only on the main form's UI thread. A check from another thread
            // returns Unlicensed without recording the library, so a later UI-thread check can
            // still warn.
            if (result == License.Unlicensed && UIGlobal.MainForm != null && !UIGlobal.MainForm.InvokeRequired)
            {
                // we warn for the first attribute only in case of multiple attributes
                var libraryId = attributes.First().LibraryID;

                if (!_expiredAndWarned.ContainsKey(libraryId))
                {
                    // The value is unused; the sorted list serves only as a set of library IDs.
                    _expiredAndWarned.Add(libraryId, null);

                    MessageDialog.AlertLocalized(OwnerStyle.LastFocused,
                        "CI Package '{0}' is expired. Please call Customer Service",
                        libraryId);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns MaxValue for an entry with no expiry or when the developer is the logged-in
        /// user. Returns the expiry date when one is still valid. Returns MinValue when the
        /// property is absent, nothing matches, or the entry has expired. With no property, even
        /// the logged-in developer gets MinValue, because Bind never calls Check.
        /// </summary>
        internal DateTime Check(string devid, string packageID)
        {
            var licensedLibs = GetLicensedLibrariesFromProperty();

            var result = licensedLibs
                .Bind(licensed => Check(licensed, devid, devid + "|" + packageID));

            return result.IfNone(() => DateTime.MinValue);
        }

        /// <summary>
        /// Splitting "a|x;a|y=MMddyy" on ';' yields the two entries "a|x" and "a|y=MMddyy".
        /// </summary>
        private Option<string[]> GetLicensedLibrariesFromProperty() =>
            _client.Properties.Lookup("Licensed CI Libraries")
                .Map(property => property.Split(new char[] { ';' }));

        private Option<DateTime> Check(string[] licensedLibs, string developerID, string id)
        {
            // developer editing CI in client MUST have all license keys
            if (developerID.ToLower() == Global.LoggedUserName.ToLower())
                return DateTime.MaxValue;

            // Only the first entry starting with the ID is examined, since every branch below
            // returns or breaks. For ID "a|x", a first entry "a|xy" stops the loop at the '=' test
            // and gives None.
            foreach (var libraryIDEntry in licensedLibs.Where(lib => lib.StartsWith(id)))
            {
                // lib without expiration
                if (libraryIDEntry.Length == id.Length)
                    return DateTime.MaxValue;

                var entry = libraryIDEntry.Substring(id.Length);

                // The character after the ID must be '='; anything else ends the search.
                if (entry[0] != '=')
                    break;

                // The date must match "MMddyy" exactly under the invariant culture; a parse
                // failure ends the search with None.
                if (!DateTime.TryParseExact(
                    entry.Substring(1),
                    "MMddyy",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out var expirationDate))
                {
                    break;
                }

                // The parsed date is midnight, so the license holds through the expiry day itself
                // and lapses the next day.
                if (DateTime.Today > expirationDate)
                    return Option<DateTime>.None;

                return expirationDate;
            }

            return Option<DateTime>.None;
        }
    }
}
