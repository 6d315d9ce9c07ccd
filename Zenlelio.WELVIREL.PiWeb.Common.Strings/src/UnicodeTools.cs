using System;
using System.Text;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	public static class UnicodeTools
	{
		/// <summary>
		/// Replaces code points higher than 127 with their corresponding escapes (e.g. \u252?)
		/// </summary>
		/// <param name="utf8EncodedText"> Wanted string to be escaped </param>
		/// <returns> Escaped string </returns>
		/// <exception cref="ArgumentNullException"> Thrown when <paramref name="utf8EncodedText" /> is null. </exception>
		public static string ReplaceUnicodeWithCodePointEscapes( string utf8EncodedText )
		{
			if( utf8EncodedText == null )
				throw new ArgumentNullException( nameof( utf8EncodedText ) );

			if( utf8EncodedText.Length == 0 )
				return utf8EncodedText;

			var asciiStringBuilder = new StringBuilder();

			for( int i = 0; i < utf8EncodedText.Length; i++ )
			{
				var c = utf8EncodedText[i];
				var charAsUnicode = Convert.ToUInt32( c );

				if( charAsUnicode > 127 )
				{
					asciiStringBuilder.Append( $"\\u{charAsUnicode}?" );
				}
				else
				{
					asciiStringBuilder.Append( c );
				}
			}

			return asciiStringBuilder.ToString();
		}
	}
}
