/*
 * Turns the text of an Expression into C# source, compiles it with the CodeDOM C# provider and
 * binds the compiled type back to the expression. Translate scans the text character by character
 * and collects names, asking each NameSolver in list order to rewrite them, while numbers,
 * operators and quoted strings pass through. Generate wraps the result in a class named
 * expression, which has a constructor taking the root object and an evaluate method; every solver
 * can inject code at four scopes through Flush. CompileInternal references System.dll and the
 * subclass's extra assemblies, compiles with permissions asserted and, when loading is requested,
 * calls Expression.Body. Translate records the text that every CalculatorException raised here
 * carries.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.Expressions
{
    public abstract class Calculator
    {
        /// <summary>
        /// Solvers are asked in list order and the first whose KnownName returns true translates
        /// the name, so earlier solvers shadow later ones for the same name.
        /// </summary>
        public readonly List<NameSolver> NameSolvers = new List<NameSolver>();

        /// <summary>
        /// Text of the expression being translated; Translate sets it and every CalculatorException
        /// raised while translating or compiling appends it.
        /// </summary>
        string _currentExpression = string.Empty;

        protected Calculator(params NameSolver[] nameSolvers)
        {
            NameSolvers.AddRange(nameSolvers);
        }

        /// <summary>
        /// Assembly names referenced by the generated code in addition to System.dll;
        /// CompileInternal prefers a file of that name beside the executable.
        /// </summary>
        protected virtual string[] AdditionalAssemblies
        {
            get
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Type name written as the parameter type of the generated constructor, so the object
        /// passed to Expression.Initialize must be of this type.
        /// </summary>
        protected virtual string RootType
        {
            get
            {
                return "object";
            }
        }

        /// <summary>
        /// When true, '%' and ':' count as name characters, so text such as a:b reaches the solvers
        /// as one name.
        /// </summary>
        protected virtual bool ColonPermitted
	    {
		    get {return true;}
	    }

        /// <summary>
        /// Namespace of the generated class, taken from the runtime subclass.
        /// CompileInternalSecure2 looks up this namespace plus .expression, so it must match what
        /// Generate writes.
        /// </summary>
        string ExpressionNamespace
        {
            get { return GetType().Namespace + ".Temporary"; }
        }

        public abstract object Root { get; }

        /// <summary>
        /// Outside quotes, spaces are dropped and runs of name characters collect in acc; when a
        /// character ends a name, TranslateName rewrites the name and the character follows it into
        /// code. For example, if a solver maps x1 to T, then in "x1 &gt; 2" the '&gt;' ends x1,
        /// giving T&gt;, and the 2 left open at the end passes as a number, so the result is
        /// T&gt;2. Text between double quotes is copied unchanged.
        /// </summary>
        public virtual string Translate(string expression)
        {
            _currentExpression = expression;
            string code = string.Empty;
            string acc = string.Empty;
            // Parenthesis depth inside a name being collected as a whole call; while it is above
            // zero every character joins acc.
            int brackets = 0;
            // Previous non-space character outside quotes; a name character that comes right after
            // a digit written straight to code does not start a new name.
            char ch = ' ';
            bool inQuotes = false;
            for (int i = 0; i < expression.Length; i++)
            {
                char next = expression[i];
                if (next == '"')
                {
                    inQuotes = !inQuotes;
                    code += next.ToString();
                    ch = next;
                    continue;
                }
                else if (inQuotes)
                {
                    code += next.ToString();
                    continue;
                }
                if (next == ' ')
                {
                    // not accumulating spaces
                    continue;
                }

                // Accumulating to name
                char nextChar = (i < expression.Length - 1) ? expression[i + 1] : ' ';
                // A character joins the name in three cases: it is a name character and either a
                // name is open or the previous character was not a digit; a name is open and the
                // character is a digit, a '.', or anything at all while brackets are open; or it
                // is '/' and the name so far does not resolve.
                if ((Char.IsLetterOrDigit(next) || next == '_' || next == '.' || ((next == '%' || next == ':') && ColonPermitted))
                    && (!string.IsNullOrEmpty(acc) || '0' > ch || ch > '9')
                    || !string.IsNullOrEmpty(acc) && ('0' <= next && next <= '9' || brackets > 0 || next == '.')
                    || next == '/' && !string.IsNullOrEmpty(acc) && string.IsNullOrEmpty(TranslateName(acc, next, false))
                )
                {
                    acc += next.ToString();
                    if (next == '(')
                    {
                        brackets++;
                    }
                    else if (next == ')')
                    {
                        brackets--;
                        // When the outer bracket closes, the whole call such as f(a) is tried
                        // unless a '.' follows; if it does not resolve, collecting simply
                        // continues.
                        if (brackets == 0 && nextChar != '.')
                        {
                            string translated = TranslateName(acc, nextChar, false);
                            if (!string.IsNullOrEmpty(translated))
                            {
                                code += translated;
                                acc = string.Empty;
                            }
                        }
                    }
                    ch = next;
                    continue;
                }

                // Not appending to name
                if (string.IsNullOrEmpty(acc))
                {
                    // Nothing to translate
                    code += next.ToString();
                }
                else
                {
                    // Translating name
                    string translated = TranslateName(acc, next, false);
                    // An unresolved name followed by '(' starts collecting a whole call with
                    // brackets set to 1. One followed by '-' keeps the '-' so the longer name is
                    // tried again. Any other ending makes the name unknown.
                    if (string.IsNullOrEmpty(translated))
                    {
                        switch (next)
                        {
                            case '(':
                            case '-':
                                if (next == '(')
                                {
                                    brackets = 1;
                                }
                                acc += next.ToString();
                                break;
                            default:
                                throw new UnknownNameException(_currentExpression, acc);
                        }
                    }
                    else
                    {
                        // A resolved name is emitted with its ending character. For example, max
                        // followed by '(' becomes System.Math.Max( when the function solver claims
                        // it, and its arguments are then translated one by one.
                        code += translated + next;
                        acc = string.Empty;
                    }
                }
                ch = next;
            }
            // A name still open at the end must resolve: shouldBe is true here, so an unknown name
            // throws unless it starts with '.'.
            if (!string.IsNullOrEmpty(acc))
            {
                string translated = TranslateName(acc, ' ', true);
                code += translated;
            }
            return code;
        }

        /// <summary>
        /// Returns the solver's translation, or the name itself for numbers and for names starting
        /// with '.'. Otherwise it returns an empty string, or throws UnknownNameException when
        /// shouldBe is true.
        /// </summary>
        string TranslateName(string name, char next, bool shouldBe)
	    {
		    // The character after the name sets the NameType the solvers see: '(' gives
		    // Parameterized, '[' gives Array, and anything else gives Simple.
		    NameType GetNameType(char nextChar)
		    {
			    const char defaultChar = ' ';
			    const char parenthesisChar = '(';
			    const char bracketChar = '[';
			    switch (nextChar)
			    {
				    case parenthesisChar:
					    return NameType.Parameterized;
				    case bracketChar:
					    return NameType.Array;
				    case defaultChar:
				    default:
					    return NameType.Simple;
			    }
		    }

		    NameType nameType = GetNameType(next);
		    var solverOption = NameSolvers.OptionFind(ns => ns.KnownName(name, nameType));
            if (solverOption.IsSome)
            {
                var solver = solverOption.ValueUnsafe();
                return solver.Translate(name, nameType);
            }

            double number;
            if (double.TryParse(name, out number))
            {
                return name;
            }

            // Names beginning with '.' follow a previous result, as in a member access after a
            // call, and are passed through unchanged.
            bool partsOfCompositeExpressionPermitted = name.StartsWith(".");
		    if (shouldBe && !partsOfCompositeExpressionPermitted)
		    {
			    throw new UnknownNameException(_currentExpression, name);
		    }
			
		    if (!partsOfCompositeExpressionPermitted)
		    {
			    return string.Empty;
		    }

		    return name;
	    }

        /// <summary>
        /// Produces namespace N.Temporary { using System; public class expression { public
        /// expression(RootType root) { } public R evaluate() { return (R)(code); } } }, where R is
        /// the full name of the expression's ResultType. Each Flush call lets the solvers add lines
        /// at that spot.
        /// </summary>
        private string Generate(Expression expression)
        {
            // Translating first records the text used by later errors and fails on unknown names
            // before any source is built.
            string code = Translate(expression.Text);
            StringWriter sw = new StringWriter();
            sw.WriteLine("namespace " + ExpressionNamespace + "{");
            sw.WriteLine("using System;");
            Flush(sw, FlushScope.Namespace);
            sw.WriteLine("public class expression{");
            Flush(sw, FlushScope.Class);
            sw.WriteLine("public expression(" + RootType + " root)");
            sw.WriteLine("{");
            Flush(sw, FlushScope.Constructor);
            sw.WriteLine("}");
            sw.WriteLine("public " + expression.ResultType.FullName + " evaluate(){");
            Flush(sw, FlushScope.Function);
            // The cast forces the result to ResultType, so a BoolExpression whose text is numeric,
            // such as 1.5, fails to compile rather than failing when evaluated.
            sw.WriteLine( "return (" + expression.ResultType.FullName + ")(" + code + ");");
            sw.WriteLine("} // function");
            sw.WriteLine("} // class");
            sw.WriteLine("} // namespace");
            return sw.ToString();
        }

        /// <summary>
        /// Solvers flush in list order; an override can add its own code at any scope.
        /// </summary>
        protected virtual void Flush(TextWriter sw, FlushScope scope)
        {
            NameSolvers.ForEach(nameSolver => nameSolver.Flush(scope, sw));
        }

        /// <summary>
        /// With andLoad false the source is only compiled to check for errors and the expression is
        /// not bound. With true the assembly is built in memory and Expression.Body is called.
        /// </summary>
        internal void CompileInternal(Expression expression, bool andLoad)
        {
            string text = Generate(expression);

            var provider = new Microsoft.CSharp.CSharpCodeProvider();
            var cp = new CompilerParameters
                         {
                             GenerateInMemory = andLoad
                         };
            
            cp.ReferencedAssemblies.Add("System.dll");

            // Each extra assembly is referenced from the executable's directory when a file of
            // that name exists there; otherwise the name is passed as given and the compiler
            // resolves it.
            string dir = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\";

            foreach (string name in AdditionalAssemblies)
            {
                var path = name;
                var dllPath = System.IO.Path.Combine(dir, name);
                if (System.IO.File.Exists(dllPath))
                {
                    path = dllPath;
                }
                cp.ReferencedAssemblies.Add(path);
            }

            // Each of the three nested methods asserts one permission around the next (unmanaged
            // code, file I/O, environment) and reverts it in finally, so the compile call runs
            // with all three asserted.
            new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
            try
            {
                CompileInternalSecure(expression, text, provider, cp);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        private void CompileInternalSecure(Expression expression, string sources, Microsoft.CSharp.CSharpCodeProvider provider, CompilerParameters cp)
        {
            new FileIOPermission(PermissionState.Unrestricted).Assert();
            try
            {
                CompileInternalSecure2(expression, sources, provider, cp);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        private void CompileInternalSecure2(Expression expression, string sources, Microsoft.CSharp.CSharpCodeProvider provider, CompilerParameters cp)
        { 
            new EnvironmentPermission(PermissionState.Unrestricted).Assert();
            try
            {
                CompilerResults cr = provider.CompileAssemblyFromSource(cp, new[] {sources});
                if (cr.Errors.HasErrors)
                {
                    // Only the first error that is not a warning is reported, and
                    // CalculatorException appends the expression text.
                    throw new CalculatorException(_currentExpression, cr.Errors.Cast<CompilerError>().First(e => !e.IsWarning).ErrorText);
                }
                
                if (cp.GenerateInMemory)
                {
                    // The generated class is found by the fixed name Generate writes, and the
                    // expression is bound to its evaluate method.
                    expression.Body(cr.CompiledAssembly.GetType(ExpressionNamespace + ".expression"), "evaluate");
                }
            }
            catch (CalculatorException)
            {
                throw;
            }
            catch (Exception error)
            {
                // A CalculatorException passes through unchanged. Any other failure, including one
                // rethrown by Body, is wrapped, so callers get a single exception type carrying
                // the expression text.
                throw new CalculatorException(_currentExpression, error.Message);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        
    }
}
