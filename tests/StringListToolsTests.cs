/*
 * Checks how string lists are joined into one text with quoting and split back, how syntax errors
 * are reported with their position, how empty strings are filtered, and how the longest common
 * beginning is found.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class StringListToolsTests
	{
		[Fact]
		public void JoinAndSplit_GiveTheListBack()
		{
			var list = new[] { "a", "b,c", "say \"hi\"", "", " d " };

			var joined = StringListTools.Join( list );

			// Elements that hold the separator, a quote, nothing, or outer blanks are quoted, and
			// inner quotes are doubled.
			Assert.Equal( "a,\"b,c\",\"say \"\"hi\"\"\",\"\",\" d \"", joined );
			Assert.Equal( list, StringListTools.Split( joined ) );
		}

		[Fact]
		public void Split_TrimsUnmaskedElementsAndSkipsRepeatedSeparators()
		{
			// Elements that are not quoted are trimmed, and the empty place between two commas is
			// skipped.
			Assert.Equal( new[] { "a b", "c" }, StringListTools.Split( " a b ,, c " ) );
		}

		[Fact]
		public void SplitExt_ReportsThePositionOfASyntaxError()
		{
			var result = StringListTools.SplitExt( "a,\"b\"x" );

			Assert.Equal( new[] { "a" }, result.Strings );
			Assert.IsType<InvalidOperationException>( result.Error );
			// The error is at index 5, the x that follows the closing quote; the element read
			// before it is kept.
			Assert.Equal( 5, result.ErrorIndex );
			// A quote that is never closed makes Split throw.
			Assert.Throws<InvalidOperationException>( () => StringListTools.Split( "a,\"b" ) );
		}

		[Fact]
		public void Join_SeparatorEqualToMask_Throws()
		{
			Assert.Throws<ArgumentException>( () => StringListTools.Join( new[] { "a" }, '"', '"' ) );
		}

		[Fact]
		public void FilterEmptyStrings_WithAndWithoutTrim()
		{
			var list = new List<string> { "a", "", " ", " b " };

			Assert.Equal( new[] { "a", " ", " b " }, StringListTools.FilterEmptyStrings( list ) );
			// Trimming also turns the blank-only entry into an empty one, which is then dropped.
			Assert.Equal( new[] { "a", "b" }, StringListTools.FilterEmptyStrings( list, true ) );
		}

		[Fact]
		public void FilterEmptyStrings_NullList_GivesNull()
		{
			Assert.Null( StringListTools.FilterEmptyStrings( null ) );
		}

		[Fact]
		public void LongestCommonBeginning_OfAllStrings()
		{
			Assert.Equal( "ab", StringListTools.LongestCommonBeginning( new[] { "abcx", "abyz", "abc" } ) );
			Assert.Equal( "", StringListTools.LongestCommonBeginning( new[] { "abc", "xyz" } ) );
			// A null element or an empty list gives null, while strings with no common start give
			// an empty string.
			Assert.Null( StringListTools.LongestCommonBeginning( new[] { "abc", null } ) );
			Assert.Null( StringListTools.LongestCommonBeginning( new string[ 0 ] ) );
		}
	}
}
