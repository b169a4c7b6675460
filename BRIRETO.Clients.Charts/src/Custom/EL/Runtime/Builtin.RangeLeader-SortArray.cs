/*
 * Defines a set of chart calculations as Functor subclasses nested in the partial Builtin class,
 * from price statistics and stochastic readouts to session lookups, stop labels and an in-place 2D
 * array sort. Most of them follow the same two-step contract: Initialize resets fields and
 * registers any sub-calculations with Dependents.Add, and PerformCalculations then runs per bar
 * and writes the result to ret_value.Value. Sub-calculations registered as dependents are read
 * back by casting them to TimeSeries.Series. Several classes share numeric holders with a
 * StochasticExp dependent and read their results from those holders rather than from its return
 * value.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	using BRIRETO.Collections;
	using BRIRETO.Domain;
	using BRIRETO.Domain.OrderStrategies;
	using System;

    public partial class Builtin
    {
        public partial class RangeLeader : Functor
        {
            /// <summary>
            /// Returns 1 on a bar whose midpoint lies outside the previous bar's high-low span
            /// while the Range dependent rises versus the prior bar, else 0. Example: prior high
            /// 105 and low 100, current high 110 and low 104, so MedPr is 107, which is above 105;
            /// if Range also rose, the result is 1.
            /// </summary>
            protected override void PerformCalculations()
            {
                // MedPr is a series, so both bounds are compared against this bar's midpoint and
                // not against a stored value.
                MedPr = (Indicator.High+Indicator.Low)*0.5;

                // Both conditions are needed: a midpoint outside the prior range with a flat or
                // shrinking Range gives 0.
                if (((MedPr>Indicator.High[1]) || (MedPr<Indicator.Low[1])) &&
                    Range.val()>Range.val(1) )
                {
                    ret_value.Value = 1;
                    // Early return keeps the fall-through assignment of 0 from overwriting the 1.
                    return;
                }
            
                ret_value.Value = 0;
                
            }

            protected override void Initialize()
            {
                MedPr = 0;
                // Range is registered as a dependent so its val() and val(1) are available when
                // PerformCalculations runs.
                Range = Dependents.Add( new Range( ) );
            }
            
        }

        /// <summary>
        /// Percentage change of Price against its value Length bars back.
        /// </summary>
        public class RateOfChange : Functor
        {
            TimeSeries.Series Price;
            TimeSeries.Series Length;

            public RateOfChange (TimeSeries.Series Price, TimeSeries.Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // A zero reference price yields 0 instead of dividing by zero. Example: Price 110
                // and Price.val(Length) 100 give (110/100 - 1) * 100 = 10.
                if (Price.val(Length)!=0)
                    ret_value.Value =(Price/Price.val(Length)-1)*100;
                else
                    ret_value.Value = 0;

            }

            protected override void Initialize() {}
        }
        
         /// <summary>
         /// Finds the bar offset of the Instance-th bar inside a Length-bar window where Test is
         /// nonzero, or -1 if there are fewer such bars. MLFlag picks the scan direction.
         /// </summary>
         public class RecentOcc : Functor
        {
            TimeSeries.Series Test;
            TimeSeries.Series Length;
            TimeSeries.Series Instance;
            TimeSeries.Series MLFlag;

            double LengthCntr;
            double InstanceCntr;

            public RecentOcc (TimeSeries.Series Test, TimeSeries.Series Length, TimeSeries.Series Instance, TimeSeries.Series MLFlag)
            {
                this.Test = Test;
                this.Length = Length;
                this.Instance = Instance;
                this.MLFlag = MLFlag;
            }

            protected override void PerformCalculations()
            {
                // MLFlag 1 scans from the current bar (offset 0) back into history, and -1 scans
                // from the oldest offset (Length-1) toward the current bar. Any other value leaves
                // LengthCntr at whatever the previous call left.
                if (MLFlag.val()==1)
                    LengthCntr = 0;
                else if (MLFlag.val() ==-1)
                    LengthCntr = Length-1;
                    
                InstanceCntr = 0;
    
                // The loop stops on leaving the 0..Length-1 window or once Instance hits are
                // counted, so at most Length bars are tested.
                while (LengthCntr>=0 && LengthCntr<Length && InstanceCntr<Instance)
                {
                    if(Test.val(LengthCntr)!=0) InstanceCntr+=1;
                        // The step is applied after a hit too, so on exit LengthCntr is one step
                        // past the last bar examined.
                        LengthCntr += MLFlag;
                }

                // Subtracting MLFlag undoes that final step and points at the Instance-th hit.
                // Example: MLFlag 1, Length 5, Instance 2, hits at offsets 1 and 3: the counter
                // ends at 4, and 4 - 1 gives 3. An Instance of 0 or less always yields -1.
                if (InstanceCntr==Instance && Instance >0)
                    ret_value.Value = LengthCntr-MLFlag+0;
                else 
                    ret_value.Value = -1;
                        
            }

            protected override void Initialize()
            {
                LengthCntr = 0; //lookback
                InstanceCntr = 0; //count times found
            }
        }

        /// <summary>
        /// Rounds DecAmt to the nearest multiple of the instrument's price step, applied only to
        /// the part beyond MathEL.IntPortion.
        /// </summary>
        public class Round2Fraction : Functor
        {
            TimeSeries.Series DecAmt;
            double IntPorDecAmt;
            double MinMoveFrac;

            public Round2Fraction( TimeSeries.Series DecAmt)
            {
                this.DecAmt = DecAmt;
            }

            protected override void PerformCalculations()
            {
                // Splitting off the integer portion means only the fractional remainder is divided
                // by the step and rounded.
                IntPorDecAmt = MathEL.IntPortion  ((double)DecAmt);
                // Example: with MinMoveFrac 0.25 and DecAmt 10.3, if IntPortion yields 10, then
                // 0.3 / 0.25 = 1.2 rounds to 1, and 1 * 0.25 + 10 gives 10.25.
                ret_value.Value = MathEL.Round((double)((DecAmt-IntPorDecAmt) / MinMoveFrac), 0)* MinMoveFrac+IntPorDecAmt;            
            }

            protected override void Initialize()
            {
                IntPorDecAmt = 0;
                // The step size MinMove / PriceScale is computed once here, so PerformCalculations
                // relies on Initialize having run first.
                MinMoveFrac = Indicator.MinMove / Indicator.PriceScale;
            }
        }
        
       

        /// <summary>
        /// Relative strength index: smoothed net change divided by smoothed absolute change, mapped
        /// onto a scale centred at 50.
        /// </summary>
        [ELHistoryUsed]
        public class RSI : Functor
        {
            TimeSeries.Series Price;
            TimeSeries.Series Length;
            
            /// <summary>
            /// These are numeric dependents so that their val(1) returns the previous bar's
            /// smoothed value.
            /// </summary>
            numeric NetChgAvg;
            numeric TotChgAvg;
            
            double Change;
            double SF;
            double ChgRatio;
            Average average_absvalue__price_Minus_price_1_____length_;
            
            public RSI (TimeSeries.Series Price, TimeSeries.Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // The first bar seeds both averages. The net average is the Length-bar change
                // divided by Length, and the total is the Average dependent over absolute one-bar
                // changes.
                if ( Indicator.CurrentBar == 1 )
                {          
                     NetChgAvg.Value = (double)( (Price - Price.val(Length)) / Length);        
                     TotChgAvg.Value = (double)( (TimeSeries.Series)average_absvalue__price_Minus_price_1_____length_ );
                }
                                     else
                {          
                     // Later bars use exponential smoothing with factor SF = 1/Length: new = old +
                     // SF * (input - old).
                     Change = (double)( Price - Price.val(1) );
                    
                     NetChgAvg.Value = (double)( NetChgAvg.val(1) + (SF) * (Change - NetChgAvg.val(1)) );
                     TotChgAvg.Value = (double)( TotChgAvg.val(1) + (SF) * ( MathEL.Abs( Change ) - TotChgAvg.val(1)) );                     
                }

                // A zero total change (for example, flat prices) gives ratio 0 and so an output of
                // 50, not a division by zero.
                if (TotChgAvg!=0)
                    ChgRatio = (double)( ((TimeSeries.Series)NetChgAvg / (TimeSeries.Series)TotChgAvg ) );             
                else
                    ChgRatio = 0;

                // Maps the ratio linearly: -1 gives 0, 0 gives 50 and 1 gives 100. A ratio of 0.2
                // gives 60.
                ret_value.Value = (double)( (double)(50) * (ChgRatio + 1 ) );
            }

            protected override void Initialize()
            {
                NetChgAvg = Dependents.Add( new numeric());
                NetChgAvg.Value = 0;
                
                TotChgAvg = Dependents.Add( new numeric());
                TotChgAvg.Value = 0;
                
                Change = 0;
                // SF is fixed from Length at initialization, so Length is read here and not per
                // bar.
                SF = (double)( (double)( 1 ) / Length );
                ChgRatio = 0;
                // The argument to Average is built from Price and Price.val(1) at the time
                // Initialize runs and is handed to the dependent as a series.
                average_absvalue__price_Minus_price_1_____length_ = Dependents.Add(new Average((TimeSeries.Series)MathEL.Abs( Price - Price.val(1) ), Length) );
            }
         
        }
        
        
        /// <summary>
        /// Square of the CoefficientR dependent computed over Indep and Dep for Length bars.
        /// </summary>
        [ELMutable]
        public class RSquare : Functor
        {
            TimeSeries.Series Indep;
            TimeSeries.Series Dep;
            TimeSeries.Series Length;
            CoefficientR coefficientr_indep__dep__length_;
            public RSquare (TimeSeries.Series Indep, TimeSeries.Series Dep, TimeSeries.Series Length)
            {
                this.Indep = Indep;
                this.Dep = Dep;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                ret_value.Value = (double)( MathEL.Square( (TimeSeries.Series)coefficientr_indep__dep__length_ ) ); 
            }

            protected override void Initialize()
            {
                coefficientr_indep__dep__length_ = Dependents.Add(new CoefficientR(Indep, Dep, Length) );
            }
        }
        
        
        /// <summary>
        /// Array form of RSquare: squares the CoefficientRArray result over the first Size elements
        /// of the two arrays.
        /// </summary>
        [ELMutable]
        public class RSquareArray : Functor
        {
            double [] IndepArray;
            double [] DepArray;
            TimeSeries.Series Size;
            CoefficientRArray coefficientrarray_indeparray__deparray__size_;
            public RSquareArray (double [] IndepArray, double [] DepArray, TimeSeries.Series Size)
            {
                // The arrays are kept by reference, so later changes by the caller are seen by the
                // dependent.
                this.IndepArray = IndepArray;
                this.DepArray = DepArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {
                ret_value.Value = (double)( MathEL.Square( (TimeSeries.Series)coefficientrarray_indeparray__deparray__size_ ) ); 
            }

            protected override void Initialize()
            {
                coefficientrarray_indeparray__deparray__size_ = Dependents.Add(new CoefficientRArray(IndepArray, DepArray, Size) );
            }
        }
        
        
        /// <summary>
        /// Counts the sessions of the given type that both start and end on day XDay.
        /// </summary>
        public class SessionCountDay : Functor
        {
            TimeSeries.Series SessionType;
            TimeSeries.Series XDay;

            double MySessionCount;
            double Count;
            double Value1;

            public SessionCountDay( TimeSeries.Series SessionType, TimeSeries.Series XDay)
            {
                this.SessionType = SessionType;
                this.XDay = XDay;
            }

            protected override void PerformCalculations()
            {
                // The session count is re-read every bar, so Count and Value1 are reset just below
                // before scanning sessions 1 through MySessionCount.
                MySessionCount = Indicator.SessionCount((int)SessionType);
                Count = 0;
                Value1 = 1;
                while (Value1 <= MySessionCount){
                // A session is counted only if its start day and its end day both equal XDay; a
                // session that starts on XDay but ends later is skipped.
                if (Indicator.SessionStartDay((int)SessionType, (int)Value1) == XDay){
                    if (Indicator.SessionEndDay((int)SessionType, (int)Value1) == XDay){
                    Count = Count + 1;
                    }
                }else if (Indicator.SessionStartDay((int)SessionType, (int)Value1) > (double)XDay){
                    // At the first session starting after XDay, Value1 jumps to the count so that
                    // the increment below ends the loop; later sessions are not examined.
                    Value1 = MySessionCount;
                }
                Value1 = Value1 + 1;
                }
                
                ret_value.Value = (double)(Count); 
            }
            
            protected override void Initialize()
            {
                MySessionCount = 0;
                Count = 0;
            }
    
            
	
        }

       
        
         /// <summary>
         /// Returns the clock time of a session's first bar: its start time in minutes plus one bar
         /// interval, converted through MinutesToTime. It raises an error unless the bar type is
         /// intraday.
         /// </summary>
         [ELMutable]
        public class SessionFirstBarTime : Functor
        {
            TimeSeries.Series SessionType;
            TimeSeries.Series SessionNum;

            int BT;
            bool Initialized;
            double MySessionCount;
            double[,] MySessionStartTime;
            double Value1;
            double Value2;

            MinutesToTime minutestotime__mysessionstarttime_sessiontype__sessionnum__Plus_barinterval__;
            
            public SessionFirstBarTime( TimeSeries.Series SessionType, TimeSeries.Series SessionNum)
            {
                this.SessionType = SessionType;
                this.SessionNum = SessionNum;
            }

            protected override void PerformCalculations()
            {
                // BT is captured once in Initialize; any bar type other than 1 raises the run-time
                // error on every call.
                if (BT!=1) RaiseRunTimeError("Invalid interval. The SessionFirstBarTime function requires intraday data.");
                // The Initialized flag makes the session-table fill run only on the first call;
                // later bars reuse the stored minutes.
                if (Initialized==false){
                Value1 = 0;
                // Fills start times for session types 0 and 1 and for session numbers 1 through
                // each type's count, stored as minutes via DateTimeEL.TimeToMinutes.
                while (Value1 <= 1){
                    MySessionCount = Indicator.SessionCount((int)Value1);
                    Value2 = 1;
                    while (Value2 <= MySessionCount){
                    MySessionStartTime[(int)Value1,(int)Value2] = DateTimeEL.TimeToMinutes(Indicator.SessionStartTime(Value1, Value2));
                    Value2 = Value2 + 1;
                    }
                    Value1 = Value1 + 1;
                }
                Initialized = true;
                }
                // The result comes from the MinutesToTime dependent built in Initialize; its input
                // was formed from MySessionStartTime at the time Initialize ran.
                ret_value.Value = (double)( ((TimeSeries.Series)minutestotime__mysessionstarttime_sessiontype__sessionnum__Plus_barinterval__) ); 
            }

            protected override void Initialize()
            {
                BT = Indicator.BarType;
                Initialized = false;
                MySessionCount = 0;
                MySessionStartTime = ArrayEL.Create<double>(1, 50, 0);
                // The dependent's argument is evaluated once, here, from the array entry at
                // SessionType and SessionNum plus BarInterval.
                minutestotime__mysessionstarttime_sessiontype__sessionnum__Plus_barinterval__ = Dependents.Add(new MinutesToTime( (TimeSeries.Series)( MySessionStartTime[(int)SessionType,(int)SessionNum] + Indicator.BarInterval ) ) );
            }
            
            
            
        }
        
        
      

        /// <summary>
        /// Keeps a "Stop--" text label at StopVal while the strategy is long, and removes it when
        /// not long. It returns the market position.
        /// </summary>
        public class ShowLongStop : Functor
        {
            TimeSeries.Series StopVal;
            
            /// <summary>
            /// -1 means no text object exists. Any other value is the id returned by Text.New and
            /// must be cast to int for the drawing calls.
            /// </summary>
            double TextID;

            public  ShowLongStop( TimeSeries.Series StopVal)
            {   this.StopVal = StopVal;
            }

            protected override void PerformCalculations()
            {
                if (this.Strategy.Statistics.MarketPosition(0)==1)
                {
                    // An existing label is moved to the current bar and stop price instead of
                    // creating a new one each bar.
                    if (TextID!=-1)
                        {	
                            Indicator.DrawingObjects.Text.SetLocation((int)TextID, (int)Indicator.Date, (int)Indicator.Time, (double)StopVal);
                        }
                        
                    else{
                        // Draw text object
                        TextID = (double)Indicator.DrawingObjects.Text.New( (double)((int)Indicator.Date), (double)((int)Indicator.Time),  (double)StopVal, "Stop--" );
                        
                        // Set text object style
                        Indicator.DrawingObjects.Text.SetStyle((int)TextID,1,2);
                    }
                }else
                {
                    // Deleting only when an id is held and then resetting to -1 lets the next long
                    // position create a fresh label.
                    if (TextID!=-1)
                        Indicator.DrawingObjects.Text.Delete((int)TextID);
                        
                    TextID=-1;
                }
              
              // The result is the position read from Statistics.MarketPosition(0), so callers can
              // test it as well as see the label.
              ret_value.Value = this.Strategy.Statistics.MarketPosition(0);
                                  
             }

            protected override void Initialize()
            {
                TextID=-1;
            }
            
            
            
        }

        /// <summary>
        /// Mirror of ShowLongStop for short positions: the label is shown while MarketPosition(0)
        /// is -1 and deleted otherwise.
        /// </summary>
        public class ShowShortStop : Functor
        {
            TimeSeries.Series StopVal;
            
            double TextID;
            
            public ShowShortStop( TimeSeries.Series StopVal)
            {   this.StopVal = StopVal;
              }

            protected override void PerformCalculations()
            {
                // Any other position, flat or long, deletes the label.
                if (this.Strategy.Statistics.MarketPosition(0)==-1)
                {
                    if (TextID!=-1)
                        {	
                            Indicator.DrawingObjects.Text.SetLocation((int)TextID, (int)Indicator.Date, (int)Indicator.Time, (double)StopVal);
                        }
                        
                    else{
                        // Draw text object
                        TextID = (double)Indicator.DrawingObjects.Text.New( (double)((int)Indicator.Date), (double)((int)Indicator.Time),  (double)StopVal, "Stop--" );
   
                        // Set text object style
                        Indicator.DrawingObjects.Text.SetStyle((int)TextID,1,2);
                    }
                }else
                {
                    if (TextID!=-1)
                        Indicator.DrawingObjects.Text.Delete((int)TextID);
                        
                    TextID=-1;
                }
              
              ret_value.Value = this.Strategy.Statistics.MarketPosition(0);
   
             }

            protected override void Initialize()
            {
                TextID=-1;
            }
            
            
            
        }
        
        
       /// <summary>
       /// Sample skewness over the last Length bars: the sum of cubed standardized deviations
       /// scaled by Length / ((Length-1)(Length-2)).
       /// </summary>
       [ELMutable]
        public class Skew : Functor
        {
            TimeSeries.Series Price;
            TimeSeries.Series Length;

            double Mean;
            double SDev;
            double Sum;
            double Y;

            Average average_price__length_;
            StandardDev standarddev_price__length__2_;
            double Value1;

            public Skew( TimeSeries.Series Price, TimeSeries.Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // The default of 0 covers Length of 2 or less, where the scale factor's
                // denominator would be zero, and zero deviation.
                ret_value.Value =  0;
                if (Length > 2)
                {
                    Mean = (double)( ((TimeSeries.Series)average_price__length_) );
                    SDev = (double)( ((TimeSeries.Series)standarddev_price__length__2_) );
                    // A zero standard deviation would make every z-score divide by zero, so the
                    // result stays 0.
                    if (SDev > 0)
                    {
                        Sum = 0;
                        Value1 = 0;
                        // Offsets run 0 to Length-1, the current bar back through the oldest bar
                        // of the window.
                        while (Value1 <= (double)( Length - 1)){
                        Sum = Sum + MathEL.Power ((double)( (Price.val(Value1) - Mean ) / SDev ), 3);
                        Value1 = Value1 + 1;
                        }
                        // Example: Length 3 gives Y = 3 / (2 * 1) = 1.5.
                        Y = (double)( Length / ( ( Length - 1) * ( Length - 2) ) );
                        ret_value.Value = (double)( Y * Sum );
                    }
                }
            }

            protected override void Initialize()
            {
                Mean = 0;
                SDev = 0;
                Sum = 0;
                Y = 0;
                average_price__length_ = Dependents.Add(new Average((TimeSeries.Series) Price, (TimeSeries.Series) Length)  );
		        // The third argument 2 is passed to StandardDev as a series.
		        standarddev_price__length__2_ = Dependents.Add(new StandardDev((TimeSeries.Series) Price, (TimeSeries.Series) Length, (TimeSeries.Series)(2) ) );
		        
            }
            
       
        }
        
        
      /// <summary>
      /// Array form of Skew over elements 1 through Size of PriceArray, using AverageArray for the
      /// mean and ArrayEL.StdDev for the deviation.
      /// </summary>
      [ELMutable]
        public class SkewArray : Functor
        {
            double [] PriceArray;
            TimeSeries.Series Size;
            
            double Mean;
            double SDev;
            double Sum;
            double Y;

            AverageArray averagearray_pricearray__size_;
            double Value1;

            public SkewArray( double [] PriceArray, TimeSeries.Series Size)
            {
                this.PriceArray = PriceArray;
        	    this.Size = Size;
        	    
            }
  
            protected override void PerformCalculations()
            {
                ret_value.Value =  0;
                if (Size > 2)
                {
                    Mean = (double)( ((TimeSeries.Series)averagearray_pricearray__size_) );
                    SDev = (double)( ArrayEL.StdDev(PriceArray, Size, 2) );
                    if (SDev > 0)
                    {
                        Sum = 0;
                        // Indices start at 1 and end at Size, so element 0 of PriceArray is never
                        // read.
                        Value1 = 1;
                        while (Value1 <= (double)Size){
                        Sum = Sum + MathEL.Power ( (double)( PriceArray[(int)Value1] - Mean ) / SDev , 3);
                        Value1 = Value1 + 1;
                        }
                        // Example: Size 4 gives Y = 4 / (3 * 2), about 0.667.
                        Y = (double)( Size / ( ( Size - 1) * ( Size - 2) ) );
                        ret_value.Value = (double)( Y * Sum );
                    }
                }
            }

            protected override void Initialize()
            {
                Mean = 0;
                SDev = 0;
                Sum = 0;
                Y = 0;
                averagearray_pricearray__size_ = Dependents.Add(new AverageArray((double []) PriceArray, (TimeSeries.Series) Size)  );
            }
            
       
        }
        
        
         /// <summary>
         /// Same skewness as Skew, but the caller supplies Mean and SDev, so no dependents are
         /// registered and both must describe the same Price and Length window.
         /// </summary>
         public class SkewOpt : Functor
        {
             TimeSeries.Series Price;
             TimeSeries.Series Length;
             TimeSeries.Series Mean;
             TimeSeries.Series SDev;

            double Sum;
            double Y;

        double Value1;

            public SkewOpt( TimeSeries.Series Price, TimeSeries.Series Length, TimeSeries.Series Mean, TimeSeries.Series SDev)
            {
                this.Price = Price;
                this.Length = Length;

                this.Mean = Mean;
                this.SDev = SDev;

            }
  
            protected override void PerformCalculations()
            {
                // Both guards are checked together; if either fails the result is 0, avoiding a
                // zero denominator and division by a zero deviation.
                if (Length>2 && SDev>0)
                {
                    Sum = 0;
                    Value1 = 0;
                    while (Value1 <= (double)( Length - 1)){
                    Sum = Sum + MathEL.Power ( (double)((Price.val(Value1) - Mean) / SDev ), 3);
                    Value1 = Value1 + 1;
                    }
                    Y = (double)( Length / ( ( Length - 1) * ( Length - 2) ) );
                    ret_value.Value = Y * Sum;
                }else {
                ret_value.Value = 0;
                }
            }

            protected override void Initialize()
            {
                 Sum = 0;
                 Y = 0;
                
            }
            
        }
        
        
        
       
         /// <summary>
         /// Slow %D of a stochastic on the chart's High, Low and Close, with both smoothing lengths
         /// fixed at 3.
         /// </summary>
         [ELHistoryUsed]
        public class SlowD : Functor
        {
            TimeSeries.Series StochLength;
            /// <summary>
            /// These numeric holders are passed into StochasticExp as arguments, and this class
            /// reads its result from oSlowD.
            /// </summary>
            numeric oFastD;
            numeric oSlowD;

            double Value1;

            StochasticExp stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_;
            
            public SlowD( TimeSeries.Series StochLength)
            {
                this.StochLength = StochLength;
            }

            protected override void PerformCalculations()
            {
                // The StochasticExp value read here is kept only in Value1; the returned figure is
                // the oSlowD holder.
                Value1 = (double)( ((TimeSeries.Series)stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_) );
                ret_value.Value = (double)( oSlowD );
             }
                                    
            protected override void Initialize()
            {
                // Both holders are registered and zeroed before the StochasticExp that receives
                // them is constructed.
                oFastD = Dependents.Add( new numeric());
            oFastD.Value = 0;
            
            oSlowD = Dependents.Add( new numeric());
            oSlowD.Value = 0;
            
                stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_ = Dependents.Add(new StochasticExp( Indicator.High, Indicator.Low, Indicator.Close, (TimeSeries.Series) StochLength, (TimeSeries.Series)(3), (TimeSeries.Series)(3), oFastD, oSlowD ) );
            
          
            
            }
            
     
            
        }
        
         /// <summary>
         /// SlowD with caller-supplied high, low and close series instead of the chart's own
         /// prices.
         /// </summary>
         [ELHistoryUsed]
        public class SlowDCustom : Functor
        {
            TimeSeries.Series PriceH;
            TimeSeries.Series PriceL;
            TimeSeries.Series PriceC;
            TimeSeries.Series StochLength;

            numeric oFastD;
            numeric oSlowD;

            double Value1;

            StochasticExp stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_;
            
            public SlowDCustom( TimeSeries.Series PriceH, TimeSeries.Series PriceL, TimeSeries.Series PriceC, TimeSeries.Series StochLength)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.StochLength = StochLength;
            }

            protected override void PerformCalculations()
            {
                Value1 = (double)( ((TimeSeries.Series)stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_) );
                // The result is oSlowD, the holder passed to the StochasticExp dependent below.
                ret_value.Value = (double)( oSlowD );
            }
                                    
            protected override void Initialize()
            {
            oFastD = Dependents.Add( new numeric());
            oFastD.Value = 0;
            
            oSlowD = Dependents.Add( new numeric());
            oSlowD.Value = 0; 
            
            stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_ = Dependents.Add( new StochasticExp( PriceH, PriceL, PriceC, (TimeSeries.Series) StochLength, (TimeSeries.Series)(3), (TimeSeries.Series)(3), oFastD, oSlowD ) );
            
            }
            
        }
        
        
        /// <summary>
        /// Averages FastDCustomOrig over SmoothingLength2 bars, giving a second smoothing stage
        /// over the same price inputs.
        /// </summary>
        [ELMutable]
        [ELHistoryUsed]
        public class SlowDCustomOrig : Functor
        {
            TimeSeries.Series PriceH;
            TimeSeries.Series PriceL;
            TimeSeries.Series PriceC;
            TimeSeries.Series StochLength;
            TimeSeries.Series SmoothingLength1;
            TimeSeries.Series SmoothingLength2;

            FastDCustomOrig fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength1_;
            Average average_fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength1___smoothinglength2_;
            
            public SlowDCustomOrig( TimeSeries.Series PriceH, TimeSeries.Series PriceL, TimeSeries.Series PriceC, TimeSeries.Series StochLength, TimeSeries.Series SmoothingLength1, TimeSeries.Series SmoothingLength2)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.StochLength = StochLength;
                this.SmoothingLength1 = SmoothingLength1;
                this.SmoothingLength2 = SmoothingLength2;

            }
  

            protected override void PerformCalculations()
            {
                    ret_value.Value = (double)( ((TimeSeries.Series)average_fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength1___smoothinglength2_) );
             }

            protected override void Initialize()
            {
                fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength1_ = Dependents.Add( new FastDCustomOrig( PriceH, PriceL, PriceC, (TimeSeries.Series) StochLength, (TimeSeries.Series) SmoothingLength1 ) );
		        // The Average wraps the FastDCustomOrig dependent, so it is registered first.
		        average_fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength1___smoothinglength2_ = Dependents.Add( new Average((TimeSeries.Series) fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength1_, (TimeSeries.Series) SmoothingLength2 ) );
		    }
        }
         
         /// <summary>
         /// Companion of SlowD that returns the oFastD holder from the same StochasticExp setup.
         /// </summary>
         [ELHistoryUsed]
        public class SlowK : Functor
        {
            TimeSeries.Series StochLength;

            double Value1;

            numeric oFastD;
            numeric oSlowD;
            StochasticExp stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_;
           
            public SlowK( TimeSeries.Series StochLength)
            {
                this.StochLength = StochLength;
            }
            
             protected override void PerformCalculations()
            {
                
                Value1 = (double)( ((TimeSeries.Series)stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_) );
                // Only the return value differs from SlowD: oFastD instead of oSlowD.
                ret_value.Value = (double)( oFastD );
            }
                                    
            protected override void Initialize()
            {
                oFastD = Dependents.Add( new numeric());
                oFastD.Value = 0;
            
                oSlowD = Dependents.Add( new numeric());
                oSlowD.Value = 0;
            
                stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_ =  Dependents.Add(new StochasticExp( Indicator.High, Indicator.Low, Indicator.Close, (TimeSeries.Series) StochLength, (TimeSeries.Series)(3), (TimeSeries.Series)(3), oFastD, oSlowD ) );
    
            }
            
        }
       
        /// <summary>
        /// SlowK with caller-supplied price series; it returns oFastD.
        /// </summary>
        [ELHistoryUsed]
        public class SlowKCustom : Functor
        {
            TimeSeries.Series PriceH;
            TimeSeries.Series PriceL;
            TimeSeries.Series PriceC;
            TimeSeries.Series StochLength;
            numeric oFastD;
            numeric oSlowD;

            double Value1;

            StochasticExp stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_;
            
            public SlowKCustom( TimeSeries.Series PriceH, TimeSeries.Series PriceL, TimeSeries.Series PriceC, TimeSeries.Series StochLength)
            {
            this.PriceH = PriceH;
            this.PriceL = PriceL;
            this.PriceC = PriceC;
            this.StochLength = StochLength;
            }
            
            protected override void PerformCalculations()
            {
                Value1 = (double)( ((TimeSeries.Series)stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_) );
                ret_value.Value = (double)( oFastD );
            }
                                    
            protected override void Initialize()
            {
            oFastD = Dependents.Add( new numeric());
            oFastD.Value = 0;
            
            oSlowD = Dependents.Add( new numeric());
            oSlowD.Value = 0;
            
            stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_ = Dependents.Add(new StochasticExp( PriceH, PriceL, PriceC, (TimeSeries.Series) StochLength, (TimeSeries.Series)(3), (TimeSeries.Series)(3), oFastD, oSlowD ) );
            }
        }
        
        
          /// <summary>
          /// Returns FastDCustomOrig directly over SmoothingLength, with no extra averaging stage,
          /// unlike SlowDCustomOrig.
          /// </summary>
          [ELMutable]
        public class SlowKCustomOrig : Functor
        {
            TimeSeries.Series PriceH;
            TimeSeries.Series PriceL;
            TimeSeries.Series PriceC;
            TimeSeries.Series StochLength;
            TimeSeries.Series SmoothingLength;

            FastDCustomOrig fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength_;
            
            public SlowKCustomOrig( TimeSeries.Series PriceH, TimeSeries.Series PriceL, TimeSeries.Series PriceC, TimeSeries.Series StochLength, TimeSeries.Series SmoothingLength)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.StochLength = StochLength;
                this.SmoothingLength = SmoothingLength;
            }
  
            protected override void PerformCalculations()
            {
                    ret_value.Value = (double)( ((TimeSeries.Series)fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength_) );                
            }

            protected override void Initialize()
            {
                fastdcustomorig_priceh__pricel__pricec__stochlength__smoothinglength_ = Dependents.Add( new FastDCustomOrig( PriceH, PriceL, PriceC, (TimeSeries.Series) StochLength, (TimeSeries.Series) SmoothingLength ) );
		    }
        }
      
        /// <summary>
        /// Recursive smoothed average: the first bar uses a plain Average, and later bars derive
        /// from the Length+1 bar sum and this function's own previous output.
        /// </summary>
        [ELHistoryUsed]
        public class SmoothedAverage : Functor
        {
            TimeSeries.Series Price;
            TimeSeries.Series Length;

            Average average_price__length_;
            Summation summation_price___length_Plus_1__;
            
            public SmoothedAverage( TimeSeries.Series Price, TimeSeries.Series Length)
            {
                this.Price = Price;
        	    this.Length = Length;
        	    
            }

            protected override void PerformCalculations()
            {
                // ret_value.val(1) has no earlier output to draw on at bar 1, so the plain average
                // seeds the recursion.
                if (Indicator.CurrentBar == 1 )            
                    {ret_value.Value = (double)( ((TimeSeries.Series)average_price__length_) );
                    return;
                    }
                // Example: Length 3, sum of the last 4 prices 40 and prior output 10 give (40 -
                // 10) / 3 = 10.
                ret_value.Value = (double)( ( ( (TimeSeries.Series)summation_price___length_Plus_1__ - ret_value.val(1) ) / Length ) );            
            }

            protected override void Initialize()
            {

                average_price__length_ = Dependents.Add(new Average((TimeSeries.Series) Price, (TimeSeries.Series) Length)  );
                // The summation window is one bar longer than Length.
                summation_price___length_Plus_1__ =  Dependents.Add(new Summation((TimeSeries.Series) Price, (TimeSeries.Series) ( Length + 1 ) ) );
		    }
        }

     /// <summary>
     /// Sorts the columns 1 through Size2 of a 1-based 2D array in place, keyed on row 1 and moving
     /// all rows 1 through Size1 of each column together. It returns 1.
     /// </summary>
     public class Sort2DArray : Functor
        {
            double [,] PriceArray;
            TimeSeries.Series Size1;
            TimeSeries.Series Size2;
            TimeSeries.Series HiLo;
            
            double Temp;
            double Value1;
            double Value2;
            double Value3;

            
            public Sort2DArray( double [,] PriceArray, TimeSeries.Series Size1, TimeSeries.Series Size2, TimeSeries.Series HiLo)
            {
                this.PriceArray = PriceArray;
        	    this.Size1 = Size1;
        	    this.Size2 = Size2;
        	    this.HiLo = HiLo;
            }
  
            protected override void PerformCalculations()
            {
                // Exchange sort: each column position Value1 is compared with every later column
                // and swapped whenever out of order, so it makes O(Size2²) comparisons.
                Value1 = 1;
                while (Value1 <= (double)( Size2 - 1)){
                    Value2 = Value1 + 1;
                    while (Value2 <= (double)Size2){
                    // HiLo 1 sorts descending and -1 ascending; any other value makes no swaps and
                    // leaves the array unchanged. Example: row 1 values 3, 5, 4 with HiLo 1 become
                    // 5, 4, 3.
                    if ( ( (double)HiLo == 1 && PriceArray[1,(int)Value1] < PriceArray[1,(int)Value2] ) || ( (double)HiLo == -1 && PriceArray[1,(int)Value1] > PriceArray[1,(int)Value2] ) ){
                        Value3 = 1;
                        // The whole column is swapped, rows 1 through Size1, so values in other
                        // rows stay with their row-1 key.
                        while (Value3 <= (double)Size1){
                        Temp = PriceArray[(int)Value3,(int)Value1];
                        PriceArray[(int)Value3,(int)Value1] = PriceArray[(int)Value3,(int)Value2];
                        PriceArray[(int)Value3,(int)Value2] = Temp;
                        Value3 = Value3 + 1;
                        }
                        }
                        Value2 = Value2 + 1;
                    }
                    Value1 = Value1 + 1;
                    }
                // The array is changed in place through the reference held from the constructor;
                // the constant 1 only signals completion.
                ret_value.Value = (double)( 1 );            
            }

            protected override void Initialize()
            {
                 Temp = 0;
            }
        }

        public partial class SortArray : Functor
        {
            double [] PriceArray;
            TimeSeries.Series Size;
            TimeSeries.Series HiLo;

            double Temp;
            double Value1;
            double Value2;
        }
            
    }
    
}
