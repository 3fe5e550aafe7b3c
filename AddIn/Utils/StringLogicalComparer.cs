/*
 * Sorts strings by handing each comparison to WinApi.StrCmpLogicalW through one shared instance
 * that the private constructor keeps unique.
 */
using System.Collections.Generic;

namespace Teldetix.Utils
{
	public class StringLogicalComparer : IComparer<string>
	{
		private StringLogicalComparer() { }

		public static readonly StringLogicalComparer Instance = new StringLogicalComparer();

		public int Compare(string x, string y)
		{
			return WinApi.StrCmpLogicalW(x, y);
		}
	}
}
