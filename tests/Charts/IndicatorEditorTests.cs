using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Dialogs.Rapid;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.WinForms.Dialogs.Messages;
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

        private class Folder : IGetCompiledCiFolderPath, IGetElLibraryPaths, IGetDependentCiRefs, IGetRapidPath
        {
            public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            public Folder() { Directory.CreateDirectory(Path); }
            string IGetCompiledCiFolderPath.Get() => Path;
            string IGetRapidPath.Get() => Path + System.IO.Path.DirectorySeparatorChar;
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

        /// <summary>The rapid indicator editor saves, as it is, the definition it makes of a chart's built-in indicator: the simple
        /// moving average's, named "My Simple Moving Average" (RapidEditorForm.Execute(Indicator)).</summary>
        [Fact]
        public void RapidEditorSavesTheDefinitionItMakesOfABuiltInIndicator()
        {
            var folder = new Folder();
            var createCiRef = new CreateCiRef(folder);
            var prototype = new IndicatorPrototype { Category = "My Indicators", Formula = "MySMA", Name = "My Simple Moving Average", Kind = CodeKind.Expression };
            // an alert the editor shows is noted and closed
            var alerts = new List<string>();
            void Alerted(object sender, EventArgs e)
            {
                var alert = Application.OpenForms.OfType<MessageDialog>().FirstOrDefault(d => d.Visible);
                if (alert == null) return;
                alerts.Add((string)typeof(MessageDialog).GetField("_Text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(alert));
                alert.btnOK.PerformClick();
            }
            var saved = false;
            var labeling = BRIRETO.WinForms.Classes.UIGlobal.Labeling;
            BRIRETO.WinForms.Classes.UIGlobal.Labeling = labeling ?? new BRIRETO.WinForms.LabelingConfig(); // as the Trader's start sets it: the title of its alerts
            Application.Idle += Alerted;
            try
            {
                var editor = new RapidEditorForm(prototype, createCiRef.Create(), null, null, createCiRef, null, folder, null);
                // the boxes as the editor fills them from the definition when it opens
                foreach (var (box, text) in new[] { ("tbName", prototype.Name), ("tbCategory", prototype.Category), ("tbFormula", prototype.Formula) })
                    ((TextBox)typeof(RapidEditorForm).GetField(box, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor)).Text = text;

                saved = (bool)typeof(RapidEditorForm).GetMethod("Save", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, null);
            }
            finally
            {
                Application.Idle -= Alerted;
                BRIRETO.WinForms.Classes.UIGlobal.Labeling = labeling;
            }

            Assert.Empty(alerts);
            Assert.True(saved);
            Assert.Contains("My Simple Moving Average", File.ReadAllText(Path.Combine(folder.Path, "MySMA.ci.xml")));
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
