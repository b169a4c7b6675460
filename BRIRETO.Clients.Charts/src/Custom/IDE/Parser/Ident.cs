/*
 * What the code editor's completion resolved a word to — a type (static or instance use), a member
 * of a type, a variable of a type, or a keyword (no type) — and the list of candidates shown for
 * the word at the caret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.IDE.Parser
{
    internal class Ident
    {
        public readonly Type type;
        public readonly MemberInfo member;
        public readonly string @var;
        public readonly bool instance;

        public Ident(Type type) : this(type, false) { }

        public Ident(Type type, bool instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public Ident(Type type, string var)
        {
            this.type = type;
            @var = var;
            instance = true;
        }

        public Ident(MemberInfo member)
        {
            this.member = member;
            type = GetType(member);
            instance = true;
        }

        /// <summary>The type a member yields: a field's or property's type, a method's return type.</summary>
        public static Type GetType(MemberInfo member)
        {
            switch (member)
            {
                case FieldInfo f: return f.FieldType;
                case PropertyInfo p: return p.PropertyType;
                case MethodInfo m: return m.ReturnType;
                case EventInfo e: return e.EventHandlerType;
                case Type t: return t;
                default: return null;
            }
        }

        /// <summary>A type named in a namespace (or fully), searched in the loaded assemblies.</summary>
        public static Type GetType(string @namespace, string typeName)
        {
            var fullName = string.IsNullOrEmpty(@namespace) ? typeName : @namespace + "." + typeName;
            var found = Type.GetType(fullName);
            if (found != null) return found;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    found = assembly.GetType(fullName);
                }
                catch (Exception)
                {
                    found = null;
                }
                if (found != null) return found;
            }
            return null;
        }

        public override string ToString() => @var ?? member?.Name ?? type?.Name ?? string.Empty;
    }

    internal class ToolTipInfo
    {
        public readonly List<Ident> lines = new List<Ident>();
        public string Text = string.Empty;
        public string StartText = string.Empty;

        public bool Contains(string name) => lines.Any(i => i.ToString() == name);

        public void Sort() => lines.Sort((a, b) => string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase));

        public void AddKeywords(string prefix)
        {
            foreach (var keyword in Scanner.Keywords.Where(k => k.StartsWith(prefix) && !Contains(k)))
                lines.Add(new Ident((Type)null, keyword));
        }

        /// <summary>Public types of the used namespaces whose names start with prefix.</summary>
        public void AddTypes(string prefix, SortedList<string, Using> usings)
        {
            var namespaces = new HashSet<string>(usings.Keys);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetExportedTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (var t in types)
                    if (t.Namespace != null && namespaces.Contains(t.Namespace) && !t.IsNested && t.Name.StartsWith(prefix) && !Contains(t.Name))
                        lines.Add(new Ident(t));
            }
        }
    }
}
