/*
 * Builds a parameter tree from a parameter template tree. Each parameter takes the template's data
 * type, name and default value, and children are built by recursion through the same method.
 */
using System.Linq;
using BRIRETO.Api.Impl.Strategies.Params;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Strategies.Params;
using LanguageExt;

namespace BRIRETO.Api.Impl.Strategies.Transforms
{
    internal class StrategyParamTransform : ITransform<IStrategyParamTemplates, IStrategyParams>
    {
        public IStrategyParams Transform(IStrategyParamTemplates item)
        {
            // Recursion stops at templates whose Children sequence is empty.
            return new StrategyParams(item.Select(p => new StrategyParam(p.DataType, p.Name, p.DefaultValue, Transform(p.Children))));
        }
    }
}
