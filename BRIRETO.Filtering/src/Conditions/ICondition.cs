using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using JetBrains.Annotations;

namespace BRIRETO.Filtering.Conditions
{
    public interface ICondition<T>
    {
        IEnumerable<Operation> Operations { get; }

        [XmlSerializable]
        string Field { get; }

        [XmlSerializable]
        string RightExpression { get; set; }

        string ReadableExpression { get; }

        [XmlSerializable]
        Operation Operation { get; set; }

        Filter<T> GetFilter();

        /// <summary>
        /// Sets automatically if it's the only concrete field name in filter names collection
        /// </summary>
        /// <param name="prototype"> Default data for rights side </param>
        void SetDefaultValue([NotNull] T prototype);

        [ItemNotNull]
        IEnumerable<IFieldWrapper<T>> GetOneTypeFieldHolders(bool includeThis);
    }
}
