using System;
using System.Security.Cryptography;
using System.Text;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Contains methods for ConvertTo hex strings to byte[]s or byte[]s to hex strings. Conversions are done in a way
	/// that two bytes immediately join a byte, high four bits converted to hex, followed by low four bits converted to hex.
	///
	/// In addition to standard conversion functions, the Hash function can be used to hash a password while incorporating
	/// a random salt.
	/// </summary>
	public static class StringHashTools
	{
		/// <summary>
		/// Calculates the SHA-1 hash of the passed string with UTF-8 character coding.
		/// </summary>
		/// <param name="string2Hash"> The string to calculate the hash on. </param>
		/// <returns> The SHA-1 hash of the passed string or null if the passed string is null. </returns>
		public static string ComputeSHA1BinHex( string string2Hash )
		{
			return ComputeSHA1BinHex( string2Hash, Encoding.UTF8 );
		}

		/// <summary>
		/// Calculates the SHA-1 hash of the passed string.
		/// </summary>
		/// <param name="string2Hash"> The string to calculate the hash on. </param>
		/// <param name="encoding"> The encoding to use. </param>
		/// <returns> The SHA-1 hash of the passed string or null if the passed string is null. </returns>
		public static string ComputeSHA1BinHex( string string2Hash, Encoding encoding )
		{
			if( string2Hash == null )
				return null;

			// SHA1Managed is not FIPS-validated and throws when the system allows only FIPS
			// algorithms, so the CryptoServiceProvider variant is used in that case. Both give the
			// same 20-byte digest, which is 40 hex characters.
			using( var sha1 = CryptoConfig.AllowOnlyFipsAlgorithms ? (HashAlgorithm)new SHA1CryptoServiceProvider() : new SHA1Managed() )
			{
				// A null encoding falls back to UTF-8, so both overloads return the same result for
				// the same text.
				var hash = sha1.ComputeHash( ( encoding ?? Encoding.UTF8 ).GetBytes( string2Hash ) );
				return BinHexEncode( hash, 0, hash.Length );
			}
		}

		/// <summary>
		/// Converts a byte[] array to HEX concatenated string.
		/// </summary>
		/// <param name="data"> The data to be converted to HEX. May be null </param>
		/// <returns> The converted data. If the passed data of null, null is returned. </returns>
		public static string BinHexEncode( byte[] data )
		{
			return BinHexEncode( data, 0, data?.Length ?? 0 );
		}

		/// <summary>
		/// Converts a portion of byte[] array to HEX concatenated string.
		/// </summary>
		/// <param name="data"> The data to be converted to HEX. May be null </param>
		/// <param name="offset"> The start offset to look at. Must be inside the range of data. </param>
		/// <param name="count"> The number of bytes to consider. Must not exceed data.Length - offset or data Length - offset. </param>
		/// <returns> The converted data. If the passed data of null, null is returned. </returns>
		public static string BinHexEncode( byte[] data, int offset, int count )
		{
			// An invalid offset or count yields null rather than an exception, which is the same
			// result as null data.
			if( ( data == null ) ||
			    ( offset < 0 ) ||
			    ( count < 0 ) ||
			    ( count > data.Length - offset ) ) return null;

			// Each byte becomes exactly two lowercase digits, e.g. { 0x0F, 0xA0 } gives "0fa0".
			var outArray = new Char[2 * count];
			return new String( outArray, 0, BinHexEncode( data, offset, count, outArray ) );
		}

		/// <summary>
		/// Writes the HEX representation of a portion of a byte[] array into a char[] array.
		/// </summary>
		/// <param name="inArray"> The data to be converted to HEX. </param>
		/// <param name="offsetIn"> The start offset in the data. </param>
		/// <param name="count"> The number of bytes to convert. </param>
		/// <param name="outArray"> The array receiving the HEX characters. </param>
		/// <returns> The number of characters written. </returns>
		private static Int32 BinHexEncode( byte[] inArray, Int32 offsetIn, Int32 count, char[] outArray )
		{
			const string hexDigits = "0123456789abcdef";
			var outLen = outArray.Length;
			var charCount = 0;

			for( var i = 0 ; i < count ; i++ )
			{
				var b = inArray[offsetIn++];
				// High nibble first. The buffer is sized 2 * count by the caller, so the length
				// checks only end the loop after the last byte.
				outArray[charCount++] = hexDigits[b >> 4];
				if( charCount == outLen )
					break;

				outArray[charCount++] = hexDigits[b & 0x0f];
				if( charCount == outLen )
					break;
			}

			return charCount;
		}

		/// <summary>
		/// Converts a string with HEX data back to a byte[] array.
		/// </summary>
		/// <param name="data"> The HEX data to be converted. May be null. </param>
		/// <returns> The byte[] array. If the passed data is null, null is returned. </returns>
		public static byte[] BinHexDecode( string data )
		{
			if( data == null )
				return null;

			// Upper-casing folds 'a'-'f' onto 'A'-'F' so that one range check covers both cases.
			data = data.ToUpperInvariant();
			// An odd number of digits rounds up. The last digit fills the high nibble of the final
			// byte and the low nibble stays zero, e.g. "abc" gives { 0xAB, 0xC0 }.
			var decoded = new byte[( data.Length + 1 ) / 2];
			var isHighNibble = true;
			var position = 0;

			for( var i = 0 ; i < data.Length ; i++ )
			{
				int c = data[i];
				// Here '0'-'9' map to 0-9. 'A' (0x41) becomes 0x11, and subtracting 7 below turns
				// it into 0x0A, so 'A'-'F' map to 10-15. Characters below '0' become negative, and
				// ':'-'@' between '9' and 'A' become 3-9, so both are refused as well.
				c -= 0x30;
				if( c >= 0x0A )
					c -= 0x07;
				if( c < 0 || c > 0x0F || ( c < 0x0A && data[i] > '9' ) )
					throw new ArgumentException( "data contains invalid characters" );

				if( isHighNibble )
				{
					decoded[position] |= (byte)( c << 4 );
				}
				else
				{
					decoded[position] |= (byte)( c & 0x0F );
					position++;
				}

				isHighNibble = !isHighNibble;
			}

			return decoded;
		}

		/// <summary>
		/// Generates a 16 byte random salt, hashes the password and the salt combined, and then incorporates the salt in the
		/// password hash which it returns.
		/// </summary>
		/// <param name="password"> The password to hash. </param>
		/// <returns> The password hash without the need to use an additional salt field. </returns>
		public static string HashPassword( string password )
		{
			if( password == null )
				throw new ArgumentNullException( "password" );

			// Generate 16-byte cryptographically secure salt
			var rng = new RNGCryptoServiceProvider();
			// The layout is 16 salt bytes followed by 20 derived bytes, 36 bytes or 48 Base64
			// characters in all. ComparePasswordToHash reads the same offsets and uses the same
			// iteration count, so these constants must change together.
			var salt = new byte[16];
			// A fresh random salt makes each call return a different string for the same password.
			// Results can only be checked with ComparePasswordToHash, not by comparing strings.
			rng.GetBytes( salt );

			// Hash with salt
			var hashBytes = new Rfc2898DeriveBytes( password, salt, 10000 ).GetBytes( 20 );

			// Combine salt with hashed password
			var saltedHashBytes = new byte[36];
			Array.Copy( salt, 0, saltedHashBytes, 0, 16 );
			Array.Copy( hashBytes, 0, saltedHashBytes, 16, 20 );

			// Convert to string.
			return Convert.ToBase64String( saltedHashBytes );
		}

		/// <summary>
		/// Compares a hash generated by <see cref="HashPassword" /> with a given password and verifies if they match.
		/// </summary>
		/// <param name="password"> Password to compare. </param>
		/// <param name="comparativeHash"> Hash to compare to. </param>
		/// <returns> True iff the password hash matches the password. </returns>
		public static bool ComparePasswordToHash( string password, string comparativeHash )
		{
			if( password == null )
				throw new ArgumentNullException( "password" );
			if( comparativeHash == null )
				throw new ArgumentNullException( "comparativeHash" );

			byte[] saltedHashBytes;
			byte[] salt;
			try
			{
				// Extract salt and hash bytes.
				saltedHashBytes = Convert.FromBase64String( comparativeHash );
				salt = new byte[16];
				Array.Copy( saltedHashBytes, 0, salt, 0, 16 );
			}
			catch( Exception e )
			{
				// Both invalid Base64 and a decoded value shorter than 16 bytes end up here as an
				// ArgumentException.
				throw new ArgumentException( "The passed password hash is not a valid hash.", e );
			}

			// A value shorter than the 36 bytes of salt and hash is no valid hash either.
			if( saltedHashBytes.Length < 36 )
				throw new ArgumentException( "The passed password hash is not a valid hash." );

			// Compute hash
			var hashBytes = new Rfc2898DeriveBytes( password, salt, 10000 ).GetBytes( 20 );

			// Compare password hash with input
			for( var i = 0 ; i < 20 ; i++ )
				if( saltedHashBytes[i + 16] != hashBytes[i] )
					return false;

			return true;
		}
	}
}
