using System.Collections;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Splits a text at each of a set of delimiter characters. Empty tokens are left out.
	/// </summary>
	internal class StringTokenizer : IEnumerable<string>
	{
		readonly string _Text;
		readonly string _Delimiters;
		readonly bool _ReturnDelimiters;

		/// <summary>
		/// Initializes a new instance of the <see cref="StringTokenizer" /> class.
		/// </summary>
		/// <param name="text"> The text to split. </param>
		/// <param name="delimiters"> Each character of this string is a delimiter. </param>
		/// <param name="returnDelimiters"> If <see langword="true"/> each delimiter comes back as a token of its own, in its place between the pieces of text. </param>
		public StringTokenizer( string text, string delimiters, bool returnDelimiters )
		{
			_Text = text;
			_Delimiters = delimiters;
			_ReturnDelimiters = returnDelimiters;
		}

		/// <summary>
		/// Returns the tokens in the order they stand in the text.
		/// </summary>
		public IEnumerator<string> GetEnumerator()
		{
			var start = 0;

			for( var index = 0; index < _Text.Length; index++ )
			{
				if( _Delimiters.IndexOf( _Text[ index ] ) < 0 )
					continue;

				if( index > start )
					yield return _Text.Substring( start, index - start );

				if( _ReturnDelimiters )
					yield return _Text[ index ].ToString();

				start = index + 1;
			}

			if( start < _Text.Length )
				yield return _Text.Substring( start );
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
