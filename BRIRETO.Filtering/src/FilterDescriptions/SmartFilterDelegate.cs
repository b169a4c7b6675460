/*
 * Callback shapes: one expands an expression into strings, the other rewrites an expression for a
 * filter column.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BRIRETO.Filtering.FilterDescriptions
{
    public delegate IEnumerable<string> SmartFilterDelegate([NotNull] string expression);

    public delegate string SmartFilterPostProcessDelegate([NotNull] string filterColumn, [NotNull] string expression);
}
