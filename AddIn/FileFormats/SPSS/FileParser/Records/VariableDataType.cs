/*
 * Distinguishes numeric, string and string-extension variables by their integer code.
 */
namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    public enum VariableDataType
    {
        Numeric = 0,
        String = 1,
        StringExtension = -1
    }
}
