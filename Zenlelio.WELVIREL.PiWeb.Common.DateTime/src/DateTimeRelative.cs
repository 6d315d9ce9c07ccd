using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using Zenlelio.WELVIREL.PiWeb.Common.Collections;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;

namespace Zenlelio.WELVIREL.PiWeb.Common.DateTime
{
	/// <summary>
	/// This class represents PiWeb specific relative date time values.
	/// </summary>
	public class DateTimeRelative
	{
		/// <summary>
		/// Two-way map used by Parse (char to interval) and by ToString (interval to char).
		/// </summary>
		static readonly BidiDictionary<TimeSpanInterval, char> DateTimeIntervalIdentifiers;
		static readonly Regex RegEx;

		/// <summary>
		/// Contains the interval used to relatively determine the final date time value.
		/// </summary>
		public TimeSpanInterval Interval { get; set; }

		/// <summary>
		/// Always -1 or less: a relative value only points into the past.
		/// </summary>
		int _Offset = -1;
		/// <summary>
		/// Contains the offset used to relatively determine the final date time value. The offset is interpreted in accordance with the interval.
		/// </summary>
		public int Offset
		{
			get
			{
				return _Offset;
			}
			set
			{
				// Zero is rejected too, so "-0d" parses but then throws here, and TryParse reports
				// false.
				if (value > -1)
				{
					throw new ArgumentOutOfRangeException("value", "Offset cannot be larger than -1.");
				}

				_Offset = value;
			}
		}

		/// <summary>
		/// Parses a relative date time from its string representation.
		/// </summary>
		/// <param name="candidateString">The string to use for parsing.</param>
		/// <returns>The relative date time parsed from the string representation.</returns>
		static DateTimeRelative Parse(string candidateString)
		{
			// The pattern is not anchored, so text around a match passes this check and fails
			// later in int.Parse or in the lookup.
			if (!RegEx.IsMatch(candidateString))
			{
				throw new FormatException(string.Format("Unable to parse relative DateTime from String '{0}'", candidateString));
			}

			// Drops the leading '-' and the trailing identifier. "-3d" gives offset 3 and
			// identifier 'd'; the sign is restored when Offset is set.
			var offset = int.Parse(candidateString.Substring(1, candidateString.Length - 2));
			var identifier = candidateString[candidateString.Length - 1];

			TimeSpanInterval timeSpanInterval;
			if (!DateTimeIntervalIdentifiers.TryGetValue(identifier, out timeSpanInterval))
			{
				throw new FormatException(string.Format("Unable to parse relative DateTime from String '{0}'", candidateString));
			}

			return new DateTimeRelative
			{
				Offset = -offset,
				Interval = timeSpanInterval
			};
		}

		/// <summary>
		/// Parses a string to either an absolute DateTime or a relative DateTime and returns the DateTime.
		/// For a relative date time returns now - offset.<para/>
		/// Supported interval identifiers are:
		/// s - seconds
		/// m - minutes
		/// h - hours
		/// d - days
		/// w - weeks
		/// M - months
		/// y - years
		/// </summary>
		/// <param name="candidateString">The string candidate to parse from</param>
		/// <param name="dateTimeOption">The DateTimeOption to use</param>
		/// <returns>If the string is an absolute DateTime returns the DateTime representation. Otherwise returns now - offset.</returns>
		[DebuggerStepThrough]
		public static global::System.DateTime ToDateTime(string candidateString, XmlDateTimeSerializationMode dateTimeOption)
		{
			try
			{
				// Absolute XML date-times are tried first; any failure falls back to the relative
				// form.
				return XmlConvert.ToDateTime(candidateString, dateTimeOption);
			}
			catch
			{
				// Parse errors propagate from here, so an unreadable string throws FormatException
				// or OverflowException rather than the XML error.
				return (Parse(candidateString).ToDateTime());
			}
		}

