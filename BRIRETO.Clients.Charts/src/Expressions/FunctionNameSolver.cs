/*
 * Resolves names against the public static members of one type, ignoring case. KnownName accepts
 * simple and call names that match a member. Translate rewrites a name as the type's full name
 * plus the member's declared spelling. Names lists the members for display, passing each through
 * the overridable Filter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Expressions
{
    public class FunctionNameSolver : NameSolver
    {
        private readonly Type _baseClass;
        private readonly string _namespace;

        /// <summary>
        /// The parameterless constructor uses System.Math.
        /// </summary>
        public FunctionNameSolver()
            : this(typeof(System.Math))
        {
        }

        public FunctionNameSolver(Type Class)
            : this(Class, null)
        {
        }

        public FunctionNameSolver(Type Class, string _Namespace)
        {
            _baseClass = Class;
            // The display group defaults to the type's short name, so System.Math gives the
            // Namespace Math Functions.
            _namespace = string.IsNullOrEmpty(_Namespace) ? Class.Name : _Namespace;
        }

        /// <summary>
        /// Expects KnownName to have returned true. For example, max becomes System.Math.Max, using
        /// the first member found when several match.
        /// </summary>
        public string Translate(string name, NameType nameType)
        {
            MemberInfo[] member = _baseClass.GetMember(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
            return _baseClass.FullName + "." + member[0].Name;
        }

        public bool KnownName(string name, NameType nameType)
        {
            // Names followed by '[' are never claimed here.
            if (nameType == NameType.Array)
            {
                return false;
            }

            MemberInfo[] mis = _baseClass.GetMember(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
            return mis != null && mis.Length != 0;
        }

        /// <summary>
        /// Yields one entry per member, each overload included. Name holds the bare name and
        /// Description a parameter list such as Max(val1, val2); fields and properties get no
        /// parentheses.
        /// </summary>
        public IEnumerable<ExpressionName> Names
        {
            get
            {
                MemberInfo[] mis = _baseClass.GetMembers(BindingFlags.Static | BindingFlags.Public);
                foreach (MemberInfo mi in mis)
                {
                    if (!Filter(mi))
                    {
                        continue;
                    }

                    string _name = mi.Name;
                    var method = mi as MethodInfo;
                    if (method != null)
                    {
                        _name += "(";
                        bool first = true;

                        ParameterInfo[] parameters = method.GetParameters();
                        foreach (ParameterInfo parameter in parameters)
                        {
                            if (!first)
                            {
                                _name += ", ";
                            }
                            else
                            {
                                first = false;
                            }
                            _name += parameter.Name;
                        }

                        _name += ")";
                    }
                    yield return new ExpressionName(mi.Name, _name);
                }
            }
        }

        public bool CaseSensitive
        {
            get { return false; }
        }

        /// <summary>
        /// Used only when building Names; KnownName and Translate do not consult it.
        /// </summary>
        protected virtual bool Filter(MemberInfo mi)
        {
            return true;
        }

        public string Namespace
        {
            get
            {
                return _namespace + " Functions";
            }
        }

        public bool Functional
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Adds no code to the generated source at any scope.
        /// </summary>
        public void Flush(FlushScope scope, System.IO.TextWriter writer)
        {
        }
    }
}
