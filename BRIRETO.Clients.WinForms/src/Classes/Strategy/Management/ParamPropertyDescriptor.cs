/*
 * Presents each server strategy parameter as an editable property in a property grid.
 * ServerStrategyTypeConverter, attached to ServerStrategyContainer, builds one
 * ParamPropertyDescriptor for each parameter template. Each descriptor reads and writes its value
 * through the container's indexer by parameter name. It takes the property type and description
 * from the template.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Values.Strategies;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Domain.Common;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Management
{
    class ParamPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Set by the two-argument constructor and replaced on every GetValue; PropertyType and
        /// Description read it.
        /// </summary>
        private IStrategyParamTemplate _param;

        public ParamPropertyDescriptor(string name) : base(name, null)
        {
        }

        public ParamPropertyDescriptor(string name, IStrategyParamTemplate param) : this(name)
        {
            _param = param;
        }

        #region implemented abstracts
        public override Type ComponentType
        {
            get { return typeof(ServerStrategyContainer); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return ParamTypeToRealType(_param.DataType); }
        }

        public override string DisplayName
        {
            // Splits the camel-cased parameter name into words for display.
            get { return BRIRETO.Domain.Common.Tools.ExpandCamelCasing(Name); }
        }

        public override string Description
        {
            get { return _param.Description; }
        }

        public override string Category
        {
            get { return "Strategy parameters"; }
        }

        /// <summary>
        /// Reset is never offered, so ResetValue below is left empty.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Maps the server parameter type to a CLR type for the grid's editor; an unlisted type
        /// becomes object.
        /// </summary>
        private static Type ParamTypeToRealType(ServerStrategyParamType type)
        {
            switch (type)
            {
                case ServerStrategyParamType.Integer: return typeof(int);
                case ServerStrategyParamType.Long: return typeof(long);
                case ServerStrategyParamType.Double: return typeof(double);
                case ServerStrategyParamType.String: return typeof(string);
                case ServerStrategyParamType.DateTime: return typeof(DateTime);
                case ServerStrategyParamType.Boolean: return typeof(bool);
                default: return typeof(object);
            }
        }

        public override object GetValue(object component)
        {
            var cont = (ServerStrategyContainer)component;
            // Refreshes the template from the container, then reads through the indexer, which
            // stores the template default on the first read.
            _param = cont.Params.Get(Name);
            return cont[Name];
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            var cont = (ServerStrategyContainer)component;
            // The value is stored as given; no conversion to the parameter type happens here.
            cont[Name] = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            // Reports every value as differing from its default.
            return true;
        }
    }

    class ServerStrategyTypeConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // One descriptor per parameter template, in the order the templates enumerate.
            PropertyDescriptor[] props = ((ServerStrategyContainer)value).Params
                .ToList()
                .ConvertAll(param => new ParamPropertyDescriptor(param.Name, param))
                .ToArray();

            return new PropertyDescriptorCollection(props);
        }
    }
}
