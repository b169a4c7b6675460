using System;

namespace Sample
{
    public static class MyMath
    {
        public static double LogisticFunction(double x)
        {
            // Evaluate the logistic function at x
            return 1.0 / (1.0 + Math.Exp(-x));
        }
    }
}
