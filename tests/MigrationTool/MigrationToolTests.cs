using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BRIRETO.Tests.MigrationTool
{
    // Runs MigrationTool.exe under mono, as the installer would, against a made-up HOME.
    public class MigrationToolTests : IDisposable
    {
        private readonly string _home = Path.Combine(Path.GetTempPath(), "migration-" + Guid.NewGuid().ToString("N"));

        private string Local => Path.Combine(_home, ".local", "share");
        private string Roaming => Path.Combine(_home, ".config");
        private string RegistryKey => Path.Combine(_home, ".mono", "registry", "CurrentUser", "software", "torlafen", "prod 2", "oldtitle");

        public void Dispose()
        {
            try { Directory.Delete(_home, true); } catch (IOException) { }
        }

        private int Run(params string[] args)
        {
            var exe = Path.Combine(Path.GetDirectoryName(typeof(MigrationToolTests).Assembly.Location), "MigrationTool.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
            };
            info.EnvironmentVariables["HOME"] = _home;
            info.EnvironmentVariables.Remove("XDG_DATA_HOME");
            info.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            using (var process = Process.Start(info))
            {
                process.WaitForExit(60000);
                return process.ExitCode;
            }
        }

        private static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        [Fact]
        public void MovesSettingsRewritesDocumentPathAndDeletesRegistryKey()
        {
            var oldDocuments = Path.Combine(_home, "OldTitle");
            Write(Path.Combine(Local, "OldCo", "OldTitle", "Prod 2", "layout.xml"), "<path>" + oldDocuments + "\\Layouts</path>");
            Write(Path.Combine(Local, "OldCo", "OldTitle", "Prod 2", "xsi", "cache.bin"), "x");
            Write(Path.Combine(Roaming, "OldCo", "OldTitle", "Prod 2", "user.config"), "roaming");
            Write(Path.Combine(oldDocuments, "Workspaces", "default.xml"), "<w/>");
            Write(Path.Combine(RegistryKey, "values.xml"), "<values/>");

            Assert.Equal(0, Run("NewTitle 2", "OldCo\\OldTitle", "NewCo\\NewTitle"));

            var moved = Path.Combine(Local, "NewCo", "NewTitle", "Prod 2", "layout.xml");
            Assert.True(File.Exists(moved));
            Assert.Equal("<path>" + Path.Combine(_home, "NewTitle") + "\\Layouts</path>", File.ReadAllText(moved));
            Assert.False(Directory.Exists(Path.Combine(Local, "OldCo")));
            Assert.False(Directory.Exists(Path.Combine(Local, "NewCo", "NewTitle", "Prod 2", "xsi")));
            Assert.Equal("roaming", File.ReadAllText(Path.Combine(Roaming, "NewCo", "NewTitle", "Prod 2", "user.config")));
            Assert.True(File.Exists(Path.Combine(_home, "NewTitle", "Workspaces", "default.xml")));
            Assert.False(Directory.Exists(oldDocuments));
            Assert.False(Directory.Exists(RegistryKey));
        }

        [Fact]
        public void ExitCodesForTooFewArgumentsAndInvalidPaths()
        {
            Assert.Equal(1, Run("NewTitle 2", "OldCo\\OldTitle"));
            Assert.Equal(2, Run("NewTitle 2", "OldTitle", "NewCo\\NewTitle"));
        }

        [Fact]
        public void FileThatCannotBeMovedStaysInItsOldFolder()
        {
            var source = Path.Combine(Roaming, "OldCo", "OldTitle", "Prod 2", "user.config");
            Write(source, "roaming");
            Directory.CreateDirectory(Path.Combine(Roaming, "NewCo", "NewTitle", "Prod 2", "user.config"));   // the name is taken

            Assert.Equal(0, Run("NewTitle 2", "OldCo\\OldTitle", "NewCo\\NewTitle"));

            Assert.Equal("roaming", File.ReadAllText(source));
        }
    }
}
