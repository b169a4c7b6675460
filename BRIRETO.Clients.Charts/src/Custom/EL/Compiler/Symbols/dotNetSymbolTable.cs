/*
 * A symbol table that resolves dotted names against assemblies registered by file path. A name not
 * already in the table is split on dots, and each prefix of all but the last segment is tried as a
 * type name in every assembly. The first non-generic class found is loaded into the table, and the
 * full name is looked up again. Symbols found this way are added, so later lookups hit the table
 * directly. Otherwise the lookup falls back to the parent when andParent is set.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using System.CodeDom;
using BRIRETO.Clients.Charts.TimeSeries;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	internal class dotNetSymbolTable: SpecialSymbolTable
	{
		readonly List<Assembly> Assemblies = new List<Assembly>();

		public dotNetSymbolTable(SymbolTableBase parent):base(parent, Scope.DotNET)
		{
		}

		private Symbol Find(Assembly ass, String Name, String[] split)
		{
			String trail = String.Empty;
			// Prefixes grow one segment at a time, so A.B.Foo tries A and then A.B. The last
			// segment is never tried as a type.
			for(int cnt = 0; cnt < split.Length - 1; cnt++)
			{
				trail += split[cnt];
				Type t = ass.GetType(trail);

				if (t != null && t.IsClass && !t.IsGenericType)
				{
					// After Load, the full name is looked up in this table only. The result is
					// null if the loaded type did not supply that name, and no later prefix is
					// tried.
					Load(t, true, CompileTarget.Function, true);
					return base.LookupName(Name, false, false);
				}

				trail += ".";
			}
			return null;
		}

		private Symbol Find(Type t, String Name, CodeExpression Path, String[] trail)
		{
			var members = t.GetMember(trail[0], BindingFlags.Public | BindingFlags.Static);
			foreach(MemberInfo member in members)
			{
				if (trail.Length == 1)
					return new dotNetFunction(member as MethodInfo, (member as MethodInfo).Name, Path, CompileTarget.Function);	
			}
			return null;
		}

		public override Symbol LookupName(String name, Boolean andParent, Boolean skipFI)
		{		
			// Checks this table only, without the parent, before searching any assembly.
			Symbol found = base.LookupName(name, false, false);
			if (found!=null)
				return found;

			String[] split = name.Split('.');

			// Names without a dot are never searched in the assemblies.
			if (split.Length > 1)
			{
				foreach(Assembly ass in Assemblies)
				{
					found = Find(ass, name, split);
					if (found!=null)
					{
						Add(found);
						return found;
					}	
				}
			}

			if (andParent)
				return base.LookupName(name, andParent, skipFI);
			else
				return null;
		}


		internal void AddAssembly(String loc)
		{
			// Assembly.LoadFrom throws on a bad path, and the exception reaches the caller.
			// Assemblies are searched in the order they were added.
			var ass = Assembly.LoadFrom(loc);
			Assemblies.Add(ass);
		}
	}
}
