/*
 * Holds configuration properties as name and value strings, filled with Add and emptied with
 * Clear, and reports the Tag50 override permission.
 */
using System.Collections.Generic;

using BRIRETO.Api.Impl.Orders.T50;

namespace BRIRETO.Api.Impl.Config
{
    internal interface IProperties
    {
        IReadOnlyDictionary<string, string> Get();
        bool IsDefined(string name);
        void Add(string propName, string propValue);
        void Clear();
        Tag50OverridePermission GetTag50OverridePermission();
    }
}
