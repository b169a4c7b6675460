/*
 * A declared array (Arrays: Name[d1, d2](init)); its dimensions are the upper bounds given.
 */
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.AST;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class ArrayVariable : Variable
    {
        public readonly List<Expression> Dimensions;

        public ArrayVariable(string name, TypeDef type, List<Expression> dimensions, bool intrabarPersist)
            : base(name, type, Scope.Local, intrabarPersist)
        {
            Dimensions = dimensions;
        }
    }
}
