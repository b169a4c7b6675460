/*
 * Creates a fresh NinjaTrader compiler from the transient factory at construction and hands it to
 * the base language.
 */
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.SimpleInjector;

namespace BRIRETO.Clients.Charts.Custom.IDE.SyntaxEditor
{
	internal class NTLanguage : CSharpLanguageBase
	{
		public NTLanguage(ITransientFactory<NinjaTraderCompiler> ninjaTraderCompilerFactory)
				: base(ninjaTraderCompilerFactory.Create())
		{
		}
	}
}
