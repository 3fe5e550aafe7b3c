/*
 * Overloads take one to three values under the kind of rule their names give. Every body is empty
 * and marked Conditional on DEBUG. Outside DEBUG builds the compiler removes each call and never
 * evaluates its arguments. Inside them a call still checks nothing.
 */
using System.Collections;
using System.Diagnostics;

namespace Teldetix
{
	public static class Preconditions
	{
		//---------------
		//  NotNull
		[Conditional("DEBUG")]
		public static void NotNull(object arg)
		{
		}

		/// <summary>
		/// The Conditional attribute requires a void return, so none of these overloads can be
		/// changed to hand its argument back for chaining.
		/// </summary>
		[Conditional("DEBUG")]
		public static void NotNull(object arg1, object arg2)
		{
		}

		[Conditional("DEBUG")]
		public static void NotNull(object arg1, object arg2, object arg3)
		{
		}

		//---------------
		//  AboveZero

		[Conditional("DEBUG")]
		public static void AboveZero(int arg)
		{
		}

		[Conditional("DEBUG")]
		public static void AboveZero(int arg1, int arg2)
		{
		}

		//---------------
		//  NotNegative

		[Conditional("DEBUG")]
		public static void NotNegative(int arg)
		{
		}

		[Conditional("DEBUG")]
		public static void NotNegative(int arg1, int arg2)
		{
		}

		//---------------
		//  InRange

		[Conditional("DEBUG")]
		public static void InRange(int arg, int from, int to)
		{
		}

		[Conditional("DEBUG")]
		public static void InRange(double arg, double from, double to)
		{
		}

		/// <summary>
		/// The collection is never read, so nothing ties arg to its Count.
		/// </summary>
		[Conditional("DEBUG")]
		public static void InRange(int arg, ICollection collection)
		{
		}

		//---------------
		//  NotNullOrEmpty, NotNullOrWhitespace

		[Conditional("DEBUG")]
		public static void NotNullOrEmpty(string arg)
		{
		}

		[Conditional("DEBUG")]
		public static void NotNullOrWhitespace(string arg)
		{
		}

		//---------------
		//  NotNaN, NotInfinity, NotNaNOrInfinity

		[Conditional("DEBUG")]
		public static void NotNaN(double arg)
		{
		}

		[Conditional("DEBUG")]
		public static void NotNaN(double arg1, double arg2)
		{
		}

		[Conditional("DEBUG")]
		public static void NotInfinity(double arg)
		{
		}

		[Conditional("DEBUG")]
		public static void NotInfinity(double arg1, double arg2)
		{
		}

		/// <summary>
		/// NaN and infinity both pass, since nothing inspects arg.
		/// </summary>
		[Conditional("DEBUG")]
		public static void NotNanOrInfinity(double arg)
		{
		}

		[Conditional("DEBUG")]
		public static void NotNanOrInfinity(double arg1, double arg2)
		{
		}

		//---------------
		//  AboveZero

		[Conditional("DEBUG")]
		public static void AboveZero(double arg)
		{
		}


		/// <summary>
		/// Zero, negative values and NaN all pass, because no comparison is made.
		/// </summary>
		[Conditional("DEBUG")]
		public static void AboveZero(double arg1, double arg2)
		{
		}

		//---------------
		//  TypeIs


		[Conditional("DEBUG")]
		public static void TypeIs<T>(object arg)
		{
		}
	}
}
