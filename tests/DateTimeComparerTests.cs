using System;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.DateTime;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	/// <summary>
	/// Checks the tolerance-based comparers for DateTime and DateTimeOffset, and truncation of a
	/// DateTimeOffset to a step while its offset is kept.
	/// </summary>
	public class DateTimeComparerTests
	{
		static readonly global::System.DateTime Ten = new global::System.DateTime(2024, 6, 1, 10, 0, 0, DateTimeKind.Utc);

		[Fact]
		public void DateTimeComparer_WithTolerance_TreatsCloseValuesAsEqual()
		{
			var comparer = new DateTimeComparer(TimeSpan.FromSeconds(2));

			// With a tolerance of 2 seconds, a gap of 1.5 seconds compares equal; the next line
			// shows that a gap of exactly 2 seconds is still equal, so the bound is inclusive.
			Assert.Equal(0, comparer.Compare(Ten, Ten.AddSeconds(1.5)));
			Assert.True(comparer.Equals(Ten.AddSeconds(2), Ten));
			// A gap of 3 seconds is beyond the tolerance, so the earlier value compares as -1.
			Assert.Equal(-1, comparer.Compare(Ten, Ten.AddSeconds(3)));
			Assert.False(comparer.Equals(Ten, Ten.AddSeconds(3)));
		}

		[Fact]
		public void DateTimeComparer_LocalAndUtcValueOfOneInstant_AreEqual()
		{
			var local = Ten.ToLocalTime();

			// The local and the UTC value name the same instant, so they compare equal even though
			// their Kind and clock time differ.
			Assert.Equal(0, DateTimeComparer.Default.Compare(local, Ten));
			Assert.True(DateTimeComparer.Equal(local, Ten));
			// The default comparison has no tolerance, so a single tick already orders the values.
			Assert.True(DateTimeComparer.Comparison(local, Ten.AddTicks(1)) < 0);
		}

		[Fact]
		public void DateTimeOffsetComparer_ComparesInstantsWithTolerance()
		{
			var noon = new DateTimeOffset(2024, 6, 1, 12, 0, 0, TimeSpan.FromHours(1));
			var eleven = new DateTimeOffset(2024, 6, 1, 11, 0, 0, TimeSpan.Zero);

			// 12:00 at offset +1 is 11:00 UTC, the same instant as the other value, so they are
			// equal without any tolerance.
			Assert.True(new DateTimeOffsetComparer().Equals(noon, eleven));
			Assert.Equal(0, new DateTimeOffsetComparer(TimeSpan.FromSeconds(2)).Compare(noon, eleven.AddSeconds(1.5)));
			// Three seconds earlier is outside the 2-second tolerance, so noon compares as greater
			// and gives 1.
			Assert.Equal(1, new DateTimeOffsetComparer(TimeSpan.FromSeconds(2)).Compare(noon, eleven.AddSeconds(-3)));
		}

		[Fact]
		public void Truncate_KeepsTheOffsetAndDropsTheRest()
		{
			var value = new DateTimeOffset(2024, 6, 1, 10, 37, 12, TimeSpan.FromHours(2));

			// 10:37:12 truncated to 15-minute steps gives 10:30:00 at the same offset of +2 hours.
			Assert.Equal(new DateTimeOffset(2024, 6, 1, 10, 30, 0, TimeSpan.FromHours(2)), value.Truncate(TimeSpan.FromMinutes(15)));
			Assert.Equal(TimeSpan.FromHours(2), value.Truncate(TimeSpan.FromMinutes(15)).Offset);
		}

		[Fact]
		public void Truncate_ZeroSpan_Throws()
		{
			Assert.Throws<ArgumentException>(() => DateTimeOffset.Now.Truncate(TimeSpan.Zero));
		}
	}
}
