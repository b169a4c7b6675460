/*
 * Creates and summarises EL arrays, which are used 1-based. Create allocates one extra slot per
 * dimension, so indices 0 through dim are all valid. The statistics read elements 1 through Size
 * and leave index 0 out. Size is a double, and the loops run while the counter is no more than
 * Size. Reads go through GetItem, which yields 0 past the end of the array. Median and Mode sort
 * the caller's array in place, because Array.Sort reorders the passed array object. Avg feeds
 * AvgDev, SumSqrDev, Variance, Normalize and Covar. Variance feeds StdDev, and CoefficientR feeds
 * RSquare.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using BRIRETO.Clients.Charts.Custom.EL.Compiler;
    using System;
    using System.Runtime.CompilerServices;

    public static class ArrayEL
    {
        /// <summary>
        /// Allocates dim+1 elements and fills every one with def; dim 5 gives indices 0..5.
        /// </summary>
        public static T[] Create<T>(int dim, T def)
        {
            T[] arrr = new T[dim + 1];

            for (int i = 0; i <= dim; i++)
                arrr[i] = def;

            return arrr;
        }

        public static T[,] Create<T>(int dim1, int dim2, T def)
        {
            T[,] arrr = new T[dim1 + 1, dim2 + 1];

            for (int i = 0; i <= dim1; i++)
                for (int j = 0; j <= dim2; j++)
                    arrr[i, j] = def;

            return arrr;
        }

        public static T[,,] Create<T>(int dim1, int dim2, int dim3, T def)
        {
            T[,,] arrr = new T[dim1 + 1, dim2 + 1, dim3 + 1];

            for (int i = 0; i <= dim1; i++)
                for (int j = 0; j <= dim2; j++)
                    for (int k = 0; k <= dim3; k++)
                        arrr[i, j, k] = def;

            return arrr;
        }

        /// <summary>
        /// An index at or past the end yields default(T), which is 0 for double, instead of
        /// throwing.
        /// </summary>
        private static T GetItem<T>(T[] Array, int Index)
        {
            if (Index >= Array.Length)
                return default(T);
            else
                return Array[Index];
        }

        [ELSynonym("SummationArray")]
        public static double Sum(double[] Array, double Size)
        {
            double r_Result = 0;
            // The loop covers 1..Size inclusive; a fractional Size such as 3.5 covers 1..3.
            for (int I = 1; I <= Size; I++)
                r_Result = r_Result + GetItem(Array, I);

            return r_Result;
        }

        [ELSynonym("SummationSqrArray")]
        public static double SumSqr(double[] Array, double Size)
        {
            double r_Result = 0;
            for (int I = 1; I <= Size; I++)
                r_Result = r_Result + MathEL.Square(GetItem(Array, I));

            return r_Result;
        }

        [ELSynonym("SummationRecArray")]
        public static double SumReciprocals(double[] Array, double Size)
        {
            double r_sum = 0;
            for (int I = 1; I <= Size; I++)
            {
                double Val = GetItem(Array,I);
                // Zero elements add nothing, so the sum never becomes infinite.
                r_sum = r_sum + (Val != 0 ? 1 / Val : 0);
            }

            return r_sum;
        }

        [ELSynonym("LowestArray")]
        public static double Min(double[] Array, double Size)
        {
            // Starts from element 1 so index 0 never takes part in the comparison.
            double r_Result = GetItem(Array,1);
            for (int I = 1; I <= Size; I++)
                r_Result = System.Math.Min(r_Result, GetItem(Array,I));

            return r_Result;
        }

        public static void Sort(ref double[] _Array, int Size, bool Asc)
        {
            // Sorts only the range 1..min(Size, Length-1) and leaves index 0 in place; with length
            // 6 and Size 10, elements 1..5 are sorted.
            System.Array.Sort(_Array, 1, (int)System.Math.Min(Size, _Array.Length - 1));

            // Descending order is produced by reversing the same range after the ascending sort.
            if (!Asc)
                System.Array.Reverse(_Array, 1, (int)System.Math.Min(Size, _Array.Length - 1));
        }

        [ELSynonym("MedianArray")]
        public static double Median(double[] Array, double Size)
        {
            // Reorders the caller's array as a side effect.
            Sort(ref Array, (int)Size, true);

            // With Size 4, Mid is 2 and High is 3, so elements 2 and 3 are averaged; with Size 5,
            // Mid is 2.5 and element 3 is returned.
            double Mid = Size * 0.5;
            double High = System.Math.Truncate(Mid + 1);

            if (MathEL.Frac(Mid) == 0)
                return (GetItem(Array, (int)Mid) + GetItem(Array, (int)High)) * 0.5;
            else
                return GetItem(Array, (int)High);
        }

        [ELSynonym("ModeArray")]
        public static double Mode(double[] Array, double Size, double Type)
        {
            // Returns -1 when Size is 1 or less, or when no value repeats.
            double Count = 0;
            double HighCount = 0;
            double Result = -1;

            if (Size > 1)
            {
                // A descending sort makes equal values adjacent, so a run's length is its count.
                Sort(ref Array, (int)Size, false);

                Count = 1;
                HighCount = 1;
                Result = -1;
                for (int I = 1; I < Size; I++)
                {
                    double Val = GetItem(Array,I);
                    double NextVal = GetItem(Array,I + 1);
                    if (Val == NextVal)
                        Count = Count + 1;
                    else
                        Count = 1;

                    // On a tie, a Type of 0 or more takes the later run, which is the smaller
                    // value; for 5,5,2,2 the result is 2, while a negative Type keeps 5.
                    if (Count > 1 & Count >= HighCount)
                    {
                        if (Count > HighCount)
                        {
                            Result = Val;
                            HighCount = Count;
                        }
                        else
                            if (Count == HighCount & Type >= 0)
                            Result = Val;
                    }
                }
            }

            return Result;
        }

        [ELSynonym("HighestArray")]
        public static double Max(double[] Array, double Size)
        {
            double r_Result = GetItem(Array,1);
            for (int I = 1; I <= Size; I++)
                r_Result = System.Math.Max(r_Result, GetItem(Array,I));

            return r_Result;
        }

        [ELSynonym("AverageArray")]
        public static double Avg(double[] Array, double Size)
        {
            // A Size of 0 gives 0/0, which is NaN.
            return Sum(Array, Size) / Size;
        }

        [ELSynonym("HarmonicMeanArray")]
        public static double HarmonicMean(double[] Array, double Size)
        {
            // Size is divided by the sum of reciprocals; zero elements are skipped in the sum but
            // still count in Size.
            double HSum = SumReciprocals(Array, Size);
            if (HSum != 0)
                return Size / HSum;
            else
                return 0;
        }

        [ELSynonym("AvgDeviationArray")]
        public static double AvgDev(double[] Array, double Size)
        {
            // Mean absolute distance from the average over elements 1..Size.
            double lAvg = Avg(Array, Size);
            double r_avgdev = 0;
            for (int I = 1; I <= Size; I++)
                r_avgdev = r_avgdev + System.Math.Abs(lAvg - GetItem(Array,I));

            return r_avgdev / Size;
        }

        [ELSynonym("DevSqrdArray")]
        public static double SumSqrDev(double[] Array, double Size)
        {
            // Total squared deviation, not divided by the count.
            double a = Avg(Array, Size);
            double r_dev2 = 0;

            for (int I = 1; I <= Size; I++)
                r_dev2 = r_dev2 + MathEL.Square(a - GetItem(Array,I));

            return r_dev2;
        }

        [ELSynonym("StandardDevArray")]
        public static double StdDev(double[] Array, double Size, int DataType)
        {
            // Returns 0 instead of taking the square root when the variance is zero or negative.
            double Var = Variance(Array, Size, DataType);
            if (Var > 0)
                return System.Math.Sqrt(Var);
            else
                return 0;
        }

        [ELSynonym("VarianceArray")]
        private static double Variance(double[] Array, double Size, int DataType)
        {
            // A DataType of 1 divides by Size, as for a population; any other value divides by
            // Size-1, as for a sample. With Size 1 the sample divisor is 0, so the method returns
            // 0.
            int Dv = 0;
            if (DataType == 1)
                Dv = (int)Size;
            else
                Dv = (int)(Size - 1);

            if (Dv > 0)
            {
                double avg /*n3*/ = Avg(Array, Size);
                double var /*n4*/ = 0;
                for (int i /*n1*/ = 1; i /*n1*/ <= Size; i /*n1*/++)
                    var /*n4*/ = var /*n4*/ + MathEL.Square(GetItem(Array,i) /*n1*/ - avg /*n3*/);

                return var /*n4*/ / Dv;
            }
            else
                return 0;
        }

        [ELSynonym("CoefficientRArray")]
        public static double CoefficientR(double[] Array1, double[] Array2, double Size)
        {
            double avg1 = 0; //n1
            double avg2 = 0; //n2
            double var1 = 0; //n3
            double var2 = 0; //n4
            double cov = 0; //n5
            double tmp1 = 0; //n6
            double tmp2 = 0; //n7
            double res = 0; //n8
            double rres = -2; //n9

            // Pearson correlation of the two arrays; returns -2 when Size is not positive, when
            // either array has zero variance, or when rounding puts the result outside [-1,1].
            if (Size > 0)
            {
                avg1 = 0;
                avg2 = 0;
                for (int I = 1; I <= Size; I++)
                {
                    avg1 = avg1 + GetItem(Array1,I);
                    avg2 = avg2 + GetItem(Array2,I);
                }
                avg1 = avg1 / Size;
                avg2 = avg2 / Size;

                var2 = 0;
                var1 = 0;
                cov = 0;
                for (int ii = 1; ii <= Size; ii++)
                {
                    // tmp2 belongs to Array1 and tmp1 to Array2; the covariance product does not
                    // depend on the order.
                    tmp2 = GetItem(Array1,ii) - avg1;
                    tmp1 = GetItem(Array2,ii) - avg2;
                    var2 = var2 + MathEL.Square(tmp2);
                    var1 = var1 + MathEL.Square(tmp1);
                    cov = cov + tmp2 * tmp1;
                }

                double v = var2 * var1;
                if (v > 0)
                {
                    res = cov / System.Math.Sqrt(v);
                    if (res >= -1 & res <= 1)
                        rres = res;
                }

            }

            return rres;
        }

        [ELSynonym("RSquareArray")]
        public static double RSquare(double[] Array1, double[] Array2, double Size)
        {
            // The -2 marker from CoefficientR comes back from here as 4.
            return MathEL.Square(CoefficientR(Array1, Array2, Size));
        }

        [ELSynonym("StandardizeArray")]
        public static double Normalize(double[] Array, double Size, double NumDevs)
        {
            double stddev = 0;

            // Standard score of element 1 against the sample standard deviation scaled by NumDevs;
            // returns 0 when that product is not positive, which includes a negative NumDevs.
            stddev = NumDevs * StdDev(Array, Size, 2);
            if (stddev > 0)
                return (GetItem(Array, 1) - Avg(Array, Size)) / stddev;
            else
                return 0;
        }

        [ELSynonym("CovarArray")]
        public static double Covar(double[] Array1, double[] Array2, double Size)
        {
            double avg1 = 0;
            double avg2 = 0;
            double res = 0;

            // Returns NaN when Size is not positive or exceeds either array's length; otherwise it
            // gives the covariance divided by Size.
            if (Size > 0 && Size <= Array1.Length && Size <= Array2.Length)
            {
                avg1 = Avg(Array1, Size);
                avg2 = Avg(Array2, Size);

                res = 0;
                for (int i = 1; i <= Size; i++)
                    res = res + (GetItem(Array1,i) - avg1) * (GetItem(Array2,i) - avg2);

                return res / Size;
            }
            else
                return double.NaN;
        }

        /// <summary>
        /// True only when both arrays have the same length and equal elements at every index,
        /// including index 0.
        /// </summary>
        private static bool TestEqual(/*aryTypeD*/ double[] arr1, /*aryTypeD*/ double[] arr2)
        {
            if (arr1.Length != arr2.Length)
                return false;

            for (int i = 0; i < arr1.Length; ++i)
                if (arr1[i] != arr2[i])
                    return false;
            return true;
        }

        internal static void Test()
        {

            double[] darr1 = { 1, 2, 3, 4, 5 };
            double[] darr2 = { 0, 5, 4, 3, 2 };

            double[] darr0 = { 0, 0.2, 0.25, 1.0 / 3, 0.5, 1 };

            double[] darr5 = { 0, 5, 1, 2, 3, 4 };

            double[] darr6 = { 0, 5, 4, 5, 2, 2 };
        }
    }
}
