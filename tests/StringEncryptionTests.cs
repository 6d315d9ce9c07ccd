/*
 * Checks that text encrypted with a password decrypts back to the same text under both crypto
 * implementations, that empty or null input gives an empty string, and that the password-free
 * global pair also round-trips.
 */
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class StringEncryptionTests
	{
		[Theory]
		[InlineData( CryptoImplementation.Rijndael )]
		[InlineData( CryptoImplementation.AesCryptoServiceProvider )]
		public void EncryptAndDecrypt_GiveTheTextBack( CryptoImplementation implementation )
		{
			// The text holds non-ASCII letters, so the round trip also covers character encoding.
			var cipher = StringEncryption.Encrypt( "Grüße, world", "secret", implementation );

			Assert.NotEqual( "Grüße, world", cipher );
			Assert.Equal( "Grüße, world", StringEncryption.Decrypt( cipher, "secret", implementation ) );
		}

		[Fact]
		public void EncryptAndDecrypt_EmptyText_GiveEmptyText()
		{
			Assert.Equal( string.Empty, StringEncryption.Encrypt( "", "secret" ) );
			// Decrypting null gives an empty string rather than throwing.
			Assert.Equal( string.Empty, StringEncryption.Decrypt( null, "secret" ) );
		}

		[Fact]
		public void EncryptForGlobalAndDecryptForGlobal_GiveTheTextBack()
		{
			Assert.Equal( "plain text", StringEncryption.DecryptForGlobal( StringEncryption.EncryptForGlobal( "plain text" ) ) );
		}
	}
}
