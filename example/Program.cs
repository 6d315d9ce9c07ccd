/*
 * Prints sample results of the date, time and string helpers with a fixed German culture and a
 * fixed date, so the output stays the same between runs. The one exception is the relative date,
 * which is counted back from the current clock.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using Zenlelio.WELVIREL.PiWeb.Common.DateTime;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Example
{
	/// <summary>
	/// Calls a few jobs of both parts of the library and prints what they give.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			var culture = CultureInfo.GetCultureInfo( "de-DE" );
			// A Monday near the end of the year; under the German culture it already counts as
			// week 1 of the next year, as the week-number tests expect.
			var date = new DateTime( 2024, 12, 30, 10, 37, 12 );

			Console.WriteLine( "Week of {0:yyyy-MM-dd}: {1}", date, DateTimeTools.GetWeekOfYear( date, culture ) );
			Console.WriteLine( "First day of that week: {0:yyyy-MM-dd}", DateTimeTools.GetFirstDayOfWeek( date, culture ) );
			Console.WriteLine( "Three days ago (UTC): {0:u}", DateTimeRelative.ToDateTime( "-3d", XmlDateTimeSerializationMode.Utc ) );
			Console.WriteLine( "Truncated to 15 minutes: {0:HH:mm:ss zzz}", new DateTimeOffset( date, TimeSpan.FromHours( 1 ) ).Truncate( TimeSpan.FromMinutes( 15 ) ) );

			// The range 9-7 counts down and is cut at the maximum 8, so this prints 1, 2, 3, 5, 8,
			// 7.
			Console.WriteLine( "Pages 1-3,5;9-7 of 8: {0}", string.Join( ", ", PageRangeParser.Parse( "1-3,5;9-7", false, 8 ) ) );
			Console.WriteLine( "'*.cs;*.txt' matches 'notes.TXT': {0}", RegExTools.SemicolonSeparatedWildcardsToRegEx( "*.cs;*.txt" ).IsMatch( "notes.TXT" ) );
			Console.WriteLine( "Logical order: {0}", string.Join( ", ", new[] { "file10", "File2", "file1" }.OrderBy( name => name, StringLogicalComparer.Default ) ) );
			Console.WriteLine( "Joined list: {0}", StringListTools.Join( new[] { "a", "b,c", "say \"hi\"" } ) );
			// Both the plain name and number 2 are taken, so the next free name is Device (3).
			Console.WriteLine( "Unique name: {0}", UniqueNameCreator.FindUniqueName( "Device", new[] { "Device", "Device (2)" } ) );
			Console.WriteLine( "SHA-1 of 'abc': {0}", StringHashTools.ComputeSHA1BinHex( "abc" ) );
			Console.WriteLine( "Truncated path: {0}", @"C:\path1\path2\sample.txt".Truncate( 20 ) );
		}
	}
}
