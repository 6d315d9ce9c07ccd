/*
 * Checks how page lists such as 1-3,5;9-7 turn into page numbers. Ranges may count down and are
 * cut or rejected at the maximum, entries that are not numbers fail the whole parse, and a range
 * that ends at int.MaxValue must still stop.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class PageRangeParserTests
	{
		[Fact]
		public void Parse_RangesAndPages_InTheirOrderWithinTheMaximum()
		{
			// Both comma and semicolon separate entries; the range 9-7 counts down and is cut at
			// 8, giving 8, 7.
			Assert.Equal( new[] { 1, 2, 3, 5, 8, 7 }, PageRangeParser.Parse( "1-3,5;9-7", false, 8 ) );
		}

		[Fact]
		public void Parse_PagePastTheMaximum_ThrowsOrIsDropped()
		{
			Assert.Throws<InvalidOperationException>( () => PageRangeParser.Parse( "1,9", true, 8 ) );
			Assert.Throws<InvalidOperationException>( () => PageRangeParser.Parse( "7-9", true, 8 ) );
			Assert.Equal( new[] { 1 }, PageRangeParser.Parse( "1,9", false, 8 ) );
		}

		[Fact]
		public async Task Parse_RangeEndingAtIntMaxValue_Ends()
		{
			// The parse runs on its own task and races a 10-second delay, so a loop that never
			// ends makes the test fail instead of hanging.
			var parse = Task.Run( () => PageRangeParser.Parse( "2147483646-2147483647", false, int.MaxValue ).ToList() );

			Assert.Same( parse, await Task.WhenAny( parse, Task.Delay( TimeSpan.FromSeconds( 10 ) ) ) );
			Assert.Equal( new[] { int.MaxValue - 1, int.MaxValue }, await parse );
		}

		[Fact]
		public void Parse_EntryThatIsNoNumber_GivesEmptyListOrThrows()
		{
			// When not throwing, an entry that is not a number empties the whole result; the valid
			// page 1 is dropped as well.
			Assert.Empty( PageRangeParser.Parse( "1,x", false, 8 ) );
			Assert.Throws<FormatException>( () => PageRangeParser.Parse( "1,x", true, 8 ) );
		}

		[Fact]
		public void Parse_NegativeMaximum_Throws()
		{
			Assert.Throws<ArgumentException>( () => PageRangeParser.Parse( "1", false, -1 ) );
		}
	}
}
