namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Crypto implementation flag to switch between managed implementation and the call to windows.
	/// </summary>
	public enum CryptoImplementation
	{
		/// <summary>
		/// <see cref="System.Security.Cryptography.RijndaelManaged" />
		/// </summary>
		Rijndael = 1,

		/// <summary>
		/// <see cref="System.Security.Cryptography.AesCryptoServiceProvider" />
		/// </summary>
		AesCryptoServiceProvider = 0
	}
}
