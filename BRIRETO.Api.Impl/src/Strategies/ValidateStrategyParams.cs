/*
 * Checks a parameter tree against a template tree, driven by the templates. For each template, the
 * parameter of that name must exist unless the template is optional. Its normalized name and its
 * exact data type must match, and the check then repeats for the child templates. Parameters with
 * no matching template are never examined, so extra entries pass.
 */
using System;
using BRIRETO.Api.Impl.Strategies.Params;
using BRIRETO.Api.Strategies.Params;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Strategies
{
    internal class ValidateStrategyParams : IValidateStrategyParams
    {
        public void Validate(IStrategyParamTemplates paramTemplates, IStrategyParams @params)
        {
            foreach (var template in paramTemplates)
            {
                // Optional turns a null result from Get into None, which then goes down the
                // missing-parameter branch.
                ValidateParam(template, Optional(@params.Get(template.Name)));
            }
        }

        private void ValidateParam(IStrategyParamTemplate template, Option<IStrategyParam> param)
        {
            // An optional template with no parameter is skipped along with its whole subtree; that
            // subtree's children are not checked.
            param.Match(p => ValidateParam(template, p), () =>
            {
                if (!template.IsOptional)
                {
                    throw new ArgumentException($"Param '{template.FullName}' is missing.");
                }
            });
        }

        private void ValidateParam(IStrategyParamTemplate template, IStrategyParam param)
        {
            // Both names are normalized before comparing, so names that differ only in what
            // NormalizeName removes still match.
            var paramName = StrategyParam.NormalizeName(param.Name);
            var templateName = StrategyParam.NormalizeName(template.Name);
            if (paramName != templateName)
            {
                throw new ArgumentException($"Invalid param name '{template.FullName}'");
            }

            // The types must be exactly equal; the value itself is not checked.
            if (param.Type != template.DataType)
            {
                throw new ArgumentException($"Invalid param type '{param.Type}' of param '{param.Name}'");
            }

            foreach (var childTemplate in template.Children)
            {
                ValidateParam(childTemplate, Optional(param.Children.Get(childTemplate.Name)));
            }
        }
    }
}
