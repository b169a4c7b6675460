using System.IO;
using GarvaNor;
using Xunit;

namespace BRIRETO.Tests.LantaNo
{
    public partial class GarvaNorTests
    {
        [Fact]
        public void IniFilesOpenTogetherKeepTheirOwnValuesAndFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "GarvaNorTests" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                string polygon = Path.Combine(dir, "Polygon.ini"), tradovate = Path.Combine(dir, "Tradovate.ini");
                File.WriteAllText(polygon, "AuthUrl=http://127.0.0.1:8085/authorize.php\r\n");
                File.WriteAllText(tradovate, "AuthUrl=http://127.0.0.1:8087/v1/auth/accesstokenrequest\r\n");

                var first = new SSIniFile(polygon);
                var second = new SSIniFile(tradovate);
                Assert.Equal("http://127.0.0.1:8085/authorize.php", first.ReadString("AuthUrl", ""));

                first.WriteString("HistoryUrl", "http://127.0.0.1:8085/v2/aggs/ticker");
                first.SaveFile();
                Assert.Contains("HistoryUrl=http://127.0.0.1:8085/v2/aggs/ticker", File.ReadAllText(polygon));
                Assert.DoesNotContain("HistoryUrl", File.ReadAllText(tradovate));
                Assert.Equal("", second.ReadString("HistoryUrl", ""));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
