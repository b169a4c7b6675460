/*
 * Gives C# syntax languages a compiler supplied through the constructor, which derived classes may
 * replace via the protected setter.
 */
using ActiproSoftware.SyntaxEditor.Addons.CSharp;
using BRIRETO.Clients.Charts.Custom.Compilation;

namespace BRIRETO.Clients.Charts.Custom.IDE.SyntaxEditor
{
	internal abstract class CSharpLanguageBase : CSharpSyntaxLanguage
	{
		protected CSharpLanguageBase(CSharpCompiler compiler)
		{
			Compiler = compiler;
		}

		public CSharpCompiler Compiler { get; protected set; }
	}
}
