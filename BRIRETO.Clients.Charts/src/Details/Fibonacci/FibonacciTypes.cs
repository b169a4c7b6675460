using System;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Details.Fibonacci
{
    /// <summary>Which bar values the corners of a Fibonacci drawing stick to (first corner, second corner).</summary>
    public enum StickMode
    {
        None,
        LowHigh,
        HighLow,
        OpenClose,
        CloseOpen
    }

    /// <summary>What a Fibonacci level writes beside itself.</summary>
    public enum FibonacciTextMode
    {
        None,
        LevelValue,
        CurrentValue,
        LevelValueAndCurrentValue
    }

    /// <summary>Marks a per-level custom text property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CustomTextPropertyAttribute : Attribute
    {
    }

    /// <summary>Marks a drawing that writes texts of its own, so the per-level custom texts are not shown for it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomTextProviderAttribute : Attribute
    {
    }

    /// <summary>
    /// Describes a Fibonacci drawing for the property grid, leaving out the per-level custom texts
    /// where the type is a custom text provider.
    /// </summary>
    internal abstract class FibonacciDescriptionProviderBase : TypeDescriptionProvider
    {
        private readonly bool _excludeCustomText;

        protected FibonacciDescriptionProviderBase(Type type)
            : base(TypeDescriptor.GetProvider(typeof(object)))
        {
            _excludeCustomText = type.IsDefined(typeof(CustomTextProviderAttribute), false);
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new FibonacciTypeDescriptor(_excludeCustomText, base.GetTypeDescriptor(objectType, instance));
        }
    }
}
