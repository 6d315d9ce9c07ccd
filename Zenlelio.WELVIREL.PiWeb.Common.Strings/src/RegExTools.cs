using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Used for generating RegEx strings
	/// </summary>
	public static class RegExTools
	{
		[ThreadStatic]
		static Dictionary<string, Regex> _WildCardToRegexCache;

		/// <summary>
		/// Gets the wild card to regex cache.
		/// </summary>
		/// <value>
		/// The wild card to regex cache.
		/// </value>
		public static Dictionary<string, Regex> WildCardToRegexCache
		{
			get
			{
				return _WildCardToRegexCache ?? ( _WildCardToRegexCache = new Dictionary<string, Regex>() );
			}
		}
		
		/// <summary>
		/// Converts the wildcard to regex.
		/// </summary>
		/// <param name="wildcard">The wildcard.</param>
		/// <param name="exactMatch">If <see langword="true"/> the generated regular expression has to represent an exact match.</param>
		/// <returns></returns>
		public static Regex WildcardToRegex( string wildcard, bool exactMatch = true )
		{
			if ( wildcard == null )
			{
				return null;
			}

			if ( exactMatch )
			{
				Regex regex;
				
				if ( WildCardToRegexCache.TryGetValue( wildcard, out regex ) )
				{
					return regex;
				}
			}
			
			var result = new Regex( WildcardToRegexPattern( wildcard, exactMatch ), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant );

			if ( exactMatch )
			{
				WildCardToRegexCache[ wildcard ] = result;
			}

			return result;
		}
		
		/// <summary>
		/// Converts the wildcard to regex pattern.
		/// </summary>
		/// <param name="wildcard">The wildcard.</param>
		/// <param name="exactMatch">If <see langword="true"/> the generated regular expression has to represent an exact match.</param>
		/// <returns></returns>
		public static string WildcardToRegexPattern( string wildcard, bool exactMatch = true )
		{
			if ( wildcard == null )
			{
				return null;
			}

			StringTokenizer tokenizer = new StringTokenizer( wildcard, "?*", true );
			StringBuilder result = new StringBuilder( wildcard.Length );
			
			if ( exactMatch )
			{
				result.Append( "^" );
			}
			
			foreach ( string token in tokenizer )
			{
				switch ( token )
				{
					case "*":
						result.Append( ".*" );
						break;
					case "?":
						result.Append( "." );
						break;
					default:
						result.Append( Regex.Escape( token ) );
						break;
				}
			}
			
			if ( exactMatch )
			{
				result.Append( "$" );
			}
			
			return result.ToString();
		}
		
		/// <summary>
		/// Semicolons the separated wildcards to re ex.
		/// </summary>
		/// <param name="multipleWildcardExpression">The multiple wildcard expression.</param>
		/// <param name="exactMatch">If <see langword="true"/> the generated regular expression has to represent an exact match.</param>
		/// <returns></returns>
		public static Regex SemicolonSeparatedWildcardsToRegEx( string multipleWildcardExpression, bool exactMatch = true )
		{
			if ( multipleWildcardExpression == null )
			{
				return null;
			}

			if ( multipleWildcardExpression.IndexOf( ';' ) < 0 )
			{
				return WildcardToRegex( multipleWildcardExpression, exactMatch );
			}

			StringTokenizer tokenizer = new StringTokenizer( multipleWildcardExpression, ";", true );
			StringBuilder result = new StringBuilder( multipleWildcardExpression.Length );
			
			foreach ( string token in tokenizer )
			{
				result.Append( token == ";" ? "|" : WildcardToRegexPattern( token, exactMatch ) );
			}
			
			return new Regex( result.ToString(), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant );
		}
		
		/// <summary>
		/// Converts a wildcard expression to a regular expression with named capture groups.
		/// </summary>
		/// <param name="wildcard">The wildcard.</param>
		/// <param name="exactMatch">If <see langword="true"/> the generated regular expression has to represent an exact match.</param>
		/// <returns></returns>
		public static string ExtendedWildcardToRegexPattern( string wildcard, bool exactMatch = true )
		{
			if ( wildcard == null )
			{
				return null;
			}

			StringTokenizer tokenizer = new StringTokenizer( wildcard, "?*", true );
			StringBuilder result = new StringBuilder( wildcard.Length );
			int starIndex = 1;
			int questionMarkIndex = 1;
			
			if ( exactMatch || wildcard.StartsWith( "*" ) )
			{
				result.Append( "^" );
			}
			
			foreach ( string token in tokenizer )
			{
				switch ( token )
				{
					case "*":
						result.Append( "(?<s" ).Append( starIndex ).Append( ">.*)" );
						starIndex++;
						break;
					case "?":
						result.Append( "(?<q" ).Append( questionMarkIndex ).Append( ">.)" );
						questionMarkIndex++;
						break;
					default:
						result.Append( Regex.Escape( token ) );
						break;
				}
			}
			
			if ( exactMatch )
			{
				result.Append( "$" );
			}
			
			return result.ToString();
		}
		
		/// <summary>
		/// Converts a wildcard expression to a replacement pattern usable with regular expressions.
		/// </summary>
		/// <param name="wildcard">The wildcard.</param>
		/// <returns></returns>
		public static string WildcardToReplacementPattern( string wildcard )
		{
			if ( wildcard == null )
			{
				return null;
			}

			StringTokenizer tokenizer = new StringTokenizer( wildcard, "?*", true );
			StringBuilder result = new StringBuilder( wildcard.Length );
			int starIndex = 1;
			int questionMarkIndex = 1;
			
			foreach ( string token in tokenizer )
			{
				switch ( token )
				{
					case "*":
						result.Append( "${s" ).Append( starIndex ).Append( "}" );
						starIndex++;
						break;
					case "?":
						result.Append( "${q" ).Append( questionMarkIndex ).Append( "}" );
						questionMarkIndex++;
						break;
					default:
						result.Append( token );
						break;
				}
			}
			
			return result.ToString();
		}
		
		/// <summary>
		/// Determines whether the given search expression has at least as much wildcards as the given replacement expression.
		/// </summary>
		/// <param name="searchText">The search text.</param>
		/// <param name="replacementText">The replacement text.</param>
		/// <returns></returns>
		public static bool WildcardCountValid( string searchText, string replacementText )
		{
			int requiredStarCount = searchText != null ? searchText.Count( c => c == '*' ) : 0;
			int requiredQuestionMarkCount = searchText != null ? searchText.Count( c => c == '?' ) : 0;
			int starCount = replacementText == null ? 0 : replacementText.Count( c => c == '*' );
			int questionMarkCount = replacementText != null ? replacementText.Count( c => c == '?' ) : 0;
			
			return starCount <= requiredStarCount && questionMarkCount <= requiredQuestionMarkCount;
		}
		
		/// <summary>
		/// Converts a glob to a <see cref="Regex"/>.<br/>
		/// Glob expressions are similar to wildcards.<br/>
		/// <br/>
		/// Example:
		/// *.cs
		/// path/**\*.cs - "*.cs" files in any subdirectory
		/// path/*place.cs - "*.cs" files in "path" with any prefix
		/// path/[fF]o?.cs
		/// path/**\*[Ff]o?.c[Ss]
		/// <para>
		/// Negations ("!") are not supported and have to be interpreted by the user of this method.
		/// </para>
		/// </summary>
		/// <param name="globbingExpression">The glob.</param>
		/// <param name="pathSeparators">The possible path separators.</param>
		/// <param name="compiled">If <see langword="true"/> the returned <see cref="Regex"/> is compiled for speed.<br/>
		/// Bulk tests, e.g. spot checks on Windows does not gain from this option.</param>
		/// <returns></returns>
		public static Regex PathGlobbingToRegex( string globbingExpression, string pathSeparators = "/", bool compiled = false )
		{
			if ( pathSeparators.Contains( "\\" ) )
			{
				throw new ArgumentException( "Path separators may not contain \\." );
			}

			RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
			
			if ( compiled )
			{
				options |= RegexOptions.Compiled;
			}

			char[] pathSeparatorArray = pathSeparators.ToArray();
			
			string pathSeparatorsEscaped = pathSeparators.Replace( "^", "\\^" ).Replace( "]", "\\]" );
			string separatorExpression = "[" + pathSeparatorsEscaped + "]";
			string notSeparatorExpression = "([^" + pathSeparatorsEscaped + "\\\\]|\\\\(\\\\\\\\)*[" + pathSeparatorsEscaped + "]|(\\\\\\\\)+)";

			// get path elements
			var pathElements = SplitPathElements( globbingExpression, pathSeparatorArray );

			// remove duplicate ** (=any subdirectory)
			var pathElementsClean = new List<string>( pathElements.Count );
			bool lastNotDoubleStar = true;

			if ( pathElements.Count == 0 )
				// matches a single path separator
				return new Regex( "^" + separatorExpression + "$", options );

			foreach ( string pathElement in pathElements )
			{
				bool isDoubleStar = pathElement == "**";

				if ( !isDoubleStar || lastNotDoubleStar )
				{
					pathElementsClean.Add( pathElement );
					lastNotDoubleStar = !isDoubleStar;
				}
			}

			if ( pathElements.Count == 1 && pathElements[ 0 ] == "**" )
				return new Regex( $"^{separatorExpression}({notSeparatorExpression}+({separatorExpression}{notSeparatorExpression}+)*)?$", options );

			// create regular expression
			StringBuilder expressionBuilder = new StringBuilder( "^" );
			
			foreach ( string pathElement in pathElementsClean )
			{
				if ( pathElement == "**" )
				{
					// DoubleStar is a path separator followed by n characters followed by another
					// path separator or the end of the string. n could be zero.
					var expressionSegment = "(" + separatorExpression + notSeparatorExpression + "+)*";
					expressionBuilder.Append( expressionSegment );
				}
				else
				{
					var expressionSegment = ConvertPathElementToRegex( pathElement, separatorExpression, notSeparatorExpression );
					expressionBuilder.Append( expressionSegment );
				}
			}
			
			expressionBuilder.Append( "$" );
			
			return new Regex( expressionBuilder.ToString(), options );
		}
		
		private static List<string> SplitPathElements( string globbingExpression, char[] separatorArray )
		{
			var result = new List<string>();
			var backslashCount = 0;
			var startIndex = 0;
			
			for ( var index = 0; index < globbingExpression.Length; index++ )
			{
				if ( globbingExpression[ index ] == '\\' )
				{
					backslashCount++;
				}
				else if ( separatorArray.Contains( globbingExpression[ index ] ) )
				{
					if ( backslashCount > 0 )
					{
						if ( backslashCount % 2 == 0 )
						{
							// padding backslashes end before the separator -> not escaped
							result.Add( globbingExpression.Substring( startIndex, index - startIndex ) );
							startIndex = index + 1;
						}
						
						backslashCount = 0;
					}
					else
					{
						if ( startIndex < index )
						{
							result.Add( globbingExpression.Substring( startIndex, index - startIndex ) );
						}
						
						startIndex = index + 1;
					}
				}
				else
				{
					// backslashes escape only the character right after them
					backslashCount = 0;
				}
				
				if ( index == globbingExpression.Length - 1 )
				{
					result.Add( globbingExpression.Substring( startIndex, index - startIndex + 1 ) );
				}
			}
			
			return result;
		}
		
		private static string ConvertPathElementToRegex( string pathElement, string separatorExpression, string notSeparatorExpression )
		{
			if ( pathElement.Length == 1 && pathElement[ 0 ] == '*' )
			{
				return separatorExpression + notSeparatorExpression + "+";
			}

			StringBuilder expressionBuilder = new StringBuilder( separatorExpression );
			StringTokenizer tokenizer = new StringTokenizer( pathElement, "?*", true );
			
			foreach ( string token in tokenizer )
			{
				switch ( token )
				{
					case "*":
						expressionBuilder.Append( notSeparatorExpression + "*" );
						break;
					case "?":
						expressionBuilder.Append( notSeparatorExpression );
						break;
					default:
						expressionBuilder.Append( Regex.Escape( token ) );
						break;
				}
			}

			return expressionBuilder.ToString();
		}
	}
}
