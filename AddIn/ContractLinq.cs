/*
 * Each extension returns its argument unchanged and checks nothing, so a call can sit inside an
 * expression; the why text is never read.
 */
namespace Teldetix
{
    public static class ContractLinq
    {
        public static T AssumeNotNull<T>(this T obj, string why = null)
            where T : class
        {
            return obj;
        }

        public static object AssumeType<T>(this object obj)
        {
            return obj;
        }

        public static string AssumeNotEmpty(this string obj)
        {
            return obj;
        }

        public static string AssumeNotWhitespace(this string obj)
        {
            return obj;
        }
    }
}
