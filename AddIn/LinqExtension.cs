/*
 * Extension helpers: sample and weighted statistics over doubles and WeightedValue lists, and
 * worksheet helpers that map RowCol and Area to ranges or find the last used row or column. It
 * also provides a case-insensitive literal string replace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teldetix.VSTO.Excel;
using Teldetix.Utils;

namespace Teldetix
{
  public static class LinqExtension
  {
    /// <summary>
    /// Sample standard deviation using n-1, returning 0 for fewer than two values. Example: {1,3}
    /// gives mean 2, squared deviations summing to 2, 2/1 = 2, result about 1.414.
    /// </summary>
    public static double StdDev(this IEnumerable<double> values)
    {
      double[] valuesArray = values.ToArray();
      double result = 0;
      int length = valuesArray.Length;
      if (length > 1)
      {
        double avg = valuesArray.Average();
        result = Math.Sqrt(valuesArray.Sum(d => Math.Pow(d - avg, 2)) / (length - 1));
      }
      return result;
    }

    /// <summary>
    /// Only positive weights count toward M, and the denominator is (M-1)/M times the total weight.
    /// Example: values 1 and 3 with weights 1 give mean 2, numerator 2, denominator 1, result sqrt
    /// 2.
    /// </summary>
    public static double StdDevWeighted(this List<WeightedValue> values)
    {
      double result = 0;
      var nonzeroWeightValueCount =
        values.Count(v => v.Weight > 0);
      if (nonzeroWeightValueCount > 1)
      {
        double avg = values.AverageWeighted();
        result = Math.Sqrt(values.Sum(d =>
                                     d.Weight * Math.Pow(d.Value - avg, 2)) /
                            ((nonzeroWeightValueCount - 1) *
                             values.SumOfWeights() /
                             nonzeroWeightValueCount));
      }
      return result;
    }

    public static double AverageWeighted(this List<WeightedValue> values)
    {
      // A zero total weight makes this a division by zero, giving NaN or infinity.
      return values.SumWeighted()/values.SumOfWeights();
    }

    public static double SumWeighted(this List<WeightedValue> values)
    {
      return values.Sum(v => v.Value * v.Weight);
    }

    public static double SumOfWeights(this List<WeightedValue> values)
    {
      return values.Sum(v => v.Weight);
    }

    /// <summary>
    /// Example: {4,1,3,2} sorts to 1,2,3,4, so middle is 2 and the result is (3+2)/2 = 2.5. An
    /// empty source takes the even branch and ElementAt throws.
    /// </summary>
    public static double Median(this IEnumerable<double> source)
    {
      double[] sourceArray = source.OrderBy(number => number).ToArray();
      int middle = sourceArray.Length/2;
      if (sourceArray.Length%2 == 0)
      {
        return (sourceArray.ElementAt(middle) +
                 sourceArray.ElementAt(middle - 1))/2;
      }
      return sourceArray.ElementAt(middle);
    }

    public static double MedianWeighted(this List<WeightedValue> values)
    {
      // Sorts into a new list, so the caller's list keeps its order.
      values = values.OrderBy(number => number.Value).ToList();
      var middle = values.SumOfWeights()/2;
      double sum = 0;
      foreach (var wValue in values)
      {
        sum += wValue.Weight;
        // Returns the first value at which the cumulative weight reaches half the total. Example:
        // values 10,20,30 with weights 1,1,2 give a half of 2 and cumulative weights 1,2, so the
        // result is 20. An empty list returns 0.
        if(sum >= middle)
          return wValue.Value;
      }
      return 0;
    }

    public static IRange Cell(this IWorksheet sheet, RowCol rowCol)
    {
      return sheet.Cells[rowCol.Row, rowCol.Column];
    }

    public static IRange Range(this IWorksheet sheet, Area area)
    {
      // The Area bounds are passed as FirstRow, LastRow, FirstColumn, LastColumn.
      return sheet.Range(area.FirstRow, area.LastRow, area.FirstColumn,
                          area.LastColumn);
    }

    public static string ReplaceInsensitive(
      this string str,
      string from,
      string to)
    {
      // Both strings are taken literally: pattern characters in from are escaped, and a "$" in to
      // is doubled so it is not read as a substitution.
      from = System.Text.RegularExpressions.Regex.Escape(from);
      to = to.Replace("$", "$$");
      return System.Text.RegularExpressions.Regex.Replace(
        str, from, to,
        System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    }

    public static int GetLastUsedRow(
      this VSTO.Excel.IWorksheet worksheet,
      int[] columnsToLookIn, int maxAllowableRow)
    {
      return ExcelUtil.ComputeLastUsedRow(worksheet, columnsToLookIn,
                                           maxAllowableRow);
    }

    public static int GetLastUsedColumn(
      this IWorksheet worksheet,
      params int[] rowsToLookIn)
    {
      List<int> lastColumns = new List<int>();
      foreach (int rowToLookIn in rowsToLookIn)
      {
        // Reads the whole row as a 1-based array and scans down from LastColumnExcel2007. The
        // first cell that is neither null nor an empty string gives that row's last column, or 0
        // for a blank row. The result is the maximum over rows, and Max throws when no rows are
        // given.
        Object[,] values = worksheet.Rows[rowToLookIn, null].Value;
        int lastColumn = 0;
        for (int index = Util.LastColumnExcel2007;
              index >= 1;
              index--)
        {
          if (values[1, index] != null && (!(values[1, index] as string == string.Empty)))
          {
            lastColumn = index;
            break;
          }
        }
        lastColumns.Add(lastColumn);
      }
      return lastColumns.Max();
    }

  }
}
