/*
 * Turns precompiled code units that have no errors into one CodeDOM compile unit holding a single
 * namespace with a fixed set of imports. Each indicator, strategy or non-simple function unit
 * becomes its own class. Each simple function becomes a pair of static methods in a shared "_F_"
 * class, and imported functions become static methods of an "Imported" class. For each unit, the
 * root statement is generated in a body pass, and the statements collected in CtorBody are
 * replayed in constructor and variable-initializer passes. The current pass is kept in Pass and
 * the unit in Context, so the AST nodes that call back into Instantiate, PostProcess and the
 * Casted helpers read that shared state. Temporary symbols are cleared after each unit so they do
 * not leak into the next one.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRIRETO.Api.Values.Orders;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.Panels;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
    using AST;
    using Details;

    /// <summary>
    /// One instance serves one Generate run. Its fields carry state across units, for example the
    /// list of instantiated functions, which is never cleared.
    /// </summary>
    internal class CodeDomGenerator
    {
        #region Fields

        /// <summary>
        /// Set by DoBodyPass and DoCtorPass before they generate their statements, so every
        /// Generate call made during that walk sees which pass is running.
        /// </summary>
        public CodeDomPass Pass;

        /// <summary>
        /// Unit currently being generated. PostProcess takes the source filename from it, and
        /// GenerateClass asks it for wrapper members.
        /// </summary>
        public CodeSmallUnit Context;

        internal int SeriesOffsetRequired;

        /// <summary>
        /// Filled in Generate. TryToRemoveNamespace shortens a type name only when its whole
        /// namespace prefix is one of these entries.
        /// </summary>
        private readonly List<string> _importedNamespaces = new List<string>();
        /// <summary>
        /// Functions whose instance assignment has already been emitted. Because it is never
        /// cleared, an instance emitted for one unit is skipped for every later unit in the same
        /// run.
        /// </summary>
        private readonly List<FunctionInstance> _instantiated = new List<FunctionInstance>();
        private readonly bool _linePragmas;
        private readonly string _namespace;
        /// <summary>
        /// Statements replayed by DoCtorPass. Generate clears it before each unit so one unit's
        /// initializers are not emitted into the next.
        /// </summary>
        internal List<AST.Statement> CtorBody = new List<AST.Statement>();
        /// <summary>
        /// Initialization method of the class being generated, replaced at the start of each
        /// GenerateClass. Instantiate and the symbol loops append assignments to it.
        /// </summary>
        private CodeMemberMethod _initialization;
        /// <summary>
        /// Root statement of the current unit, walked by DoBodyPass.
        /// </summary>
        private AST.Statement _root;
        private readonly IReadOnlyList<ImportedFunction> _importedFunctions;
        private readonly IReadOnlyList<CodeSmallUnit> _units;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores its arguments; all generation happens later in Generate. A null
        /// importedFunctions is treated as "no imported functions" throughout.
        /// </summary>
        public CodeDomGenerator(string Namespace, IReadOnlyList<CodeSmallUnit> units, bool linePragmas, IReadOnlyList<ImportedFunction> importedFunctions)
        {
            _namespace = Namespace;
            _units = units;
            _linePragmas = linePragmas;
            _importedFunctions = importedFunctions;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the namespace and its imports, then generates each eligible unit. Next come the
        /// "_F_" helpers, the strategy imports, the "Imported" class, and finally a link comment
        /// listing the assemblies of the imported functions.
        /// </summary>
        public CodeCompileUnit Generate()
        {
            var cu = new CodeCompileUnit();
            var ns = new CodeNamespace(_namespace);

            // Distinct keeps a namespace shared by several of these types from being imported
            // twice.
            _importedNamespaces.AddRange(new[]
            {
                typeof(XmlSerializableAttribute).Namespace,
                typeof(StoredColor).Namespace,
                typeof(ELHistoryUsedAttribute).Namespace,
                typeof(ExpressedParameterSeries).Namespace,
                typeof(DataSeries).Namespace,
                typeof(AreaScale).Namespace,
                typeof(Series).Namespace,
                typeof(double).Namespace,
                typeof(CategoryAttribute).Namespace,
                ELCompiler.RootIndicatorType.Namespace
            }.Distinct());

            foreach (var namesp in _importedNamespaces)
            {
                ns.Imports.Add(new CodeNamespaceImport(namesp));
            }

            cu.Namespaces.Add(ns);

            // Static holder for simple-function methods. It is added to the namespace only if at
            // least one member ends up in it.
            var wrapper = new CodeTypeDeclaration("_F_") {Attributes = MemberAttributes.Public | MemberAttributes.Static};
            bool haveStrategy = false;
            // Units that are not precompiled, or that have errors, are skipped entirely and
            // produce no code.
            foreach (var unit in _units.Where(un => (un.Precompiled && !un.Errors.HasErrors)))
            {
                CtorBody.Clear();
                try
                {
                    // GenerateSimpleFunction is an iterator, so its whole body runs while this
                    // foreach enumerates it. That keeps it inside the try, so temp variables are
                    // cleared only after both methods are built.
                    if (unit.Target == CompileTarget.Function && unit.IsSimpleFunction)
                    {
                        foreach (var m in GenerateSimpleFunction(unit))
                        {
                            wrapper.Members.Add(m);
                        }
                    }
                    else
                    {
                        // Classes go straight into the namespace. Only strategies set the flag
                        // that later adds the order and signal imports.
                        ns.Types.Add(GenerateClass(unit));
                        if (unit.Target == CompileTarget.Strategy)
                        {
                            haveStrategy = true;
                        }
                    }
                }
                finally
                {
                    // Temporary variables are local to one code unit.
                    // Therefore they must not be available in subsequent codeunits.
                    unit.SymTable.ClearTempVariables();
                }
            }

            if (wrapper.Members.Count > 0)
            {
                // The Indicator property returns CustomIndicator.CurrentContext cast to
                // CustomIndicator, giving static simple-function code access to the running
                // indicator.
                CodeTypeReference customIndicatorReference = new CodeTypeReference(typeof(CustomIndicator).Name);
                CodeMemberProperty indicatorProperty = new CodeMemberProperty { Name = "Indicator", Type = customIndicatorReference, Attributes = MemberAttributes.Public | MemberAttributes.Static };
                indicatorProperty.GetStatements.Add(new CodeMethodReturnStatement(new CodeCastExpression(customIndicatorReference,
                    new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(customIndicatorReference), "CurrentContext"))));
                wrapper.Members.Add(indicatorProperty);

                // Generic iff(condition, trueExpr, falseExpr) returns trueExpr when condition is
                // true and falseExpr otherwise. Since both values are method arguments, C#
                // evaluates both before the call, unlike the ?: operator.
                CodeTypeReference genericType = new CodeTypeReference("T");
                CodeMemberMethod iffMethod = new CodeMemberMethod { Name = "iff", Attributes = MemberAttributes.Public | MemberAttributes.Static, ReturnType = genericType };
                iffMethod.TypeParameters.Add(genericType.BaseType);
                iffMethod.Comments.Add(new CodeCommentStatement("Workaround for missing construction (condition?trueExpr:falseExpr) in CodeDOM"));
                iffMethod.Parameters.Add(new CodeParameterDeclarationExpression(new CodeTypeReference(typeof(bool).Name), "condition"));
                iffMethod.Parameters.Add(new CodeParameterDeclarationExpression(genericType, "trueExpr"));
                iffMethod.Parameters.Add(new CodeParameterDeclarationExpression(genericType, "falseExpr"));
                iffMethod.Statements.Add(new CodeConditionStatement(new CodeArgumentReferenceExpression("condition"), new CodeStatement[] { new CodeMethodReturnStatement(new CodeArgumentReferenceExpression("trueExpr")) }, new CodeStatement[] { new CodeMethodReturnStatement(new CodeArgumentReferenceExpression("falseExpr")) }));
                wrapper.Members.Add(iffMethod);

                ns.Types.Add(wrapper);
            }

            // OrderType and SignalFlags namespaces are needed only by strategy code, so they are
            // imported only when a strategy class was generated.
            if (haveStrategy)
            {
                ns.Imports.Add(new CodeNamespaceImport(typeof(OrderType).Namespace));
                ns.Imports.Add(new CodeNamespaceImport(typeof(SignalFlags).Namespace));
            }

            GenerateImportClass(ns);

            // Collects one assembly location per imported function, keeping any duplicates. With
            // two functions from a.dll and b.dll, the namespace comment reads LinkDirective
            // followed by " a.dll, b.dll". With none, no comment is added.
            var dlls = (_importedFunctions ?? new List<ImportedFunction>()).Select((function) => { return function.Context.AssemblyLocation; }).ToList();
            if (dlls.Any())
            {
                ns.Comments.Add(new CodeCommentStatement(TorlafenCompiler.LinkDirective + " " + String.Join(", ", dlls)));
            }

            return cu;
        }

        /// <summary>
        /// Called back during generation for each referenced function instance. IndexOf uses
        /// Equals, so a function already in _instantiated gets no second assignment.
        /// </summary>
        internal void Instantiate(FunctionInstance fi)
        {
            // Instantiate only those functions that are referenced in the code,
            // not all functions in namespace:
            if (_instantiated.IndexOf(fi) == -1)
            {
                // A null result is not recorded, so a later call for the same function tries
                // again. A non-null result must be a CodeObjectCreateExpression, or the cast below
                // throws InvalidCastException.
                CodeExpression fex = fi.GenerateInstance();
                if (fex != null)
                {
                    _instantiated.Add(fi);
                    TryToRemoveNamespace(((CodeObjectCreateExpression)fex).CreateType);
                    fex = RTInfo.Dependents_Add(fex, false);
                    // The assignment targets the field named NameNET with no target object, and it
                    // is appended to the current class's initialization method.
                    CodeAssignStatement faexf = new CodeAssignStatement(new CodeFieldReferenceExpression(null, fi.NameNET), fex);

                    _initialization.Statements.Add(faexf);
                }
            }
        }
        /// <summary>
        /// Changes the reference in place and also returns it, so calls can be nested. With "A.B"
        /// imported, "A.B.C" becomes "C". With only "A" imported, "A.B.C" stays unchanged, because
        /// the full prefix before the last dot must match. A name without a dot is left as is.
        /// </summary>
        internal CodeTypeReference TryToRemoveNamespace(CodeTypeReference codeTypeReference)
        {
            var typeName = codeTypeReference.BaseType;
            var lastDotIndex = typeName.LastIndexOf('.');
            if (lastDotIndex > -1)
            {
                var nameSpace = typeName.Substring(0, lastDotIndex);
                if (_importedNamespaces.Contains(nameSpace))
                {
                    codeTypeReference.BaseType = codeTypeReference.BaseType.Substring(lastDotIndex + 1);
                }
            }
            return codeTypeReference;
        }

        internal T PostProcess<T>(T codeStatement, AST.Statement astStat) where T : CodeStatement
        {
            if (_linePragmas && astStat.SourceSpan.Start.Line > 0)
            {
                codeStatement.LinePragma = new CodeLinePragma(Context.SourceFilename, astStat.SourceSpan.Start.Line);
            }
            return codeStatement;
        }

        /// <summary>
        /// Integer numeric constants are emitted as they are. Every other expression, including a
        /// non-integer constant such as 2.5, is wrapped as (int)(expr).
        /// </summary>
        internal CodeExpression CastedToInt(Expression e)
        {
            var expr = e.Generate(this);
            var numExpr = e as NumericConstExpression;
            if (numExpr == null || !numExpr.IsInteger)
            {
                expr = new CodeCastExpression(typeof(int), expr);
            }
            return expr;
        }

        /// <summary>
        /// Bool constants, and bool expressions that are not indexed, are emitted unchanged.
        /// Anything else, including an indexed bool expression, becomes (expr != 0).
        /// </summary>
        internal CodeExpression CastedToBool(Expression e)
        {
            var expr = e.Generate(this);
            if (!(e is BoolConstExpression) && (e.Type.PrimitiveType != PrimitiveType.Bool || e is IndexedExpression))
            {
                expr = new CodeBinaryOperatorExpression(expr, CodeBinaryOperatorType.IdentityInequality, new CodePrimitiveExpression(0));
            }
            return expr;
        }

        /// <summary>
        /// No conversion is emitted when the target equals the source type, is void, or is a base
        /// class of the source. Otherwise the checks run in this order: int, bool, implicit
        /// operator, Color, then a plain cast.
        /// </summary>
        internal CodeExpression CastedTo(Expression e, Type castToType)
        {
            var ut = e.Type.TypeNET;
            if (castToType != ut && castToType != typeof(void) && !ut.IsSubclassOf(castToType))
            {
                if (castToType == typeof(int))
                {
                    return CastedToInt(e);
                }
                if (castToType == typeof(bool))
                {
                    return CastedToBool(e);
                }
                // Only public static op_Implicit methods declared on the source type are found. An
                // implicit operator declared on the target type is not found here, so a cast is
                // emitted instead.
                foreach (var mi in ut.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    // Does type conversion operator exist?
                    if (mi.ReturnType == castToType && mi.Name == "op_Implicit")
                    {
                        return e.Generate(this);
                    }
                }
                if (castToType == typeof(Color))
                {
                    // Colors are built from the value cast to int, through
                    // RTInfo.ConvertIntToColor.
                    return RTInfo.ConvertIntToColor(CastedToInt(e));
                }
                var expr = e.Generate(this);
                if (castToType == typeof(Series) && ut == typeof(StoredColor))
                {
                    expr = new CodeCastExpression(typeof(double).Name, expr); // Happens only for Int.
                }
                // Casts use the short type name, so they compile only if the target type's
                // namespace is imported.
                return new CodeCastExpression(castToType.Name, expr);
            }
            return e.Generate(this);
        }


        /// <summary>
        /// Builds the class for an indicator, strategy or non-simple function. The order matters:
        /// main method from the body pass, then the constructor or initialization pass, then field
        /// declarations, then instance assignments, then target-specific members.
        /// </summary>
        private CodeTypeDeclaration GenerateClass(CodeSmallUnit unit)
        {
            // The passes below and the AST callbacks read Context and _root, so both must be set
            // first.
            Context = unit;
            _root = unit.Statement;
            string Name = unit.NameNET;

            // Binary search requires sorted array
            unit.DebugWatchList.Sort();

            // Have function with the same name: suffixing unit ..
            if (unit.Target != CompileTarget.Function && _units.Any(u => u.NameNET == Name && u.Target == CompileTarget.Function))
            {
                switch (unit.Target)
                {
                    case CompileTarget.Indicator:
                        Name += "Indicator";
                        break;
                    case CompileTarget.Strategy:
                        Name += "Strategy";
                        break;
                }
                string uniqueName = Name;
                int i = 1;
                while (_units.Any((u) => u.NameNET == uniqueName))
                {
                    uniqueName = Name + i.ToString();
                    i++;
                }
                Name = uniqueName;
            }

            // Indicators and strategies override Reinitialize; functions override Initialize. The
            // main method name also depends on the target.
            string InitializationMethodName = "Reinitialize", MainMethodName;
            Type BaseTypeName;
            switch (unit.Target)
            {
                case CompileTarget.Function:
                    BaseTypeName = ELCompiler.RootFunctorType;
                    MainMethodName = "PerformCalculations";
                    InitializationMethodName = "Initialize";
                    break;
                case CompileTarget.Indicator:
                    // An indicator with no plotters that is marked as a colorer derives from the
                    // colorer base; every other indicator derives from the indicator base.
                    if (unit.Plotters.Empty && unit.Colorer)
                    {
                        BaseTypeName = ELCompiler.RootColorerType;
                    }
                    else
                    {
                        BaseTypeName = ELCompiler.RootIndicatorType;
                    }
                    MainMethodName = "Calculate";
                    break;
                case CompileTarget.Strategy:
                    BaseTypeName = ELCompiler.RootStrategyType;
                    MainMethodName = "Process";
                    break;
                default:
                    throw new Exception("Unknown target: " + unit.Target);
            }
            CodeTypeDeclaration  functorClass = new CodeTypeDeclaration(Name);
            functorClass.IsClass = true;
            functorClass.Attributes = MemberAttributes.Public;

            functorClass.BaseTypes.Add(TryToRemoveNamespace(new CodeTypeReference(BaseTypeName)));
            if (unit.Target == CompileTarget.Function && unit.HistoryUsed)
            {
                CodeAttributeDeclaration historyUsedAttribute = new CodeAttributeDeclaration(TryToRemoveNamespace(new CodeTypeReference(typeof(ELHistoryUsedAttribute))));
                functorClass.CustomAttributes.Add(historyUsedAttribute);
            }
            // The main method is protected override. Its body pass runs before the constructor
            // passes below, which replay CtorBody.
            CodeMemberMethod mainMethod = new CodeMemberMethod();
            mainMethod.Name = MainMethodName;
            mainMethod.Attributes = MemberAttributes.Family | MemberAttributes.Override;
            mainMethod.Statements.AddRange(DoBodyPass());
            functorClass.Members.Add(mainMethod);
            // A fresh initialization method for this class. Instantiate calls made after this
            // point add to it.
            _initialization = new CodeMemberMethod();
            // Functions get a public constructor whose parameters are the unit's inputs, with
            // namespaces stripped. The constructor pass writes into that constructor instead of
            // into the initialization method.
            if (unit.Target == CompileTarget.Function)
            {
                // Each code unit may have main method with different args, so let 
                // users instantiate these functors with any args they like, and let
                // them, for example, pass these args to ELFormulaFunctor.Func<T>(args)
                CodeConstructor initConst = new CodeConstructor();
                initConst.Attributes = MemberAttributes.Public;

                List<CodeArgumentReferenceExpression> argList = new List<CodeArgumentReferenceExpression>();
                foreach (CodeParameterDeclarationExpression codeInput in unit.SymTable.GetCodeDomInputs(true))
                {
                    TryToRemoveNamespace(codeInput.Type);
                    initConst.Parameters.Add(codeInput);
                    argList.Add(new CodeArgumentReferenceExpression(codeInput.Name));
                }
                DoCtorPass(CodeDomPass.Constructor, initConst.Statements);
                
                functorClass.Members.Add(initConst);
            }
            else
            {
                DoCtorPass(CodeDomPass.Constructor, _initialization.Statements);
            }

            _initialization.Name = InitializationMethodName;
            // The override must match the base method's accessibility: protected if the base is
            // family, public otherwise. GetMethod must find the named method on the base type, or
            // the Attributes access below throws.
            MethodInfo baseInitMethodInfo = BaseTypeName.GetMethod(InitializationMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // MemberAttributes: Implies translation into Modifiers
            _initialization.Attributes = MemberAttributes.Override;
            if ((baseInitMethodInfo.Attributes & MethodAttributes.Family) == MethodAttributes.Family)
            {
                _initialization.Attributes |= MemberAttributes.Family;
            }
            else
            {
                _initialization.Attributes |= MemberAttributes.Public;
            }

            functorClass.Members.Add(_initialization);

            // When the initializer will be run (during compilation or deserialization)
            // all the ParameterSeries and their ExpressedParameters are to be filled.
            DoCtorPass(CodeDomPass.VarInitializer, _initialization.Statements);

            // Adds a member for each symbol that has a CodeDOM declaration. Inputs of non-function
            // units become public, editor-visible fields in the "Data" category, typed by their
            // editable type.
            foreach (var symbol in unit.SymTable)
            {
                var sm = symbol.GetCodeDomDeclaration();
                if (sm != null)
                {
                    var member = sm as CodeMemberField;
                    if (member != null)
                    {
                        if (unit.Target != CompileTarget.Function && symbol is Input)
                        {
                            var input = symbol as Input;
                            member.Attributes |= MemberAttributes.Public;
                            // NOTE: The attribute is actually needed just for Indicator. Functor's inputs are "passed"
                            //       in ctor args and then they are deserialized by DeserializationCompilerInfo.Store().
                            //       But the attribute is needed both in Indicator and Functor for Editor's sake -- Editor
                            //       needs to know these fields are item properties (ie. with XmlSerializableAttribute).
                            member.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(XmlSerializableAttribute).Name)));
                            member.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(CategoryAttribute).Name),
                                new CodeAttributeArgument(new CodePrimitiveExpression("Data"))));

                            var fieldType = input.EditableType;
                            member.Type = new CodeTypeReference(fieldType.Name);

                            CodeExpression initExpression = null;
                            // Primitive-typed inputs keep whatever initializer
                            // GetCodeDomDeclaration gave them. Non-primitive inputs get a string
                            // of the initial value for ExpressedParameter types, the generated
                            // initial expression otherwise, or a new instance when there is no
                            // initial value.
                            if (!fieldType.IsPrimitive)
                            {
                                if (input.Initial != null)
                                {
                                    if (fieldType.Name.StartsWith("ExpressedParameter"))
                                    {
                                        initExpression = new CodePrimitiveExpression(input.Initial.ToString());
                                    }
                                    else
                                    {
                                        initExpression = input.Initial.Generate(this);
                                    }
                                }
                                else
                                {
                                    initExpression = new CodeObjectCreateExpression(fieldType.Name);
                                }
                            }
                            if (initExpression != null)
                            {
                                member.InitExpression = initExpression;
                            }
                        }
                        // This is why the watch list is sorted above. The Debug attribute uses the
                        // full type name, and only member.Type, not the attribute, is passed to
                        // TryToRemoveNamespace.
                        if (unit.DebugWatchList.BinarySearch(symbol.Name) > -1)
                        {
                            member.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(DebugAttribute).FullName)));
                        }
                        TryToRemoveNamespace(member.Type);
                    }
                    try
                    {
                        // A symbol whose name matches any base-type instance member gets the new
                        // modifier. If the lookup throws for any reason, the modifier is added
                        // anyway.
                        if (BaseTypeName.GetMember(symbol.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Length > 0)
                        {
                            sm.Attributes |= MemberAttributes.New;
                        }
                    }
                    catch
                    {
                        sm.Attributes |= MemberAttributes.New;
                    }
                    functorClass.Members.Add(sm);
                }
            }
            // Emits an initialization assignment for each function instance not yet in
            // _instantiated, and a new instance for each series-typed built-in variable.
            foreach (var symbol in unit.SymTable)
            {
                var fi = symbol as FunctionInstance;
                CodeExpression fex = null;
                if (fi != null)
                {
                    if (_instantiated.IndexOf(fi) == -1)
                    {
                        fex = fi.GenerateInstance();
                    }
                }
                else if (symbol is BuiltinVariable && (symbol as BuiltinVariable).Type.ComplexType == ComplexType.Series)
                {
                    // To override any possible initializations from base indicator (eg. ELPlot.Plotters):
                    fex = new CodeObjectCreateExpression(symbol.TypeNET);
                }
                if (fex != null)
                {
                    // Do not use namespaces for type declaration (we use them in single functions, but not in strategies')
                    TryToRemoveNamespace(((CodeObjectCreateExpression)fex).CreateType);
                    fex = RTInfo.Dependents_Add(fex, false);
                    CodeAssignStatement faexf = new CodeAssignStatement(new CodeFieldReferenceExpression(null, symbol.NameNET), fex);
                    _initialization.Statements.Add(faexf);
                }
            }

            // When imported functions exist, each initialization run points Imported.Input at this
            // class's InputData, so the static imported methods read the current input series.
            if (_importedFunctions != null && _importedFunctions.Count > 0) _initialization.Statements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeTypeReferenceExpression("Imported"), "Input"), new CodeFieldReferenceExpression(null, "InputData")));

            functorClass.Members.AddRange(new List<CodeTypeMember>(Context.GetWrappers(this)).ToArray());

            // Only functions marked mutable get the ELMutable attribute. Indicators and strategies
            // get their attributes and extra members from the helpers below.
            switch (unit.Target)
            {
                case CompileTarget.Function:
                    if (unit.IsMutable)
                    {
                        functorClass.CustomAttributes.Add(new CodeAttributeDeclaration(typeof(ELMutable).Name));
                    }
                    break;
                case CompileTarget.Indicator:
                    IndicatorRelatedGeneration(unit, functorClass);
                    break;
                case CompileTarget.Strategy:
                    StrategyRelatedGeneration(unit, functorClass);
                    break;
            }

            return functorClass;
        }

        /// <summary>
        /// Tags the class with its EL name. The extra public constructor that sets
        /// IntrabarOrderGeneration is emitted only when the unit asks for it.
        /// </summary>
        private void StrategyRelatedGeneration(CodeSmallUnit unit, CodeTypeDeclaration functorClass)
        {
            CodeAttributeDeclaration strategyAttribute = new CodeAttributeDeclaration(new CodeTypeReference(typeof(StrategyAttribute).Name), new CodeAttributeArgument(new CodePrimitiveExpression(unit.NameEL)));
            functorClass.CustomAttributes.Add(strategyAttribute);

            if (!unit.IntrabarOrderGeneration) return; // save memory
            CodeConstructor initConst = new CodeConstructor();
            initConst.Statements.Add(new CodeAssignStatement(
                new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "IntrabarOrderGeneration"),
                new CodePrimitiveExpression(true)));
            initConst.Attributes = MemberAttributes.Public;
            functorClass.Members.Add(initConst);
        }

        /// <summary>
        /// Attribute arguments are the EL name, the short name (falling back to the .NET name), the
        /// category (falling back to "Imported"), and a scale. The scale is None when the emitted
        /// base type's name equals the colorer type's simple name and StockAll otherwise, with
        /// SourceScale set to Stock.
        /// </summary>
        private void IndicatorRelatedGeneration(CodeSmallUnit unit, CodeTypeDeclaration functorClass)
        {
            CodeAttributeDeclaration tsIndicatorAttribute = new CodeAttributeDeclaration(new CodeTypeReference(typeof(TimeSeriesAttribute).Name),
                new CodeAttributeArgument(new CodePrimitiveExpression(unit.NameEL)),
                new CodeAttributeArgument(new CodePrimitiveExpression(string.IsNullOrEmpty(unit.ShortName) ? unit.NameNET : unit.ShortName)),
                new CodeAttributeArgument(new CodePrimitiveExpression(string.IsNullOrEmpty(unit.Category) ? "Imported" : unit.Category)),
                new CodeAttributeArgument(RTInfo.GetEnum((functorClass.BaseTypes[0].BaseType == ELCompiler.RootColorerType.Name) ? AreaScale.None : AreaScale.StockAll)),
                new CodeAttributeArgument("SourceScale", RTInfo.GetEnum(AreaScale.Stock)));
            functorClass.CustomAttributes.Add(tsIndicatorAttribute);

            List<CodeExpression> listOfSubseries = new List<CodeExpression>();

            // Each plotter becomes a DataSeries owned by this instance, with its name and a
            // ChartStyle built from the plotter's chart type, color, width and marker style.
            foreach (SubseriesDef i in unit.Plotters)
            {
                var dfex = new CodeObjectCreateExpression(new CodeTypeReference(typeof(DataSeries).Name),
                        new CodeThisReferenceExpression(),
                        new CodePrimitiveExpression(i.Name),
                        new CodeObjectCreateExpression(typeof(ChartStyle).Name,
                            RTInfo.GetEnum(i.Properties.ChartType),
                            RTInfo.GetColor((Color)i.Properties.Color),
                            new CodePrimitiveExpression(i.Properties.Width),
                            RTInfo.GetEnum(i.Properties.MarkerStyle))
                );
                listOfSubseries.Add(dfex);
            }
            // One extra DataSeries named "Colorer" or "Fake" is appended. For example, a colorer
            // with two plots yields three subseries, and a non-colorer with no plots yields one
            // "Fake" series.
            if (unit.Plotters.Empty || unit.Colorer)
            {
                // Added when plots list is empty or as default colorer detector.
                var fakeEx = new CodeObjectCreateExpression(new CodeTypeReference(typeof(DataSeries).Name),          
                            new CodeThisReferenceExpression(), 
                            new CodePrimitiveExpression(unit.Colorer ? "Colorer" : "Fake"),
                            new CodePrimitiveExpression(false));
                listOfSubseries.Add(fakeEx);
            }

            // The protected DefaultSubseries override builds a new array on every get.
            CodeMemberProperty property = new CodeMemberProperty();
            property.Attributes = MemberAttributes.Family | MemberAttributes.Override;
            property.Type = new CodeTypeReference(typeof(DataSeries).MakeArrayType().Name);
            property.Name = "DefaultSubseries";
            property.GetStatements.Add(new CodeMethodReturnStatement(
                new CodeArrayCreateExpression(property.Type, listOfSubseries.ToArray())));
            functorClass.Members.Add(property);

            // Colorer units also override IsColorer to return true.
            if (unit.Colorer)
            {
                CodeMemberProperty isColorerMethod = new CodeMemberProperty();
                isColorerMethod.Attributes = MemberAttributes.Family | MemberAttributes.Override;
                isColorerMethod.Type = new CodeTypeReference(typeof(bool).Name);
                isColorerMethod.Name = "IsColorer";
                isColorerMethod.GetStatements.Add(new CodeMethodReturnStatement(new CodePrimitiveExpression(true)));
                functorClass.Members.Add(isColorerMethod);
            }
        }

        /// <summary>
        /// Lazy iterator, so nothing happens until enumeration. It yields a static method returning
        /// double, then an overload that also takes a numeric ret_value and returns it.
        /// </summary>
        private IEnumerable<CodeMemberMethod> GenerateSimpleFunction(CodeSmallUnit unit)
        {
            Context = unit;
            _root = unit.Statement;

            var body = new CodeMemberMethod();
            body.Name = unit.NameNET;
            body.Attributes = MemberAttributes.Public | MemberAttributes.Static;

            // Marks the unit's return-value symbol as simple before the body pass, so its code is
            // generated for a local variable rather than a field.
            if (unit.SymTable.LookupName(unit.NameEL, false, true) is ReturnValue retvalSymbol)
            {
                retvalSymbol.SimpleReturnValue = true;
            }
            var bodyBody = new CodeStatementCollection();

            // The body pass runs first and is kept aside. The constructor and initializer passes
            // then fill bodyTemp, and the body is appended after them.
            bodyBody.AddRange(DoBodyPass());

            var bodyTemp = new CodeStatementCollection();
            DoCtorPass(CodeDomPass.Constructor, bodyTemp);
            DoCtorPass(CodeDomPass.VarInitializer, bodyTemp);
            bodyTemp.AddRange(bodyBody);

            List<CodeExpression> args = new List<CodeExpression>();

            // Inputs become method parameters. args mirrors their names so the overload can
            // forward them in the same order.
            foreach (CodeParameterDeclarationExpression codeInput in unit.SymTable.GetCodeDomInputs(true))
            {
                TryToRemoveNamespace(codeInput.Type);
                body.Parameters.Add(codeInput);
                args.Add(new CodeArgumentReferenceExpression(codeInput.Name));
            }

            foreach (var symbol in unit.SymTable)
            {
                if (!(symbol is Input))
                {
                    var member = symbol.GetCodeDomDeclaration() as CodeMemberField;
                    if (member != null)
                    {
                        TryToRemoveNamespace(member.Type);
                        CodeVariableDeclarationStatement codevars = new CodeVariableDeclarationStatement(member.Type, member.Name);
                        codevars.StartDirectives.AddRange(member.StartDirectives);
                        codevars.EndDirectives.AddRange(member.EndDirectives);
                        codevars.LinePragma = member.LinePragma;
                        body.Statements.Add(codevars);
                        if (codevars.Name == "ret_value")
                        {
                            codevars.InitExpression = new CodePrimitiveExpression(0);
                        }
                    }
                }
            }

            // Every function instance is assigned here with no deduplication and no null check. A
            // null or non-object-creation result makes the cast throw.
            foreach (var symbol in unit.SymTable)
            {
                var fi = symbol as FunctionInstance;
                if (fi != null)
                {
                    var fex = fi.GenerateInstance();
                    TryToRemoveNamespace(((CodeObjectCreateExpression)fex).CreateType);
                    CodeAssignStatement faexf = new CodeAssignStatement(new CodeVariableReferenceExpression(fi.NameNET), fex);
                    body.Statements.Add(faexf);
                }
            }
            // Doing init first, then the body:
            body.Statements.AddRange(bodyTemp);


            body.ReturnType = new CodeTypeReference(typeof(double).Name);
            body.Statements.Add(new CodeMethodReturnStatement(new CodeVariableReferenceExpression("ret_value")));
            yield return body;

            // An overload that also stores the result in a numeric ret_value
            var eRef = new CodeTypeReference(typeof(numeric).Name);
            var overloadBody = new CodeMemberMethod
            {
                Name = unit.NameNET,
                Attributes = MemberAttributes.Public | MemberAttributes.Static,
                ReturnType = eRef
            };

            // The overload takes the same parameters plus ret_value. For inputs (a, b) it runs
            // ret_value.Value = Name(a, b) and returns ret_value.
            overloadBody.Parameters.AddRange(body.Parameters);
            overloadBody.Parameters.Add(new CodeParameterDeclarationExpression(eRef, "ret_value"));

            overloadBody.Statements.Add(new CodeAssignStatement(
                    new CodePropertyReferenceExpression(new CodeVariableReferenceExpression("ret_value"), "Value"),
                    new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(null, unit.NameNET), args.ToArray())));

            overloadBody.Statements.Add(new CodeMethodReturnStatement(new CodeVariableReferenceExpression("ret_value")));


            yield return overloadBody;
        }

        /// <summary>
        /// Sets Pass to Body before walking _root. The statements are collected immediately, so the
        /// pass is done when this returns.
        /// </summary>
        private CodeStatementCollection DoBodyPass()
        {
            CodeStatementCollection result = new CodeStatementCollection();
            Pass = CodeDomPass.Body;
            foreach (var statementAst in _root.Generate(this))
            {
                result.Add(statementAst);
            }
            return result;
        }

        /// <summary>
        /// Each call generates the same CtorBody statements again under the pass given. The caller
        /// picks which collection receives them.
        /// </summary>
        private void DoCtorPass(CodeDomPass pass, CodeStatementCollection coll)
        {
            Pass = pass;
            foreach (var st in CtorBody)
            {
                foreach (var s in st.Generate(this))
                {
                    coll.Add(s);
                }
            }
        }

        /// <summary>
        /// Emitted only when imported functions exist. The sealed "Imported" class holds the static
        /// Input series set by each class's initialization, plus one static method per imported
        /// function.
        /// </summary>
        private void GenerateImportClass(CodeNamespace nmspace)
        {
            if (_importedFunctions == null || _importedFunctions.Count == 0) return;

            CodeTypeDeclaration importClass = new CodeTypeDeclaration("Imported")
            {
                IsClass = true,
                Attributes = MemberAttributes.Public,
                TypeAttributes = System.Reflection.TypeAttributes.Sealed
            };

            importClass.Members.Add(new CodeMemberField(TryToRemoveNamespace(new CodeTypeReference(typeof(Series))), "Input") { Attributes = MemberAttributes.Public | MemberAttributes.Static });
            importClass.Members.AddRange((from function in _importedFunctions select GetCodeMemberMethod(function)).Cast<CodeTypeMember>().ToArray());

            nmspace.Types.Add(importClass);
        }

        /// <summary>
        /// The return type is ISeriesArray when the imported context has more than one subseries
        /// and Series otherwise. The called method name gets an "M" suffix in that case.
        /// </summary>
        private CodeMemberMethod GetCodeMemberMethod(ImportedFunction function)
        {
            // NOTE: The ExternalCode classes are readonly/static, thus they can have 
            //       only one (global) instance! [There is no context in formulas!]
            var funcBody = new CodeMemberMethod
            {
                Attributes = MemberAttributes.Public | MemberAttributes.Static,
                Name = function.NameNET,
                // Use array if function has multiple subseries (Context):
                ReturnType = TryToRemoveNamespace(new CodeTypeReference(function.Context.Subseries.Count > 1 ? typeof(ISeriesArray) : typeof(Series)))
            };

            funcBody.CustomAttributes.Add(new CodeAttributeDeclaration(TryToRemoveNamespace(new CodeTypeReference(typeof(DescriptionAttribute))), new CodeAttributeArgument(new CodePrimitiveExpression(function.Context.GetFormulaDescription()))));

            // Each aggregator except "Input" becomes a parameter. Every aggregator, including
            // "Input", becomes an argument by name, and "Input" resolves to the static
            // Imported.Input field. For aggregators Input and Length, the method takes (Length)
            // and passes (Input, Length).
            var inputs = function.Context.PropFieldAggregators;
            CodeExpression[] parameterExpressions = new CodeExpression[inputs.Count];
            int i = 0;
            foreach (var propAgg in inputs)
            {
                // Input property already has Series parameter:
                if (propAgg.Name != "Input")
                {
                    var fieldTypeName = Tools.GetSimplifiedType(propAgg.Type);
                    funcBody.Parameters.Add(new CodeParameterDeclarationExpression(fieldTypeName, propAgg.Name));
                }
                parameterExpressions[i++] = new CodeVariableReferenceExpression(propAgg.Name);
            }

            var methodName = "GetIndicator" + (function.Context.Subseries.Count > 1 ? "M" : String.Empty);
            // Returns CustomIndicatorInternal.CurrentContext.GetIndicator or GetIndicatorM, called
            // with the context's type as the generic type argument.
            funcBody.Statements.Add(new CodeMethodReturnStatement(
                new CodeMethodInvokeExpression(
                    new CodeMethodReferenceExpression(new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(TryToRemoveNamespace(new CodeTypeReference(typeof(CustomIndicatorInternal)))), "CurrentContext"),
                    methodName, TryToRemoveNamespace(function.Context.GetCodeTypeReference())),
                parameterExpressions)));

            return funcBody;
        }
        #endregion
    }
}
