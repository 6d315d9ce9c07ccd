using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// This class can be used to encrypt and decrypt strings.
	/// </summary>
	public static class StringEncryption
	{
		/// <summary>
		/// Encrypts the plain string using the global passphrase.
		/// </summary>
		/// <param name="plainText">The plain text.</param>
		/// <param name="cryptoImplementation">The crypto implementation.</param>
		/// <returns>
		/// Returns a encrypted string.
		/// </returns>
		public static string EncryptForGlobal( string plainText, CryptoImplementation cryptoImplementation = CryptoImplementation.AesCryptoServiceProvider )
		{
			return Encrypt( plainText, GlobalPassphrase(), cryptoImplementation );
		}

		/// <summary>
		/// Decrypts the string which was encrypted using <see cref="EncryptForGlobal"/>.
		/// </summary>
		/// <param name="cipherText">The cipher text.</param>
		/// <param name="cryptoImplementation">The crypto implementation.</param>
		/// <returns>
		/// Returns the decrypted string.
		/// </returns>
		public static string DecryptForGlobal( string cipherText, CryptoImplementation cryptoImplementation = CryptoImplementation.AesCryptoServiceProvider )
		{
			return Decrypt( cipherText, GlobalPassphrase(), cryptoImplementation );
		}
		
		/// <summary>
		/// Encrypts the specified plain string.
		/// </summary>
		/// <param name="plainText">The plain text.</param>
		/// <param name="password">The password.</param>
		/// <param name="cryptoImplementation">The crypto implementation.</param>
		/// <returns>
		/// Returns an encrypted string
		/// </returns>
		/// <exception cref="System.Security.Cryptography.CryptographicException"></exception>
		public static string Encrypt( string plainText, string password, CryptoImplementation cryptoImplementation = CryptoImplementation.AesCryptoServiceProvider )
		{
			if ( string.IsNullOrEmpty( plainText ) )
				return string.Empty;

			var memoryStream = new MemoryStream();

			SymmetricAlgorithm algorithm = cryptoImplementation == CryptoImplementation.Rijndael
				                               ? CreateLegacyCryptoAlgorithm( password )
				                               : CreateAesCryptoServiceProvider( password );

			var cryptoStream = new CryptoStream( memoryStream, algorithm.CreateEncryptor(), CryptoStreamMode.Write );

			byte[] plainBytes = Encoding.Unicode.GetBytes( plainText );

			cryptoStream.Write( plainBytes, 0, plainBytes.Length );

			cryptoStream.FlushFinalBlock();

			byte[] cipherTextBytes = memoryStream.ToArray();

			memoryStream.Close();
			cryptoStream.Close();

			return Convert.ToBase64String( cipherTextBytes, 0, cipherTextBytes.Length );
		}
		
		/// <summary>
		/// Decrypts the specified cipher text.
		/// </summary>
		/// <param name="cipherText">The cipher text.</param>
		/// <param name="password">The password.</param>
		/// <param name="cryptoImplementation">The crypto implementation.</param>
		/// <returns>
		/// Returns the decrypted string
		/// </returns>
		/// <exception cref="System.FormatException">If the cipher text is no valid Base64 string.</exception>
		/// <exception cref="System.Security.Cryptography.CryptographicException"></exception>
		public static string Decrypt( string cipherText, string password, CryptoImplementation cryptoImplementation = CryptoImplementation.AesCryptoServiceProvider )
		{
			if ( string.IsNullOrEmpty( cipherText ) )
				return string.Empty;

			var cipherTextBytes = Convert.FromBase64String( cipherText );

			var memoryStream = new MemoryStream();

			SymmetricAlgorithm algorithm = cryptoImplementation == CryptoImplementation.Rijndael
				                               ? CreateLegacyCryptoAlgorithm( password )
				                               : CreateAesCryptoServiceProvider( password );

			var cryptoStream = new CryptoStream( memoryStream, algorithm.CreateDecryptor(), CryptoStreamMode.Write );

			try
			{
				cryptoStream.Write( cipherTextBytes, 0, cipherTextBytes.Length );

				cryptoStream.FlushFinalBlock();

				byte[] plainBytes = memoryStream.ToArray();

				return Encoding.Unicode.GetString( plainBytes, 0, plainBytes.Length );
			}
			finally
			{
				cryptoStream.Close();
				memoryStream.Close();
			}
		}

		/// <summary>
		/// Gets the global passphrase based on the local service security identifier.
		/// </summary>
		/// <returns>
		/// Returns the value of the local service security identifier.
		/// </returns>
		private static string GlobalPassphrase()
		{
			#pragma warning disable IDE0033
			SecurityIdentifier localServiceIdentifier = new SecurityIdentifier( WellKnownSidType.LocalServiceSid, null );
			
			if (!string.IsNullOrWhiteSpace( localServiceIdentifier.Value ) )
			{
				return localServiceIdentifier.Value;
			}
			#pragma warning restore IDE0033

			throw new SecurityException( "Security identifier for 'LocalServiceSid' could not be found." );
		}

		/// <summary>
		/// Gets the current users passphrase.
		/// </summary>
		/// <returns>
		/// Returns the currenct users unique passphrase.
		/// </returns>
		private static string CurrentUserPassphrase()
		{
			WindowsIdentity identity = WindowsIdentity.GetCurrent();

			if ( identity != null && identity.User != null && !string.IsNullOrWhiteSpace( identity.User.Value ) )
			{
				return identity.User.Value;
			}

			throw new SecurityException( "Security identifier for current user could not be found." );
		}
		
		/// <summary>
		/// Creates the crypto algorithm for current user.
		/// </summary>
		/// <param name="cryptoImplementation">The crypto implementation.</param>
		/// <returns>
		/// Returns a string encryption instance for the current user.
		/// </returns>
		public static SymmetricAlgorithm CreateCryptoAlgorithmForCurrentUser( CryptoImplementation cryptoImplementation = CryptoImplementation.AesCryptoServiceProvider )
		{
			return cryptoImplementation == CryptoImplementation.Rijndael 
				       ? CreateLegacyCryptoAlgorithm( CurrentUserPassphrase() ) 
				       : CreateAesCryptoServiceProvider( CurrentUserPassphrase() );
		}

		/// <summary>
		/// Creates a legacy Rijndael instance.
		/// </summary>
		/// <param name="password">The password.</param>
		/// <returns>
		/// Returns a Rijndael symmetric algorithm.
		/// </returns>
		public static SymmetricAlgorithm CreateLegacyCryptoAlgorithm( string password )
		{
			var symmetricKey = Rijndael.Create();

			// When using AES keysizes can only be 128, 192 or 256
			// Using the wrong keysize will trigger an exception
			// when setting the key.
			symmetricKey.KeySize = 128;

			// Our encryption method needs a key and a vector.
			// Since this is a "Decorator" around our string,
			// it doesn't know where to pick up the key and vector
			// for decryption. We will handcode them for our app.
			var salt = new byte[]
				           {
					           0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
				           };

			DeriveBytes pdb = new Rfc2898DeriveBytes( password, salt );
			symmetricKey.Key = pdb.GetBytes( symmetricKey.KeySize / 8 );
			symmetricKey.IV = pdb.GetBytes( symmetricKey.BlockSize / 8 );

			return symmetricKey;
		}

		/// <summary>
		/// Creates the new AES provider.
		/// </summary>
		/// <param name="password">The password.</param>
		/// <returns>
		/// Returns a AES implementation of a symmetric algorithm.
		/// </returns>
		public static SymmetricAlgorithm CreateAesCryptoServiceProvider( string password )
		{
			var symmetricKey = new AesCryptoServiceProvider();

			// When using AES keysizes can only be 128, 192 or 256
			// Using the wrong keysize will trigger an exception
			// when setting the key.
			symmetricKey.KeySize = 128;

			// Our encryption method needs a key and a vector.
			// Since this is a "Decorator" around our string,
			// it doesn't know where to pick up the key and vector
			// for decryption. We will handcode them for our app.
			var salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

			DeriveBytes pdb = new Rfc2898DeriveBytes( password, salt );
			symmetricKey.Key = pdb.GetBytes( symmetricKey.KeySize / 8 );
			symmetricKey.IV = pdb.GetBytes( symmetricKey.BlockSize / 8 );

			return symmetricKey;
		}
	}
}
