/*
 * Registers .NET methods, properties and fields as formula-language functions and special
 * variables in this scope's table, and public nested Functor subclasses as functors. Load starts a
 * reflection scan of one type, and SearchELSynonyms walks its members, recursing into members
 * marked with ELComplexSynonymAttribute while extending a CodeDom access path. Every entry gets a
 * compile target from GetTarget, so a restricted outer target always overrides a member's own
 * target. Functors are loaded only on static scans.
 */
#region Using

using System.CodeDom;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

#endregion

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
  /// <summary>
  /// Special symbols are defined outside.
  /// Functions and special variables - are "special symbols"
  /// </summary>
  /// <remarks>
  /// Special symbol table of outermost scope contains external special variables and functions.
  /// </remarks>
  internal class SpecialSymbolTable : SymbolTableBase
  {
    public SpecialSymbolTable( SymbolTableBase ParentScope, Scope Scope ) : base( ParentScope, Scope ) {}

    public void Load( System.Type scanType, bool staticOnly, CompileTarget target )
    {
      // Without external loading, only members carrying a synonym attribute are registered, under
      // their plain names.
      Load( scanType, staticOnly, target, false );
    }

    public void Load( System.Type scanType, bool staticOnly, CompileTarget target, bool externalLoad )
    {
      // The type's full name plus a dot is prepended to member names only when externalLoad is
      // set.
      string prefix = scanType.FullName + ".";
      // Static scans reach members through a reference to the type itself, while instance scans
      // start from a null path.
      SearchELSynonyms( staticOnly ? (CodeExpression)new CodeTypeReferenceExpression( scanType ) : null, scanType, staticOnly, target, externalLoad, prefix );
      if ( staticOnly )
      {
        LoadFunctors( scanType.GetNestedTypes( BindingFlags.Public ), target );
      }
    }

    public void LoadFunctors( IEnumerable<System.Type> scanTypes, CompileTarget target )
    {
      foreach( System.Type t in scanTypes )
      {
        // Only direct subclasses of Functor qualify, so a type deriving from another functor type
        // is skipped.
        if ( !t.IsAbstract && t.BaseType == typeof( Functor ) )
        {
          LoadFunctor( t, target );
        }
      }
    }

    /// <summary>
    /// Registers a functor type, using its constructor with the fewest parameters as inputs.
    /// </summary>
    private void LoadFunctor( System.Type t, CompileTarget target )
    {
      ConstructorInfo[] ctmInfos = t.GetConstructors();
      if ( ctmInfos.Length == 0 )
      {
        return;
      }

      ConstructorInfo ctmInfo = ctmInfos[0];
      // The strict less-than keeps the earliest constructor among ties: with parameter counts 3,
      // 1, 1 in array order, the first one-parameter constructor wins.
      foreach( ConstructorInfo candidate in ctmInfos )
      {
        if ( candidate.GetParameters().Length < ctmInfo.GetParameters().Length )
        {
          ctmInfo = candidate;
        }
      }

      // Every functor is registered with a numeric-series result type, and its inputs come from
      // the chosen constructor's parameters.
      dotNetFunctor d = new dotNetFunctor( t, TypeDef.NumericSeries, dotNetFunction.GetInputs( ctmInfo.GetParameters() ), Scope, target );
      Add( d );
    }

    private void SearchELSynonyms( CodeExpression path, System.Type analyzingType, bool staticOnly, CompileTarget scopeTarget, bool externalLoad, string prefix )
    {
      BindingFlags binding = staticOnly ? (BindingFlags.Static | BindingFlags.Public) : (BindingFlags.Instance | BindingFlags.Public);

      if ( analyzingType == typeof( Functor ) || analyzingType.IsSubclassOf( typeof( Functor ) ) )
      {
        // Functor types also expose their non-public members to the scan.
        binding |= BindingFlags.NonPublic;
      }

      binding |= BindingFlags.Public;

      foreach( MethodInfo mi in analyzingType.GetMethods( binding ) )
      {
        if ( mi.IsStatic == staticOnly )
        {
          // An external load treats every matching member as if it carried a default synonym
          // attribute, so all of them are registered.
          object[] attrs = externalLoad ? new object[] { new ELSynonymAttribute() } : mi.GetCustomAttributes( typeof( ELSynonymAttribute ), true );
          if ( attrs.Length != 0 )
          {
            foreach( ELSynonymAttribute attr in attrs )
            {
              // An empty or missing ELName falls back to the member's own name.
              string name = string.IsNullOrEmpty( attr.ELName )
                            ? mi.Name : attr.ELName;
              if ( externalLoad )
              {
                name = prefix + name;
              }
              // A member with several synonym attributes is registered once per attribute, under
              // each name.
              dotNetFunction f = new dotNetFunction( mi, name, path, GetTarget( scopeTarget, attr.Target ) );
              Add( f );
            }
          }
        }
      }

      foreach( PropertyInfo pi in analyzingType.GetProperties( binding ) )
      {
        object[] attrs = externalLoad ? new object[] { new ELSynonymAttribute() } : pi.GetCustomAttributes( typeof( ELSynonymAttribute ), true );
        if ( attrs.Length != 0 )
        {
          foreach( ELSynonymAttribute attr in attrs )
          {
            string name = string.IsNullOrEmpty( attr.ELName )
                          ? pi.Name : attr.ELName;
            if ( externalLoad )
            {
              name = prefix + name;
            }
            SpecialVariable v = new SpecialVariable( name, pi, attr.SimulatedType, path, this.Scope, GetTarget( scopeTarget, attr.Target ) );
            Add( v );
          }
        }
        else if ( !externalLoad && pi.GetCustomAttributes( typeof( ELComplexSynonymAttribute ), true ).Length != 0 )
        {
          // Members of the nested object are reached through this property, so generated code
          // reads them via the parent path.
          CodeExpression subPath = new CodePropertyReferenceExpression( path, pi.Name );
          prefix = prefix + pi.Name + ".";
          ELComplexSynonymAttribute atr = pi.GetCustomAttributes( typeof( ELComplexSynonymAttribute ), true )[0] as ELComplexSynonymAttribute;
          // Nested scans always look at instance members, and they inherit this property's target
          // unless the outer target is already restricted.
          SearchELSynonyms( subPath, pi.PropertyType, false, GetTarget( scopeTarget, atr.Target ), externalLoad, prefix );
        }
        // if it marked with xml serialization it can be added as a simple variable
        else if ( pi.GetCustomAttributes( typeof( XmlSerializableAttribute ), true ).Length != 0 )
        {
          string name = pi.Name;
          if ( externalLoad )
          {
            name = prefix + name;
          }
          // Serializable properties have no simulated type and default to the Function target when
          // the scope is unrestricted.
          SpecialVariable v = new SpecialVariable( name, pi, null, path, this.Scope, GetTarget( scopeTarget, CompileTarget.Function ) );
          Add( v );
        }
      }

      foreach( FieldInfo fi in analyzingType.GetFields( binding ) )
      {
        object[] attrs = externalLoad ? new object[] { new ELSynonymAttribute() } : fi.GetCustomAttributes( typeof( ELSynonymAttribute ), true );
        if ( attrs.Length != 0 )
        {
          foreach( ELSynonymAttribute attr in attrs )
          {
            string name = string.IsNullOrEmpty( attr.ELName )
                          ? fi.Name : attr.ELName;
            if ( externalLoad )
            {
              name = prefix + name;
            }
            SpecialVariable v = new SpecialVariable( name, fi, attr.SimulatedType, path, this.Scope, GetTarget( scopeTarget, attr.Target ) );
            Add( v );
          }
        }
        else if ( !externalLoad && fi.GetCustomAttributes( typeof( ELComplexSynonymAttribute ), true ).Length != 0 )
        {
          // As with properties, the nested object's members are reached through this field.
          CodeExpression subPath = new CodeFieldReferenceExpression( path, fi.Name );
          ELComplexSynonymAttribute atr = fi.GetCustomAttributes( typeof( ELComplexSynonymAttribute ), true )[0] as ELComplexSynonymAttribute;
          prefix = prefix + fi.Name + ".";
          SearchELSynonyms( subPath, fi.FieldType, false, GetTarget( scopeTarget, atr.Target ), externalLoad, prefix );
        }
      }
    }

    /// <summary>
    /// A restricted scope target wins; otherwise the member's target applies. For example, scope
    /// Function with member Everywhere gives Function, and scope Everywhere with member Function
    /// also gives Function.
    /// </summary>
    private CompileTarget GetTarget( CompileTarget scopeTarget, CompileTarget compileTarget )
    {
      if ( scopeTarget != CompileTarget.Everywhere )
      {
        return scopeTarget;
      }
      return compileTarget;
    }
  }
}
