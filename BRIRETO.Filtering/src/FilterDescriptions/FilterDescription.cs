/*
 * Holds conditions on fields of T joined by one logical operation, and turns them into a single
 * filter that can be saved to and read from XML. Conditions arrive through Add from strings,
 * through ReadXml from child elements, or by direct edits to Conditions. CreateCondition picks the
 * condition class from the field's value type. CreateFilter builds one ControlledBoolFilter on the
 * first call and updates that same instance afterwards, so anyone holding the returned filter sees
 * later changes.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Filtering.FilterDescriptions
{
    public class FilterDescription<T> : IXmlSerializable
    {
        private const bool DefaultGenerated = false;
        private const LogicalOperation DefaultLogicalOperation = LogicalOperation.And;
        /// <summary>
        /// Set by the named constructor and by the "generated" XML attribute; WriteXml emits it
        /// only when true.
        /// </summary>
        public bool Generated;
        public LogicalOperation LogicalOperation = LogicalOperation.And;
        /// <summary>
        /// Created lazily by CreateFilter and afterwards updated in place through Change rather
        /// than replaced.
        /// </summary>
        private ControlledBoolFilter<T> _filter;
        /// <summary>
        /// Empty means unnamed: Name then falls back to ProposedName.
        /// </summary>
        private string _name = string.Empty;

        [XmlSerializable]
        public List<ICondition<T>> Conditions = new List<ICondition<T>>();

        /// <summary>
        /// When FieldProvider is null, ReadXml stores raw field/op/expression triples here instead
        /// of conditions.
        /// </summary>
        private readonly List<StubCondition> _stubConditions = new List<StubCondition>();

        public FilterDescription()
        {
            FieldProvider = FieldFactory.Instance.GetFieldProvider<T>();
        }

        /// <summary>
        /// The field must be known to FieldProvider. Generated is true only when a non-empty name
        /// is given.
        /// </summary>
        public FilterDescription(string name, string field, string operation, string expression) : this()
        {
            Add(field, operation, expression);
            Name = name;
            Generated = !string.IsNullOrEmpty(name);
        }

        /// <summary>
        /// A null or differently typed obj fails the count check because other?.Conditions.Count is
        /// null. Names are compared through Name, so unnamed descriptions compare their proposed
        /// names. Conditions must match pairwise and in order, and LogicalOperation and Generated
        /// are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FilterDescription<T>;
            if (other?.Conditions.Count != Conditions.Count || Name != other.Name)
                return false;

            for (var i = 0; i < Conditions.Count; i++)
            {
                if (!Conditions[i].Equals(other.Conditions[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Name may be derived from the conditions, so editing the conditions of an unnamed
        /// description changes its hash code.
        /// </summary>
        public override int GetHashCode() => Name.GetHashCode();

        public string Name
        {
            get => !string.IsNullOrEmpty(_name) ? _name : ProposedName;
            set => _name = value;
        }

        /// <summary>
        /// True only when an explicit name is set; Name itself may return a proposed name instead.
        /// </summary>
        public bool IsNamed => !string.IsNullOrEmpty(_name);

        public string ProposedName
        {
            get
            {
                // Joins each condition's text with the upper-cased operation. For example,
                // conditions "A" and "B" under Or give "A OR B", and no conditions give an empty
                // string.
                var result = string.Empty;
                foreach (var condition in Conditions)
                {
                    if (!string.IsNullOrEmpty(result))
                        result += " " + LogicalOperation.ToString().ToUpper() + " ";
                    result += condition.ToString();
                }

                return result;
            }
        }

        public FieldProvider<T> FieldProvider { get; protected set; }

        public override string ToString()
        {
            // Name already falls back to ProposedName, so both branches return the same text.
            if (!string.IsNullOrEmpty(Name))
                return Name;

            return ProposedName;
        }

        public Filter<T> CreateFilter()
        {
            // With no conditions the list holds only NoFilter, which passes every item under
            // either And or Or.
            var cList = Conditions.Count == 0 ?
                            new List<Filter<T>> {NoFilter<T>.Instance} :
                            Conditions.ConvertAll(condition => condition.GetFilter());

            // Reusing the instance keeps existing references and FilterChanged subscribers. Change
            // replaces the children, and FilterList disposes the ones it removes.
            if (_filter == null) _filter = new ControlledBoolFilter<T>(LogicalOperation, cList);
            else _filter.Change(LogicalOperation, cList);

            return _filter;
        }

        /// <summary>
        /// Enums become FlagCondition when marked [Flags] and EnumCondition otherwise. The listed
        /// numeric types become NumericalCondition, and bool and DateTime get their own classes.
        /// Every other type, long included, becomes StringCondition, with its flag set only for
        /// string.
        /// </summary>
        public virtual Condition<T> CreateCondition<TValue>(FieldWrapper<T, TValue> field)
        {
            Condition<T> condition;

            if (typeof(TValue).IsEnum)
            {
                condition = typeof(TValue).GetCustomAttributes(typeof(FlagsAttribute), false).Length != 0 ?
                                (Condition<T>) new FlagCondition<T, TValue>(FieldProvider,
                                                                            field) :
                                new EnumCondition<T, TValue>(FieldProvider, field);
            }
            else if (typeof(TValue) == typeof(int) ||
                     typeof(TValue) == typeof(short) ||
                     typeof(TValue) == typeof(uint) ||
                     typeof(TValue) == typeof(ushort) ||
                     typeof(TValue) == typeof(double) ||
                     typeof(TValue) == typeof(float) ||
                     typeof(TValue) == typeof(decimal))
            {
                condition = new NumericalCondition<T, TValue>(FieldProvider, field);
            }
            else if (typeof(TValue) == typeof(bool))
            {
                // The as-cast cannot fail here because TValue is bool; the same holds for DateTime
                // below.
                condition = new BoolCondition<T>(FieldProvider,
                                                 field as FieldWrapper<T, bool>);
            }
            else if (typeof(TValue) == typeof(DateTime))
            {
                condition = new DateTimeCondition<T>(FieldProvider,
                                                     field as FieldWrapper<T, DateTime>);
            }
            else
            {
                condition = new StringCondition<T, TValue>(FieldProvider,
                                                           field,
                                                           typeof(TValue) == typeof(string));
            }

            // The new condition starts with the first operation its Operations sequence yields.
            var enumerator = condition.Operations.GetEnumerator();
            enumerator.MoveNext();
            condition.Operation = enumerator.Current;

            return condition;
        }

        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Expects the reader on the description's element and leaves it past the matching end tag,
        /// or past the empty element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // clear anything previous
            Conditions.Clear();
            _stubConditions.Clear();
            // These are the defaults WriteXml omits, so a missing generated or logic attribute
            // means false and And.
            Generated = false;
            LogicalOperation = LogicalOperation.And;
            // An empty element without attributes carries nothing and goes straight to the final
            // Read.
            if (!reader.IsEmptyElement || reader.AttributeCount > 0)
            {
                // Remembers the wrapper element's name so its end tag can be recognized below.
                var elementContent = reader.Name;
                reader.MoveToFirstAttribute();

                for (var loop = 0; loop < reader.AttributeCount; loop++)
                {
                    // Other attributes, such as the type attribute WriteXml writes, are ignored; a
                    // malformed generated value makes bool.Parse throw.
                    if (reader.Name == "name") Name = reader.Value;
                    else if (reader.Name == "generated") Generated = bool.Parse(reader.Value);
                    else if (reader.Name == "logic") LogicalOperation = GFEnum<LogicalOperation>.Parse(reader.Value);

                    reader.MoveToNextAttribute();
                }

                // Returns from the attributes to the element so IsEmptyElement describes the
                // element itself. An empty element with attributes is consumed here and the method
                // returns.
                reader.MoveToElement();
                if (reader.IsEmptyElement)
                {
                    reader.Read();
                    return;
                }

                while (!reader.EOF)
                {
                    if (reader.Name == elementContent && reader.NodeType == XmlNodeType.EndElement)
                        break;

                    // Any child element is read for field, op and expression, whatever its name.
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string fieldAttribute = null;
                        string operatorAttribute = null;
                        string expressionAttribute = null;

                        reader.MoveToFirstAttribute();

                        for (var loop2 = 0; loop2 < reader.AttributeCount; loop2++)
                        {
                            if (reader.Name == "field") fieldAttribute = reader.Value;
                            else if (reader.Name == "op") operatorAttribute = reader.Value;
                            else if (reader.Name == "expression") expressionAttribute = reader.Value;

                            reader.MoveToNextAttribute();
                        }

                        // Elements missing any of the three attributes are skipped without error.
                        if (expressionAttribute != null && operatorAttribute != null && fieldAttribute != null)
                        {
                            if (FieldProvider != null)
                            {
                                AddCondition(fieldAttribute, operatorAttribute, expressionAttribute);
                            }
                            else
                            {
                                _stubConditions.Add(new StubCondition(fieldAttribute,
                                                                      operatorAttribute,
                                                                      expressionAttribute));
                            }
                        }

                        // Returns to the element so the next Read advances past it rather than
                        // from an attribute.
                        reader.MoveToElement();
                    }

                    reader.Read();
                }
            }

            // Consumes the wrapper's end tag or the empty element.
            reader.Read();
        }

        /// <summary>
        /// Writes attributes onto the element that is already open, then one condition child per
        /// condition. op holds Operation.Name, which AddCondition matches when reading back.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("type", typeof(T).Name);
            // Writes _name, not Name, so a proposed name is not persisted.
            writer.WriteAttributeString("name", _name);

            if (Generated)
                writer.WriteAttributeString("generated", Generated.ToString());

            if (LogicalOperation != LogicalOperation.And)
                writer.WriteAttributeString("logic", LogicalOperation.ToString());

            foreach (var condition in Conditions)
            {
                writer.WriteStartElement("condition");
                // The finally block closes the condition element even if reading a condition's
                // values throws, which keeps the writer's nesting balanced.
                try
                {
                    {
                        writer.WriteAttributeString("field", condition.Field);
                        writer.WriteAttributeString("op", condition.Operation.Name);
                        writer.WriteAttributeString("expression", condition.RightExpression);
                    }
                }
                finally
                {
                    writer.WriteEndElement();
                } 
            }
        }

        private void ParseStubs()
        {
            Conditions.Clear();
            foreach (var cond in _stubConditions)
            {
                AddCondition(cond.field, cond.op, cond.expr);
            }

            _stubConditions.Clear();
        }

        /// <summary>
        /// An unknown field, or an operator that matches no operation's Name, drops the condition
        /// silently. The condition joins Conditions only after its operation and expression are
        /// set.
        /// </summary>
        private void AddCondition(
            string field,
            string @operator,
            string expression)
        {
            FieldProvider.LookupField(field)
                      .IfSome(holder =>
                              {
                                  var condition = holder.CreateCondition(this);

                                  condition.Operations
                                           .OptionFind(o => o.Name == @operator)
                                           .IfSome(operation =>
                                                   {
                                                       condition.Operation = operation;
                                                       condition.RightExpression = expression;

                                                       Conditions.Add(condition);
                                                   });
                              });
        }

        /// <summary>
        /// Unlike AddCondition, this adds the condition before setting its operation and
        /// expression, and it lets the operation match either Text or Name. A null or unmatched
        /// operation keeps whatever operation the condition already has. If the RightExpression
        /// setter throws, the condition stays in Conditions.
        /// </summary>
        public virtual void Add(string field, string operation, string expression)
        {
            var holder = FieldProvider.LookupField(field).ValueUnsafe();
            var condition = holder.CreateCondition(this);

            Conditions.Add(condition);

            if (operation != null)
            {
                condition.Operations
                         .Find(op => op.Text == operation || op.Name == operation)
                         .IfSome(op => condition.Operation = op);
            }

            condition.RightExpression = expression;
        }
    }
}
