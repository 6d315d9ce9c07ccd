/*
 * Checks SHA-1 hex digests, hex encoding and decoding of byte ranges, and the hashing and checking
 * of passwords.
 */
using System;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class StringHashToolsTests
	{
		[Fact]
		public void ComputeSHA1BinHex_GivesTheKnownDigest()
		{
			// This is the published SHA-1 test vector for abc, written in lowercase hex.
			Assert.Equal( "a9993e364706816aba3e25717850c26c9cd0d89d", StringHashTools.ComputeSHA1BinHex( "abc" ) );
			Assert.Null( StringHashTools.ComputeSHA1BinHex( null ) );
		}

		[Fact]
		public void BinHexEncodeAndDecode_AreInverse()
		{
			Assert.Equal( "0fa0", StringHashTools.BinHexEncode( new byte[] { 0x0F, 0xA0 } ) );
			// Offset 1 and count 1 encode only the second byte.
			Assert.Equal( "a0", StringHashTools.BinHexEncode( new byte[] { 0x0F, 0xA0 }, 1, 1 ) );
			// A range that starts past the end of the array gives null.
			Assert.Null( StringHashTools.BinHexEncode( new byte[] { 0x0F }, 1, 1 ) );
			Assert.Equal( new byte[] { 0x0F, 0xA0 }, StringHashTools.BinHexDecode( "0Fa0" ) );
		}

		[Fact]
		public void BinHexDecode_OddDigitsFillTheHighNibble()
		{
			// An odd number of digits puts the last digit in the high nibble: abc gives AB and C0.
			Assert.Equal( new byte[] { 0xAB, 0xC0 }, StringHashTools.BinHexDecode( "abc" ) );
		}

		[Fact]
		public void BinHexDecode_NoHexDigit_Throws()
		{
			Assert.Throws<ArgumentException>( () => StringHashTools.BinHexDecode( "0g" ) );
			Assert.Throws<ArgumentException>( () => StringHashTools.BinHexDecode( "0a 0b" ) );
			// The colon follows 9 in ASCII, so this checks the upper edge of the digit range.
			Assert.Throws<ArgumentException>( () => StringHashTools.BinHexDecode( "0:" ) );
		}

		[Fact]
		public void HashPassword_MatchesOnlyTheRightPassword()
		{
			var hash = StringHashTools.HashPassword( "secret" );

			// Two hashes of the same password differ between calls, yet each one still matches it;
			// the check is case-sensitive.
			Assert.NotEqual( hash, StringHashTools.HashPassword( "secret" ) );
			Assert.True( StringHashTools.ComparePasswordToHash( "secret", hash ) );
			Assert.False( StringHashTools.ComparePasswordToHash( "Secret", hash ) );
		}

		[Fact]
		public void ComparePasswordToHash_HashThatIsNotBase64_Throws()
		{
			Assert.Throws<ArgumentException>( () => StringHashTools.ComparePasswordToHash( "secret", "not base64!" ) );
		}
	}
}
