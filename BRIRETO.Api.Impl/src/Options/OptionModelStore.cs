/*
 * Holds one fixed instance of each option pricing model, keyed by ImpliedVolatilityModel, and
 * resolves which model a contract asks for. The map is built once in the constructor and is
 * read-only afterwards, so every caller shares the same model objects.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Domain.Options.Greeks;
using LanguageExt;

namespace BRIRETO.Api.Impl.Options
{
    internal class OptionModelStore : IOptionModels
    {
        private readonly ReadOnlyDictionary<ImpliedVolatilityModel, OptionModel> _optionModels;

        public OptionModelStore()
        {
            // BlackScholes is registered twice: once with false for BlackScholes and once with
            // true for BlackScholesFutures.
            _optionModels =
                new ReadOnlyDictionary<ImpliedVolatilityModel, OptionModel>(
                    new Dictionary<ImpliedVolatilityModel, OptionModel>
                    {
                        {
                            ImpliedVolatilityModel.BjerksundStensland,
                            new BjerksundStensland()
                        },
                        {ImpliedVolatilityModel.BaroneAdesiWhaley, new BaroneAdesiWhaley()},
                        {ImpliedVolatilityModel.BlackScholes, new BlackScholes(false)},
                        {ImpliedVolatilityModel.Bachelier, new Bachelier()},
                        {ImpliedVolatilityModel.BlackScholesFutures, new BlackScholes(true)}
                    }
                );
        }

        /// <summary>
        /// Returns a new list on each call.
        /// </summary>
        public IReadOnlyList<OptionModel> Get() => _optionModels.Values.ToList();

        /// <summary>
        /// Returns None for a model value that has no entry in the map.
        /// </summary>
        public Option<OptionModel> Get(ImpliedVolatilityModel model) =>
            _optionModels.Lookup(model);

        /// <summary>
        /// Reads the base contract's "OptionModel" property and parses it as an int. Missing or
        /// unparsable values yield None. The enum cast does not check that the int is defined, and
        /// an undefined value then finds no model in Get(model).
        /// </summary>
        public Option<ImpliedVolatilityModel> Get(Contract contract) =>
            contract
                .BaseContract
                .GetProperty("OptionModel")
                .Bind(modelId => modelId.ParseInt())
                .Map(modelInt => ((ImpliedVolatilityModel) modelInt));
    }
}
