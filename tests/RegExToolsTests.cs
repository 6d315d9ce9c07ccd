/*
 * Checks the conversion of file-name wildcards, wildcard lists and path globs into regular
 * expressions. It also checks that wildcard searches and replacement patterns together rename
 * text.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class RegExToolsTests
	{
		[Fact]
		public void WildcardToRegex_MatchesWholeNameIgnoringCase()
		{
			var regex = RegExTools.WildcardToRegex( "*.TXT" );

			// The match ignores case and must cover the whole name, so a trailing .bak fails.
			Assert.Matches( regex, "foo.txt" );
			Assert.DoesNotMatch( regex, "foo.txt.bak" );
		}

		[Fact]
		public void WildcardToRegex_ExactMatch_IsCachedPerWildcard()
		{
			// The same wildcard for an exact match gives back the same cached Regex object; a
			// non-exact match is a separate object.
			Assert.Same( RegExTools.WildcardToRegex( "*.log" ), RegExTools.WildcardToRegex( "*.log" ) );
			Assert.NotSame( RegExTools.WildcardToRegex( "*.log", false ), RegExTools.WildcardToRegex( "*.log" ) );
		}

		[Fact]
		public void SemicolonSeparatedWildcardsToRegEx_MatchesAnyOfTheWildcards()
		{
			var regex = RegExTools.SemicolonSeparatedWildcardsToRegEx( "*.cs;*.txt" );

			Assert.Matches( regex, "a.txt" );
			Assert.Matches( regex, "b.cs" );
			Assert.DoesNotMatch( regex, "c.csv" );
		}

		[Fact]
		public void ExtendedWildcardAndReplacementPattern_RenameByWildcards()
		{
			var search = RegExTools.ExtendedWildcardToRegexPattern( "a*X?" );
			var replacement = RegExTools.WildcardToReplacementPattern( "*-?" );

			// The * captures bc and the ? captures d, and the replacement puts them around a dash:
			// abcXd becomes bc-d.
			Assert.Equal( "bc-d", Regex.Replace( "abcXd", search, replacement ) );
		}

		[Fact]
		public void WildcardCountValid_ReplacementMayNotHoldMoreWildcardsThanSearch()
		{
			Assert.True( RegExTools.WildcardCountValid( "a*X?", "*-?" ) );
			// The replacement may not hold more wildcards than the search: the first case has one
			// ? too many, and the second has one * too many.
			Assert.False( RegExTools.WildcardCountValid( "a*X", "*-?" ) );
			Assert.False( RegExTools.WildcardCountValid( "a*X?", "**" ) );
		}

		[Fact]
		public void PathGlobbingToRegex_DoubleStarMatchesAnyDepth()
		{
			var regex = RegExTools.PathGlobbingToRegex( "src/**/*.cs" );

			// ** spans any number of directory levels, including none, so both the nested and the
			// direct file match.
			Assert.Matches( regex, "/src/a/b/c.cs" );
			Assert.Matches( regex, "/src/c.cs" );
			Assert.DoesNotMatch( regex, "/src/a/c.txt" );
		}

		[Fact]
		public void PathGlobbingToRegex_EscapedCharacter_LeavesTheNextSeparatorUnescaped()
		{
			// The backslash escapes y, and the following slash still acts as a separator, so **
			// matches a/b under it.
			var regex = RegExTools.PathGlobbingToRegex( "x\\y/**" );

			Assert.Matches( regex, "/x\\y/a/b" );
		}

		[Fact]
		public void PathGlobbingToRegex_BackslashSeparator_Throws()
		{
			Assert.Throws<ArgumentException>( () => RegExTools.PathGlobbingToRegex( "a/b", "/\\" ) );
		}
	}
}
