/*
 * Loads the TA-Lib .NET library (TA-Lib-Core.dll beside the charts assembly; it is not shipped, so
 * without it there are no TA-Lib indicators) and turns its functions into chart indicators: each
 * function of its Core class that returns a RetCode and takes double[] prices becomes a
 * TALibBaseWrapper subclass, built at run time, whose public fields are the function's optIn
 * arguments; the candlestick patterns (Cdl*) become one TALibBaseCandlestick subclass with a
 * switch for each pattern. The indicators are registered like the built-in ones (category "TA Lib").
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.TALib
{
    internal interface ITALibLoader
    {
        /// <summary>TA-Lib's class of functions, or null while the library is not loaded.</summary>
        Type TypeCoreClass { get; }

        void Load();

        /// <summary>The function an indicator built by Load stands for (by the function's metadata token), or null.</summary>
        TALibMethod GetMethod(int metadataToken);

        /// <summary>The inputs, arguments and results of a TA-Lib function; null for a function of other inputs than double[] prices.</summary>
        TALibMethod CreateMethod(MethodInfo method);
    }

    internal class TALibLoader : ITALibLoader
    {
        internal const string AssemblyFileName = "TA-Lib-Core.dll";
        private const string CoreTypeName = "TicTacTec.TA.Library.Core";

        private readonly ICreateTimeSeriesContext _createTimeSeriesContext;
        private readonly IRegisterTimeSeriesContext _registerTimeSeriesContext;
        private readonly Dictionary<int, TALibMethod> _methods = new Dictionary<int, TALibMethod>();

        public TALibLoader(ICreateTimeSeriesContext createTimeSeriesContext, IRegisterTimeSeriesContext registerTimeSeriesContext)
        {
            _createTimeSeriesContext = createTimeSeriesContext;
            _registerTimeSeriesContext = registerTimeSeriesContext;
        }

        public Type TypeCoreClass { get; private set; }

        public void Load()
        {
            var path = Path.Combine(Path.GetDirectoryName(typeof(TALibLoader).Assembly.Location) ?? string.Empty, AssemblyFileName);
            if (TypeCoreClass == null && File.Exists(path))
                Load(Assembly.LoadFrom(path).GetType(CoreTypeName, true));
        }

        internal void Load(Type coreClass)
        {
            TypeCoreClass = coreClass;
            var module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("TALibIndicators"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("TALibIndicators");
            var functions = coreClass.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.ReturnType.Name == "RetCode").ToList();
            foreach (var function in functions.Where(m => !m.Name.StartsWith("Cdl")))
            {
                var method = CreateMethod(function);
                if (method == null || _methods.ContainsKey(function.MetadataToken))
                    continue;
                _methods.Add(function.MetadataToken, method);
                Register(EmitIndicator(module, method, function.MetadataToken));
            }
            var patterns = functions.Where(m => m.Name.StartsWith("Cdl") && CreateMethod(m) != null).Select(m => m.Name).Distinct().ToList();
            if (patterns.Count > 0)
                Register(EmitCandlesticks(module, patterns));
        }

        public TALibMethod GetMethod(int metadataToken)
        {
            _methods.TryGetValue(metadataToken, out var method);
            return method;
        }

        public TALibMethod CreateMethod(MethodInfo method)
        {
            var parameters = method.GetParameters();
            var inputs = parameters.Where(p => p.Name.StartsWith("in")).ToList();
            if (inputs.Count == 0 || inputs.Any(p => p.ParameterType != typeof(double[])))
                return null;
            var args = parameters.Where(p => p.Name.StartsWith("optIn")).ToList();
            var results = parameters.Where(p => p.Name.StartsWith("out") && p.ParameterType.IsArray).Select(p => p.Name).ToList();
            if (results.Count == 0)
                return null;
            var lookback = TypeCoreClass?.GetMethod(method.Name + "Lookback", args.Select(p => p.ParameterType).ToArray());
            var map = new TaLibMap(method.Name, args.Select(p => new TaLibMapParam(p.Name, DefaultValue(p))));
            return new TALibMethod(method, lookback, map, inputs.Select(p => p.Name).ToList(), args, results);
        }

        private void Register(Type type)
        {
            _createTimeSeriesContext.Create(type).IfSome(context => _registerTimeSeriesContext.Register(context));
        }

        /// <summary>A period defaults to 14 bars, any other argument to its type's default.</summary>
        private static object DefaultValue(ParameterInfo parameter)
        {
            if (parameter.ParameterType == typeof(int) && parameter.Name.Contains("Period"))
                return 14;
            return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }

        private static Type EmitIndicator(ModuleBuilder module, TALibMethod method, int metadataToken)
        {
            var name = method.Map.MethodName;
            var scale = method.Inputs.Count == 1 ? AreaScale.Any : AreaScale.Stock;
            var type = DefineType(module, "TALib." + name, typeof(TALibBaseWrapper), name, method.Map.Category, scale);
            var fields = method.Args.Select(p => DefineInput(type, p.Name, p.ParameterType, "Data")).ToList();

            var ctor = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes).GetILGenerator();
            foreach (var field in fields)
                EmitDefault(ctor, field, method.Map.Parameters.First(p => p.Name == field.Name).Value);
            EmitBaseCall(ctor, typeof(TALibBaseWrapper));

            var token = type.DefineMethod("GetMetadataToken", MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.HideBySig,
                typeof(int), Type.EmptyTypes).GetILGenerator();
            token.Emit(OpCodes.Ldc_I4, metadataToken);
            token.Emit(OpCodes.Ret);
            return type.CreateType();
        }

        private static Type EmitCandlesticks(ModuleBuilder module, IEnumerable<string> patterns)
        {
            var type = DefineType(module, "TALib.Candlesticks", typeof(TALibBaseCandlestick), "Candlestick Patterns", TaLibMap.TALibCategory, AreaScale.Stock);
            foreach (var pattern in patterns)
                DefineInput(type, pattern, typeof(bool), "Patterns");
            EmitBaseCall(type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes).GetILGenerator(), typeof(TALibBaseCandlestick));
            return type.CreateType();
        }

        private static TypeBuilder DefineType(ModuleBuilder module, string typeName, Type baseType, string name, string category, AreaScale scale)
        {
            var type = module.DefineType(typeName, TypeAttributes.Public | TypeAttributes.Class, baseType);
            type.SetCustomAttribute(new CustomAttributeBuilder(
                typeof(TimeSeriesAttribute).GetConstructor(new[] { typeof(string), typeof(string), typeof(string), typeof(AreaScale) }),
                new object[] { name, name, category, scale }));
            return type;
        }

        private static FieldBuilder DefineInput(TypeBuilder type, string name, Type fieldType, string category)
        {
            var field = type.DefineField(name, fieldType, FieldAttributes.Public);
            field.SetCustomAttribute(new CustomAttributeBuilder(typeof(XmlSerializableAttribute).GetConstructor(Type.EmptyTypes), new object[0]));
            field.SetCustomAttribute(new CustomAttributeBuilder(typeof(CategoryAttribute).GetConstructor(new[] { typeof(string) }), new object[] { category }));
            return field;
        }

        private static void EmitDefault(ILGenerator il, FieldInfo field, object value)
        {
            if (value == null || field.FieldType.IsEnum)
                return;
            il.Emit(OpCodes.Ldarg_0);
            if (field.FieldType == typeof(double))
                il.Emit(OpCodes.Ldc_R8, Convert.ToDouble(value));
            else if (field.FieldType == typeof(int))
                il.Emit(OpCodes.Ldc_I4, Convert.ToInt32(value));
            else
            {
                il.Emit(OpCodes.Pop);
                return;
            }
            il.Emit(OpCodes.Stfld, field);
        }

        private static void EmitBaseCall(ILGenerator il, Type baseType)
        {
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, baseType.GetConstructor(Type.EmptyTypes));
            il.Emit(OpCodes.Ret);
        }
    }
}
