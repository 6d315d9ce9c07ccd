using System;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.Common.DateTime
{
	/// <summary>
	/// Compares DateTimeOffset instances with configurable precision.
	/// </summary>
	public sealed class DateTimeOffsetComparer : IEqualityComparer<global::System.DateTimeOffset>, IComparer<global::System.DateTimeOffset>
	{
		/// <summary>
		/// Maximum distance in either direction at which two values still count as equal.
		/// </summary>
		readonly TimeSpan _Offset;

		/// <summary>
		/// Initializes an instance of the <see cref="DateTimeOffsetComparer"/> class.
		/// </summary>
		public DateTimeOffsetComparer() :
			this(TimeSpan.Zero)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="DateTimeOffsetComparer"/> class
		/// </summary>
		/// <param name="offset">max allowed difference to determine equality</param>
		public DateTimeOffsetComparer(TimeSpan offset)
		{
			_Offset = offset;
		}

		/// <summary>
		/// This method compares the values of the two DateTimeOffset instances.
		/// </summary>
		/// <param name="x">The first value to evaluate</param>
		/// <param name="y">The second value to evaluate</param>
		/// <returns>Value less than zero if x is less then y. Zero, if x is equal to y. Greater then zero if x is greater then y.</returns>
		public static int Comparison(global::System.DateTimeOffset x, global::System.DateTimeOffset y)
		{
			// DateTimeOffset.Compare orders by UTC instant, so equal instants with different
			// offsets compare as 0.
			return global::System.DateTimeOffset.Compare(x, y);
		}

		/// <summary>
		/// This method compares the values of the two DateTimeOffset instances.
		/// </summary>
		/// <param name="x">The first value to evaluate</param>
		/// <param name="y">The second value to evaluate</param>
		/// <param name="offset">max allowed difference to determine equality</param>
		/// <returns>Value less than zero if x is less then y. Zero, if x is equal to y. Greater then zero if x is greater then y.</returns>
		public static int Comparison(global::System.DateTimeOffset x, global::System.DateTimeOffset y, TimeSpan offset)
		{
			// Within the tolerance this reports 0 even when the instants differ, which makes the
			// order non-transitive for chains of close values.
			return Equal(x, y, offset) ? 0 : global::System.DateTimeOffset.Compare(x, y);
		}

		/// <summary>
		/// This method checks if two DateTimeOffset instances are equal.
		/// </summary>
		/// <param name="x">first value to compare</param>
		/// <param name="y">second value to compare</param>
		/// <returns>True if the datetimeOffsets are equal, false otherwise.</returns>
		public static bool Equal(global::System.DateTimeOffset x, global::System.DateTimeOffset y)
		{
			// Equality is by UTC instant, so 12:00+01:00 equals 11:00+00:00.
			return global::System.DateTimeOffset.Equals(x, y);
		}

		/// <summary>
		/// This method checks if two DateTimeOffset instances are equal within a given offset.
		/// </summary>
		/// <param name="x">first value to compare</param>
		/// <param name="y">second value to compare</param>
		/// <param name="offset">max allowed difference to determine equality</param>
		/// <returns>True if the datetimeOffsets are equal, within the specified offset, false otherwise.</returns>
		public static bool Equal(global::System.DateTimeOffset x, global::System.DateTimeOffset y, TimeSpan offset)
		{
			// Subtracting two DateTimeOffset values gives the gap between their UTC instants; the
			// bound is inclusive.
			return (x - y).Duration() <= offset;
		}

		/// <summary>
		/// This method compares the values of the two DateTimeOffset instances.
		/// </summary>
		/// <param name="x">The first value to evaluate</param>
		/// <param name="y">The second value to evaluate</param>
		/// <returns>Value less than zero if x is less then y. Zero, if x is equal to y. Greater then zero if x is greater then y.</returns>
		public int Compare(global::System.DateTimeOffset x, global::System.DateTimeOffset y)
		{
			return Comparison(x, y, _Offset);
		}

		/// <summary>
		/// This method checks if two DateTimeOffset instances are equal within the offset given.
		/// </summary>
		/// <param name="x">The first DateTimeOffset instance to be compared.</param>
		/// <param name="y">The second DateTimeOffset instance to be compared.</param>
		/// <returns>True if the datetimeOffsets are equal, within the specified offset, false otherwise.</returns>
		public bool Equals(global::System.DateTimeOffset x, global::System.DateTimeOffset y)
		{
			return Equal(x, y, _Offset);
		}

		/// <summary>
		/// This method serves as a hash function for a particular type.
		/// </summary>
		/// <param name="obj">DateTimeOffset for which the hashcode is to be returned.</param>
		/// <returns>The hashcode for the given DateTimeOffset.</returns>
		public int GetHashCode(global::System.DateTimeOffset obj)
		{
			// Exact per instant; under a nonzero tolerance, values judged equal may hash
			// differently.
			return obj.GetHashCode();
		}
	}
}
