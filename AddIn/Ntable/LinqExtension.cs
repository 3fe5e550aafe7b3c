/*
 * Computes statistics over plain doubles and over WeightedValue lists, and adds worksheet and
 * string helpers. The weighted helpers chain together: StdDevWeighted calls AverageWeighted, which
 * divides SumWeighted by SumOfWeights, and MedianWeighted sorts by value and walks the running
 * weight total. The Cell and Range helpers turn RowCol and Area into worksheet ranges, and
 * ReplaceInsensitive replaces literal text without regard to case.
 */
using ExtensionMethods;
using Teldetix.VSTO.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Teldetix.Ntable
{
    public static class LinqExtension
    {
        /// <summary>
        /// Sample standard deviation with an n-1 divisor, or 0 for fewer than two values; for {2,
        /// 4} the mean is 3, the squared deviations sum to 2, and the result is sqrt(2/1) ≈ 1.414.
        /// </summary>
        public static double StdDev(this IEnumerable<double> values)
        {
            var dataArray = values.ToArray();
            double ret = 0;
            int count = dataArray.Length;

            if (count > 1)
            {

                double avg = dataArray.Average();
                double sum = dataArray.Sum(d => Math.Pow(d - avg, 2));
                ret = Math.Sqrt((sum) / (count - 1));
            }
            return ret;
        }

        public static double StdDevWeighted(this List<WeightedValue> values)
        {
            double ret = 0;
            // Only positive weights count as observations, and this count sets the n-1 correction
            // in the denominator.
            var count = values.Count(v => v.Weight > 0);

            if (count > 1)
            {
                double avg = values.AverageWeighted();
                double sumOfSq = values.Sum(d => d.Weight * Math.Pow(d.Value - avg, 2));
                // The denominator is (count-1)/count times the total weight; for values 1 and 3
                // with weight 1 each, the mean is 2, sumOfSq is 2, the denominator is 1*2/2 = 1,
                // and the result is sqrt 2.
                ret = Math.Sqrt((sumOfSq) / ((count - 1) * values.SumOfWeights() / count));
            }
            return ret;
        }

        public static double AverageWeighted(this List<WeightedValue> values)
        {
            return values.SumWeighted() / values.SumOfWeights();
        }

        public static double SumWeighted(this List<WeightedValue> values)
        {
            return values.Sum(v => v.Value * v.Weight);
        }

        public static double SumOfWeights(this List<WeightedValue> values)
        {
            return values.Sum(v => v.Weight);
        }

        public static double Median(this IEnumerable<double> source)
        {
            double[] data = source
              .OrderBy(number => number).ToArray();
            // For 4 items size is 2, so indexes 2 and 1 are averaged; for 5 items index 2 is
            // returned. An empty source makes ElementAt(0) throw.
            int size = data.Length / 2;
            if (data.Count() % 2 == 0)
            {
                // Even number of entries:
                return ((data.ElementAt(size) +
                  data.ElementAt(size - 1)) / 2d);
            }
            else
            {
                // Odd number of entries:
                return data.ElementAt(size);
            }
        }

        public static double MedianWeighted(this List<WeightedValue> values)
        {
            // ToList builds a new sorted list, so the caller's list keeps its order.
            values = values.OrderBy(number => number.Value).ToList();
            double middle = values.SumOfWeights()/2;
            double sum = 0;

            foreach (var weightedValue in values)
            {
                var value = weightedValue.Value;
                var weight = weightedValue.Weight;
                sum += weight;

                // Returns the first value at which the running weight reaches half the total; for
                // 1(w1), 2(w1), 3(w2) the total is 4, the half is 2, and 2 is returned.
                if (sum >= middle)
                {
                    return value;
                }
            }
            // Reached for an empty list, where the loop never runs.
            return 0;
        }

        public static IRange Cell(this IWorksheet sheet, RowCol rowCol)
        {
            return sheet.Cells[rowCol.Row, rowCol.Column];
        }

        public static IRange Range(this IWorksheet sheet, Area area)
        {
            return sheet.Range(area.FirstRow, area.LastRow, area.FirstColumn, area.LastColumn);
        }

        public static string ReplaceInsensitive(this String str, String from, String to)
        {
            // Both strings are taken literally: pattern characters in from are escaped, and a "$"
            // in to is doubled so it is not read as a substitution.
            from = Regex.Escape(from);
            to = to.Replace("$", "$$");

            return Regex.Replace(str, from, to, RegexOptions.IgnoreCase);
        }
    }

    public class WeightedValue
    {
        public readonly double Value;
        public readonly double Weight;

        public WeightedValue(double value, double weight)
        {
            Value = value;
            Weight = weight;
        }

        /// <summary>
        /// Equal only when both Value and Weight match exactly.
        /// </summary>
        public override bool Equals(object obj)
        {

            var objectToCompareWith = obj as WeightedValue;
            if (objectToCompareWith == null)
            {
                return false;
            }
            return Value == objectToCompareWith.Value && Weight == objectToCompareWith.Weight;
        }
        /// <summary>
        /// Hashing Value alone still agrees with Equals, because equal objects share a Value.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }
}
