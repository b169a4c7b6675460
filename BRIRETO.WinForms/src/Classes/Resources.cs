/*
 * Collects string resource managers and looks up localized text for the current UI culture.
 * Initialize runs once under a lock. It scans the loaded assemblies for embedded resources ending
 * in .strings.resources, loads one resource set per manager, and reloads the sets whenever the UI
 * culture changes. Localize wraps English text in brackets to form the lookup key and returns the
 * first non-empty match across the loaded sets, falling back to the English text. The object
 * overload sends strings, actions, numbers and enums down separate paths, and IsLocalized keeps
 * text that already counts as translated from being looked up again.
 */
using LanguageExt;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System;
using static LanguageExt.Prelude;
using static ListExtensions;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Classes
{
  public class Resources
  {
    static readonly object _syncRoot = new object();
    private static List<ResourceManager> _resourceManagers;
    private static List<ResourceSet> _resourceSets;
    private static CultureInfo _cultureInfo;

    public static void AddResourceManager(ResourceManager resourceManager, Assembly assembly)
    {
      Initialize();

      // Managers are matched by base name ignoring case, so adding one whose base name is already
      // registered does nothing.
      if(!_resourceManagers.Exists(rm =>
        String.Compare(rm.BaseName, resourceManager.BaseName, StringComparison.InvariantCultureIgnoreCase) == 0))
      {
        InternalAddResourceManager(resourceManager, assembly);
      }
    }
    public static void Initialize()
    {
      lock(_syncRoot)
      {
        // Only the first call builds the lists; later calls return at once, which lets GetString
        // and AddResourceManager initialize lazily.
        if(_resourceManagers != null)
          return;

        _resourceManagers = new List<ResourceManager>();
        _resourceSets = new List<ResourceSet>();

        try
        {
          foreach(var assembly in AppDomain.CurrentDomain.GetAssemblies())
          {
            object[] companyAttrs = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);
            // Assemblies with no company attribute, or with an empty company name, are scanned as
            // well.
            bool gfAssembly = true;

            if(companyAttrs.Length > 0)
            {
              string companyName = ((AssemblyCompanyAttribute)companyAttrs[0]).Company;
              gfAssembly = String.IsNullOrEmpty(companyName) ||
                  String.Compare(companyName, "TORLAFEN", StringComparison.OrdinalIgnoreCase) == 0;
            }

            if(gfAssembly)
            {
              foreach(var resName in assembly.GetManifestResourceNames())
              {
                if(resName.ToLower().EndsWith(".strings.resources"))
                {
                  // Dropping the last 10 characters removes ".resources", so
                  // "App.Strings.resources" gives the base name "App.Strings"; reloading is
                  // skipped here because one forced reload follows the scan.
                  InternalAddResourceManager(
                      new ResourceManager(resName.Substring(0, resName.Length - 10), assembly) {IgnoreCase = true}, assembly, false);
                }
              }
            }
          }
        }
        catch(Exception ex)
        {
          WriteMRInfo("Error occurred: " + ex.Message);
        }

        ReloadResources(true);
        CultureManager.UICultureChanged += ci => ReloadResources();
      }
    }
    private static void InternalAddResourceManager(ResourceManager rm, Assembly assembly, bool forceReloadResources = true)
    {
      try
      {
        // Probing the invariant set first means a manager whose resources cannot be found raises
        // MissingManifestResourceException here and is never added.
        rm.GetResourceSet(CultureInfo.InvariantCulture, false, true);
        _resourceManagers.Add(rm);

        if(forceReloadResources)
          ReloadResources(true);
      }
      catch(MissingManifestResourceException ex)
      {
        WriteMRInfo($"Invalid ResourceManager: {ex}");
      }
    }
    private static void ReloadResources(bool force = false)
    {
      // Unless forced, the sets are rebuilt only when the UI culture differs from the one they
      // were last loaded for.
      if(force || !CultureManager.IsCurrentCulture(_cultureInfo))
      {
        _resourceSets.Clear();
        _cultureInfo = CultureInfo.CurrentUICulture;
        bool defCulture = CultureManager.IsDefaultCulture(_cultureInfo);

        foreach(var resManager in _resourceManagers)
        {
          // The default culture uses the invariant set; any other culture loads its own set
          // without falling back to parent cultures, and managers returning no set are skipped.
          var resSet = resManager.GetResourceSet(defCulture ? CultureInfo.InvariantCulture : _cultureInfo, true, false);

          if(resSet != null)
            _resourceSets.Add(resSet);
        }
      }
    }

    private static string GetString(Type sourceType, string key, string @default, bool useDefault)
    {
      Initialize();
      // Sets are searched in the order their managers were added and the first non-empty value
      // wins; with no match the default is returned only when allowed and non-empty, otherwise a
      // visible marker string.
      return _resourceSets.Select(rs => rs.GetString(key)).Where(rs => !String.IsNullOrEmpty(rs)).HeadOrNone()
          .IfNone(() => useDefault && !string.IsNullOrEmpty(@default) ? @default : "!!!res not found!!!");
    }

    private static void WriteStackTraceMRInfo(Type sourceType, string key)
    {
    }

    internal static void WriteMRInfo(string msg, bool isMissingResource = false)
    {
    }

    public static string Localize(string engstr, params object[] p)
    {
      return Localize(null, engstr, p);
    }
    internal static string Localize(Type sourceType, string engstr, params object[] p)
    {
      if(string.IsNullOrEmpty(engstr))
        return engstr;

      // With arguments, the format string itself is localized first and then filled in.
      if(p != null && p.Any())
        return string.Format(Localize(sourceType, engstr), p);

      // The key is the English text in brackets with control characters escaped, so "Save" looks
      // up "[Save]" with "Save" as the fallback.
      var value = GetString(sourceType, StringExtensions.EscapeControlChars($"[{engstr}]"), engstr, true);
      // A translated value that still carries the brackets has its first and last characters
      // stripped, so "[Sichern]" becomes "Sichern".
      if(!string.IsNullOrEmpty(value) && value != engstr && value.StartsWith("["))
        value = value.Substring(1, value.Length - 2);

      return StringExtensions.UnescapeControlChars(value);
    }
    public static string LocalizeIf(string engstr)
    {
      return LocalizeIf(null, engstr);
    }
    internal static string LocalizeIf(Type sourceType, string engstr)
    {
      return IsLocalized(engstr) ? engstr : Localize(sourceType, engstr);
    }
    public static string Localize(object obj, CultureInfo culture = null)
    {
      if(obj == null)
        return null;

      if(obj is string str)
        return LocalizeIf(str);

      if(obj is ActionList.Action act)
        return act.LocalizedText;

      // Primitive numbers and types marked with LocalizedAttribute are returned as their plain
      // ToString text.
      if(IsNumber(obj) || IsLocalized(obj))
        return obj.ToString();

      Type valType = obj.GetType();
      TypeConverter converter = TypeDescriptor.GetConverter(valType);
      bool isConverterLocalized = IsLocalized(converter);

      // Enums whose converter is not localized get a LocalizedEnumConverter, and the converted
      // text then goes through LocalizeIf unless the converter was already localized.
      if(typeof(Enum).IsAssignableFrom(valType) && !isConverterLocalized)
        converter = new LocalizedEnumConverter(valType);

      string result = converter.ConvertToString(null, culture ?? CultureInfo.CurrentUICulture, obj);
      return isConverterLocalized ? result : LocalizeIf(valType, result);
    }

    public static bool IsLocalized(string engstr)
    {
      // Non-empty text counts as localized whenever the UI culture is the default one; otherwise
      // only when it contains a character above code 255, that is outside Latin-1.
      return string.IsNullOrEmpty(engstr) ? false : engstr.Any(c => c > 255) && !CultureManager.IsDefaultCulture(CultureInfo.CurrentUICulture) ||
        CultureManager.IsDefaultCulture(CultureInfo.CurrentUICulture);
    }
    private static bool IsLocalized(object item)
    {
      Type type = item.GetType();
      return (!type.IsValueType || !type.IsPrimitive) && type.GetCustomAttributes(typeof(LocalizedAttribute), true).Length != 0;
    }
    internal static bool IsNumber(object obj)
    {
      var t = obj.GetType();
      // Every primitive type except bool counts, char included.
      return t.IsPrimitive && t != typeof(object) && t != typeof(string) && t != typeof(bool);
    }
  }
}
