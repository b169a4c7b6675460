using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using LanguageExt;
using Xunit;

namespace BRIRETO.Tests.Charts
{
    // The script editor window with the EasyLanguage IDE: the file opened in the editor is saved and
    // built into the custom indicator library (BuildCiRef), and the build's errors come back listed
    // with their lines.
    [Collection("WinForms")]
    public class IndicatorEditorTests : IDisposable
    {
        public void Dispose() => BRIRETO.WinForms.Docking.ViewManager.Manager.ClearAll();

        private class Folder : IGetCompiledCiFolderPath, IGetElLibraryPaths, IGetDependentCiRefs
        {
            public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            public Folder() { Directory.CreateDirectory(Path); }
            string IGetCompiledCiFolderPath.Get() => Path;
            IReadOnlyList<string> IGetElLibraryPaths.Get() => new string[0];
            IReadOnlyList<CIRef> IGetDependentCiRefs.Get(string dependedOnAssemblyPath) => new CIRef[0];
        }

        /// <summary>Builds at once (instead of on a worker) and records the assemblies it loads.</summary>
        private class Builder : IBuildTimeSeriesAssemblyAsync, ILoadCiFromPath
        {
            public readonly List<string> Loaded = new List<string>();
            public BuildCiRef Build;

            public void BuildAsync(CIRef ciRef, bool forceRebuild, Action<CIRef, Option<CICompileError>> completed = null, Action<CIRef, Exception> failed = null)
                => completed?.Invoke(ciRef, Build.Build(ciRef, forceRebuild));

            public int BuildAsync(IReadOnlyList<CIRef> targets, Action<CIRef, Option<CICompileError>> completed, Action<CIRef, Exception> failed) => throw new NotSupportedException();
            public int BuildAllAsync(Action<CIRef, Option<CICompileError>> completed, Action<CIRef, Exception> failed) => throw new NotSupportedException();

            public Option<Exception> Load(string sFile)
            {
                Loaded.Add(sFile);
                return Option<Exception>.None;
            }
        }

        private static (CodeEditorPanel, Builder) OpenEditor(Folder folder, string script)
        {
            var file = Path.Combine(folder.Path, "MyAverage.el");
            File.WriteAllText(file, script);
            var builder = new Builder();
            var createCiRef = new CreateCiRef(folder);
            builder.Build = new BuildCiRef(folder, builder, null, null, folder, null, createCiRef, null, null);
            var ide = new TSIde(false, builder, null, createCiRef, folder, null, folder);
            return (CodeEditorPanel.EditFile(file, ide), builder);
        }

        [Fact]
        public void ScriptWithAnErrorIsListedAtItsLine()
        {
            var (editor, builder) = OpenEditor(new Folder(), "Inputs: Length(10);\r\nPlot1(Average(Close, Length) +, \"Avg\");");

            editor.Build();

            var error = editor.Errors.Single(e => !e.IsWarning);
            Assert.Equal(2, error.Line);
            Assert.Contains("expression expected", error.ErrorText);
            Assert.Empty(builder.Loaded);
        }

        [Fact]
        public void ScriptIsBuiltIntoTheLibraryAndLoaded()
        {
            var folder = new Folder();
            var (editor, builder) = OpenEditor(folder, "Inputs: Length(10);\r\nPlot1(Average(Close, Length), \"Avg\");");

            editor.Build();

            Assert.Empty(editor.Errors.Where(e => !e.IsWarning));
            var dll = Assert.Single(builder.Loaded);
            Assert.True(File.Exists(dll));
            Assert.StartsWith(folder.Path, dll);
        }

        [Fact]
        public void ReplaceAllReplacesEveryMatchOnce()
        {
            using (var editor = new SourceCodeEditorControl())
            {
                editor.richTextBox.Text = "Value1 = Close+Close[1];";
                editor.richTextBox.SelectionStart = 0;

                Assert.True(editor.ReplaceAll("Close", "C", System.Windows.Forms.RichTextBoxFinds.None));

                Assert.Equal("Value1 = C+C[1];", editor.richTextBox.Text);
            }
        }
    }
}
