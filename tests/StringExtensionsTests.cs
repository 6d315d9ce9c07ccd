/*
 * Checks the string extension methods: splitting and trimming, number parsing with fallbacks,
 * quoting with a mask character and the reverse, and shortening paths to a maximum length with the
 * start and the file name kept.
 */
using System;
using System.Globalization;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class StringExtensionsTests
	{
		[Fact]
		public void SplitAndSplitAndTrim_SplitAtWholeSeparators()
		{
			// The separator is the whole string <>, and two separators next to each other leave an
			// empty piece.
			Assert.Equal( new[] { "a", "b", "", "c" }, "a<>b<><>c".Split( "<>" ) );
			Assert.Equal( new[] { "a", "b<>c" }, "a<>b<>c".Split( "<>", 2 ) );
			// Each piece loses its spaces and tabs, and the trailing separator still leaves an
			// empty last piece.
			Assert.Equal( new[] { "a", "b c", "" }, " a ;\tb c\t; ".SplitAndTrim( ";" ) );
			Assert.Equal( new[] { "a", "b ; c" }, " a ; b ; c ".SplitAndTrim( ";", 2 ) );
		}

		[Fact]
		public void FullTrim_RemovesOnlySpacesAndTabs()
		{
			Assert.Equal( "x\n", " \tx\n\t ".FullTrim() );
		}

		[Fact]
		public void TrimStart_RemovesTheStringAsOftenAsItLeads()
		{
			// The leading string is removed as often as it repeats: two ab are removed, and the
			// rest stops at c.
			Assert.Equal( "cab", "ababcab".TrimStart( "ab", StringComparison.Ordinal ) );
			Assert.Equal( "c", "ABabc".TrimStart( "ab", StringComparison.OrdinalIgnoreCase ) );
		}

		[Fact]
		public void ToLowerFirstCharAndContainsIgnoreCase()
		{
			Assert.Equal( "aBC", "ABC".ToLowerFirstChar() );
			Assert.Equal( "", "".ToLowerFirstChar() );
			Assert.True( "Hello".ContainsIgnoreCase( "ELL" ) );
			Assert.False( ( (string)null ).ContainsIgnoreCase( "x" ) );
		}

		[Fact]
		public void ParseNumbers_FallBackWhenTheTextIsNoNumber()
		{
			Assert.Equal( -12, "-12".ParseInt() );
			// 1.5 is no integer, so the default fallback, int.MaxValue, comes back.
			Assert.Equal( int.MaxValue, "1.5".ParseInt() );
			Assert.Equal( 7, "x".ParseInt( 7 ) );
			Assert.Equal( 5000000000L, "5000000000".ParseLong() );
			Assert.Equal( -1L, "x".ParseLong( -1 ) );
			Assert.Equal( 1.5, "1,5".ParseDouble( culture: CultureInfo.GetCultureInfo( "de-DE" ) ) );
			// With no fallback given, an unreadable double gives NaN.
			Assert.True( double.IsNaN( "x".ParseDouble() ) );
		}

		[Fact]
		public void StringOrDefaultStripControlCharactersAndReplaceAt()
		{
			Assert.Equal( "fallback", "".StringOrDefault( "fallback" ) );
			Assert.Equal( "value", "value".StringOrDefault( "fallback" ) );
			Assert.Equal( "abc", "a\tb\u0001c\r\n".StripControlCharacters() );
			Assert.Equal( "aXc", "abc".ReplaceAt( 1, 'X' ) );
		}

		[Fact]
		public void GetTrailingNumber_ReadsTheDigitsAtTheEnd()
		{
			// Only the digits after the last space are read, so this gives 12 and not 312.
			Assert.Equal( 12, "Device3 12".GetTrailingNumber( CultureInfo.InvariantCulture ) );
			Assert.Throws<FormatException>( () => "Device".GetTrailingNumber( CultureInfo.InvariantCulture ) );
		}

		[Theory]
		[InlineData( "plain", "plain" )]
		[InlineData( "a,b", "\"a,b\"" )]
		[InlineData( " padded", "\" padded\"" )]
		[InlineData( "", "\"\"" )]
		[InlineData( "say \"hi\"", "\"say \"\"hi\"\"\"" )]
		public void MaskAndUnmask_AreInverse( string text, string masked )
		{
			Assert.Equal( masked, text.Mask( '"', ',' ) );
			Assert.Equal( text, masked.Unmask() );
		}

		[Fact]
		public void Mask_WhitespaceMask_Throws()
		{
			// A blank as mask character is rejected, since masking guards leading blanks.
			Assert.Throws<ArgumentException>( () => "a".Mask( ' ' ) );
		}

		[Fact]
		public void Truncate_LongPath_KeepsStartAndFileName()
		{
			var result = @"C:\path1\path2\sample.txt".Truncate( 20 );

			// The file name \sample.txt (11 characters) and ... (3) leave 6 characters for the
			// start, C:\pat, giving 20 in total.
			Assert.Equal( @"C:\pat...\sample.txt", result );
			Assert.Equal( 20, result.Length );
		}

		[Fact]
		public void Truncate_LastComponentLongerThanMaximum_CutsIt()
		{
			// When the last part alone is too long, the directory is dropped and the name is cut
			// to 9 characters plus ..., giving 12.
			Assert.Equal( "averylong...", "/dir/averylongfilename.txt".Truncate( 12 ) );
		}

		[Fact]
		public void Truncate_FittingString_ComesBackUnchanged()
		{
			Assert.Equal( "short.txt", "short.txt".Truncate( 20 ) );
		}
	}
}
