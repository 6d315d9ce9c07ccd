/*
 * Checks that relative date texts such as -3d are turned into points in time counted back from
 * now, and that absolute XML date texts are read as given. Also checks which texts parse as
 * relative dates and that interval values convert to their names and back.
 */
using System;
using System.ComponentModel;
using System.Xml;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.DateTime;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class DateTimeRelativeTests
	{
		[Fact]
		public void ToDateTime_RelativeString_GivesNowLessTheOffsetInUtc()
		{
			// The result is taken between two snapshots of the clock, so the test does not depend
			// on exact timing.
			var before = global::System.DateTime.UtcNow.AddDays(-3);
			var result = DateTimeRelative.ToDateTime("-3d", XmlDateTimeSerializationMode.Utc);
			var after = global::System.DateTime.UtcNow.AddDays(-3);

			Assert.Equal(DateTimeKind.Utc, result.Kind);
			Assert.InRange(result, before, after);
		}

		[Fact]
		public void ToDateTime_AbsoluteXmlString_IsReadAsThatDate()
		{
			var result = DateTimeRelative.ToDateTime("2024-03-05T06:07:08Z", XmlDateTimeSerializationMode.Utc);

			Assert.Equal(new global::System.DateTime(2024, 3, 5, 6, 7, 8, DateTimeKind.Utc), result);
		}

		[Fact]
		public void TryParse_RelativeString_GivesOffsetIntervalAndSameText()
		{
			Assert.True(DateTimeRelative.TryParse("-2M", out var relative));

			Assert.Equal(-2, relative.Offset);
			// A capital M gives months.
			Assert.Equal(TimeSpanInterval.Months, relative.Interval);
			// ToString gives back the exact text that was parsed.
			Assert.Equal("-2M", relative.ToString());
		}

		[Theory]
		[InlineData("-0d")]
		[InlineData("yesterday")]
		public void TryParse_ZeroOffsetOrNoDate_GivesFalse(string text)
		{
			// An offset of zero and a text with no relative date both fail, and the out value is
			// left null.
			Assert.False(DateTimeRelative.TryParse(text, out var relative));
			Assert.Null(relative);
		}

		[Fact]
		public void TimeSpanIntervalConverter_TurnsValuesIntoNamesAndBack()
		{
			var converter = TypeDescriptor.GetConverter(typeof(TimeSpanInterval));

			// The converter uses the enum value's name as its text.
			Assert.Equal("Weeks", converter.ConvertToInvariantString(TimeSpanInterval.Weeks));
			Assert.Equal(TimeSpanInterval.Hours, converter.ConvertFromInvariantString("Hours"));
		}
	}
}
