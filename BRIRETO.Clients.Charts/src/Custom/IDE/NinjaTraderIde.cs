/*
 * The IDE of NinjaTrader indicator scripts (*.ntcs in the indicator library): C# editing and
 * building as for C# indicators (the script compiler is picked by the file's extension), and a new
 * file that starts as an indicator with one plot.
 */
using System.IO;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using Resources = BRIRETO.WinForms.Classes.Resources;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
    internal class NinjaTraderIde : CSharpIde
    {
        private readonly IGetLibraryPath _getLibraryPath;

        public NinjaTraderIde(IBuildTimeSeriesAssemblyAsync buildTimeSeriesAssemblyAsync, ICreateCiRef createCiRef, IGetLibraryPath getLibraryPath)
            : base(buildTimeSeriesAssemblyAsync, createCiRef, getLibraryPath)
        {
            _getLibraryPath = getLibraryPath;
        }

        public override string Extension => "ntcs";

        public override string FileFilter => Resources.Localize("NinjaTrader Files|*.ntcs");

        public override string NewFile()
        {
            var name = InputBox.ExecuteLocalized("New Indicator", "Indicator Name", Resources.Localize("Noname"));
            if (string.IsNullOrEmpty(name)) return string.Empty;
            name = Charts.Utils.Tools.ObfuscatedFormula(name);

            var filename = Path.Combine(_getLibraryPath.Get(), name + "." + Extension);
            if (File.Exists(filename) && !MessageDialog.Confirm(OwnerStyle.LastFocused,
                    Resources.Localize("Do you want to overwrite old file with the same name '{0}'?", Path.GetFileName(filename)),
                    Resources.Localize("Custom Indicator"), true))
                return string.Empty;

            File.WriteAllText(filename, string.Format(Template, name));
            return filename;
        }

        private const string Template = @"using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace NinjaTrader.Indicator
{{
    public class {0} : Indicator
    {{
        protected override void Initialize()
        {{
            Add(new Plot(Color.Orange, PlotStyle.Line, ""Plot0""));
            Overlay = true;
        }}

        protected override void OnBarUpdate()
        {{
            Value.Set(Close[0]);
        }}
    }}
}}
";
    }
}
