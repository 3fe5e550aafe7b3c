/*
 * Measurement levels, with Unknown first so it is the default value.
 */
namespace Teldetix.Survey
{
    public enum DataScales
    {
        Unknown,
        Nominal,
        Ordinal,
        Scale,
    }
}
