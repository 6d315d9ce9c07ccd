using System;
using System.Globalization;

// ReSharper disable CheckNamespace
namespace Zenlelio.WELVIREL.PiWeb.Common.DateTime
// ReSharper restore CheckNamespace
{
	/// <summary>
	/// Collection of time specific tools.
	/// </summary>
	public static class DateTimeTools
	{
		/// <summary>
		/// Extracts the ISO8601 defined week number from the given date.
		/// </summary>
		/// <param name="date">Date to extract the week from.</param>
		/// <returns>The extracted ISO8601 week.</returns>
		public static int GetWeekOfYear(global::System.DateTime date)
		{
			int yearOfWeek;
			// Follows the current culture's week rule; the result is ISO 8601 only when that
			// culture uses FirstFourDayWeek with Monday as the first day.
			return GetWeekOfYear(date, out yearOfWeek, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Extracts the ISO8601 defined week number from the given date and stores the containing year in <paramref name="yearOfWeek"/>.
		/// </summary>
		/// <param name="date">Date to extract the week from.</param>
		/// <param name="yearOfWeek">Receives the year that contains the extracted week.</param>
		/// <returns>The extracted ISO8601 week.</returns>
		public static int GetWeekOfYear(global::System.DateTime date, out int yearOfWeek)
		{
			return GetWeekOfYear(date, out yearOfWeek, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Extracts the week defined by the specified culture from the given date.
		/// </summary>
		/// <param name="date">Date to extract the week from.</param>
		/// <param name="culture">The culture that defines how to determine the week for the given day.</param>
		/// <returns>The extracted week.</returns>
		public static int GetWeekOfYear(global::System.DateTime date, CultureInfo culture)
		{
			int yearOfWeek;
			return GetWeekOfYear(date, out yearOfWeek, culture);
		}

		/// <summary>
		/// Determines the first day of the specified week in accordance with ISO8601.
		/// </summary>
		/// <param name="year">The year the target week belongs to</param>
		/// <param name="weekOfYear">The target week of year.</param>
		public static global::System.DateTime FirstDateOfWeekISO8601(int year, int weekOfYear)
		{
			var jan1 = new global::System.DateTime(year, 1, 1);
			// DayOfWeek counts Sunday as 0, so this moves to the Thursday of Jan 1's week. For a
			// Sunday Jan 1 the offset is 4, which lands on the following Thursday.
			var daysOffset = 4 - (int) jan1.DayOfWeek;
			var firstThursday = jan1.AddDays(daysOffset);

			var cal = CultureInfo.CurrentCulture.Calendar;
			// The week containing the first Thursday is ISO week 1. This check decides whether the
			// offset below needs to step back one week.
			var firstWeek = cal.GetWeekOfYear(firstThursday, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

			var weekNum = weekOfYear;
			if (firstWeek <= 1)
			{
				weekNum -= 1;
			}

			// Steps to the Thursday of the target week, then back 3 days to its Monday. For 2021
			// week 1, Jan 1 is a Friday, the first Thursday is Jan 7, and the result is Monday Jan
			// 4.
			var result = firstThursday.AddDays(weekNum*7);
			return result.AddDays(-3);
		}

		/// <summary>
		/// Extracts the week defined by the specified culture from the given date, and stores the containing year in yearOfWeek.
		/// </summary>
		/// <param name="date">Date to extract the week from.</param>
		/// <param name="yearOfWeek">Receives the year that contains the extracted week.</param>
		/// <param name="culture">The culture that defines how to determine the week for the given day.</param>
		/// <returns>The extracted week.</returns>
		public static int GetWeekOfYear(global::System.DateTime date, out int yearOfWeek, CultureInfo culture)
		{
			// The week rule, the first day of the week and the calendar all come from the culture,
			// so the result differs between cultures for the same date.
			var calendar = culture.Calendar;
			var calendarWeekRule = culture.DateTimeFormat.CalendarWeekRule;
			var firstDayOfWeek = culture.DateTimeFormat.FirstDayOfWeek;

			var week = calendar.GetWeekOfYear(date, calendarWeekRule, firstDayOfWeek);

			// special treatment for GregorianCalendar and FirstFourDayWeek calendar week rule
			if (calendar is GregorianCalendar && calendarWeekRule == CalendarWeekRule.FirstFourDayWeek && week > 52)
			{
				// .NET reports late-December days of ISO week 1 as week 53. Looking one week ahead
				// tells the two cases apart: if that date falls in week 2, the original date was
				// really in week 1.
				date = calendar.AddWeeks(date, 1);

				// if week is still 2, then the actual week is 1
				if (calendar.GetWeekOfYear(date, calendarWeekRule, firstDayOfWeek) == 2)
				{
					week = 1;
				}
			}


			// date may already be shifted a week ahead here, so the year is taken from the shifted
			// date whenever the correction above ran.
			yearOfWeek = date.Year;
			// Week 1 dated in December belongs to the next year's numbering.
			if (week == 1 && date.Month == 12)
			{
				// week is in a belonging to the next year (in December)
				yearOfWeek++;
			}

			// special treatment for week 52-53
			if (week >= 52 && date.Month == 1)
			{
				// week is 52-53 but the day occurs already in january. 
				// that's why week is in belonging to the last year!
				yearOfWeek--;
			}

			return week;
		}

		/// <summary>
		/// Gets the first day of the month containing the given date
		/// </summary>
		/// <remarks>
		/// The time component is also reset to midnight (00:00:00.000)
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first day of the month from</param>
		/// <returns>The first day of the month containing the given date</returns>
		public static global::System.DateTime GetFirstDayOfMonth(global::System.DateTime dateTime)
		{
			// The Kind is kept so UTC input stays UTC. Only the date is kept, not the time zone,
			// so no conversion takes place.
			return new global::System.DateTime(dateTime.Year, dateTime.Month, 1, 0, 0, 0, dateTime.Kind);
		}

		/// <summary>
		/// Gets the first day of the month following the month containing the given date
		/// </summary>
		/// <remarks>
		/// The time component is also set to midnight
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first day of the month following the one containing the date from</param>
		/// <returns>First day of the month following the month containing the given date</returns>
		public static global::System.DateTime GetFirstDayOfNextMonth(global::System.DateTime dateTime)
		{
			return GetFirstDayOfNextMonth(dateTime, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the first day of the month following the month containing the given date
		/// </summary>
		/// <remarks>
		/// The time component is also set to midnight
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first day of the month following the one containing the date from</param>
		/// <param name="culture">Culture to be used</param>
		/// <returns>First day of the month following the month containing the given date</returns>
		public static global::System.DateTime GetFirstDayOfNextMonth(global::System.DateTime dateTime, CultureInfo culture)
		{
			// SpecifyKind reapplies the input's Kind after the calendar arithmetic.
			return global::System.DateTime.SpecifyKind(culture.Calendar.AddMonths(GetFirstDayOfMonth(dateTime), 1), dateTime.Kind);
		}

		/// <summary>
		/// Gets the first day of the week containing the given date, based on the current culture
		/// </summary>
		/// <remarks>
		/// The time component is also reset to midnight (00:00:00.000)
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first day of the week from</param>
		/// <returns>The first day of the week containing the given date</returns>
		public static global::System.DateTime GetFirstDayOfWeek(global::System.DateTime dateTime)
		{
			return GetFirstDayOfWeek(dateTime, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the first day of the week containing the given date, based on the current culture
		/// </summary>
		/// <remarks>
		/// The time component is also reset to midnight (00:00:00.000)
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first day of the week from</param>
		/// <param name="culture">Culture to be used</param>
		/// <returns>The first day of the week containing the given date</returns>
		public static global::System.DateTime GetFirstDayOfWeek(global::System.DateTime dateTime, CultureInfo culture)
		{
			var kind = dateTime.Kind;
			// Walks back at most six days to the culture's first weekday; the date itself counts
			// when it already falls on that day.
			while (dateTime.DayOfWeek != culture.DateTimeFormat.FirstDayOfWeek)
			{
				dateTime = culture.Calendar.AddDays(dateTime, -1);
			}

			// Rebuilt from the Gregorian fields with the original Kind, which also drops the time
			// of day.
			return new global::System.DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, kind);
		}

		/// <summary>
		/// Gets the first day of the week following the week containing the given date
		/// </summary>
		/// <remarks>
		/// The time component is also set to midnight
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first day of the week following the one containing the date from</param>
		/// <returns>First day of the week following the week containing the given date</returns>
		public static global::System.DateTime GetFirstDayOfNextWeek(global::System.DateTime dateTime)
		{
			return GetFirstDayOfNextWeek(dateTime, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the first day of the week following the week containing the given date
		/// </summary>
		/// <remarks>
		/// The time component is also set to midnight
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first day of the week following the one containing the date from</param>
		/// <param name="culture">Culture to be used</param>
		/// <returns>First day of the week following the week containing the given date</returns>
		public static global::System.DateTime GetFirstDayOfNextWeek(global::System.DateTime dateTime, CultureInfo culture)
		{
			// Adds exactly one week to the start of the current week, so the result is always
			// seven days after GetFirstDayOfWeek.
			return global::System.DateTime.SpecifyKind(culture.Calendar.AddWeeks(GetFirstDayOfWeek(dateTime, culture), 1), dateTime.Kind);
		}

		/// <summary>
		/// Gets the first hour of the day containing the given date
		/// </summary>
		/// <remarks>
		/// Eliminates the time component and set to midnight
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first day from</param>
		/// <returns>The first hour of the day containing the given date</returns>
		public static global::System.DateTime GetFirstHourOfDay(global::System.DateTime dateTime)
		{
			return new global::System.DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, dateTime.Kind);
		}

		/// <summary>
		/// Gets the first hour of the day following the day containing the given date
		/// </summary>
		/// <remarks>
		/// Eliminates the time component completely and set to midnight
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first hour of the day following the one containing the date from</param>
		/// <returns>First hour of the day following the day containing the given date</returns>
		public static global::System.DateTime GetFirstHourOfNextDay(global::System.DateTime dateTime)
		{
			return GetFirstHourOfNextDay(dateTime, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the first hour of the day following the day containing the given date
		/// </summary>
		/// <remarks>
		/// Eliminates the time component completely and set to midnight
		/// </remarks>
		/// <param name="dateTime"><see cref="DateTime"/> to get the first hour of the day following the one containing the date from</param>
		/// <param name="culture">Culture to be used</param>
		/// <returns>First hour of the day following the day containing the given date</returns>
		public static global::System.DateTime GetFirstHourOfNextDay(global::System.DateTime dateTime, CultureInfo culture)
		{
			// Day arithmetic on local wall-clock values ignores daylight-saving shifts, so a local
			// day can actually last 23 or 25 hours.
			return global::System.DateTime.SpecifyKind(culture.Calendar.AddDays(GetFirstHourOfDay(dateTime), 1), dateTime.Kind);
		}

		/// <summary>
		/// Gets the end of the day containing the given date/time
		/// </summary>
		/// <remarks>
		/// With a millisecond resolution this yields an offset of 1.0e-3 seconds which may cause problems!
		/// </remarks>
		/// <param name="time"><see cref="DateTime"/> to get the end of the day for which means time</param>
		/// <returns>The end of the day since the given date/time</returns>
		public static global::System.DateTime GetEndOfDay(global::System.DateTime time)
		{
			return GetEndOfDay(time, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the end of the day containing the given date/time
		/// </summary>
		/// <remarks>
		/// With a millisecond resolution this yields an offset of 1.0e-3 seconds which may cause problems!
		/// </remarks>
		/// <param name="time"><see cref="DateTime"/> to get the end of the day for which means time</param>
		/// <param name="culture">Culture to be used</param>
		/// <returns>The end of the day since the given date/time</returns>
		public static global::System.DateTime GetEndOfDay(global::System.DateTime time, CultureInfo culture)
		{
			// Steps back 1 ms from the next midnight, giving 23:59:59.999. Any tick between that
			// point and midnight falls after the result.
			return global::System.DateTime.SpecifyKind(GetFirstHourOfNextDay(time, culture).AddMilliseconds(-1), time.Kind);
		}

		/// <summary>
		/// Call an arbitrary DateTime method wrapped with timezone
		/// </summary>
		/// <param name="dateTimeDelegate"></param>
		/// <param name="date"></param>
		/// <param name="timeZoneInfo"></param>
		/// <returns></returns>
		public static global::System.DateTime CallWithTimezone(DateTimeToolsDelegate dateTimeDelegate, global::System.DateTime date, TimeZoneInfo timeZoneInfo = null)
		{
			// The input is first turned into a UTC instant, then moved into the target zone (the
			// machine's zone when none is given). Unspecified input is read as machine-local time.
			var localTime = TimeZoneInfo.ConvertTimeFromUtc(TimeZoneInfo.ConvertTimeToUtc(date), timeZoneInfo ?? TimeZoneInfo.Local);

			// The delegate works in the target zone's wall-clock time, and its result is converted
			// back to UTC. A result that lands in a daylight-saving gap makes ConvertTimeToUtc
			// throw.
			return TimeZoneInfo.ConvertTimeToUtc(dateTimeDelegate(localTime), timeZoneInfo ?? TimeZoneInfo.Local);
		}

		/// <summary>
		/// DateTimeTools delegate
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public delegate global::System.DateTime DateTimeToolsDelegate(global::System.DateTime date);

		/// <summary>
		/// Call an arbitrary DateTime method wrapped with timezone
		/// </summary>
		/// <param name="dateTimeDelegate"></param>
		/// <param name="date"></param>
		/// <param name="culture"></param>
		/// <param name="timeZoneInfo"></param>
		/// <returns></returns>
		public static global::System.DateTime CallWithTimezone(DateTimeToolsCultureInfoDelegate dateTimeDelegate, global::System.DateTime date, CultureInfo culture, TimeZoneInfo timeZoneInfo = null)
		{
			// Same conversion as the overload above; the culture is passed through to the delegate
			// unchanged.
			var localTime = TimeZoneInfo.ConvertTimeFromUtc(TimeZoneInfo.ConvertTimeToUtc(date), timeZoneInfo ?? TimeZoneInfo.Local);

			return TimeZoneInfo.ConvertTimeToUtc(dateTimeDelegate(localTime, culture), timeZoneInfo ?? TimeZoneInfo.Local);
		}

		/// <summary>
		/// DateTimeTools delegate
		/// </summary>
		/// <param name="date"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public delegate global::System.DateTime DateTimeToolsCultureInfoDelegate(global::System.DateTime date, CultureInfo culture);
	}
}
