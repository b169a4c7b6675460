/*
 * A function symbol for a .NET method found by reflection, called through a CodeDom path
 * expression. Besides plain calls, it searches the declaring type for same-named overloads whose
 * return type differs. OptimizedVersion looks for a double-returning overload that can stand in
 * for a Series-returning method. GetSeriesVersion looks for a Series- or numeric-returning
 * overload; failing that, static double methods with simple inputs get a wrapper created by the
 * CodeSmallUnit. Both results are computed once and cached, and ResetSeriesVersion clears the
 * series cache so it is searched again.
 */
using System;
using System.CodeDom;
using System.Reflection;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	internal class dotNetFunction: Function
	{
		internal readonly MethodInfo MethodInfo;
		internal readonly CodeExpression Path;
		/// <summary>
		/// This array type is created on first use by SeriesArray and then reused.
		/// </summary>
		private static Type _SeriesArray;

		public dotNetFunction(MethodInfo MethodInfo, String Name, CodeExpression Path, CompileTarget target): 
					base(Name, (TypeDef) MethodInfo.ReturnType, GetInputs(MethodInfo.GetParameters()), Scope.DotNET, target, true, false)
		{
			this.MethodInfo = MethodInfo;
			this.Path = Path;
		}

		public static IEnumerable<Input> GetInputs(ParameterInfo[] parameterInfo)
		{
			foreach(ParameterInfo parameter in parameterInfo)
			{
				Boolean isParams = false;
				TypeDef TypeDef = parameter.ParameterType;
				Object[] Attributes = parameter.GetCustomAttributes(false);
				// Only the first custom attribute is checked for ParamArrayAttribute. Such a
				// parameter becomes a params input typed by the array's element type, so params
				// double[] values becomes an input values of type double.
				if (Attributes.Length > 0 && Attributes[0] is ParamArrayAttribute)
				{
					isParams = true;
					TypeDef = parameter.ParameterType.GetElementType();
				}
				yield return new Input(parameter.Name, TypeDef, Scope.Local, isParams, false);
			}
		}

		private static Type SeriesArray
		{
			get
			{
				if (_SeriesArray == null)
					_SeriesArray = typeof(Series).MakeArrayType();
				return _SeriesArray;
			}
		}

		/// <summary>
		/// Yields the other methods of the declaring type that share this method's name, static or
		/// instance kind, and public or non-public visibility. Only those whose return type differs
		/// from this method's are yielded.
		/// </summary>
		private static IEnumerable<MethodInfo> GetOverloads(MethodInfo MethodInfo)
		{
			var bindingFlags = MethodInfo.IsStatic ? BindingFlags.Static : BindingFlags.Instance;
			if (MethodInfo.IsPublic)
				bindingFlags |= BindingFlags.Public;
			else
				bindingFlags |= BindingFlags.NonPublic;

			foreach (MemberInfo memberInfo in MethodInfo.DeclaringType.GetMember(MethodInfo.Name, bindingFlags))
			{
				MethodInfo methodInfo = memberInfo as MethodInfo;
				if (methodInfo != null && methodInfo != MethodInfo)
				{
					if (methodInfo.ReturnType != MethodInfo.ReturnType)
						yield return methodInfo;
				}
			}
		}

		Function _OptimizedVersion;
		Boolean OptimizedVersionDetermined;
		public Function OptimizedVersion
		{
			get
			{
				if (!OptimizedVersionDetermined)
				{
					OptimizedVersionDetermined = true;
					// Defaults to this function, so when no overload fits, the property returns
					// the function itself.
					_OptimizedVersion = this;
					
					// Only Series-returning methods are searched, and a replacement must return
					// double.
					if (this.MethodInfo.ReturnType == typeof(Series))
					{
						foreach (MethodInfo methodInfo in GetOverloads(MethodInfo))
						{
							if (methodInfo.ReturnType != typeof(double))
								continue;

							List<Input> Inputs = new List<Input>(GetInputs(methodInfo.GetParameters()));
							MethodInfo SuitableMethodInfo = methodInfo;
							// Walks the longer of the two input lists with params-aware GetInput.
							// A position that is missing on either side rejects the overload.
							int inx = 0, count = Math.Max(this.Inputs.Count, Inputs.Count);
							while (inx < count) 
							{
								Input input = GetInput(this.Inputs, inx);
								Input input_ = GetInput(Inputs, inx);

								if (input != null && input_ != null)
								{
									// Primitive types must match at every position.
									if (input.Type.PrimitiveType != input_.Type.PrimitiveType)
									{
										SuitableMethodInfo = null;
										break;
									}

									// Where this method takes a series, the overload must take a
									// simple value at that position, or it is rejected.
									if (input.Type.ComplexType == ComplexType.Series && input_.Type.ComplexType != ComplexType.Simple)
									{
										SuitableMethodInfo = null;
										break;
									}

									inx++;
									continue;
								}
							
								SuitableMethodInfo = null;
								break;
							}

							if (SuitableMethodInfo != null)
							{
								// The first accepted overload wins, in the order GetMember
								// returned them.
								_OptimizedVersion = new dotNetFunction(SuitableMethodInfo, Name, Path, base.Target);
								break;
							}
						}
					}

				}

				return _OptimizedVersion;
			}
		}

		public override String NameNET
		{
			get
			{
				// Always the reflected method name, not the name the symbol was registered under.
				return MethodInfo.Name;
			}
		} 

		public override bool IsInstantiated
		{
			get
			{
				return false;
			}
		}

		internal override CodeExpression GenerateCall(CodeDomGenerator g, List<CodeExpression> args)
		{
			CodeExpression StartObject;
			String MethodName = MethodInfo.Name;
			// Both branches use Path as the call target. For a static call through a type
			// reference, that type is first passed to TryToRemoveNamespace.
			if ((MethodInfo.Attributes & MethodAttributes.Static) != 0)
			{
				if (Path is CodeTypeReferenceExpression)
					g.TryToRemoveNamespace(((CodeTypeReferenceExpression)Path).Type);
				StartObject = Path;
			}
			else
				StartObject = Path;

			return new CodeMethodInvokeExpression(
				new CodeMethodReferenceExpression(StartObject, MethodName),
					args.ToArray());
		}

		internal override string EnforceSeries(CompileContext context, int depth)
		{
			// A method that already returns a series needs nothing more.
			if (Type.ComplexType == ComplexType.Series)
				return null;

			Function SeriesVersion = GetSeriesVersion(context.CodeSmallUnit);
			// If the series version's last input is a return-value input, the context is told to
			// avoid simple functions. Every path returns null, so this override never reports an
			// error.
			if (SeriesVersion != null && SeriesVersion != this)
			{
				if (SeriesVersion.Inputs.Count > 0 && SeriesVersion.Inputs[SeriesVersion.Inputs.Count - 1].IsRetValue)
					context.AvoidSimpleFunction = true;
				return null;
			}
			else
				return null;
		}

		bool CanToWrapToSeries
		{
			get
			{
				// Wrapping requires a static method that returns double and has only simple
				// inputs.
				if (MethodInfo.IsStatic && MethodInfo.ReturnType == typeof(double))
				{
					bool fail = false;
					foreach(Input input in Inputs)
					{
						if (input.Type.ComplexType!=ComplexType.Simple)
						{
							fail = true;
							break;
						}
					}
					if (!fail)
						return true;
				}
				return false;
			}
		}

		Function _SeriesVersion;
		Boolean SeriesVersionDetermined;
		internal override Function GetSeriesVersion(CodeSmallUnit g)
		{
			if (!SeriesVersionDetermined)
			{
				SeriesVersionDetermined = true;
				// Find Overload
				foreach (MethodInfo methodInfo in GetOverloads(MethodInfo))
				{
					// Candidate overloads must return Series or numeric.
					if (methodInfo.ReturnType != typeof(Series) && methodInfo.ReturnType != typeof(numeric))
						continue;

					List<Input> Inputs = new List<Input>(GetInputs(methodInfo.GetParameters()));
					MethodInfo SuitableMethodInfo = methodInfo;
					int inx = 0, count = Math.Max(this.Inputs.Count, Inputs.Count);
					while (inx < count) 
					{
						Input input = GetInput(this.Inputs, inx);
						Input input_ = GetInput(Inputs, inx);

						// Positions present on both sides must agree on primitive type. A position
						// only the overload has is allowed when that input is a return value, and
						// any other gap rejects the overload. For example, this method with input
						// (a) and an overload with inputs (a, r), where r is a return-value input,
						// match at index 0 and accept r at index 1.
						if (input!=null && input_!=null)
						{
							if (input.Type.PrimitiveType != input_.Type.PrimitiveType)
							{
								SuitableMethodInfo = null;
								break;
							}
						}
						else if (input==null && input_!=null && input_.IsRetValue)
						{
						}
						else
						{
							SuitableMethodInfo = null;
							break;
						}

						inx++;
					}
					if (SuitableMethodInfo!=null)
					{
						_SeriesVersion = new dotNetFunction(SuitableMethodInfo, Name, Path, this.Target);
						break;
					}
				}

				// If no overload was found, a wrappable method gets a series wrapper from the
				// unit; otherwise the result stays null. Because SeriesVersionDetermined is
				// already true, the search is not repeated.
				if (_SeriesVersion == null)
				{
					if (CanToWrapToSeries)
						_SeriesVersion = g.CreateSeriesWrapper(this);
					else
						_SeriesVersion = null;
				}
			}
			return _SeriesVersion;
		}

		/// <summary>
		/// Clears the cache so the next GetSeriesVersion call searches again.
		/// dotNetWrapperFunction.Create calls this.
		/// </summary>
		internal void ResetSeriesVersion()
		{
			_SeriesVersion = null;
			SeriesVersionDetermined=false;
		}

	}
}
