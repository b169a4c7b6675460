/*
 * Keeps live custom indicator instances grouped by the full name of their runtime type, so all
 * instances of one compiled indicator class can be found or dropped together.
 */
using System.Collections.Generic;
using BRIRETO.Collections.Lists;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal class IndicatorInstanceStore : IGetIndicators,
                                            IRemoveIndicators,
                                            IRegisterIndicator,
                                            IRemoveIndicator
    {
        /// <summary>
        /// Each key maps to a list in registration order. A list stays when its last instance is
        /// removed, so Get can return Some of an empty list.
        /// </summary>
        private readonly SafeSortedList<string, IList<CustomIndicatorInternal>> _indicators =
          new SafeSortedList<string, IList<CustomIndicatorInternal>>();

        public Option<IReadOnlyList<CustomIndicatorInternal>> Get(string fullTypeName)
        {
            var indicators = _indicators.Lookup(fullTypeName);
            return indicators.Map(i => (IReadOnlyList<CustomIndicatorInternal>) i.ToReadOnlyList());
        }

        /// <summary>
        /// Null is ignored. The first instance of a type creates its list and later ones are
        /// appended, so registering the same instance twice stores it twice.
        /// </summary>
        public void Register(CustomIndicatorInternal indicator)
        {
            if (indicator == null) return;
            string key = indicator.GetType().FullName;
            _indicators.Lookup(key).Match(indicators => indicators.Add(indicator), () =>
              {
                  _indicators.Add(key, new List<CustomIndicatorInternal>
                  {
                      indicator
                  });
              });
        }

        /// <summary>
        /// Drops the whole group for one type name; instances of other types are kept.
        /// </summary>
        public void Remove(string fullName)
        {
            _indicators.Remove(fullName);
        }

        /// <summary>
        /// Removes only the first entry that Equals the instance; a null or unknown type does
        /// nothing.
        /// </summary>
        public void Remove(CustomIndicatorInternal indicator)
        {
            if (indicator == null) return;
            _indicators.Lookup(indicator.GetType().FullName).IfSome(indicators =>
            {
                for (int i = 0; i < indicators.Count; i++)
                {
                    if (!indicators[i].Equals(indicator)) continue;
                    indicators.RemoveAt(i);
                    break;
                }
            });
        }
    }
}
