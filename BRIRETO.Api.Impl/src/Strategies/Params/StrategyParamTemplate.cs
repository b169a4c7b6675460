/*
 * Describes one strategy parameter with its type, default, allowed domain values and nested child
 * templates. The constructor links each child back to this template as its Parent. FullName then
 * walks these links to build a dotted path, and ToString formats the template for display.
 */
using System.Collections.Generic;
using System.Text;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Impl.Strategies.Params
{
    internal class StrategyParamTemplate : IStrategyParamTemplate
    {
        public string Name { get; }
        public ServerStrategyParamType DataType { get; }
        public string Description { get; }
        public string Category { get; }
        public object DefaultValue { get; }
        public bool IsOptional { get; }
        public IReadOnlyList<object> DomainValues { get; }
        public IStrategyParamTemplates Children { get; }

        public StrategyParamTemplate Parent { get; private set; }

        internal StrategyParamTemplate(string name, ServerStrategyParamType dataType, string description, string category, object defaultValue, bool isOptional, IReadOnlyList<object> domainValues, IStrategyParamTemplates children)
        {
            Name = name;
            DataType = dataType;
            Description = description;
            Category = category;
            DefaultValue = defaultValue;
            IsOptional = isOptional;
            DomainValues = domainValues;
            Children = children;
            // Each child must be a StrategyParamTemplate, because the foreach casts to that type
            // and would throw for any other implementation.
            foreach (StrategyParamTemplate child in children)
                child.Parent = this;
        }

        /// <summary>
        /// The name is built by prefixing ancestor names from the nearest upward. For example, a
        /// "Leaf" under "Inner" under "Outer" gives "Outer.Inner.Leaf".
        /// </summary>
        public string FullName
        {
            get
            {
                var fullName = new StringBuilder(Name);
                var param = Parent;
                while (param != null)
                {
                    fullName.Insert(0, param.Name + ".");
                    param = param.Parent;
                }
                return fullName.ToString();
            }
        }

        public override string ToString()
        {
            var domainStr = "{ ";
            if (DomainValues != null)
            {
                foreach (var domainValue in DomainValues)
                {
                    domainStr += "'" + domainValue + "' ";
                }
            }
            domainStr += "}";

            // For example, an optional "Qty" with default 5 and domain 1 and 5 gives "Qty? :
            // <type> = 5, { '1' '5' }". A null name or default prints as NULL.
            return $"{Name ?? "NULL"}{(IsOptional ? "?" : "")} : {DataType} = {DefaultValue?.ToString() ?? "NULL"}, {domainStr}";
        }
    }
}
