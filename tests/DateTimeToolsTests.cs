/*
 * Checks the calendar helpers: ISO 8601 week numbers under the German culture, start dates of
 * weeks, months and days, and the end of a day. Each boundary keeps the Kind of its input. It also
 * checks calls that do their work on a time zone's wall clock and return the result in UTC.
 */
using System;
using System.Globalization;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.DateTime;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class DateTimeToolsTests
	{
		/// <summary>
		/// The German culture starts weeks on Monday and, as the cases below expect, counts weeks
		/// by the ISO 8601 rules.
		/// </summary>
		static readonly CultureInfo German = CultureInfo.GetCultureInfo("de-DE");

		[Theory]
		[InlineData(2024, 12, 30, 1, 2025)]
		[InlineData(2021, 1, 1, 53, 2020)]
		[InlineData(2024, 6, 12, 24, 2024)]
		public void GetWeekOfYear_GermanCulture_FollowsIso8601(int year, int month, int day, int week, int yearOfWeek)
		{
			Assert.Equal(week, DateTimeTools.GetWeekOfYear(new global::System.DateTime(year, month, day), out var actualYear, German));
			Assert.Equal(yearOfWeek, actualYear);
		}

		[Fact]
		public void FirstDateOfWeekISO8601_GivesMondayOfTheWeek()
		{
			// Week 1 of a year is the week that holds its first Thursday, so its Monday can fall
			// several days into January.
			Assert.Equal(new global::System.DateTime(2021, 1, 4), DateTimeTools.FirstDateOfWeekISO8601(2021, 1));
			Assert.Equal(new global::System.DateTime(2023, 1, 2), DateTimeTools.FirstDateOfWeekISO8601(2023, 1));
		}

		[Fact]
		public void MonthAndDayBoundaries_KeepTheKind()
		{
			var date = new global::System.DateTime(2024, 12, 15, 13, 45, 10, DateTimeKind.Utc);

			AssertSameWithKind(new global::System.DateTime(2024, 12, 1, 0, 0, 0, DateTimeKind.Utc), DateTimeTools.GetFirstDayOfMonth(date));
			AssertSameWithKind(new global::System.DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc), DateTimeTools.GetFirstDayOfNextMonth(date, German));
			AssertSameWithKind(new global::System.DateTime(2024, 12, 15, 0, 0, 0, DateTimeKind.Utc), DateTimeTools.GetFirstHourOfDay(date));
			AssertSameWithKind(new global::System.DateTime(2024, 12, 16, 0, 0, 0, DateTimeKind.Utc), DateTimeTools.GetFirstHourOfNextDay(date, German));
			// The end of a day is its last whole millisecond, 23:59:59.999, not the start of the
			// next day.
			AssertSameWithKind(new global::System.DateTime(2024, 12, 15, 23, 59, 59, 999, DateTimeKind.Utc), DateTimeTools.GetEndOfDay(date, German));
		}

		[Theory]
		[InlineData("de-DE", 8, 15)]
		[InlineData("en-US", 7, 14)]
		public void WeekBoundaries_StartOnTheCulturesFirstDay(string culture, int firstDay, int nextFirstDay)
		{
			// 2024-07-10 is a Wednesday.
			var date = new global::System.DateTime(2024, 7, 10, 8, 0, 0, DateTimeKind.Local);
			var cultureInfo = CultureInfo.GetCultureInfo(culture);

			AssertSameWithKind(new global::System.DateTime(2024, 7, firstDay, 0, 0, 0, DateTimeKind.Local), DateTimeTools.GetFirstDayOfWeek(date, cultureInfo));
			AssertSameWithKind(new global::System.DateTime(2024, 7, nextFirstDay, 0, 0, 0, DateTimeKind.Local), DateTimeTools.GetFirstDayOfNextWeek(date, cultureInfo));
		}

		[Fact]
		public void CallWithTimezone_WorksOnTheZonesWallClock()
		{
			var berlin = TimeZoneInfo.FindSystemTimeZoneById("Europe/Berlin");
			var date = new global::System.DateTime(2024, 7, 1, 23, 30, 0, DateTimeKind.Utc);

			// 23:30 UTC is 01:30 of the next day on the Berlin summer clock (UTC+2); that Berlin
			// day starts at 00:00 local time, which is 22:00 UTC of the given UTC day.
			Assert.Equal(new global::System.DateTime(2024, 7, 1, 22, 0, 0, DateTimeKind.Utc), DateTimeTools.CallWithTimezone(DateTimeTools.GetFirstHourOfDay, date, berlin));
			// On the Berlin clock, the date is a Tuesday, so its week starts at Monday 00:00 local
			// time, which is 22:00 UTC of the Sunday before.
			Assert.Equal(new global::System.DateTime(2024, 6, 30, 22, 0, 0, DateTimeKind.Utc), DateTimeTools.CallWithTimezone(DateTimeTools.GetFirstDayOfWeek, date, German, berlin));
		}

		/// <summary>
		/// Compares the Kind as well, because DateTime equality looks only at the ticks.
		/// </summary>
		static void AssertSameWithKind(global::System.DateTime expected, global::System.DateTime actual)
		{
			Assert.Equal(expected, actual);
			Assert.Equal(expected.Kind, actual.Kind);
		}
	}
}
