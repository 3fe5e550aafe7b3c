/*
 * Every method here has an empty body and the DEBUG Conditional attribute, so the compiler drops
 * calls unless DEBUG is defined where they are called. Even then, a call does nothing.
 */
using System.Diagnostics;

namespace Teldetix
{
	public static class Postconditions
	{
		[Conditional("DEBUG")]
		public static void NotNull<T>()
		{
		}

		[Conditional("DEBUG")]
		public static void NotNanOrInfinityDouble()
		{
		}

		[Conditional("DEBUG")]
		public static void AboveZeroInt()
		{
		}

		[Conditional("DEBUG")]
		public static void AboveZeroDouble()
		{
		}

		[Conditional("DEBUG")]
		public static void NotNegativeInt()
		{
		}

		[Conditional("DEBUG")]
		public static void NotNegativeDouble()
		{
		}

		[Conditional("DEBUG")]
		public static void InRange(int from, int to)
		{
		}

		[Conditional("DEBUG")]
		public static void InRange(double from, double to)
		{
		}

		[Conditional("DEBUG")]
		public static void NotNullOrEmpty()
		{
		}

		[Conditional("DEBUG")]
		public static void NotNullOrWhitespace()
		{
		}

		/// <summary>
		/// TReal and TExpect are never compared, so a call adds no type check.
		/// </summary>
		[Conditional("DEBUG")]
		public static void TypeIs<TReal, TExpect>()
		{
		}
	}
}
