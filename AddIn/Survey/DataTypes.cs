/*
 * Broad value kinds; Numeric, being first, is the default value.
 */
namespace Teldetix.Survey
{
    public enum DataTypes
    {
        Numeric,
        DateTime,
        Text
    }
}
