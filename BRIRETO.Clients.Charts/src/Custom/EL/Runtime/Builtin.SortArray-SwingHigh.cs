/*
 * Holds a set of indicator functors that each follow one pattern: the constructor stores the input
 * series or arrays, and Initialize resets scalar state and registers any child functors through
 * Dependents.Add. PerformCalculations then reads each child's current value by casting it to
 * double and writes the result to ret_value. Several classes are built from others. StdDev and
 * StdDevS wrap StandardDev, which wraps VariancePS. StandardDevAnnual scales StandardDev by
 * BarAnnualization, and Standardize combines StandardDev with Average. The array variants read
 * elements 1 through Size and never touch element 0. Each child is created in Initialize and read
 * in PerformCalculations, so Initialize has to run first.
 */
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom.EL;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	public partial class Builtin
	{
		public partial class SortArray : Functor
		{
			public SortArray(double[] PriceArray, Series Size, Series HiLo) : base()
			{
				this.PriceArray = PriceArray;
				this.Size = Size;
				this.HiLo = HiLo;
			}
			/// <summary>
			/// Exchange-sorts PriceArray in place over indices 1..Size and returns 1. The array
			/// reference is the caller's, so the caller sees the reordered elements. For each pair
			/// i&lt;j it swaps when HiLo is 1 and a[i]&lt;a[j], giving descending order, or when
			/// HiLo is -1 and a[i]&gt;a[j], giving ascending order. Any other HiLo leaves the array
			/// as it was. Example with HiLo=1 and elements 1..3 = 3,1,2: i=1 makes no swap; at i=2,
			/// 1&lt;2 swaps, giving 3,2,1.
			/// </summary>
			protected override void PerformCalculations()
			{
				Value1 = 1;
				while(Value1 <= Size - 1)
				{
					Value2 = Value1 + 1;
					while(Value2 <= Size)
					{
						// && binds tighter than ||, so each HiLo test pairs only with its own
						// comparison.
						if((double)HiLo == 1 && PriceArray[(int)Value1] < PriceArray[(int)Value2] || (double)HiLo == (-1) && PriceArray[(int)Value1] > PriceArray[(int)Value2])
						{
							Temp = PriceArray[(int)Value1];
							
							PriceArray[(int)Value1] = PriceArray[(int)Value2];
							
							PriceArray[(int)Value2] = Temp;
						}
						Value2 = Value2 + 1;
					}
					Value1 = Value1 + 1;
				}
				ret_value.Value = 1;
			}
			protected override void Initialize()
			{
				Temp = 0;
			}
		}
		
		[ELMutable]
		public class StandardDev : Functor
		{
			Series Price, Length, DataType;
			double Value1;
			VariancePS varianceps_price__length__datatype_;
			
			public StandardDev(Series Price, Series Length, Series DataType) : base()
			{
				this.Price = Price;
				this.Length = Length;
				this.DataType = DataType;
			}
			/// <summary>
			/// Takes the square root of the child's variance only when it is positive. A zero or
			/// negative variance yields 0, and so does NaN, because NaN &gt; 0 is false.
			/// </summary>
			protected override void PerformCalculations()
			{
				Value1 = (double)varianceps_price__length__datatype_;
				if(Value1 > 0)
				{ret_value.Value = MathEL.SquareRoot(Value1);
				}else{ret_value.Value = 0;
				}
			}
			protected override void Initialize()
			{
				// The child is built once with the same DataType, so the kind of variance is fixed
				// for this instance's lifetime.
				varianceps_price__length__datatype_ = Dependents.Add(new VariancePS(Price, Length, DataType));
			}
		}
		
		[ELMutable]
		public class StandardDevAnnual : Functor
		{
			Series Price, Length, DataType;
			int BT;
			StandardDev standarddev_price__length__datatype_;
			BarAnnualization BarAnnualization;
			
			public StandardDevAnnual(Series Price, Series Length, Series DataType) : base()
			{
				this.Price = Price;
				this.Length = Length;
				this.DataType = DataType;
			}
			/// <summary>
			/// Produces a value only for bar types 2, 3 and 4. For any other type, ret_value is not
			/// assigned on this call and keeps whatever it held before.
			/// </summary>
			protected override void PerformCalculations()
			{
				if(BT == 2 || BT == 3 || BT == 4)
				{ret_value.Value = (double)((Series)standarddev_price__length__datatype_ * (Series)BarAnnualization);}
			}
			protected override void Initialize()
			{
				// The bar type is read once here, so later changes to Indicator.BarType are not
				// seen.
				BT = Indicator.BarType;
				standarddev_price__length__datatype_ = Dependents.Add(new StandardDev(Price, Length, DataType));
				BarAnnualization = Dependents.Add(new BarAnnualization());
			}
		}
		
		[ELMutable]
		public class StandardDevArray : Functor
		{
			double[] PriceArray;
			Series Size, DataType;
			double Value1;
			VarianceArray variancearray_pricearray__size__datatype_;
			
			public StandardDevArray(double[] PriceArray, Series Size, Series DataType) : base()
			{
				this.PriceArray = PriceArray;
				this.Size = Size;
				this.DataType = DataType;
			}
			/// <summary>
			/// Same rule as StandardDev: the square root of a positive array variance, otherwise 0.
			/// </summary>
			protected override void PerformCalculations()
			{
				Value1 = (double)variancearray_pricearray__size__datatype_;
				if(Value1 > 0)
				{ret_value.Value = MathEL.SquareRoot(Value1);
				}else{ret_value.Value = 0;
				}
			}
			protected override void Initialize()
			{
				variancearray_pricearray__size__datatype_ = Dependents.Add(new VarianceArray(PriceArray, Size, DataType));
			}
		}
		
		[ELMutable]
		public class Standardize : Functor
		{
			Series Price, Length, NumDevs;
			double Divisor;
			StandardDev standarddev_price__length__2_;
			Average average_price__length_;
			
			public Standardize(Series Price, Series Length, Series NumDevs) : base()
			{
				this.Price = Price;
				this.Length = Length;
				this.NumDevs = NumDevs;
			}
			protected override void PerformCalculations()
			{
				// The divisor is NumDevs times the standard deviation with data type 2. If NumDevs
				// is zero or negative, or the deviation is 0, the result is 0. Example: Price 105,
				// average 100, deviation 2.5 and NumDevs 2 give a divisor of 5 and a result of
				// (105-100)/5 = 1.
				Divisor = (double)(NumDevs * standarddev_price__length__2_);
				if(Divisor > 0)
				{ret_value.Value = (double)((Price - average_price__length_) / Divisor);
				}else{ret_value.Value = 0;
				}
			}
			protected override void Initialize()
			{Divisor = 0;
				// The literal 2 is cast to a Series so it matches the StandardDev constructor.
				standarddev_price__length__2_ = Dependents.Add(new StandardDev(Price, Length, (TimeSeries.Series)(2)));
				average_price__length_ = Dependents.Add(new Average(Price, Length));
			}
		}
		
		[ELMutable]
		public class StandardizeArray : Functor
		{
			double[] PriceArray;
			Series Size, NumDevs;
			double Divisor;
			AverageArray averagearray_pricearray__size_;
			
			public StandardizeArray(double[] PriceArray, Series Size, Series NumDevs) : base()
			{
				this.PriceArray = PriceArray;
				this.Size = Size;
				this.NumDevs = NumDevs;
			}
			protected override void PerformCalculations()
			{
				// Calls ArrayEL.StdDev directly with data type 2 on every calculation instead of
				// using a child. Only element 1 is standardized against the mean of elements
				// 1..Size.
				Divisor = (double)(NumDevs * ArrayEL.StdDev(PriceArray, (double)Size, 2));
				if(Divisor > 0)
				{ret_value.Value = (double)((PriceArray[1] - averagearray_pricearray__size_) / Divisor);
				}else{ret_value.Value = 0;
				}
			}
			protected override void Initialize()
			{Divisor = 0;
				averagearray_pricearray__size_ = Dependents.Add(new AverageArray(PriceArray, Size));
			}
		}
		
		[ELMutable]
		public class StdDev : Functor
		{
			Series Price, Length;
			StandardDev standarddev_price__length__1_;
			
			public StdDev(Series Price, Series Length) : base()
			{
				this.Price = Price;
				this.Length = Length;
			}
			protected override void PerformCalculations()
			{
				// Passes through StandardDev built with data type 1; StdDevS is identical except
				// that it uses data type 2.
				ret_value.Value = (double)standarddev_price__length__1_;
			}
			protected override void Initialize()
			{
				standarddev_price__length__1_ = Dependents.Add(new StandardDev(Price, Length, (TimeSeries.Series)(1)));
			}
		}
		
		[ELMutable]
		public class StdDevS : Functor
		{
			Series Price, Length;
			StandardDev standarddev_price__length__2_;
			
			public StdDevS(Series Price, Series Length) : base()
			{
				this.Price = Price;
				this.Length = Length;
			}
			protected override void PerformCalculations()
			{
				ret_value.Value = (double)standarddev_price__length__2_;
			}
			protected override void Initialize()
			{
				standarddev_price__length__2_ = Dependents.Add(new StandardDev(Price, Length, (TimeSeries.Series)(2)));
			}
		}
		
		[ELMutable]
		public class StdError : Functor
		{
			Series Price, Length;
			double AvgX, AvgY, Dx, Dy, SumDxSqr, SumDySqr, SumDxDy;
			Average average_price__length_;
			double Value1, Value2;
			
			public StdError(Series Price, Series Length) : base()
			{
				this.Price = Price;
				this.Length = Length;
			}
			/// <summary>
			/// Fits a least-squares line of price against bar offset x = 0..Length-1. It returns
			/// the square root of the residual variance, SumDy² minus SumDxDy²/SumDx², divided by
			/// Length-2. A Length of 2 or less, or a non-positive residual, leaves the result at 0.
			/// </summary>
			protected override void PerformCalculations()
			{
				ret_value.Value = 0;
				if((bool)(Length > 2))
				{
					// Computes the mean of 0..Length-1, which is (Length-1)/2. Example: Length 5
					// gives 5*4*0.5/5 = 2, so Dx runs from -2 through 2.
					AvgX = (double)(Length * (Length - 1) * 0.5 / Length);
					AvgY = (double)average_price__length_;
					SumDxSqr = 0;
					SumDySqr = 0;
					SumDxDy = 0;
					Value1 = 0;
					while(Value1 <= Length - 1)
					{
						Dx = Value1 - AvgX;
						// Price[k] is read at offset k, so the current bar pairs with x=0.
						Dy = (double)(Price[(int)Value1] - AvgY);
						SumDxSqr = SumDxSqr + MathEL.Square(Dx);
						SumDySqr = SumDySqr + MathEL.Square(Dy);
						SumDxDy = SumDxDy + Dx * Dy;
						Value1 = Value1 + 1;
					}
					Value2 = (double)((SumDySqr - MathEL.Square(SumDxDy) / SumDxSqr) / (Length - 2));
					if(Value2 > 0)
					{
						ret_value.Value = MathEL.SquareRoot(Value2);
					}
				}
			}
			protected override void Initialize()
			{
				AvgX = 0;
				AvgY = 0;
				Dx = 0;
				Dy = 0;
				SumDxSqr = 0;
				SumDySqr = 0;
				SumDxDy = 0;
				average_price__length_ = Dependents.Add(new Average(Price, Length));
			}
		}
		
		[ELMutable]
		public class StdErrorArray : Functor
		{
			double[] PriceArray;
			Series Size;
			double AvgX, AvgY, Dx, Dy, SumDxSqr, SumDySqr, SumDxDy;
			AverageArray averagearray_pricearray__size_;
			double Value1, Value2;
			
			public StdErrorArray(double[] PriceArray, Series Size) : base()
			{
				this.PriceArray = PriceArray;
				this.Size = Size;
			}
			/// <summary>
			/// Works like StdError, but x comes from the array index minus 1, so elements 1..Size
			/// pair with x = 0..Size-1 and AvgX stays (Size-1)/2.
			/// </summary>
			protected override void PerformCalculations()
			{
				ret_value.Value = 0;
				if((bool)(Size > 2))
				{
					AvgX = (double)(Size * (Size - 1) * 0.5 / Size);
					AvgY = (double)averagearray_pricearray__size_;
					SumDxSqr = 0;
					SumDySqr = 0;
					SumDxDy = 0;
					Value1 = 1;
					while(Value1 <= Size)
					{
						Dx = Value1 - 1 - AvgX;
						Dy = PriceArray[(int)Value1] - AvgY;
						SumDxSqr = SumDxSqr + MathEL.Square(Dx);
						SumDySqr = SumDySqr + MathEL.Square(Dy);
						SumDxDy = SumDxDy + Dx * Dy;
						Value1 = Value1 + 1;
					}
					Value2 = (double)((SumDySqr - MathEL.Square(SumDxDy) / SumDxSqr) / (Size - 2));
					if(Value2 > 0)
					{
						ret_value.Value = MathEL.SquareRoot(Value2);
					}
				}
			}
			protected override void Initialize()
			{
				AvgX = 0;
				AvgY = 0;
				Dx = 0;
				Dy = 0;
				SumDxSqr = 0;
				SumDySqr = 0;
				SumDxDy = 0;
				averagearray_pricearray__size_ = Dependents.Add(new AverageArray(PriceArray, Size));
			}
		}
		
		[ELMutable]
		public class StdErrorArray2 : Functor
		{
			double[] IndepArray, DepArray;
			Series Size;
			double AvgX, AvgY, Dx, Dy, SumDxSqr, SumDySqr, SumDxDy;
			double Counter, SqrErr;
			AverageArray averagearray_indeparray__size_;
			AverageArray averagearray_deparray__size_;
			
			public StdErrorArray2(double[] IndepArray, double[] DepArray, Series Size) : base()
			{
				this.IndepArray = IndepArray;
				this.DepArray = DepArray;
				this.Size = Size;
			}
			/// <summary>
			/// Uses the same residual formula as StdError, but x comes from IndepArray and y from
			/// DepArray, each centred on its own 1..Size average from the AverageArray children.
			/// </summary>
			protected override void PerformCalculations()
			{
				ret_value.Value = 0;
				if((bool)(Size > 2))
				{
					AvgX = (double)averagearray_indeparray__size_;
					AvgY = (double)averagearray_deparray__size_;
					SumDxSqr = 0;
					SumDySqr = 0;
					SumDxDy = 0;
					Counter = 1;
					while(Counter <= Size)
					{
						Dx = IndepArray[(int)Counter] - AvgX;
						Dy = DepArray[(int)Counter] - AvgY;
						SumDxSqr = SumDxSqr + MathEL.Square(Dx);
						SumDySqr = SumDySqr + MathEL.Square(Dy);
						SumDxDy = SumDxDy + Dx * Dy;
						Counter = Counter + 1;
					}
					SqrErr = (double)((SumDySqr - MathEL.Square(SumDxDy) / SumDxSqr) / (Size - 2));
					if(SqrErr > 0)
					{
						ret_value.Value = MathEL.SquareRoot(SqrErr);
					}
				}
			}
			protected override void Initialize()
			{
				AvgX = 0;
				AvgY = 0;
				Dx = 0;
				Dy = 0;
				SumDxSqr = 0;
				SumDySqr = 0;
				SumDxDy = 0;
				Counter = 0;
				SqrErr = 0;
				averagearray_indeparray__size_ = Dependents.Add(new AverageArray(IndepArray, Size));
				averagearray_deparray__size_ = Dependents.Add(new AverageArray(DepArray, Size));
			}
		}
		
		[ELHistoryUsedAttribute]
		public class Stochastic : Functor
		{
			Series PriceH, PriceL, PriceC, StochLength, Length1, Length2, SmoothingType;
			numeric oFastK, oFastD, oSlowK, oSlowD;
			double LL, HH;
			numeric Num1, Den1;
			double Num2, Den2;
			double BarsToGo1, BarsToGo2;
			Lowest lowest_pricel__stochlength_;
			Highest highest_priceh__stochlength_;
			Cum cum_num1_;
			Cum cum_den1_;
			Average average_num1__length1_;
			Average average_den1__length1_;
			Cum cum_ofastd_;
			Average average_ofastd__length2_;
			XAverage xaverage_ofastk__length1_;
			XAverageOrig xaverageorig_ofastd__length2_;
			
			public Stochastic(Series PriceH, Series PriceL, Series PriceC, Series StochLength, Series Length1, Series Length2, Series SmoothingType, numeric oFastK, numeric oFastD, numeric oSlowK, numeric oSlowD) : base()
			{
				this.PriceH = PriceH;
				this.PriceL = PriceL;
				this.PriceC = PriceC;
				this.StochLength = StochLength;
				this.Length1 = Length1;
				this.Length2 = Length2;
				this.SmoothingType = SmoothingType;
				this.oFastK = oFastK;
				this.oFastD = oFastD;
				this.oSlowK = oSlowK;
				this.oSlowD = oSlowD;
			}
			protected override void PerformCalculations()
			{
				// The return value starts at 1 and is set to -1 whenever a zero or negative range
				// or averaged denominator makes a ratio unusable.
				ret_value.Value = 1;
				LL = (double)lowest_pricel__stochlength_;
				HH = (double)highest_priceh__stochlength_;
				// Num1 is the close minus the lowest low, and Den1 is the highest high minus the
				// lowest low. Example: low 90, high 110 and close 105 give FastK = 15/20*100 = 75.
				Num1.Value = (double)(PriceC - LL);
				Den1.Value = HH - LL;
				if((bool)(Den1 > 0))
				{oFastK.Value = (double)(Num1 / Den1 * 100);
				}else{oFastK.Value = 0;
					ret_value.Value = (-1);
				}
				// Smoothing type 1 builds FastD as the ratio of averaged numerators to averaged
				// denominators, not as an average of FastK. Type 2 uses exponential averages. Any
				// other type leaves oFastD and oSlowD unassigned on this bar.
				if((double)SmoothingType == 1)
				{
					// While fewer than Length1 bars exist, the average is padded by counting the
					// value from CurrentBar-1 bars ago once for each missing bar. Example: Length1
					// 3 at bar 1 gives BarsToGo1 = 2 and Num2 = (Num1 + 2*Num1)/3 = Num1.
					BarsToGo1 = (double)(Length1 - Indicator.CurrentBar);
					if(BarsToGo1 > 0 && Indicator.CurrentBar > 0)
					{
						Num2 = (double)((cum_num1_ + BarsToGo1 * Num1[Indicator.CurrentBar - 1]) / Length1);
						Den2 = (double)((cum_den1_ + BarsToGo1 * Den1[Indicator.CurrentBar - 1]) / Length1);
					}else{Num2 = (double)average_num1__length1_;
						Den2 = (double)average_den1__length1_;
					}
					if(Den2 > 0)
					{oFastD.Value = Num2 / Den2 * 100;
					}else{oFastD.Value = 0;
						ret_value.Value = (-1);
					}
					// Applies the same warm-up padding to SlowD over Length2, using oFastD's
					// history.
					BarsToGo2 = (double)(Length2 - Indicator.CurrentBar);
					if(BarsToGo2 > 0 && Indicator.CurrentBar > 0)
					{
						oSlowD.Value = (double)((cum_ofastd_ + BarsToGo2 * oFastD[Indicator.CurrentBar - 1]) / Length2);
					}else{oSlowD.Value = (double)average_ofastd__length2_;
					}
				}else if((double)SmoothingType == 2)
				{
					oFastD.Value = (double)xaverage_ofastk__length1_;
					oSlowD.Value = (double)xaverageorig_ofastd__length2_;
				}
				// SlowK always equals the FastD just computed.
				oSlowK.Value = (double)oFastD;
			}
			protected override void Initialize()
			{
				LL = 0;
				HH = 0;
				// Num1 and Den1 are registered as dependent numerics so they keep history. The
				// history serves both the Num1[...] lookups and the Cum and Average children
				// created below from them.
				Num1 = Dependents.Add(new numeric());
				Num1.Value = 0;
				Den1 = Dependents.Add(new numeric());
				Den1.Value = 0;
				Num2 = 0;
				Den2 = 0;
				BarsToGo1 = 0;
				BarsToGo2 = 0;
				// These children read Num1, Den1, oFastD and oFastK. Those series must already
				// exist when the children are constructed.
				lowest_pricel__stochlength_ = Dependents.Add(new Lowest(PriceL, StochLength));
				highest_priceh__stochlength_ = Dependents.Add(new Highest(PriceH, StochLength));
				cum_num1_ = Dependents.Add(new Cum(Num1));
				cum_den1_ = Dependents.Add(new Cum(Den1));
				average_num1__length1_ = Dependents.Add(new Average(Num1, Length1));
				average_den1__length1_ = Dependents.Add(new Average(Den1, Length1));
				cum_ofastd_ = Dependents.Add(new Cum(oFastD));
				average_ofastd__length2_ = Dependents.Add(new Average(oFastD, Length2));
				xaverage_ofastk__length1_ = Dependents.Add(new XAverage(oFastK, Length1));
				xaverageorig_ofastd__length2_ = Dependents.Add(new XAverageOrig(oFastD, Length2));
			}
		}
		
		[ELHistoryUsedAttribute]
		public class StochasticExp : Functor
		{
			Series PriceH, PriceL, PriceC, StochLength, SmoothingLength1, SmoothingLength2;
			numeric oFastD, oSlowD;
			FastKCustom fastkcustom_priceh__pricel__pricec__stochlength_;
			XAverage xaverage_value1__smoothinglength1_;
			XAverageOrig xaverageorig_ofastd__smoothinglength2_;
			/// <summary>
			/// Value1 is created inline rather than through Dependents.Add; it carries the raw
			/// FastK value into the XAverage child.
			/// </summary>
			numeric Value1 = new numeric();
			
			public StochasticExp(Series PriceH, Series PriceL, Series PriceC, Series StochLength, Series SmoothingLength1, Series SmoothingLength2, numeric oFastD, numeric oSlowD) : base()
			{
				this.PriceH = PriceH;
				this.PriceL = PriceL;
				this.PriceC = PriceC;
				this.StochLength = StochLength;
				this.SmoothingLength1 = SmoothingLength1;
				this.SmoothingLength2 = SmoothingLength2;
				this.oFastD = oFastD;
				this.oSlowD = oSlowD;
			}
			protected override void PerformCalculations()
			{
				// The chain runs in order: FastK goes into Value1, its exponential average becomes
				// oFastD, and oFastD's XAverageOrig becomes oSlowD. The method always returns 1.
				Value1.Value = (double)fastkcustom_priceh__pricel__pricec__stochlength_;
				oFastD.Value = (double)xaverage_value1__smoothinglength1_;
				oSlowD.Value = (double)xaverageorig_ofastd__smoothinglength2_;
				ret_value.Value = 1;
			}
			protected override void Initialize()
			{
				fastkcustom_priceh__pricel__pricec__stochlength_ = Dependents.Add(new FastKCustom(PriceH, PriceL, PriceC, StochLength));
				xaverage_value1__smoothinglength1_ = Dependents.Add(new XAverage(Value1, SmoothingLength1));
				xaverageorig_ofastd__smoothinglength2_ = Dependents.Add(new XAverageOrig(oFastD, SmoothingLength2));
			}
		}
		
		public class StrColorToNum : Functor
		{
			string Color, CapsColor;
			
			public StrColorToNum(string Color) : base()
			{
				this.Color = Color;
			}
			protected override void PerformCalculations()
			{
				// Upper-casing makes the comparison case-insensitive; for example, "darkRed" maps
				// to 13.
				CapsColor = StringEL.UpperStr(Color);
				if(CapsColor == "BLACK")
				{
					ret_value.Value = 1;
				}else if(CapsColor == "BLUE")
				{
					ret_value.Value = 2;
				}else if(CapsColor == "CYAN")
				{
					ret_value.Value = 3;
				}else if(CapsColor == "GREEN")
				{
					ret_value.Value = 4;
				}else if(CapsColor == "MAGENTA")
				{
					ret_value.Value = 5;
				}else if(CapsColor == "RED")
				{
					ret_value.Value = 6;
				}else if(CapsColor == "YELLOW")
				{
					ret_value.Value = 7;
				}else if(CapsColor == "WHITE")
				{
					ret_value.Value = 8;
				}else if(CapsColor == "DARKBLUE")
				{
					ret_value.Value = 9;
				}else if(CapsColor == "DARKCYAN")
				{
					ret_value.Value = 10;
				}else if(CapsColor == "DARKGREEN")
				{
					ret_value.Value = 11;
				}else if(CapsColor == "DARKMAGENTA")
				{
					ret_value.Value = 12;
				}else if(CapsColor == "DARKRED")
				{
					ret_value.Value = 13;
				}else if(CapsColor == "DARKYELLOW")
				{
					ret_value.Value = 14;
				}else if(CapsColor == "DARKGRAY")
				{
					ret_value.Value = 15;
				}else if(CapsColor == "LIGHTGRAY")
				{
					ret_value.Value = 16;
				}else
				{
					// Any name not in the list, including an empty string, maps to 99.
					ret_value.Value = 99;
				}
			}
			protected override void Initialize()
			{
				CapsColor = "";
			}
		}
		
		public class Summation : Functor
		{
			Series Price, Length;
			double Sum, Value1;
			
			public Summation(Series Price, Series Length) : base()
			{
				this.Price = Price;
				this.Length = Length;
			}
			/// <summary>
			/// Adds Price at offsets 0..Length-1. A Length of 0 or less returns 0. A fractional
			/// Length is effectively rounded up, so 3.5 sums offsets 0, 1 and 2.
			/// </summary>
			protected override void PerformCalculations()
			{
				Sum = 0;
				Value1 = 0;
				while(Value1 <= Length - 1)
				{
					Sum = (double)(Sum + Price[(int)Value1]);
					Value1 = Value1 + 1;
				}
				ret_value.Value = Sum;
			}
			protected override void Initialize()
			{
				Sum = 0;
			}
		}
		
		public class SummationArray : Functor
		{
			double[] PriceArray;
			Series Size;
			double Sum, Value1;
			
			public SummationArray(double[] PriceArray, Series Size) : base()
			{
				this.PriceArray = PriceArray;
				this.Size = Size;
			}
			/// <summary>
			/// Adds elements 1..Size, skipping index 0. A Size of 0 or less returns 0.
			/// </summary>
			protected override void PerformCalculations()
			{
				Sum = 0;
				Value1 = 1;
				while(Value1 <= Size)
				{
					Sum = Sum + PriceArray[(int)Value1];
					Value1 = Value1 + 1;
				}
				ret_value.Value = Sum;
			}
			protected override void Initialize()
			{
				Sum = 0;
			}
		}
		
		[ELHistoryUsedAttribute]
		public class SummationFC : Functor
		{
			Series Price, Length;
			numeric Sum;
			double Value1;
			
			public SummationFC(Series Price, Series Length) : base()
			{
				this.Price = Price;
				this.Length = Length;
			}
			protected override void PerformCalculations()
			{
				// On the first bar the window is summed in full, starting from the 0 set in
				// Initialize. After that the sum rolls forward: the newest price is added and the
				// price Length bars back, which just left the window, is subtracted.
				if(Indicator.CurrentBar == 1)
				{
					Value1 = 0;
					while(Value1 <= Length - 1)
					{
						Sum.Value = (double)(Sum + Price[(int)Value1]);
						Value1 = Value1 + 1;
					}
				}else{Sum.Value = (double)(Sum[1] + Price - Price[(int)Length]);
				}
				ret_value.Value = (double)Sum;
			}
			protected override void Initialize()
			{
				Sum = Dependents.Add(new numeric());
				Sum.Value = 0;
			}
		}
		
		public class SummationIf : Functor
		{
			Series Test, Price, Length;
			double Sum, Value1;
			
			public SummationIf(Series Test, Series Price, Series Length) : base()
			{
				this.Test = Test;
				this.Price = Price;
				this.Length = Length;
			}
			protected override void PerformCalculations()
			{
				Sum = 0;
				Value1 = 0;
				while(Value1 <= Length - 1)
				{
					// Any nonzero Test value counts as true, so only the prices on those bars are
					// added.
					if((double)Test[(int)Value1] != 0)
					{
						Sum = (double)(Sum + Price[(int)Value1]);
					}
					Value1 = Value1 + 1;
				}
				ret_value.Value = Sum;
			}
			protected override void Initialize()
			{
				Sum = 0;
			}
		}
		
		public class SummationRecArray : Functor
		{
			double[] PriceArray;
			Series Size;
			double Sum, Value1;
			
			public SummationRecArray(double[] PriceArray, Series Size) : base()
			{
				this.PriceArray = PriceArray;
				this.Size = Size;
			}
			protected override void PerformCalculations()
			{
				Sum = 0;
				Value1 = 1;
				while(Value1 <= Size)
				{
					// Sums reciprocals of elements 1..Size; elements equal to 0 add nothing
					// instead of producing an infinite term.
					Sum = Sum + iff(PriceArray[(int)Value1] != 0, 1 / PriceArray[(int)Value1], 0);
					Value1 = Value1 + 1;
				}
				ret_value.Value = Sum;
			}
			protected override void Initialize()
			{
				Sum = 0;
			}
		}
		
		public class SummationSqrArray : Functor
		{
			double[] PriceArray;
			Series Size;
			double Sum, Value1;
			
			public SummationSqrArray(double[] PriceArray, Series Size) : base()
			{
				this.PriceArray = PriceArray;
				this.Size = Size;
			}
			protected override void PerformCalculations()
			{
				Sum = 0;
				Value1 = 1;
				while(Value1 <= Size)
				{
					// Sums the squares of elements 1..Size, starting again from 0 on every call.
					Sum = Sum + MathEL.Square(PriceArray[(int)Value1]);
					Value1 = Value1 + 1;
				}
				ret_value.Value = Sum;
			}
			protected override void Initialize()
			{
				Sum = 0;
			}
		}
		
		[ELHistoryUsedAttribute]
		public partial class SwingHigh : Functor
		{
			Series Instance, Price, Strength, Length;
			numeric oPivotPrice, oPivotBar;
			double Value1;
			/// <summary>
			/// Pivot receives Strength twice, along with Length, Instance, the literal 1, and the
			/// two numeric outputs that it fills in.
			/// </summary>
			Pivot pivot_price__length__strength__strength__instance__1__opivotprice__opivotbar_;
		}
	}
}
