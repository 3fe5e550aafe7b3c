/*
 * Pairs a column name with its minimum and maximum, both nullable so either may be absent.
 */
namespace Teldetix.Ntable
{
    public class MinMaxStruct
    {
        public string ColumnName { get; set; }
        public double? Min { get; set; }
        public double? Max { get; set; }
    }
}
