/*
 * Opens a ref in the editor that suits its kind. C#, NinjaTrader and EL sources go to
 * CodeEditorPanel, with a fresh IDE instance from the factories on each call. Rapid files open
 * RapidEditorForm and packages open DeployPackageForm. Binary and Unknown kinds fall through the
 * switch and nothing opens.
 */
using System;
using System.IO;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.Dialogs;
using BRIRETO.Clients.Charts.Custom.Dialogs.Rapid;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.SimpleInjector;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.Custom.Ref
{
  internal interface IEditCiRef
  {
      void Edit(CIRef ciRef);
      void Edit(CIRef ciRef, bool readOnly, int goToLine);
  }

  internal class EditCiRef : IEditCiRef
  {
    private readonly ITransientFactory<NinjaTraderIde> _ninjaTraderIdeFactory;
    private readonly ITransientFactory<CSharpIde> _cSharpIdeFactory;
    private readonly ICreateTSIde _createTsIde;
    private readonly ILoadPackage _loadPackage;

    public EditCiRef(
      ITransientFactory<NinjaTraderIde> ninjaTraderIdeFactory,
      ITransientFactory<CSharpIde> cSharpIdeFactory,
      ICreateTSIde createTsIde,
      ILoadPackage loadPackage)
    {
      _ninjaTraderIdeFactory = ninjaTraderIdeFactory;
      _cSharpIdeFactory = cSharpIdeFactory;
      _createTsIde = createTsIde;
      _loadPackage = loadPackage;
    }

    public void Edit(CIRef ciRef)
    {
      // Opens the file editable, with 0 as the line to go to.
      Edit(ciRef, false, 0);
    }

    public void Edit(CIRef ciRef, bool readOnly, int goToLine)
    {
      var sourceKind = ciRef.Kind;
      var sourceFile = ciRef.FilePath;
      switch (sourceKind)
      {
        case SourceKind.DotNetCode:
          CodeEditorPanel.EditFile(sourceFile, _cSharpIdeFactory.Create(), readOnly, goToLine);
          break;
        case SourceKind.NinjaTrader:
          CodeEditorPanel.EditFile(sourceFile, _ninjaTraderIdeFactory.Create(), readOnly, goToLine);
          break;
        case SourceKind.ELImport:
        case SourceKind.ELImportStrategy:
          // Indicators and strategies both get the indicator IDE.
          CodeEditorPanel.EditFile(sourceFile, _createTsIde.CreateIndicatorIde(), readOnly, goToLine);
          break;
        case SourceKind.Rapid:
          // readOnly and goToLine are ignored for rapid files and packages.
          RapidEditorForm.Execute(ciRef);
          break;
        case SourceKind.Package:
          try
          {
            // Uses the Package already attached to the ref if present, else reads the package
            // file. Any exception from reading it or from the form is shown by its message.
            DeployPackageForm.Execute(ciRef.Package ?? DeserializePackage.Deserialize(sourceFile).ValueUnsafe(), true);
          }
          catch (Exception ex)
          {
            MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot open package: {0}", ex.Message);
            return;
          }
          break;
      }
    }
  }
}
