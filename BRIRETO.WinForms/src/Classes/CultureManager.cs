/*
 * The user interface language: English (the text in the code) or the system's language, chosen
 * in the Tools menu and kept in the settings file (XmlStorage writes it as the Language attribute).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace BRIRETO.WinForms.Classes
{
    public static class CultureManager
    {
        private static readonly CultureInfo DefaultCulture = CultureInfo.GetCultureInfo("en-US");

        public static CultureInfo OSCulture => CultureInfo.InstalledUICulture;

        /// <summary>The language the user chose; saved with the settings.</summary>
        public static CultureInfo SelectedCulture { get; private set; } = CultureInfo.CurrentUICulture;

        /// <summary>When set, a newly chosen language takes effect after the next start only.</summary>
        public static bool RequireRestart { get; set; }

        public static event Action<CultureInfo> UICultureChanged;

        public static bool IsDefaultCulture(CultureInfo culture) =>
            culture == null || culture.Equals(CultureInfo.InvariantCulture) || culture.TwoLetterISOLanguageName == DefaultCulture.TwoLetterISOLanguageName;

        public static bool IsCurrentCulture(CultureInfo culture) =>
            culture != null && culture.Name == Thread.CurrentThread.CurrentUICulture.Name;

        public static bool IsSelectedCulture(CultureInfo culture) =>
            culture != null && culture.Name == SelectedCulture.Name;

        public static IEnumerable<CultureInfo> GetAvailableLanguages()
        {
            yield return DefaultCulture;
            if (!IsDefaultCulture(OSCulture))
                yield return OSCulture;
        }

        /// <summary>Selects a language. The first (initial) call, or any call without RequireRestart,
        /// switches the running program's language at once.</summary>
        public static void SetUICulture(CultureInfo culture, bool initial)
        {
            if (culture == null)
                return;
            var changed = !IsSelectedCulture(culture);
            SelectedCulture = culture;
            if (initial || !RequireRestart)
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;
                if (changed || initial)
                    UICultureChanged?.Invoke(culture);
            }
            else if (changed)
            {
                MessageBox.Show(Resources.Localize("Selected language will be applied after application restart."));
            }
        }

        /// <summary>Applies the language saved in the settings file, if it names one.</summary>
        public static void SetStoredCulture(string storageFileName)
        {
            var name = ReadStoredLanguage(storageFileName);
            if (string.IsNullOrEmpty(name))
                return;
            try
            {
                SetUICulture(CultureInfo.GetCultureInfo(name), true);
            }
            catch (CultureNotFoundException)
            {
            }
        }

        private static string ReadStoredLanguage(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return null;
            try
            {
                using (var reader = XmlReader.Create(fileName))
                {
                    reader.MoveToContent();
                    return reader.GetAttribute(Storage.XmlStorage.LanguageAttribute);
                }
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
