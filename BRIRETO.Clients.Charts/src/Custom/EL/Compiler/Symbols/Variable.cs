/*
 * A named EL variable that tracks how it is assigned and how far back its history is read.
 * EnforceSeries promotes a scalar to a series and records the deepest lookback. That depth,
 * together with conditional assignment, decides whether the variable keeps history. IsAssigned
 * combines the Assigned flag with the recorded assignment statements.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class Variable : Symbol
    {
        public readonly bool IntrabarPersist;
        public bool Assigned;
        public int LookbackDepth { get; private set; }

        public Variable(string Name, TypeDef Type, Scope scope, bool IntrabarPersist, CompileTarget target)
            : base(Name, Type, scope, target)
        {
            this.IntrabarPersist = IntrabarPersist;
        }

        /// <summary>
        /// Without an explicit target, variables compile for CompileTarget.Function.
        /// </summary>
        public Variable(string Name, TypeDef Type, Scope scope, bool IntrabarPersist) : this(Name, Type, scope, IntrabarPersist, CompileTarget.Function) { }
        public Variable(string Name, TypeDef Type, Scope scope) : this(Name, Type, scope, false) { }
        public override bool CanKeepHistory { get { return LookbackDepth > 0 || ConditionalAssigment; } }
        public readonly List<Statement> Assignments = new List<Statement>();
        public bool ConditionalAssigment = false;
        public override int ImageIndex
        {
            get
            {
                return 11;
            }
        }

        internal override string EnforceSeries(CompileContext context, int depth)
        {
            if (Type.ComplexType == ComplexType.Array)
                return "Trying to access to history of array";
            
            // Simple and None types become a series of the same primitive type and ByRef flag,
            // with rank 0.
            if (Type.ComplexType == ComplexType.Simple || Type.ComplexType == ComplexType.None)
                Type = new TypeDef(Type.PrimitiveType, ComplexType.Series, Type.ByRef, 0);

            // Keeps the deepest request: depths 2, then 5, then 3 leave 5.
            LookbackDepth = Math.Max(LookbackDepth, depth);
            return null;
        }

        public override string ToString()
        {
            return string.Format("var: {0} {1}", Type, Name);
        }

        public override bool IsMutable { get { return true; } }
        public override AssignmentStatus IsAssigned
        {
            get
            {
                // With no assignment statements the result is No, or Initialized when Assigned is
                // set. With statements, ConditionalAssigment gives Conditional and otherwise the
                // result is Unambiguously.
                if (Assignments.Count == 0)
                {
                    if (!Assigned)
                        return AssignmentStatus.No;
                    return AssignmentStatus.Initialized;
                }
                if (ConditionalAssigment)
                    return AssignmentStatus.Conditional;
                
                return AssignmentStatus.Unambiguously;
            }
        }

        public override bool Used { get; set; }
    }
}
