using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Used to extend the behavior of the <see cref="String"/> object.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Splits the string using the specified separators.
		/// </summary>
		/// <param name="s">The string on which the split operation should be performed.</param>
		/// <param name="separator">The strings which should be used to split.</param>
		/// <returns>
		/// Returns a string array containing the split string items.
		/// </returns>
		public static string[] Split( this string s, params string[ ] separator )
		{
			if ( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			return s.Split( separator, StringSplitOptions.None );
		}
		
		/// <summary>
		/// Splits the string using the specified separator.
		/// </summary>
		/// <param name="s">The string on which the split operation should be performed.</param>
		/// <param name="separator">The strings which should be used to split.</param>
		/// <param name="count">The maximum number of substrings to return.</param>
		/// <returns>
		/// Returns a string array containing the split string items.
		/// </returns>
		public static string[] Split( this string s, string separator, int count )
		{
			if ( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			return s.Split( new[]
			{
					separator
			}, count, StringSplitOptions.None );
		}

		/// <summary>
		/// Splits the string using the specified separators.
		/// </summary>
		/// <param name="s">The string on which the split operation should be performed.</param>
		/// <param name="separator">The strings which should be used to split.</param>
		/// <param name="count">The maximum number of substrings to return.</param>
		/// <returns>
		/// Returns a string array containing the split string items.
		/// </returns>
		public static string[ ] Split( this string s, string[ ] separator, int count )
		{
			if ( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			return s.Split( separator, count, StringSplitOptions.None );
		}

		/// <summary>
		/// Splits as and trim using the specified separator.
		/// </summary>
		/// <param name="s">The string on which the split operation should be performed.</param>
		/// <param name="separator">The strings which should be used to split.</param>
		/// <returns>
		/// Returns a string array containing the split string items.
		/// </returns>
		public static string[ ] SplitAndTrim( this string s, string separator )
		{
			if ( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			return s.Split( new[]
			{
					separator
			}, StringSplitOptions.None ).Select( item => item.FullTrim( ) ).ToArray( );
		}

		/// <summary>
		/// Splits as and trim using the specified separator.
		/// </summary>
		/// <param name="s">The string on which the split operation should be performed.</param>
		/// <param name="separator">The strings which should be used to split.</param>
		/// <param name="count">The maximum number of substrings to return.</param>
		/// <returns>
		/// Returns a string array containing the split string items.
		/// </returns>
		public static string[ ] SplitAndTrim( this string s, string separator, int count )
		{
			if ( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			return s.Split( new[]
			{
					separator
			}, count, StringSplitOptions.None ).Select( item => item.FullTrim( ) ).ToArray( );
		}

		/// <summary>
		/// Performs a full trim on the given <see cref="string" />.
		/// </summary>
		/// <param name="s">The <see cref="string" /> containing the text which should be full trimmed.</param>
		/// <returns>
		/// Returns fully trimmed <see cref="string"/>.
		/// </returns>
		public static string FullTrim( this string s )
		{
			if ( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			return s.Trim( ' ', '\t' );
		}

		/// <summary>
		/// Enables the <code>TrimStart</code> operation on strings without using option strict.
		/// This is important for making the application migratable to a web site.
		/// </summary>
		/// <param name="s">The string on which the "trim start" operation should be performed.</param>
		/// <param name="trimString">The string which should be removed from the start.</param>
		/// <param name="comparisonType">The comparison type.</param>
		/// <returns>Returns a string which does not begin with the given sub-string (= trimString).</returns>
		/// <exception cref="ArgumentNullException">
		/// If 's' is <code>null</code>.
		/// <para>or</para>
		/// If 'trimString' is <code>null</code>.
		/// </exception>
		public static string TrimStart( this string s, string trimString, StringComparison comparisonType = StringComparison.CurrentCulture )
		{
			if ( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			if ( trimString == null )
			{
				throw new ArgumentNullException( "trimString" );
			}

			while ( trimString.Length > 0 && s.StartsWith( trimString, comparisonType ) )
			{
				s = s.Substring( trimString.Length );
			}

			return s;
		}

		/// <summary>
		/// Modifies the given string by lowering the first character.
		/// </summary>
		/// <param name="s">The string which should be modified.</param>
		/// <returns>Returns a string which is modified by lowering its first character.</returns>
		/// <exception cref="ArgumentNullException">
		/// If 's' is <code>null</code>.
		/// </exception>
		public static string ToLowerFirstChar( this string s )
		{
			if ( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			if ( s.Length == 0 )
			{
				return s;
			}

			return char.ToLowerInvariant( s[ 0 ] ) + s.Substring( 1 );
		}

		/// <summary>
		///   Returns a value indicating whether the specified string object occurs within this string.
		/// </summary>
		/// <param name="str">The string.</param>
		/// <param name="value">The string to seek.</param>
		/// <returns>
		///   <see langword="true" />
		///   if the value parameter occurs within this string, or if value is the empty string (&quot;&quot;); otherwise,
		///   <see langword="false" /> .
		/// </returns>
		public static bool ContainsIgnoreCase( this string str, string value )
		{
			return ( str == null ) ? false : CultureInfo.CurrentUICulture.CompareInfo.IndexOf( str, value, CompareOptions.IgnoreCase ) >= 0;
		}

		/// <summary>
		/// Converts the specified string to an integer using the specified format string and format provider.
		/// </summary>
		/// <param name="input">The input string.</param>
		/// <param name="fallback">The default value to use.</param>
		/// <param name="culture">The culture to be used for conversion.</param>
		/// <returns>
		/// Returns the converted integer value.
		/// </returns>
		public static int ParseInt( this string input, int fallback = int.MaxValue, CultureInfo culture = null )
		{
			int outValue;

			return int.TryParse( input, NumberStyles.Integer, culture ?? System.Globalization.CultureInfo.InvariantCulture, out outValue ) ? outValue : fallback;
		}

		/// <summary>
		/// Converts the specified string to an long using the specified format string and format provider.
		/// </summary>
		/// <param name="input">The input string.</param>
		/// <param name="fallback">The default value to use.</param>
		/// <param name="culture">The culture to be used for conversion.</param>
		/// <returns>
		/// Returns the converted value.
		/// </returns>
		public static long ParseLong( this string input, long fallback = long.MaxValue, CultureInfo culture = null )
		{
			long outValue;

			return long.TryParse( input, NumberStyles.Integer, culture ?? System.Globalization.CultureInfo.InvariantCulture, out outValue ) ? outValue : fallback;
		}

		/// <summary>
		/// Converts the specified string to an double using the specified format string and format provider.
		/// </summary>
		/// <param name="input">The input string.</param>
		/// <param name="fallback">The default value to use.</param>
		/// <param name="culture">The culture to be used for conversion.</param>
		/// <returns>
		/// Returns the converted value.
		/// </returns>
		public static double ParseDouble( this string input, double fallback = double.NaN, CultureInfo culture = null )
		{
			double outValue;

			return double.TryParse( input, NumberStyles.Float, culture ?? System.Globalization.CultureInfo.InvariantCulture, out outValue ) ? outValue : fallback;
		}

		/// <summary>
		/// Returns the default value if the input is <see langword="null"/> or empty, otherwise the original value is returned.
		/// </summary>
		/// <param name="value">The string to chk.</param>
		/// <param name="defaultValue">The default value to return in case the input was null or empty.</param>
		/// <returns>
		/// Returns the default value or the original string.
		/// </returns>
		public static string StringOrDefault( this string value, string defaultValue )
		{
			return string.IsNullOrEmpty( value ) ? defaultValue : value;
		}
		
		/// <summary>
		/// Removes all control characters from a string.
		/// </summary>
		/// <param name="input">The string from which the control characters should be removed.</param>
		/// <returns></returns>
		public static string StripControlCharacters( this string input )
		{
			if ( string.IsNullOrEmpty( input ) )
			{
				return input;
			}

			var sb = new StringBuilder( input.Length );

			for ( int index = 0; index < input.Length; index++ )
			{
				if ( !char.IsControl( input, index ) )
				{
					sb.Append( input[ index ] );
				}
			}

			return sb.ToString();
		}
		
		/// <summary>
		/// Replaces the character of an input string at the given index with the new character.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="index">The index which should be replaced.</param>
		/// <param name="newChar">The new character.</param>
		/// <returns></returns>
		public static string ReplaceAt( this string input, int index, char newChar )
		{
			if ( input == null )
			{
				throw new ArgumentNullException( "input" );
			}

			var chars = input.ToCharArray();

			chars[ index ] = newChar;

			return new string( chars );
		}
		
		/// <summary>
		/// Gets the trailing number of a given string. The numeric trailer needs to be extracted from the content.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="format">The culture specific format.</param>
		/// <returns>
		/// The trailing number of the given string.
		/// </returns>
		public static int GetTrailingNumber( this string input, IFormatProvider format )
		{
			if ( input == null )
			{
				throw new ArgumentNullException( "input" );
			}

			var numbers = new Stack<char>();

			for ( int i = input.Length - 1; i >= 0; i-- )
			{
				if ( !char.IsNumber( input[ i ] ) )
				{
					break;
				}

				numbers.Push( input[ i ] );
			}

			return int.Parse( new string( numbers.ToArray() ), format );
		}

		/// <summary>
		/// Truncates the specified string. See https://msdn.microsoft.com/en-us/library/windows/desktop/bb773578.aspx PathCompactPathEx
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="maximumLength">Maximum length of the result string.</param>
		/// <returns>The truncated string</returns>
		public static string Truncate( this string input, int maximumLength )
		{
			var result = new StringBuilder( maximumLength + 1 );

			return input != null && input.Length > maximumLength && PathCompactPathEx( result, input, maximumLength + 1, 0 ) ? result.ToString() : input;
		}
		
		/// <summary>
		/// Masks a text with double quotes if necessary.
		/// </summary>
		/// <param name="text">The text to be masked.</param>
		/// <param name="mask">The mask character which is used to mask strings.</param>
		/// <param name="triggerChars">
		/// Characters which trigger masking. If these charactes are contained in the text
		/// strings are masked too.
		/// </param>
		/// <returns>Masked string.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if text is null.</exception>
		public static string Mask( this string text, char mask = '"', params char[] triggerChars )
		{
			if ( char.IsWhiteSpace( mask ) )
			{
				throw new ArgumentException( "mask must not be a whitespace character" );
			}

			if ( text == null )
			{
				throw new ArgumentNullException( "text" );
			}

			var result = text;

			string maskString = mask.ToString();

			if ( text.Length == 0 || char.IsWhiteSpace( text, 0 ) || char.IsWhiteSpace( text, text.Length - 1 ) || text.IndexOfAny( triggerChars ) != -1 || text.Contains( maskString ) )
			{
				result = mask.ToString() + text.Replace( maskString, new string( mask, 2 ) ) + mask.ToString();
			}

			return result;
		}

		/// <summary>
		/// Unmasks a text by removing the double quotes at the beginning and end and unescaping double quotes 
		/// within the text in it's all (2 to 1).
		/// </summary>
		/// <param name="text">The text to be masked.</param>
		/// <param name="mask">The mask character which is used to mask strings.</param>
		/// <returns>Unmasked string.</returns>
		/// <exception cref="System.ArgumentNullException">Thrown if text is null.</exception>
		public static string Unmask( this string text, char mask = '"' )
		{
			if ( char.IsWhiteSpace( mask ) )
			{
				throw new ArgumentException( "mask must not be a whitespace character" );
			}

			if ( text == null )
			{
				throw new ArgumentNullException( "text" );
			}

			// One mask at each end: a doubled mask there belongs to the text.
			if ( text.Length > 0 && text[ 0 ] == mask )
			{
				text = text.Substring( 1 );
			}

			if ( text.Length > 0 && text[ text.Length - 1 ] == mask )
			{
				text = text.Substring( 0, text.Length - 1 );
			}

			return text.Replace( new string( mask, 2 ), new string( mask, 1 ) );
		}

		/// <summary>
		/// Provides access to the native windows method for string truncation.
		/// </summary>
		/// <param name="pszOut">The output string.</param>
		/// <param name="szPath">The input string.</param>
		/// <param name="cchMax">Maximum length of the result string.</param>
		/// <param name="dwFlags">The flags which control the behavior of the truncation.</param>
		/// <returns></returns>
		[DllImport( "shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true )]
		static extern bool PathCompactPathEx( [Out] StringBuilder pszOut, string szPath, int cchMax, int dwFlags );
	}
}
