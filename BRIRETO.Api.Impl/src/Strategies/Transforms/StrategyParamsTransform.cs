/*
 * Rebuilds a parameter tree from a received parameters message. The top-level List and each
 * Children list go through NotNull before enumeration. Each value is turned back from its message
 * text with UnformatValue.
 */
using System;
using System.Linq;
using BRIRETO.Api.Impl.Strategies.Params;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Strategies;
using BRIRETO.Api.Strategies.Params;
using LanguageExt;

namespace BRIRETO.Api.Impl.Strategies.Transforms
{
    internal class StrategyParamsTransform : ITransform<StrategyParamsMsg, IStrategyParams>
    {
        public IStrategyParams Transform(StrategyParamsMsg paramsMsg)
        {
            // Only the List is read; the message's StrategyID and StrategyType are ignored.
            return new StrategyParams(paramsMsg.List.NotNull().Select(Transform));
        }

        private IStrategyParam Transform(StrategyParamMsg data)
        {
            // Recurses into the children, so nested parameters come back with the same shape they
            // had in the message.
            return new StrategyParam(data.Type, data.Name, data.UnformatValue(null), new StrategyParams(data.Children.NotNull().Select(Transform)));
        }
    }
}
