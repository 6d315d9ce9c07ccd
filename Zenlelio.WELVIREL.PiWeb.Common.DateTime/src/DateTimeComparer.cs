using System;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.Common.DateTime
{
	/// <summary>
	/// Compares DateTimes with a configurable precision
	/// </summary>
	public sealed class DateTimeComparer : IEqualityComparer<global::System.DateTime>, IComparer<global::System.DateTime>
	{
		/// <summary>
		/// Maximum distance in either direction at which two values still count as equal; a
		/// negative value makes every pair unequal because a duration is never negative.
		/// </summary>
		readonly TimeSpan _Offset;

		/// <summary>
		/// Private, so callers with zero tolerance use Default; it compares exact instants after
		/// conversion to UTC.
		/// </summary>
		DateTimeComparer() :
			this(TimeSpan.Zero)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="DateTime.DateTimeComparer"/> class
		/// </summary>
		/// <param name="offset">max allowed difference to determine equality</param>
		public DateTimeComparer(TimeSpan offset)
		{
			_Offset = offset;
		}

		/// <summary>
		/// This method compares the values of the two DateTime instances.
		/// </summary>
		/// <param name="x">The first value to evaluate</param>
		/// <param name="y">The second value to evaluate</param>
		/// <returns>Value less than zero if x is less then y. Zero, if x is equal to y. Greater then zero if x is greater then y.</returns>
		public static int Comparison(global::System.DateTime x, global::System.DateTime y)
		{
			// Both sides go to UTC first so that a Local and a Utc value naming the same instant
			// compare as equal.
			var left = ToCompareTime(x);
			var right = ToCompareTime(y);

			return global::System.DateTime.Compare(left, right);
		}

		/// <summary>
		/// This method compares the values of the two DateTime instances.
		/// </summary>
		/// <param name="x">The first value to evaluate</param>
		/// <param name="y">The second value to evaluate</param>
		/// <param name="offset">max allowed difference to determine equality</param>
		/// <returns>Value less than zero if x is less then y. Zero, if x is equal to y. Greater then zero if x is greater then y.</returns>
		public static int Comparison(global::System.DateTime x, global::System.DateTime y, TimeSpan offset)
		{
			var left = ToCompareTime(x);
			var right = ToCompareTime(y);

			// Values within the tolerance report 0 even when their ticks differ. With a 2 s
			// tolerance, 10:00:00 against 10:00:01.5 gives 0, but 10:00:00 against 10:00:03 gives
			// -1. This ordering is not transitive: a, b, c one second apart each give 0 pairwise,
			// yet a and c differ.
			return Equal(left, right, offset) ? 0 : global::System.DateTime.Compare(left, right);
		}

		/// <summary>
		/// This method checks if two DateTime instances are equal.
		/// </summary>
		/// <param name="x">first value to compare</param>
		/// <param name="y">second value to compare</param>
		/// <returns>True if the datetimes are equal, false otherwise.</returns>
		public static bool Equal(global::System.DateTime x, global::System.DateTime y)
		{
			var left = ToCompareTime(x);
			var right = ToCompareTime(y);

			return global::System.DateTime.Equals(left, right);
		}

		/// <summary>
		/// This method checks if two DateTime instances are equal within a given offset.
		/// </summary>
		/// <param name="x">first value to compare</param>
		/// <param name="y">second value to compare</param>
		/// <param name="offset">max allowed difference to determine equality</param>
		/// <returns>True if the datetimes are equal, within the specified offset, false otherwise.</returns>
		public static bool Equal(global::System.DateTime x, global::System.DateTime y, TimeSpan offset)
		{
			var left = ToCompareTime(x);
			var right = ToCompareTime(y);

			// Duration makes the test symmetric, and the bound is inclusive, so a difference
			// exactly equal to the tolerance still counts as equal.
			return (left - right).Duration() <= offset;
		}

		/// <summary>
		/// This method converts an instance of DateTime true UtcDateTime
		/// </summary>
		/// <param name="dateTime">the instance to convert</param>
		/// <returns>The UtcDateTime instance.</returns>
		static global::System.DateTime ToCompareTime(global::System.DateTime dateTime)
		{
			// Values of kind Unspecified are treated as local time by ToUniversalTime and are
			// shifted by the machine's offset.
			return dateTime.ToUniversalTime();
		}

		/// <summary>
		/// This method compares the values of the two DateTime instances.
		/// </summary>
		/// <param name="x">The first value to evaluate</param>
		/// <param name="y">The second value to evaluate</param>
		/// <returns>Value less than zero if x is less then y. Zero, if x is equal to y. Greater then zero if x is greater then y.</returns>
		public int Compare(global::System.DateTime x, global::System.DateTime y)
		{
			// Uses the tolerant overload, so sorting with a nonzero tolerance may place near-equal
			// values in either order.
			return Comparison(x, y, _Offset);
		}

		/// <summary>
		/// This method checks if two DateTime instances are equal within a given offset.
		/// </summary>
		/// <param name="x">first value to compare</param>
		/// <param name="y">second value to compare</param>
		/// <returns>True if the datetimes are equal, within the specified offset, false otherwise.</returns>
		public bool Equals(global::System.DateTime x, global::System.DateTime y)
		{
			return Equal(x, y, _Offset);
		}

		/// <summary>
		/// This method gets the hash code of the given instance.
		/// </summary>
		/// <param name="obj">Instance to get the hash code for.</param>
		/// <returns>The hash code of the given instance.</returns>
		public int GetHashCode(global::System.DateTime obj)
		{
			// The hash is exact to the tick, so two values this comparer calls equal under a
			// nonzero tolerance can still hash differently and be missed by hashed collections.
			return ToCompareTime(obj).GetHashCode();
		}

		/// <summary>
		/// Default DateTime comparer.
		/// </summary>
		public static readonly DateTimeComparer Default = new DateTimeComparer();
	}
}
