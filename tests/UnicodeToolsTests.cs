/*
 * Checks that each non-ASCII character becomes its decimal code point in an escape that ends with
 * a question mark.
 */
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class UnicodeToolsTests
	{
		[Fact]
		public void ReplaceUnicodeWithCodePointEscapes_EscapesNonAscii()
		{
			// ü is code point 252 and ß is 223.
			Assert.Equal( "Gr\\u252?\\u223?e", UnicodeTools.ReplaceUnicodeWithCodePointEscapes( "Grüße" ) );
		}
	}
}
