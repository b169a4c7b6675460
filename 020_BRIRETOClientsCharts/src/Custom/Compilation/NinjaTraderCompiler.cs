using System.Collections.Generic;
using System.IO;
using BRIRETO.Clients.Charts.Custom.Paths;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal class NinjaTraderCompiler : CSharpCompiler
    {
        private readonly IGetFilesWithExtension _getFilesWithExtension;
        private readonly IGetLibraryPath _getLibraryPath;

        public NinjaTraderCompiler(
            IGetFilesWithExtension getFilesWithExtension,
            IGetLibraryPath getLibraryPath)
        {
            _getFilesWithExtension = getFilesWithExtension;
            _getLibraryPath = getLibraryPath;
            CommonFileName = Path.GetTempFileName();
        }

        ~NinjaTraderCompiler()
        {
            try
            {
                if (File.Exists(CommonFileName)) File.Delete(CommonFileName);
            }
            catch
            {
            }
        }

        protected string CommonFileName { get; set; }

        public override IEnumerable<string> GetReferencedAssemblyPaths(string fileName)
        {
            foreach (var assemblyPath in base.GetReferencedAssemblyPaths(fileName))
                yield return assemblyPath;
            yield return typeof(System.Xml.Serialization.XmlIgnoreAttribute).Assembly.Location;
        }

        protected override void CollectCompilationFiles(string fileName)
        {
            base.CollectCompilationFiles(fileName);
            foreach (var ntFile in GetNinjaTraderFiles())
                FileNames.Add(ntFile);
            FilloutPartialClasses();
            FileNames.Add(CommonFileName);
        }

        public string[] GetNinjaTraderFiles()
        {
            return _getFilesWithExtension.Get(_getLibraryPath.Get(), ".ntcs");
        }

        protected void FilloutPartialClasses()
        {
            File.WriteAllText(CommonFileName, @"
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NinjaTrader.Indicator
{
    [XmlType(TypeName = ""NTIndicator"")] //avoid conflict with TORLAFEN.Charts.Indicator
    public partial class Indicator : IndicatorBase
    {
    }
}

namespace NinjaTrader.MarketAnalyzer
{
    public partial class Column
    {
        private readonly Indicator.Indicator _indicator = new Indicator.Indicator();
    }
}

namespace NinjaTrader.Strategy
{
    public partial class Strategy
    {
        private readonly Indicator.Indicator _indicator = new Indicator.Indicator();
    }
}
");
        }
    }
}
