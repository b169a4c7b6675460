namespace BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;

// ReSharper disable RedundantUsingDirective

using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
public delegate void GetPackages1CompletedEventHandler(object sender, GetPackages1CompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
public delegate void UploadPackage1CompletedEventHandler(object sender, UploadPackage1CompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
public delegate void GetPackageContent1CompletedEventHandler(object sender, GetPackageContent1CompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
public delegate void RemovePackage1CompletedEventHandler(object sender, RemovePackage1CompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
public delegate void GetPackagesCompletedEventHandler(object sender, GetPackagesCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
public delegate void UploadPackageCompletedEventHandler(object sender, UploadPackageCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
public delegate void GetPackageContentCompletedEventHandler(object sender, GetPackageContentCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
public delegate void RemovePackageCompletedEventHandler(object sender, RemovePackageCompletedEventArgs e);
