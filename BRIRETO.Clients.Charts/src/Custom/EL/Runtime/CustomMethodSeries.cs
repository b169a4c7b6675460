/*
 * Presents a public static method as a Series that is evaluated bar by bar. The constructor picks,
 * by name, the first overload whose parameters the supplied arguments fit. The indexer then calls
 * it by reflection, passing each Series argument's value at the requested bar and every other
 * argument unchanged.
 */
using System;
using System.Reflection;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

public class CustomMethodSeries : Series {
    protected readonly object[] Parameters;
    private readonly MethodInfo Method;

    public CustomMethodSeries(Type Class, string methodName, params object[] parameters) {
        Parameters = parameters;
        Method = null;
        // Fit rules: a null argument only matches a reference-type parameter, and an int or Series
        // argument only matches a parameter of a different type if that type is double. Surplus
        // arguments beyond the parameter count are not checked. If no overload fits, Method stays
        // null.
        foreach (MethodInfo method in Class.GetMethods(BindingFlags.Static | BindingFlags.Public)) {
            if (method.Name == methodName) {
                Method = method;
                ParameterInfo[] paramInfos = method.GetParameters();
                for (int i = 0; i < paramInfos.Length; i++) {
                    ParameterInfo param = paramInfos[i];
                    // Fewer arguments than parameters rejects the overload.
                    if (i >= parameters.Length) {
                        Method = null;
                        break;
                    }
                    object parameter = parameters[i];
                    if (parameter == null) {
                        if (!param.ParameterType.IsClass) {
                            Method = null;
                            break;
                        }
                    }
                    else if (parameter.GetType() != param.ParameterType) {
                        if (parameter.GetType() == typeof(int)) {
                            if (param.ParameterType != typeof(double)) {
                                Method = null;
                                break;
                            }
                        }
                        else if ((param.ParameterType != typeof(double)) || !(parameter is Series)) {
                            Method = null;
                            break;
                        }
                    }
                }

                if (Method != null) {
                    break;
                }
            }
        }
    }

    public override string Text {
        get { return Method.DeclaringType + "." + Method.Name; }
    }

    public override int Length {
        get {
            // Length is the longest of the Series arguments, or 0 when none is a Series.
            int maxLen = 0;

            foreach (object obj in Parameters) {
                if (obj is Series series) {
                    maxLen = Math.Max(maxLen, series.Length);
                }
            }

            return maxLen;
        }
    }

    public override ITimeArr Timestamps {
        get { throw new Exception("This property is not implemented"); }
    }

    public override double this[int Bar, SeriesOrder SeriesOrder] {
        get {
            // A fresh argument array is built on every read, so Parameters itself is never
            // altered; the method's return value is converted to double.
            var param = new object[Parameters.Length];
            for (int i = 0; i < param.Length; i++) {
                object par = Parameters[i];
                if (par is Series series) {
                    double indexer = series[Bar, SeriesOrder];
                    param[i] = indexer;
                }
                else {
                    param[i] = par;
                }
            }

            return Convert.ToDouble(Method.Invoke(null, param));
        }

        set { throw new Exception("The method or operation is not implemented."); }
    }
}
