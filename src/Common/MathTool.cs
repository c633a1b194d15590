using System;

namespace BELSAZO.Common
{
    public static class MathTool
    {
        /// <summary>
        /// v rounded to |n| decimals, halves away from zero: a negative n counts decimals too
        /// (RoundValue(3.5004, -3) is 3.5, shown with three decimals by its callers).
        /// </summary>
        public static double RoundValue(double v, int n)
        {
            return Math.Round(v, Math.Abs(n), MidpointRounding.AwayFromZero);
        }
    }
}
