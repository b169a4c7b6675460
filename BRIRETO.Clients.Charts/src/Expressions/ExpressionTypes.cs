using System;
using System.Collections.Generic;
using System.IO;

namespace BRIRETO.Clients.Charts.Expressions
{
    /// <summary>
    /// Progress of an expression or expressed parameter, in order: anything past Compiled is
    /// dropped back to Compiled when its owner changes; ProperValue and later can give a value,
    /// Valid and later are ready to run.
    /// </summary>
    public enum ExpressionState
    {
        None,
        Undefined,
        Error,
        Invalid,
        Defined,
        Parsed,
        Compiled,
        ProperValue,
        Built,
        Valid,
        Initialized,
        Calculated
    }

    /// <summary>How a name is written in an expression: plain, called with arguments "(...)" or indexed "[...]".</summary>
    public enum NameType
    {
        Default,
        Simple,
        Parameterized,
        Array,
        Known
    }

    /// <summary>The part of the generated expression class a name solver writes (Namespace: using directives).</summary>
    public enum FlushScope
    {
        Namespace,
        Class,
        Constructor,
        Function
    }

    /// <summary>
    /// Knows a family of names an expression may use (series, lines, contract properties,
    /// functions...): checks them, turns them into code and writes the declarations they need.
    /// </summary>
    public interface NameSolver
    {
        IEnumerable<ExpressionName> Names { get; }
        string Namespace { get; }
        bool Functional { get; }
        bool CaseSensitive { get; }
        string Translate(string name, NameType nameType);
        bool KnownName(string name, NameType nameType);
        void Flush(FlushScope scope, TextWriter writer);
    }

    /// <summary>Marks a member of an indicator that expressions (custom indicators' formulas) may use.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Field)]
    public class AccessibleAttribute : Attribute
    {
    }
}
