/*
 * Keeps named string properties in memory and answers the questions asked of them: whether a flag
 * is on, and which Tag 50 override permission applies. Properties are added one by one, and Clear
 * empties the store before a reload.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Orders.T50;
using BRIRETO.Domain.Common;

namespace BRIRETO.Api.Impl.Config
{
    internal class PropertyStore : IProperties
    {
        private readonly IDictionary<string, string> _properties = new Dictionary<string, string>();

        /// <summary>
        /// Returns a new dictionary, so the caller's copy is not affected by later Add or Clear
        /// calls.
        /// </summary>
        public IReadOnlyDictionary<string, string> Get() => 
            _properties.ToDictionary(p => p.Key, p => p.Value);

        /// <summary>
        /// A flag counts as defined only when its value is exactly "1": a stored "1" gives true,
        /// while "true", "0" or a missing name all give false.
        /// </summary>
        public bool IsDefined(string name) => 
            _properties
                .Lookup(name)
                .Where(value => value == "1")
                .IsSome;

        public void Add(string propName, string propValue) => 
            _properties.Add(propName, propValue);

        public void Clear() => _properties.Clear();

        /// <summary>
        /// A missing property, or any value other than the Permitted or Required constant, falls
        /// back to Prohibited, so only an exact match grants the looser permissions.
        /// </summary>
        public Tag50OverridePermission GetTag50OverridePermission() =>
            _properties
                .Lookup(Domain.Common.PropertyTags.Tag50OverridePermission)
                .Match(
                    value => value == PropertyTags.Tag50OverridePermission_Permitted ? Tag50OverridePermission.Permitted 
                           : value == PropertyTags.Tag50OverridePermission_Required ? Tag50OverridePermission.Required 
                           : Tag50OverridePermission.Prohibited,
                    () => Tag50OverridePermission.Prohibited
                );
    }
}
