using System;
using System.Drawing;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    public partial class Builtin
    {

        #region Super simple EL implementations
        public partial class SwingHigh : Functor
        {
            public SwingHigh(Series Instance, Series Price, Series Strength, Series Length)
            {
                this.Instance = Instance;
                this.Price = Price;
                this.Strength = Strength;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Value1 = pivot_price__length__strength__strength__instance__1__opivotprice__opivotbar_;
                            // Organize results

                // Return a value for this calculation.
                ret_value.Value = oPivotPrice;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects
                oPivotPrice = Dependents.Add(new numeric());
                oPivotPrice.Value = 0;
                oPivotBar = Dependents.Add(new numeric());
                oPivotBar.Value = 0;

                // Initialize dependent functors
                pivot_price__length__strength__strength__instance__1__opivotprice__opivotbar_ = Dependents.Add(new Pivot(Price, Length, Strength, Strength, Instance, (TimeSeries.Series)(1), oPivotPrice, oPivotBar));

            }
        }
        [ELHistoryUsed]
        public class SwingHighBar : Functor
        {
            // Declare series, variables, and functions here.
            Series Instance;
            Series Price;
            Series Strength;
            Series Length;
            numeric oPivotPrice;
            numeric oPivotBar; // Series outputs
            double Value1;

            Pivot pivot_price__length__strength__strength__instance__1__opivotprice__opivotbar_;

            public SwingHighBar(Series Instance, Series Price, Series Strength, Series Length)
            {
                this.Instance = Instance;
                this.Price = Price;
                this.Strength = Strength;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Value1 = pivot_price__length__strength__strength__instance__1__opivotprice__opivotbar_;
                            // Organize results

                // Return a value for this calculation.
                ret_value.Value = oPivotBar;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects
                oPivotPrice = Dependents.Add(new numeric());
                oPivotPrice.Value = 0;
                oPivotBar = Dependents.Add(new numeric());
                oPivotBar.Value = 0;

                // Initialize dependent functors
                pivot_price__length__strength__strength__instance__1__opivotprice__opivotbar_ = Dependents.Add(new Pivot(Price, Length, Strength, Strength, Instance, (TimeSeries.Series)(1), oPivotPrice, oPivotBar));

            }
        }
        public class SwingIndex : Functor
        {
            // Declare series, variables, and functions here.
            double K;
            double R;
            double H0C1;
            double L0C1;
            double H0L0;
            double C1O1;

            public SwingIndex()
            {
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                H0C1 = MathEL.Abs(Indicator.High - Indicator.Close[1]);
                L0C1 = MathEL.Abs(Indicator.Low - Indicator.Close[1]);
                H0L0 = Indicator.High - Indicator.Low;
                C1O1 = MathEL.Abs(Indicator.Close[1] - Indicator.Open[1]);
                          // Organize results

                // Return a value for this calculation.
                if ((H0C1 >= L0C1))
                {
                    K = H0C1;
                    if ((H0C1 >= H0L0))
                    {
                        R = H0C1 - 0.5 * L0C1 + 0.25 * C1O1;
                    } else {
                        R = H0L0 + 0.25 * C1O1;
                    }
                } else {
                    K = L0C1;
                    if ((L0C1 >= H0L0))
                    {
                        R = L0C1 - 0.5 * H0C1 + 0.25 * C1O1;
                    } else {
                        R = H0L0 + 0.25 * C1O1;
                    }
                }
                if ((R != 0))
                {
                    ret_value.Value = 50 * ((Indicator.Close - Indicator.Close[1] + 0.5 * (Indicator.Close - Indicator.Open) + 0.25 * (Indicator.Close[1] - Indicator.Open[1])) / R) * K / 1;
                } else {
                    ret_value.Value = 0;
                }
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                K = 0;
                R = 0;
                H0C1 = 0;
                L0C1 = 0;
                H0L0 = 0;
                C1O1 = 0;

                // Initialize dependent functors

            }
        }
        [ELHistoryUsed]
        public class SwingLow : Functor
        {
            // Declare series, variables, and functions here.
            Series Instance;
            Series Price;
            Series Strength;
            Series Length;
            numeric oPivotPrice;
            numeric oPivotBar; // Series outputs
            double Value1;

            Pivot pivot_price__length__strength__strength__instance__Minus1__opivotprice__opivotbar_;

            public SwingLow(Series Instance, Series Price, Series Strength, Series Length)
            {
                this.Instance = Instance;
                this.Price = Price;
                this.Strength = Strength;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Value1 = pivot_price__length__strength__strength__instance__Minus1__opivotprice__opivotbar_;
                            // Organize results

                // Return a value for this calculation.
                ret_value.Value = oPivotPrice;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects
                oPivotPrice = Dependents.Add(new numeric());
                oPivotPrice.Value = 0;
                oPivotBar = Dependents.Add(new numeric());
                oPivotBar.Value = 0;

                // Initialize dependent functors
                pivot_price__length__strength__strength__instance__Minus1__opivotprice__opivotbar_ = Dependents.Add(new Pivot(Price, Length, Strength, Strength, Instance, (TimeSeries.Series)(-1), oPivotPrice, oPivotBar));

            }
        }
        [ELHistoryUsed]
        public class SwingLowBar : Functor
        {
            // Declare series, variables, and functions here.
            Series Instance;
            Series Price;
            Series Strength;
            Series Length;
            numeric oPivotPrice;
            numeric oPivotBar; // Series outputs
            double Value1;

            Pivot pivot_price__length__strength__strength__instance__Minus1__opivotprice__opivotbar_;

            public SwingLowBar(Series Instance, Series Price, Series Strength, Series Length)
            {
                this.Instance = Instance;
                this.Price = Price;
                this.Strength = Strength;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Value1 = pivot_price__length__strength__strength__instance__Minus1__opivotprice__opivotbar_;
                            // Organize results

                // Return a value for this calculation.
                ret_value.Value = oPivotBar;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects
                oPivotPrice = Dependents.Add(new numeric());
                oPivotPrice.Value = 0;
                oPivotBar = Dependents.Add(new numeric());
                oPivotBar.Value = 0;

                // Initialize dependent functors
                pivot_price__length__strength__strength__instance__Minus1__opivotprice__opivotbar_ = Dependents.Add(new Pivot(Price, Length, Strength, Strength, Instance, (TimeSeries.Series)(-1), oPivotPrice, oPivotBar));

            }
        }

        public class Text_Exist : Functor
        {
            // Declare series, variables, and functions here.
            Series TextID;
            double NextID;
            bool Condition1;

            public Text_Exist(Series TextID)
            {
                this.TextID = TextID;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Condition1 = false;
                NextID = Indicator.DrawingObjects.Text.GetFirst(3);
                while ((NextID >= 0))
                {
                    if ((NextID == TextID))
                    {
                        Condition1 = true;
                        NextID = -2;
                    } else {
                        NextID = Indicator.DrawingObjects.Text.GetNext(Convert.ToInt32(NextID), 3);
                    }
                }
                            // Organize results

                // Return a value for this calculation.
                ret_value.BoolValue = Condition1;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                NextID = 0;

                // Initialize dependent functors

            }
        }
        [ELMutable]
        public class Text_Float : Functor
        {
            // Declare series, variables, and functions here.
            Series TextID;
            Series TextBarsBack;
            Series TextPricePercent;
            bool ValidTextID;
            double HighestDispValue;
            double LowestDispValue;
            double TextDispValue;

            Text_Exist text_exist_textid_;

            public Text_Float(Series TextID, Series TextBarsBack, Series TextPricePercent)
            {
                this.TextID = TextID;
                this.TextBarsBack = TextBarsBack;
                this.TextPricePercent = TextPricePercent;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                if (Indicator.LastBarOnChart)
                {
                    ValidTextID = ((Series)text_exist_textid_ != 0);
                    if (ValidTextID)
                    {
                        HighestDispValue = Indicator.AppInfo.Get<double>(Indicator.AppInfo.HighestDispValue);
                        LowestDispValue = Indicator.AppInfo.Get<double>(Indicator.AppInfo.LowestDispValue);
                        TextDispValue = LowestDispValue + 0.01 * TextPricePercent * (HighestDispValue - LowestDispValue);
                        Indicator.DrawingObjects.Text.SetLocation(Convert.ToInt32((double)TextID), Indicator.Date[Convert.ToInt32((double)TextBarsBack)], Indicator.Time[Convert.ToInt32((double)TextBarsBack)], TextDispValue);
                        Indicator.DrawingObjects.Text.SetStyle(Convert.ToInt32((double)TextID), 2, 2);
                    } else {
                        Builtin.RaiseRunTimeError("TextID does not exist.");
                    }
                }
                            // Organize results

                // Return a value for this calculation.
                ret_value.Value = 1;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                ValidTextID = false;
                HighestDispValue = 0;
                LowestDispValue = 0;
                TextDispValue = 0;

                // Initialize dependent functors
                text_exist_textid_ = Dependents.Add(new Text_Exist(TextID));

            }
        }

        public class TickVal : Functor
        {
            // Declare series, variables, and functions here.

            public TickVal()
            {
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                              // Organize results

                // Return a value for this calculation.
                ret_value.Value = Indicator.MinMove / Indicator.PriceScale;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors

            }
        }
        [ELHistoryUsed]
        public class TimeSeriesForecast : Functor
        {
            // Declare series, variables, and functions here.
            Series Length;
            Series TgtBar;
            numeric oLRSlope;
            numeric oLRAngle;
            numeric oLRIntercept;
            numeric oLRValue; // Series outputs
            double Value1;

            LinearReg linearreg_c__length__tgtbar__olrslope__olrangle__olrintercept__olrvalue_;

            public TimeSeriesForecast(Series Length, Series TgtBar)
            {
                this.Length = Length;
                this.TgtBar = TgtBar;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Value1 = linearreg_c__length__tgtbar__olrslope__olrangle__olrintercept__olrvalue_;
                            // Organize results

                // Return a value for this calculation.
                ret_value.Value = oLRValue;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValue = Dependents.Add(new numeric());
                oLRValue.Value = 0;

                // Initialize dependent functors
                linearreg_c__length__tgtbar__olrslope__olrangle__olrintercept__olrvalue_ = Dependents.Add(new LinearReg(Indicator.Close, Length, TgtBar, oLRSlope, oLRAngle, oLRIntercept, oLRValue));

            }
        }

        public class TimeToMinutes : Functor
        {
            // Declare series, variables, and functions here.
            Series XTime;
            double Value1;

            public TimeToMinutes(Series XTime)
            {
                this.XTime = XTime;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Value1 = XTime * 0.01;
                              // Organize results
                ret_value.Value = 60 * MathEL.IntPortion(Value1) + 100 * MathEL.Frac(Value1);
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors

            }
        }

        public class TL_Exist : Functor
        {
            // Declare series, variables, and functions here.
            Series TrendLineID;
            double NextID;
            bool Condition1;

            public TL_Exist(Series TrendLineID)
            {
                this.TrendLineID = TrendLineID;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Condition1 = false;
                NextID = Indicator.DrawingObjects.Trendline.GetFirst(3);
                while ((NextID >= 0))
                {
                    if ((NextID == TrendLineID))
                    {
                        Condition1 = true;
                        NextID = -2;
                    } else {
                        NextID = Indicator.DrawingObjects.Trendline.GetNext(Convert.ToInt32(NextID), 3);
                    }
                }
                            // Organize results

                // Return a value for this calculation.
                ret_value.BoolValue = Condition1;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                NextID = 0;

                // Initialize dependent functors

            }
        }
        [ELMutable]
        public class TLAngle : Functor
        {
            // Declare series, variables, and functions here.
            Series StartPrice;
            Series StartBar;
            Series EndPrice;
            Series EndBar;

            TLSlope tlslope_startprice__startbar__endprice__endbar_;

            public TLAngle(Series StartPrice, Series StartBar, Series EndPrice, Series EndBar)
            {
                this.StartPrice = StartPrice;
                this.StartBar = StartBar;
                this.EndPrice = EndPrice;
                this.EndBar = EndBar;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                              // Organize results

                // Return a value for this calculation.
                ret_value.Value = TrigEL.Atan(tlslope_startprice__startbar__endprice__endbar_);
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors
                tlslope_startprice__startbar__endprice__endbar_ = Dependents.Add(new TLSlope(StartPrice, StartBar, EndPrice, EndBar));

            }
        }
        [ELMutable]
        public class TLAngleEasy : Functor
        {
            // Declare series, variables, and functions here.
            Series Price;
            Series StartBar;
            Series EndBar;

            TLSlopeEasy tlslopeeasy_price__startbar__endbar_;

            public TLAngleEasy(Series Price, Series StartBar, Series EndBar)
            {
                this.Price = Price;
                this.StartBar = StartBar;
                this.EndBar = EndBar;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                              // Organize results

                // Return a value for this calculation.
                ret_value.Value = TrigEL.Atan(tlslopeeasy_price__startbar__endbar_);
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors
                tlslopeeasy_price__startbar__endbar_ = Dependents.Add(new TLSlopeEasy(Price, StartBar, EndBar));

            }
        }
        public class TLSlope : Functor
        {
            // Declare series, variables, and functions here.
            Series StartPrice;
            Series StartBar;
            Series EndPrice;
            Series EndBar;
            double Base;

            public TLSlope(Series StartPrice, Series StartBar, Series EndPrice, Series EndBar)
            {
                this.StartPrice = StartPrice;
                this.StartBar = StartBar;
                this.EndPrice = EndPrice;
                this.EndBar = EndBar;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Base = StartBar - EndBar;
                                // Organize results

                // Return a value for this calculation.
                if ((Base != 0))
                {
                    ret_value.Value = (EndPrice - StartPrice) / Base;
                } else {
                    ret_value.Value = 0;
                }
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                Base = 0;

                // Initialize dependent functors

            }
        }
        public class TLSlopeEasy : Functor
        {
            // Declare series, variables, and functions here.
            Series Price;
            Series StartBar;
            Series EndBar;
            double Base;

            public TLSlopeEasy(Series Price, Series StartBar, Series EndBar)
            {
                this.Price = Price;
                this.StartBar = StartBar;
                this.EndBar = EndBar;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Base = StartBar - EndBar;
                                // Organize results

                // Return a value for this calculation.
                if ((Base != 0))
                {
                    ret_value.Value = (Price[Convert.ToInt32((double)EndBar)] - Price[Convert.ToInt32((double)StartBar)]) / Base;
                } else {
                    ret_value.Value = 0;
                }
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                Base = 0;

                // Initialize dependent functors

            }
        }
        [ELMutable]
        public class TLValue : Functor
        {
            // Declare series, variables, and functions here.
            Series StartPrice;
            Series StartBar;
            Series EndPrice;
            Series EndBar;
            Series TgtBar;

            TLSlope tlslope_startprice__startbar__endprice__endbar_;

            public TLValue(Series StartPrice, Series StartBar, Series EndPrice, Series EndBar, Series TgtBar)
            {
                this.StartPrice = StartPrice;
                this.StartBar = StartBar;
                this.EndPrice = EndPrice;
                this.EndBar = EndBar;
                this.TgtBar = TgtBar;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                              // Organize results

                // Return a value for this calculation.
                ret_value.Value = StartPrice + (StartBar - TgtBar) * tlslope_startprice__startbar__endprice__endbar_;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors
                tlslope_startprice__startbar__endprice__endbar_ = Dependents.Add(new TLSlope(StartPrice, StartBar, EndPrice, EndBar));

            }
        }
        [ELMutable]
        public class TLValueEasy : Functor
        {
            // Declare series, variables, and functions here.
            Series Price;
            Series StartBar;
            Series EndBar;
            Series TgtBar;

            TLSlopeEasy tlslopeeasy_price__startbar__endbar_;

            public TLValueEasy(Series Price, Series StartBar, Series EndBar, Series TgtBar)
            {
                this.Price = Price;
                this.StartBar = StartBar;
                this.EndBar = EndBar;
                this.TgtBar = TgtBar;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                              // Organize results

                // Return a value for this calculation.
                ret_value.Value = Price[Convert.ToInt32((double)StartBar)] + (StartBar - TgtBar) * tlslopeeasy_price__startbar__endbar_;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors
                tlslopeeasy_price__startbar__endbar_ = Dependents.Add(new TLSlopeEasy(Price, StartBar, EndBar));

            }
        }
        [ELHistoryUsed]
        public class TriAverage : Functor
        {
            // Declare series, variables, and functions here.
            Series Price;
            Series Length;
            numeric EffectiveLength;

            Average average_price__effectivelength_;
            Average average_average_price__effectivelength___effectivelength_;

            public TriAverage(Series Price, Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                EffectiveLength.Value = MathEL.Ceiling(((Length + 1) * 0.5));
                              // Organize results

                // Return a value for this calculation.
                ret_value.Value = average_average_price__effectivelength___effectivelength_;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects
                EffectiveLength = Dependents.Add(new numeric());
                EffectiveLength.Value = 0;

                // Initialize dependent functors
                average_price__effectivelength_ = Dependents.Add(new Average(Price, EffectiveLength));
                average_average_price__effectivelength___effectivelength_ = Dependents.Add(new Average(average_price__effectivelength_, EffectiveLength));

            }
        }
        [ELHistoryUsed]
        public class TriAverage_Gen : Functor
        {
            // Declare series, variables, and functions here.
            Series Price;
            Series Length;
            numeric Length1;
            numeric Length2;

            Average average_price__length1_;
            Average average_average_price__length1___length2_;

            public TriAverage_Gen(Series Price, Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                Length1.Value = MathEL.Floor(((Length + 1) * 0.5));
                Length2.Value = MathEL.Ceiling(((Length + 1) * 0.5));
                              // Organize results

                // Return a value for this calculation.
                ret_value.Value = average_average_price__length1___length2_;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects
                Length1 = Dependents.Add(new numeric());
                Length1.Value = 0;
                Length2 = Dependents.Add(new numeric());
                Length2.Value = 0;

                // Initialize dependent functors
                average_price__length1_ = Dependents.Add(new Average(Price, Length1));
                average_average_price__length1___length2_ = Dependents.Add(new Average(average_price__length1_, Length2));

            }
        }
        [ELMutable]
        public class TrimMean : Functor
        {
            // Declare series, variables, and functions here.
            Series Price;
            Series Length;
            Series TrimPct;
            double BarsTrimmed;
            double Sum;
            double[] PriceArray;
            double Value1;
            double Value2;

            SortArray sortarray_pricearray__length__Minus1_;

            public TrimMean(Series Price, Series Length, Series TrimPct)
            {
                this.Price = Price;
                this.Length = Length;
                this.TrimPct = TrimPct;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                BarsTrimmed = MathEL.IntPortion(Length * TrimPct * 0.5);
                                 // Organize results
                if ((((BarsTrimmed > 0) && (BarsTrimmed < Length * 0.5))))
                {
                    Value1 = 1;
                    while ((Value1 <= Length))
                    {
                        PriceArray[Convert.ToInt32(Value1)] = Price[Convert.ToInt32(Value1 - 1)];
                        Value1++;
                    }
                    Value1 = sortarray_pricearray__length__Minus1_;
                    Sum = 0;
                    Value2 = 1 + BarsTrimmed;
                    while ((Value2 <= Length - BarsTrimmed))
                    {
                        Sum += PriceArray[Convert.ToInt32(Value2)];
                        Value2++;
                    }
                    ret_value.Value = Sum / (Length - 2 * BarsTrimmed);
                } else {
                    ret_value.Value = -1;
                }
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                BarsTrimmed = 0;
                Sum = 0;
                PriceArray = ArrayEL.Create<double>(1000, 0);

                // Initialize dependent functors
                sortarray_pricearray__length__Minus1_ = Dependents.Add(new SortArray(PriceArray, Length, (TimeSeries.Series)(-1)));

            }
        }
        [ELMutable]
        public class TrimMeanArray : Functor
        {
            // Declare series, variables, and functions here.
            double[] PriceArray;
            Series Size;
            Series TrimPct;
            double BarsTrimmed;
            double Sum;
            double Value1;
            double Value2;

            SortArray sortarray_pricearray__size__Minus1_;

            public TrimMeanArray(double[] PriceArray, Series Size, Series TrimPct)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
                this.TrimPct = TrimPct;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                BarsTrimmed = MathEL.IntPortion(Size * TrimPct * 0.5);
                                 // Organize results
                if ((((BarsTrimmed > 0) && (BarsTrimmed < Size * 0.5))))
                {
                    Value1 = sortarray_pricearray__size__Minus1_;
                    Sum = 0;
                    Value2 = 1 + BarsTrimmed;
                    while ((Value2 <= Size - BarsTrimmed))
                    {
                        Sum += PriceArray[Convert.ToInt32(Value2)];
                        Value2++;
                    }
                    ret_value.Value = Sum / (Size - 2 * BarsTrimmed);
                } else {
                    ret_value.Value = -1;
                }
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                BarsTrimmed = 0;
                Sum = 0;

                // Initialize dependent functors
                sortarray_pricearray__size__Minus1_ = Dependents.Add(new SortArray(PriceArray, Size, (TimeSeries.Series)(-1)));

            }
        }
        [ELHistoryUsed]
        public class TRIX : Functor
        {
            // Declare series, variables, and functions here.
            Series Price;
            Series Length;
            numeric TRIXRaw;

            XAverage xaverage_log_price___length_;
            XAverage xaverage_xaverage_log_price___length___length_;
            XAverage xaverage_xaverage_xaverage_log_price___length___length___length_;

            public TRIX(Series Price, Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                TRIXRaw.Value = xaverage_xaverage_xaverage_log_price___length___length___length_;
                              // Organize results
                if ((Indicator.CurrentBar > 1))
                {
                    ret_value.Value = (TRIXRaw - TRIXRaw[1]) * 10000;
                }
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects
                TRIXRaw = Dependents.Add(new numeric());
                TRIXRaw.Value = 0;

                // Initialize dependent functors
                xaverage_log_price___length_ = Dependents.Add(new XAverage(MathEL.Log(Price), Length));
                xaverage_xaverage_log_price___length___length_ = Dependents.Add(new XAverage(xaverage_log_price___length_, Length));
                xaverage_xaverage_xaverage_log_price___length___length___length_ = Dependents.Add(new XAverage(xaverage_xaverage_log_price___length___length_, Length));

            }
        }

        public class TrueHigh : Functor
        {
            // Declare series, variables, and functions here.

            public TrueHigh()
            {
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                              // Organize results

                // Return a value for this calculation.
                if ((Indicator.Close[1] > Indicator.High))
                {
                    ret_value.Value = Indicator.Close[1];
                } else {
                    ret_value.Value = Indicator.High;
                }
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors

            }
        }
        public class TrueLow : Functor
        {
            // Declare series, variables, and functions here.

            public TrueLow()
            {
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                              // Organize results

                // Return a value for this calculation.
                if ((Indicator.Close[1] < Indicator.Low))
                {
                    ret_value.Value = Indicator.Close[1];
                } else {
                    ret_value.Value = Indicator.Low;
                }
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors

            }
        }
        [ELMutable]
        public class TrueRange : Functor
        {
            // Declare series, variables, and functions here.
            Builtin.TrueHigh TrueHigh;
            Builtin.TrueLow TrueLow;

            public TrueRange()
            {
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                              // Organize results

                // Return a value for this calculation.
                ret_value.Value = (Series)TrueHigh - (Series)TrueLow;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables

                // Initialize dependent functors
                TrueHigh = Dependents.Add(new Builtin.TrueHigh());
                TrueLow = Dependents.Add(new Builtin.TrueLow());

            }
        }
        public class TrueRangeCustom : Functor
        {
            // Declare series, variables, and functions here.
            Series PriceH;
            Series PriceL;
            Series PriceC;
            double THigh;
            double TLow;

            public TrueRangeCustom(Series PriceH, Series PriceL, Series PriceC)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
            }
            protected override void PerformCalculations()
            {
                // Copy existing series values.

                // Calculate things directly or by invoking existing functors.
                THigh = PriceH;
                TLow = PriceL;
                                 // Organize results
                if ((PriceC[1] > PriceH))
                {
                    THigh = PriceC[1];
                } else if ((PriceC[1] < PriceL))
                {
                    TLow = PriceC[1];
                }
                ret_value.Value = THigh - TLow;
            }
            protected override void Initialize()
            {
                // Copy existing series values.

                // Create new series objects

                // Initialize variables
                THigh = 0;
                TLow = 0;

                // Initialize dependent functors

            }
        }
        public partial class TypicalPrice : Functor
        {
            // Declare series, variables, and functions here.
            double OneThird;

            public TypicalPrice()
            {
            }
        }
        #endregion
    }
}
