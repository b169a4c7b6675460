/*
 * Lists a type's functions but hides members whose first ELSynonymAttribute, inherited ones
 * included, has RecursiveAlgorithm set; the remaining members still go through the base filter.
 */
using System;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Expressions
{
    internal class FilteredFunctionNameSolver : FunctionNameSolver
    {
        public FilteredFunctionNameSolver(Type Class) : base(Class)
        {
        }

        protected override bool Filter(MemberInfo mi)
        {
            object[] ats = mi.GetCustomAttributes(typeof(ELSynonymAttribute), true);
            return (ats.Length == 0 || !(ats[0] as ELSynonymAttribute).RecursiveAlgorithm) && base.Filter(mi);
        }
    }
}
