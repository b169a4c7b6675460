/*
 * Lets property grids edit Expression properties as plain strings. An Expression converts to its
 * Text, and a string converts to a new instance of the property's declared Expression type holding
 * that text. ExpressionName pairs a display name with an optional description, colour and attached
 * object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Expressions
{
    public class ExpressionConverter : LocalizedTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            var expression = value as Expression;
            // Only an Expression going to string is handled here; other values and targets go to
            // the base converter.
            return (expression != null && destinationType == typeof(string)) ? expression.Text : base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string))
            {
                return base.ConvertFrom(context, culture, value);
            }
            // Creating the declared type means a BoolExpression property gets a BoolExpression.
            // This needs a context with a PropertyDescriptor, and a type derived from Expression
            // with a public parameterless constructor.
            var expression = Activator.CreateInstance(context.PropertyDescriptor.PropertyType) as Expression;
            expression.Text = value.ToString();
            return expression;
        }
    }

    public struct ExpressionName
    {
        public readonly string Name;
        public readonly string Description;
        public readonly Color Color;
        public bool Bold, Italic;
        public readonly object CustomObject;

        public ExpressionName(string Name)
            : this(Name, Color.Empty, null)
        {
        }

        public ExpressionName(string Name, string Description)
            : this(Name, Color.Empty, null, Description)
        {
        }

        public ExpressionName(string Name, Color Color, object CustomObject)
            : this(Name, Color, CustomObject, string.Empty)
        {
        }

        /// <summary>
        /// Every constructor chains here, so Bold starts true and Italic false; these are the only
        /// fields that can change afterwards.
        /// </summary>
        public ExpressionName(string Name, Color Color, object CustomObject, string Description)
        {
            this.Name = Name;
            this.Description = Description;
            this.Color = Color;
            this.CustomObject = CustomObject;
            this.Bold = true;
            this.Italic = false;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
