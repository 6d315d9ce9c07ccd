/*
 * Checks that the CSV parser reads quoted separators, doubled quotes and empty fields, whether the
 * input comes from text, a file or a stream. It also checks that the parsed array becomes a data
 * table with or without a header row. The parsed array is indexed by column first and row second,
 * and an empty field comes back as null.
 */
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class CsvParserTests
	{
		const string Text = "Name,Note,Count\n\"Doe, John\",\"say \"\"hi\"\"\",\nAnn,,3\n";

		/// <summary>
		/// The first index picks the column and the second picks the row, so Expected[1, 1] is the
		/// Note of the second line.
		/// </summary>
		static readonly string[ , ] Expected =
		{
			{ "Name", "Doe, John", "Ann" },
			{ "Note", "say \"hi\"", null },
			{ "Count", null, "3" }
		};

		[Fact]
		public void ParseAsStringArray_ReadsQuotedSeparatorsDoubledQuotesAndEmptyFields()
		{
			Assert.Equal( Expected, CsvParser.ParseAsStringArray( Text, ',' ) );
		}

		[Fact]
		public void ParseAsStringArray_LastLineWithoutLineBreak_HasNoExtraColumn()
		{
			// Without a line break at the end, the last line still fills its own row: column 0
			// holds a and c, and column 1 holds b and d.
			Assert.Equal( new[ , ] { { "a", "c" }, { "b", "d" } }, CsvParser.ParseAsStringArray( "a,b\nc,d", ',' ) );
			// A separator at the end still opens an empty last field.
			Assert.Equal( new[ , ] { { "a" }, { "b" }, { null } }, CsvParser.ParseAsStringArray( "a,b,", ',' ) );
		}

		[Fact]
		public void StringArrayToDataTable_WithAndWithoutHeaderRow()
		{
			var withHeader = CsvParser.StringArrayToDataTable( Expected, true );
			var withoutHeader = CsvParser.StringArrayToDataTable( Expected, false );

			Assert.Equal( new[] { "Name", "Note", "Count" }, new[] { withHeader.Columns[ 0 ].ColumnName, withHeader.Columns[ 1 ].ColumnName, withHeader.Columns[ 2 ].ColumnName } );
			Assert.Equal( 2, withHeader.Rows.Count );
			Assert.Equal( "say \"hi\"", withHeader.Rows[ 0 ][ "Note" ] );
			// Without a header row, columns are named by their index, padded to three digits:
			// index 2 gives Column 002.
			Assert.Equal( "Column 002", withoutHeader.Columns[ 2 ].ColumnName );
			// All three rows stay data when there is no header row, so the header texts appear as
			// the first row.
			Assert.Equal( 3, withoutHeader.Rows.Count );
			Assert.Equal( "Count", withoutHeader.Rows[ 0 ][ "Column 002" ] );
		}

		[Fact]
		public void FileAndStream_GiveTheSameAsTheText()
		{
			var path = Path.GetTempFileName();
			var culture = Thread.CurrentThread.CurrentCulture;
			try
			{
				// Without a separator the parser takes the current culture's list separator.
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				File.WriteAllText( path, Text, Encoding.UTF8 );

				Assert.Equal( Expected, CsvParser.ParseFileAsStringArray( path, Encoding.UTF8 ) );
				Assert.Equal( Expected, CsvParser.ParseAsStringArray( new MemoryStream( Encoding.UTF8.GetBytes( Text ) ), Encoding.UTF8 ) );
			}
			finally
			{
				// The culture and the temporary file are restored in finally, so a failing assert
				// does not leave the thread culture changed for other tests.
				Thread.CurrentThread.CurrentCulture = culture;
				File.Delete( path );
			}
		}
	}
}