		/// <summary>
		/// Parses a string to either an absolute DateTime or a relative DateTime and returns the DateTimeRelative object.
		/// For a relative date time returns now - offset.<para/>
		/// Supported interval identifiers are:
		/// s - seconds
		/// m - minutes
		/// h - hours
		/// d - days
		/// w - weeks
		/// M - months
		/// y - years
		/// </summary>
		/// <param name="candidateString">The string candidate to parse from</param>
		/// <param name="dateTimeRelative">The parsed datetime</param>
		/// <returns>true, if candidateString is a valid representation of a relative DateTime, false otherwise.</returns>
		public static bool TryParse(string candidateString, out DateTimeRelative dateTimeRelative)
		{
			try
			{
				dateTimeRelative = Parse(candidateString);
				return true;
			}
			catch
			{
				dateTimeRelative = null;
				return false;
			}
		}

		/// <summary>
		/// Determines the DateTime represented by the relative DateTime.
		/// For a relative date time returns now - offset.<para/>
		/// </summary>
		/// <returns>The DateTime represented by the relative DateTime instance.</returns>
		global::System.DateTime ToDateTime()
		{
			global::System.DateTime result;
			// Every result is computed from UtcNow and has kind Utc, whatever serialization mode
			// the caller passed.
			switch (Interval)
			{
				case TimeSpanInterval.Seconds:
					result = global::System.DateTime.UtcNow.AddSeconds(Offset);
					break;
				case TimeSpanInterval.Minutes:
					result = global::System.DateTime.UtcNow.AddMinutes(Offset);
					break;
				case TimeSpanInterval.Hours:
					result = global::System.DateTime.UtcNow.AddHours(Offset);
					break;
				case TimeSpanInterval.Days:
					result = global::System.DateTime.UtcNow.AddDays(Offset);
					break;
				case TimeSpanInterval.Weeks:
					// A week is taken as exactly 7 days.
					result = global::System.DateTime.UtcNow.AddDays(Offset*7);
					break;
				case TimeSpanInterval.Months:
					// AddMonths clamps to the end of a shorter month: one month before 31 March
					// gives 28 or 29 February.
					result = global::System.DateTime.UtcNow.AddMonths(Offset);
					break;
				case TimeSpanInterval.Years:
					result = global::System.DateTime.UtcNow.AddYears(Offset);
					break;
				default:
					throw new InvalidOperationException(string.Format("Unknown timespan interval: {0}", Interval));
			}
			return result;
		}

		/// <summary>
		/// Returns the string representation of the relative date time, consisting of the offset and the interval identifier.
		/// </summary>
		/// <returns>The offset followed by the identifier character of the interval.</returns>
		public override string ToString()
		{
			// Offset is negative, so a value of three days is written "-3d", the same form Parse
			// accepts.
			return Offset.ToString(CultureInfo.InvariantCulture) + DateTimeIntervalIdentifiers[Interval];
		}

		static DateTimeRelative()
		{
			DateTimeIntervalIdentifiers = new BidiDictionary<TimeSpanInterval, char>
			{
				{ TimeSpanInterval.Seconds, 's' },
				{ TimeSpanInterval.Minutes, 'm' },
				{ TimeSpanInterval.Hours, 'h' },
				{ TimeSpanInterval.Days, 'd' },
				{ TimeSpanInterval.Weeks, 'w' },
				{ TimeSpanInterval.Months, 'M' },
				{ TimeSpanInterval.Years, 'y' }
			};

			// The identifier letters must match the map above; 'm' is minutes and 'M' is months,
			// so the match is case-sensitive.
			RegEx = new Regex("-\\d+[smhdwMy]");
		}
	}

	/// <summary>
	/// DateTime time span interval
	/// </summary>
	[TypeConverter(typeof(LocalizableEnumConverter))]
	public enum TimeSpanInterval
	{
		/// <summary>
		/// The interval in seconds 
		/// </summary>
		Seconds,

		/// <summary>
		/// The interval in minutes 
		/// </summary>
		Minutes,

		/// <summary>
		/// The interval in hours 
		/// </summary>
		Hours,

		/// <summary>
		/// The interval in days 
		/// </summary>
		Days,

		/// <summary>
		/// The interval in weeks 
		/// </summary>
		Weeks,

		/// <summary>
		/// The interval in months 
		/// </summary>
		Months,

		/// <summary>
		/// The interval in years 
		/// </summary>
		Years
	}
}
