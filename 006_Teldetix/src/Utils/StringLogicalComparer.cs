/*
 * Sorts strings by passing each comparison to WinApi.StrCmpLogicalW; the private constructor
 * leaves the static Instance as the only object.
 */
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Teldetix.Utils
{
    public class StringLogicalComparer : IComparer<string>
    {
        public static StringLogicalComparer Instance = new StringLogicalComparer();
        private StringLogicalComparer() { }

        public int Compare(string x, string y)
        {
            return WinApi.StrCmpLogicalW(x, y);
        }
    }
}
