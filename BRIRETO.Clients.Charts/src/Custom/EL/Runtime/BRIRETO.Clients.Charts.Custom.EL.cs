/*
 * Builtin chart functions that each derive one value per bar: sample excess kurtosis of a price
 * series or array, flags for the chart's last bar and a session's last hour, month lengths, a
 * session lookup by day, a range-breakout test, and least-squares linear regression. Each class is
 * a Functor: Initialize resets locals and registers helper functors through Dependents.Add, then
 * PerformCalculations writes its result into ret_value. The regression wrappers share state by
 * reference: they create numeric holders, hand them to a LinearReg, LinearRegFC, LinRegArray or
 * LinRegArray2 dependency, and read back the slope, angle or value stored there.
 * PerformCalculations relies on Initialize having run, since constants such as OneSixth and every
 * dependency are set only there.
 */
using System.Linq;
using System.Drawing;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    public partial class Builtin
    {
        public partial class Kurtosis : Functor
        {
            /// <summary>
            /// Computes sample excess kurtosis over the last Length values: the sum of fourth
            /// powers of standardized deviations is scaled by P1 and then reduced by P3. The result
            /// starts at 0 and stays 0 when Length is 3 or less or SdDev is not positive, because
            /// P1 and P3 divide by Length-3 and each loop term divides by SDev.
            /// </summary>
            protected override void PerformCalculations()
            {
                ret_value.Value = 0;

                if (Length > 3)
                {
                    // Mean and SDev come from the Average and StandardDev dependencies registered
                    // in Initialize, both built over the same Price and Length.
                    Mean = average_price__length_;
                    SDev = standarddev_price__length__2_;

                    if (SDev > 0)
                    {
                        P2 = 0.0;

                        Value1 = 0;

                        // Reads Price[0] through Price[Length-1]; each term is ((x - Mean) / SDev)
                        // raised to the fourth power, so P2 never decreases.
                        while (Value1 <= Length - 1)
                        {
                            P2 = P2 + MathEL.Power((Price[(int)Value1] - Mean) / SDev, 4);
                            Value1++;
                        }

                        // Worked example for Length = 4: P1 = 4*5/(3*2*1) = 3.333 and P3 =
                        // 3*9/(2*1) = 13.5, so the result is 0 only when P2 = 4.05. The Length > 3
                        // guard keeps both denominators non-zero.
                        P1 = Length * (Length + 1) / ((Length - 1) * (Length - 2) * (Length - 3));
                        P3 = 3 * MathEL.Square(Length - 1) / ((Length - 2) * (Length - 3));
                        ret_value.Value = P1 * P2 - P3;
                    }
                }
            }

            /// <summary>
            /// Resets the locals and registers both helpers; StandardDev receives 2 as its third
            /// argument, wrapped as a Series.
            /// </summary>
            protected override void Initialize()
            {
                P1 = 0;
                P2 = 0;
                P3 = 0;
                Mean = 0;
                SDev = 0;
                average_price__length_ = Dependents.Add(new Builtin.Average(Price, Length));
                standarddev_price__length__2_ = Dependents.Add(new Builtin.StandardDev(Price, Length, (TimeSeries.Series)(2)));
            }
        }

        /// <summary>
        /// Same kurtosis formula as Kurtosis, applied to a caller-owned array instead of a price
        /// series; the mean comes from an AverageArray dependency and the deviation from
        /// ArrayEL.StdDev.
        /// </summary>
        [ELMutable]
        public class KurtosisArray : Functor
        {
            // Parameters
            private double[] PriceArray;
            /// <summary>
            /// Number of array elements to use; it is also the n in the P1 and P3 factors.
            /// </summary>
            private Series Size;

            // Local variables
            private double P1;
            private double P2;
            private double P3;
            private double Mean;
            private double SDev;

            // Dependencies
            private AverageArray averagearray_pricearray__size_;
            /// <summary>
            /// Loop index into PriceArray.
            /// </summary>
            private double Value1;

            public KurtosisArray(double[] PriceArray, Series Size)
            {
				this.PriceArray = PriceArray;
				this.Size = Size;
            }

            protected override void PerformCalculations()
            {
                ret_value.Value = 0;

                if (Size > 3)
                {
                    // Read from the AverageArray dependency built in Initialize over the same
                    // PriceArray and Size.
                    Mean = averagearray_pricearray__size_;
                    SDev = ArrayEL.StdDev(PriceArray, Size, 2);

                    if (SDev > 0)
                    {
                        P2 = 0.0;

                        // The loop starts at 1 and ends at Size, so it reads PriceArray[1] through
                        // PriceArray[Size] and never element 0; the array therefore needs at least
                        // Size + 1 elements.
                        Value1 = 1;

                        while (Value1 <= Size)
                        {
                            P2 = P2 + MathEL.Power((PriceArray[(int)Value1] - Mean) / SDev, 4);
                            Value1++;
                        }

                        // With Size = 5: P1 = 5*6/(4*3*2) = 1.25 and P3 = 3*16/(3*2) = 8.
                        P1 = Size * (Size + 1) / ((Size - 1) * (Size - 2) * (Size - 3));
                        P3 = 3 * MathEL.Square(Size - 1) / ((Size - 2) * (Size - 3));
                        ret_value.Value = P1 * P2 - P3;
                    }
                }
            }

            protected override void Initialize()
            {
                P1 = 0;
                P2 = 0;
                P3 = 0;
                Mean = 0;
                SDev = 0;
                // The dependency receives the same array reference, so values the caller stores
                // into PriceArray are seen by both this functor and the average.
                averagearray_pricearray__size_ = Dependents.Add(new Builtin.AverageArray(PriceArray, Size));
            }
        }

        /// <summary>
        /// Kurtosis variant where the caller supplies Mean and SDev as Series, so no dependencies
        /// are registered and the caller must keep those inputs consistent with Price and Length.
        /// </summary>
        public class KurtosisOpt : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private Series Mean;
            private Series SDev;

            // Local variables
            private double P1;
            private double P2;
            private double P3;

            // Dependencies
            private double Value1;

            public KurtosisOpt(Series Price, Series Length, Series Mean, Series SDev)
            {
				this.Price = Price;
				this.Length = Length;
				this.Mean = Mean;
				this.SDev = SDev;
            }

            protected override void PerformCalculations()
            {
                ret_value.Value = 0;

                // One combined guard replaces the nested checks of Kurtosis; if either part fails
                // the result stays 0.
                if ((bool)(Length > 3 && SDev > 0))
                {
                    P2 = 0.0;

                    Value1 = 0;

                    // Same window as Kurtosis: Price[0] through Price[Length-1].
                    while (Value1 <= Length - 1)
                    {
                        P2 = P2 + MathEL.Power((Price[(int)Value1] - Mean) / SDev, 4);
                        Value1++;
                    }

                    P1 = Length * (Length + 1) / ((Length - 1) * (Length - 2) * (Length - 3));
                    P3 = 3 * MathEL.Square(Length - 1) / ((Length - 2) * (Length - 3));
                    ret_value.Value = P1 * P2 - P3;
                }
            }

            /// <summary>
            /// Only the three products are reset here; Mean and SDev are parameters.
            /// </summary>
            protected override void Initialize()
            {
                P1 = 0;
                P2 = 0;
                P3 = 0;
            }
        }

        /// <summary>
        /// Flags the bar whose Date and Time both equal the values produced by the LastCalcDate and
        /// LastCalcTime dependencies; every other bar gives false.
        /// </summary>
        [ELMutable]
        public class LastBarOnChart : Functor
        {
            // Dependencies
            private LastCalcDate LastCalcDate;
            private LastCalcTime LastCalcTime;

            public LastBarOnChart()
            {
            }

            protected override void PerformCalculations()
            {
                // Date and Time are cast to int before comparing, so any fractional part of the
                // bar stamp is dropped; both parts must match, so a bar with the right date but
                // another time gives false.
                ret_value.BoolValue = (int)Indicator.Date == LastCalcDate && (int)Indicator.Time == LastCalcTime;
            }

            protected override void Initialize()
            {
                LastCalcDate = Dependents.Add(new Builtin.LastCalcDate());
                LastCalcTime = Dependents.Add(new Builtin.LastCalcTime());
            }
        }

        /// <summary>
        /// Passes the indicator's LastCalcJDate through DateTimeEL.JulianToDate; Initialize has
        /// nothing to set.
        /// </summary>
        public class LastCalcDate : Functor
        {
            public LastCalcDate()
            {
            }

            protected override void PerformCalculations()
            {
                ret_value.Value = DateTimeEL.JulianToDate(Indicator.LastCalcJDate);
            }

            protected override void Initialize()
            {
            }
        }

        /// <summary>
        /// Passes the indicator's LastCalcMMTime through DateTimeEL.MinutesToTime; Initialize has
        /// nothing to set.
        /// </summary>
        public class LastCalcTime : Functor
        {
            public LastCalcTime()
            {
            }

            protected override void PerformCalculations()
            {
                ret_value.Value = DateTimeEL.MinutesToTime(Indicator.LastCalcMMTime);
            }

            protected override void Initialize()
            {
            }
        }

        /// <summary>
        /// Maps a month number 1 through 12 to its day count through a chain of equality tests.
        /// </summary>
        public class LastDayOfMonth : Functor
        {
            // Parameters
            private Series TargetMonth;

            // Constructor
            public LastDayOfMonth(Series TargetMonth)
            {
				this.TargetMonth = TargetMonth;
            }


            protected override void PerformCalculations()
            {
                // TargetMonth is compared as a double, so a value such as 2.5 matches no branch;
                // for any value outside 1 through 12 no branch runs and ret_value keeps whatever
                // it held before. Month 2 gives 28 because the function takes no year.
                if ((double)TargetMonth == 1)
                {
                    ret_value.Value = 31;
                }
                else if ((double)TargetMonth == 2)
                {
                    ret_value.Value = 28;
                }
                else if ((double)TargetMonth == 3)
                {
                    ret_value.Value = 31;
                }
                else if ((double)TargetMonth == 4)
                {
                    ret_value.Value = 30;
                }
                else if ((double)TargetMonth == 5)
                {
                    ret_value.Value = 31;
                }
                else if ((double)TargetMonth == 6)
                {
                    ret_value.Value = 30;
                }
                else if ((double)TargetMonth == 7)
                {
                    ret_value.Value = 31;
                }
                else if ((double)TargetMonth == 8)
                {
                    ret_value.Value = 31;
                }
                else if ((double)TargetMonth == 9)
                {
                    ret_value.Value = 30;
                }
                else if ((double)TargetMonth == 10)
                {
                    ret_value.Value = 31;
                }
                else if ((double)TargetMonth == 11)
                {
                    ret_value.Value = 30;
                }
                else if ((double)TargetMonth == 12)
                {
                    ret_value.Value = 31;
                }
            }

            protected override void Initialize()
            {
            }
        }

        /// <summary>
        /// True while the current bar time lies in the window that starts at the CalcTime
        /// dependency's value and ends just before the session end time.
        /// </summary>
        [ELMutable]
        public class LastHour : Functor
        {
            // Dependencies
            private CalcTime calctime_sessionendtime_1__1___Minus60_;

            public LastHour()
            {
            }

            protected override void PerformCalculations()
            {
                // The lower bound is inclusive and the upper bound exclusive, so a bar stamped
                // exactly at SessionEndTime(1, 1) gives false.
                ret_value.BoolValue = (bool)(Indicator.Time >= calctime_sessionendtime_1__1___Minus60_) && (int)Indicator.Time < Indicator.SessionEndTime(1, 1);
            }

            protected override void Initialize()
            {
                // SessionEndTime(1, 1) is evaluated here, once, and wrapped in a Series together
                // with -60 for the CalcTime dependency.
                calctime_sessionendtime_1__1___Minus60_ = Dependents.Add(new Builtin.CalcTime((TimeSeries.Series)(Indicator.SessionEndTime(1, 1)), (TimeSeries.Series)(-60)));
            }
        }

        /// <summary>
        /// Finds the highest-numbered session of the given SessionType whose start day or end day
        /// equals XDay, returning that session number, or 0 when none matches.
        /// </summary>
        public class LastSession : Functor
        {
            // Parameters
            private Series SessionType;
            private Series XDay;

            // Local variables
            private double MySessionCount;
            private double Num;

            private double Value1;

            // Constructor
            public LastSession(Series SessionType, Series XDay)
            {
				this.SessionType = SessionType;
				this.XDay = XDay;
            }


            protected override void PerformCalculations()
            {
                MySessionCount = Indicator.SessionCount((int)SessionType);
                Num = 0;

                // Counts down from the last session so the first hit is the largest number.
                // Example: with 5 sessions where sessions 2 and 4 match XDay, the loop tests 5,
                // then 4, stores Num = 4 and stops.
                Value1 = MySessionCount;

                while (Value1 >= 1)
                {
                    if ((double)Indicator.SessionStartDay((int)SessionType, (int)Value1) == (double)XDay || (double)Indicator.SessionEndDay((int)SessionType, (int)Value1) == (double)XDay)
                    {
                        Num = Value1;
                        // Setting Value1 to 1 lets the decrement below bring it to 0, which ends
                        // the while loop right after a match.
                        Value1 = 1;
                    }

                    Value1--;
                }

                // Num stays 0 when SessionCount is below 1 or no session matches.
                ret_value.Value = Num;
            }

            protected override void Initialize()
            {
                MySessionCount = 0;
                Num = 0;
            }
        }

        /// <summary>
        /// Returns 1 when the midpoint of the current bar lies outside the previous bar's high-low
        /// range, else 0.
        /// </summary>
        public class Leader : Functor
        {
            // Local variables
            private double MedPr;

            protected override void PerformCalculations()
            {
                // Example: High 10 and Low 8 give MedPr 9; if the prior bar's High was 8.5 the
                // result is 1, and if its range was 7 to 11 the result is 0. A midpoint equal to
                // the prior High or Low counts as inside.
                MedPr = (Indicator.High + Indicator.Low) * 0.5;

                if ((bool)(MedPr > Indicator.High[1] || MedPr < Indicator.Low[1]))
                {
                    ret_value.Value = 1;
                }
                else
                {
                    ret_value.Value = 0;
                }
            }

            protected override void Initialize()
            {
                MedPr = 0;
            }
        }

        /// <summary>
        /// Least-squares line over the last Length values of Price, with x set to the bar offset 0
        /// through Length-1. It returns a status, 1 on success and -1 when Length is 1 or less, and
        /// writes slope, angle, intercept and projected value into the four numeric holders the
        /// caller passed in.
        /// </summary>
        [ELMutable]
        public class LinearReg : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private Series TgtBar;
            /// <summary>
            /// Holders owned by the caller; setting their Value is how the results leave this
            /// functor.
            /// </summary>
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValue;

            // Local variables
            private double SumXY;
            private double SumY;
            private double SumX;
            private double SumXSqr;
            /// <summary>
            /// Set to 1/6 only in Initialize; if PerformCalculations ran first, SumXSqr would come
            /// out 0.
            /// </summary>
            private double OneSixth;
            private double Divisor;

            // Dependencies
            private Summation summation_price__length_;
            private double Value1;

            // Constructor
            public LinearReg(Series Price, Series Length, Series TgtBar, numeric oLRSlope, numeric oLRAngle, numeric oLRIntercept, numeric oLRValue)
            {
				this.Price = Price;
				this.Length = Length;
				this.TgtBar = TgtBar;
				this.oLRSlope = oLRSlope;
				this.oLRAngle = oLRAngle;
				this.oLRIntercept = oLRIntercept;
				this.oLRValue = oLRValue;
            }

            protected override void PerformCalculations()
            {
                if (Length > 1)
                {
                    // SumX and SumXSqr use the closed forms for 0 + 1 + ... + (n-1) and for the
                    // sum of their squares, so no loop is needed. For Length 3: SumX = 3 and
                    // SumXSqr = 5.
                    SumX = Length * (Length - 1) * 0.5;
                    SumXSqr = Length * (Length - 1) * (2 * Length - 1) * OneSixth;
                    // Divisor is SumX squared minus n*SumXSqr, the negative of the usual
                    // least-squares denominator; for Length 3 it is 9 - 15 = -6. Because x counts
                    // bars back, this sign makes the slope positive when prices rise toward the
                    // current bar.
                    Divisor = MathEL.Square(SumX) - Length * SumXSqr;
                    SumXY = 0;

                    Value1 = 0;

                    while (Value1 <= Length - 1)
                    {
                        // x is the offset Value1, so newer bars get smaller x.
                        SumXY = SumXY + Value1 * Price[(int)Value1];
                        Value1++;
                    }

                    // Taken from the Summation dependency built over the same Price and Length.
                    SumY = summation_price__length_;
                    // Example: Price[0] = 12, Price[1] = 11, Price[2] = 10 gives SumXY = 0*12 +
                    // 1*11 + 2*10 = 31; with SumY = 33, slope = (93 - 99) / -6 = 1, a rise of one
                    // per bar toward the current bar.
                    oLRSlope.Value = ((Length * SumXY) - (SumX * SumY)) / Divisor;
                    oLRAngle.Value = TrigEL.Atan(oLRSlope);
                    // The intercept is the fitted value at the oldest bar, offset Length-1: (33 -
                    // 1*3) / 3 = 10 in the example.
                    oLRIntercept.Value = (SumY - oLRSlope * SumX) / Length;
                    // Steps forward from the oldest bar by Length-1-TgtBar bars, landing on the
                    // fitted value TgtBar bars back: TgtBar 0 gives 10 + 1*2 = 12 in the example,
                    // and a negative TgtBar projects beyond the current bar.
                    oLRValue.Value = oLRIntercept + oLRSlope * (Length - 1 + 0 - TgtBar);
                    ret_value.Value = 1;
                }
                else
                {
                    // With Length 1 or less the holders are not touched and keep their previous
                    // values.
                    ret_value.Value = -1;
                }
            }

            protected override void Initialize()
            {
                SumXY = 0;
                SumY = 0;
                SumX = 0;
                SumXSqr = 0;
                OneSixth = 1.0 / 6;
                Divisor = 0;
                summation_price__length_ = Dependents.Add(new Builtin.Summation(Price, Length));
            }
        }

        /// <summary>
        /// Returns only the angle of a LinearReg fit with TgtBar 0.
        /// </summary>
        [ELHistoryUsed]
        public class LinearRegAngle : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValue;

            // Dependencies
            private double Value1;

            // Constructor
            public LinearRegAngle(Series Price, Series Length)
            {
				this.Price = Price;
				this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // The dependency converts into Value1, which is not read afterwards; the angle
                // comes from the shared oLRAngle holder that LinearReg writes.
                Value1 = linearreg_price__length__0__olrslope__olrangle__olrintercept__olrvalue_;
                ret_value.Value = oLRAngle;
            }

            protected override void Initialize()
            {
                // The four holders are created here and passed to LinearReg, which is how its
                // outputs reach this functor; each starts at 0, and that 0 is returned until
                // LinearReg has once run with Length above 1.
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValue = Dependents.Add(new numeric());
                oLRValue.Value = 0;
                linearreg_price__length__0__olrslope__olrangle__olrintercept__olrvalue_ = Dependents.Add(new Builtin.LinearReg(Price, Length, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValue));
            }

            // Dependencies - objects that are automatically calculated at each bar
            private LinearReg linearreg_price__length__0__olrslope__olrangle__olrintercept__olrvalue_;
        }

        /// <summary>
        /// Same as LinearRegAngle, but built on a LinearRegFC dependency.
        /// </summary>
        [ELMutable]
        public class LinearRegAngleFC : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValue;

            // Dependencies
            private double Value1;

            // Constructor
            public LinearRegAngleFC(Series Price, Series Length)
            {
				this.Price = Price;
				this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // Only oLRAngle is read; whatever lands in Value1 is discarded.
                Value1 = linearregfc_price__length__0__olrslope__olrangle__olrintercept__olrvalue_;
                ret_value.Value = oLRAngle;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValue = Dependents.Add(new numeric());
                oLRValue.Value = 0;
                linearregfc_price__length__0__olrslope__olrangle__olrintercept__olrvalue_ = Dependents.Add(new Builtin.LinearRegFC(Price, Length, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValue));
            }

            // Dependencies - objects that are automatically calculated at each bar
            private LinearRegFC linearregfc_price__length__0__olrslope__olrangle__olrintercept__olrvalue_;
        }

        /// <summary>
        /// Same least-squares fit as LinearReg, term for term, with the projected value written
        /// into oLRValueRaw.
        /// </summary>
        [ELMutable]
        public class LinearRegFC : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private Series TgtBar;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;

            // Local variables
            private double SumXY;
            private double SumY;
            private double SumX;
            private double SumXSqr;
            private double OneSixth;
            private double Divisor;

            // Dependencies
            private Summation summation_price__length_;
            private double Value1;

            // Constructor
            public LinearRegFC(Series Price, Series Length, Series TgtBar, numeric oLRSlope, numeric oLRAngle, numeric oLRIntercept, numeric oLRValueRaw)
            {
				this.Price = Price;
				this.Length = Length;
				this.TgtBar = TgtBar;
				this.oLRSlope = oLRSlope;
				this.oLRAngle = oLRAngle;
				this.oLRIntercept = oLRIntercept;
				this.oLRValueRaw = oLRValueRaw;
            }

            protected override void PerformCalculations()
            {
                if (Length > 1)
                {
                    // For Length 4: SumX = 6, SumXSqr = 14 and Divisor = 36 - 56 = -20.
                    SumX = Length * (Length - 1) * 0.5;
                    SumXSqr = Length * (Length - 1) * (2 * Length - 1) * OneSixth;
                    Divisor = MathEL.Square(SumX) - Length * SumXSqr;
                    SumXY = 0;

                    Value1 = 0;

                    while (Value1 <= Length - 1)
                    {
                        SumXY = SumXY + Value1 * Price[(int)Value1];
                        Value1++;
                    }

                    SumY = summation_price__length_;
                    oLRSlope.Value = ((Length * SumXY) - (SumX * SumY)) / Divisor;
                    oLRAngle.Value = TrigEL.Atan(oLRSlope);
                    oLRIntercept.Value = (SumY - oLRSlope * SumX) / Length;
                    // Example with slope 1 and intercept 10 over Length 3: TgtBar 0 gives 12 and
                    // TgtBar -1 gives 13.
                    oLRValueRaw.Value = oLRIntercept + oLRSlope * (Length - 1 - TgtBar);
                    ret_value.Value = 1;
                }
                else
                {
                    // With Length 1 or less the holders keep their previous values.
                    ret_value.Value = -1;
                }
            }

            protected override void Initialize()
            {
                SumXY = 0;
                SumY = 0;
                SumX = 0;
                SumXSqr = 0;
                OneSixth = 1.0 / 6;
                Divisor = 0;
                summation_price__length_ = Dependents.Add(new Builtin.Summation(Price, Length));
            }
        }

        /// <summary>
        /// Returns the slope of a LinearReg fit with TgtBar 0; the other three holders exist only
        /// because LinearReg's constructor takes them.
        /// </summary>
        [ELHistoryUsed]
        public class LinearRegSlope : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValue;

            // Dependencies
            private double Value1;

            // Constructor
            public LinearRegSlope(Series Price, Series Length)
            {
				this.Price = Price;
				this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                Value1 = linearreg_price__length__0__olrslope__olrangle__olrintercept__olrvalue_;
                // The slope is per bar toward the current bar, as fixed by the sign of LinearReg's
                // divisor.
                ret_value.Value = oLRSlope;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValue = Dependents.Add(new numeric());
                oLRValue.Value = 0;
                linearreg_price__length__0__olrslope__olrangle__olrintercept__olrvalue_ = Dependents.Add(new Builtin.LinearReg(Price, Length, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValue));
            }

            // Dependencies - objects that are automatically calculated at each bar
            private LinearReg linearreg_price__length__0__olrslope__olrangle__olrintercept__olrvalue_;
        }

        /// <summary>
        /// Slope read from a LinearRegFC dependency; this class's oLRValue holder fills
        /// LinearRegFC's oLRValueRaw slot.
        /// </summary>
        [ELHistoryUsed]
        public class LinearRegSlopeFC : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValue;

            // Dependencies
            private double Value1;

            // Constructor
            public LinearRegSlopeFC(Series Price, Series Length)
            {
				this.Price = Price;
				this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                Value1 = linearregfc_price__length__0__olrslope__olrangle__olrintercept__olrvalue_;
                ret_value.Value = oLRSlope;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValue = Dependents.Add(new numeric());
                oLRValue.Value = 0;
                linearregfc_price__length__0__olrslope__olrangle__olrintercept__olrvalue_ = Dependents.Add(new Builtin.LinearRegFC(Price, Length, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValue));
            }

            // Dependencies - objects that are automatically calculated at each bar
            private LinearRegFC linearregfc_price__length__0__olrslope__olrangle__olrintercept__olrvalue_;
        }

        /// <summary>
        /// Passes the caller's TgtBar through to LinearReg and returns the fitted value at that bar
        /// offset; 0 is the current bar and negative offsets project forward.
        /// </summary>
        [ELHistoryUsed]
        public class LinearRegValue : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private Series TgtBar;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValue;

            // Dependencies
            private double Value1;

            // Constructor
            public LinearRegValue(Series Price, Series Length, Series TgtBar)
            {
				this.Price = Price;
				this.Length = Length;
				this.TgtBar = TgtBar;
            }

            protected override void PerformCalculations()
            {
                Value1 = linearreg_price__length__tgtbar__olrslope__olrangle__olrintercept__olrvalue_;
                // Holds 0 until LinearReg first succeeds, then its last value whenever Length is 1
                // or less.
                ret_value.Value = oLRValue;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValue = Dependents.Add(new numeric());
                oLRValue.Value = 0;
                linearreg_price__length__tgtbar__olrslope__olrangle__olrintercept__olrvalue_ = Dependents.Add(new Builtin.LinearReg(Price, Length, TgtBar, oLRSlope, oLRAngle, oLRIntercept, oLRValue));
            }

            // Dependencies - objects that are automatically calculated at each bar
            private LinearReg linearreg_price__length__tgtbar__olrslope__olrangle__olrintercept__olrvalue_;
        }

        /// <summary>
        /// Returns the fitted value at TgtBar from a LinearRegFC dependency, read through the
        /// oLRValueRaw holder.
        /// </summary>
        [ELHistoryUsed]
        public class LinearRegValueFC : Functor
        {
            // Parameters
            private Series Price;
            private Series Length;
            private Series TgtBar;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;

            // Dependencies
            private double Value1;

            // Constructor
            public LinearRegValueFC(Series Price, Series Length, Series TgtBar)
            {
				this.Price = Price;
				this.Length = Length;
				this.TgtBar = TgtBar;
            }

            protected override void PerformCalculations()
            {
                Value1 = linearregfc_price__length__tgtbar__olrslope__olrangle__olrintercept__olrvalueraw_;
                ret_value.Value = oLRValueRaw;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add(new numeric());
                oLRValueRaw.Value = 0;
                linearregfc_price__length__tgtbar__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add(new Builtin.LinearRegFC(Price, Length, TgtBar, oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw));
            }

            // Dependencies - objects that are automatically calculated at each bar
            private LinearRegFC linearregfc_price__length__tgtbar__olrslope__olrangle__olrintercept__olrvalueraw_;
        }

        /// <summary>
        /// Angle of a regression over a caller-owned array, delegated to LinRegArray with TgtPos 0
        /// and read back from the shared oLRAngle holder.
        /// </summary>
        [ELMutable]
        public class LinRegAngleArray : Functor
        {
            // Parameters
            private double[] PriceArray;
            private Series Size;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;

            // Dependencies
            private double Value1;

            // Constructor
            public LinRegAngleArray(double[] PriceArray, Series Size)
            {
				this.PriceArray = PriceArray;
				this.Size = Size;
            }

            protected override void PerformCalculations()
            {
                // The cast converts the dependency into a double stored in Value1, which is not
                // read afterwards.
                Value1 = (double)linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_;
                ret_value.Value = oLRAngle;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add(new numeric());
                oLRValueRaw.Value = 0;
                linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add(new Builtin.LinRegArray(PriceArray, Size, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw));
            }

            // Dependencies - objects that are automatically calculated at each bar
            private LinRegArray linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_;
        }

        /// <summary>
        /// Angle read from a LinRegArray2 dependency that receives both arrays, ArraySz, a target
        /// of 0 and the four holders.
        /// </summary>
        [ELHistoryUsed]
        public class LinRegAngleArray2 : Functor
        {
            // Parameters
            private double[] IndepArray;
            private double[] DepArray;
            private Series ArraySz;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;

            // Dependencies
            private double Value1;

            // Constructor
            public LinRegAngleArray2(double[] IndepArray, double[] DepArray, Series ArraySz)
            {
				this.IndepArray = IndepArray;
				this.DepArray = DepArray;
				this.ArraySz = ArraySz;
            }

            protected override void PerformCalculations()
            {
                Value1 = linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_;
                ret_value.Value = oLRAngle;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add(new numeric());
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add(new numeric());
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add(new numeric());
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add(new numeric());
                oLRValueRaw.Value = 0;
                linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add(new Builtin.LinRegArray2(IndepArray, DepArray, ArraySz, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw));
            }

            // Dependencies - objects that are automatically calculated at each bar
            private LinRegArray2 linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_;
        }

        public partial class LinRegArray : Functor
        {
            // Parameters
            private double[] PriceArray;
            private Series Size;
            private Series TgtPos;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;

            // Local variables
            private double SumXY;
            private double SumY;
            private double SumX;
            private double SumXSqr;
            private double OneSixth;
            private double Divisor;
            private double Value1;

            // Constructor
            public LinRegArray(double[] PriceArray, Series Size, Series TgtPos, numeric oLRSlope, numeric oLRAngle, numeric oLRIntercept, numeric oLRValueRaw)
            {
				// Keeps the caller's array and holder references; the holders are the same objects
				// the caller holds, so values stored into them are visible there.
				this.PriceArray = PriceArray;
				this.Size = Size;
				this.TgtPos = TgtPos;
				this.oLRSlope = oLRSlope;
				this.oLRAngle = oLRAngle;
				this.oLRIntercept = oLRIntercept;
				this.oLRValueRaw = oLRValueRaw;
            }
        }
    }
}
