using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Handles conversions between string lists, where elements of the list must be masked when containing part of the
	/// separator character.For example the function <see cref="Join" /> merges a list of strings
	/// using comma as separator character, also adding double quote as a mask. The function <see cref="Split" /> handles the
	/// inverse operation.
	/// </summary>
	public static class StringListTools
	{
		/// <summary>
		/// Merges the given list of strings to a joined string by concatenating all elements with
		/// a separator character, where the elements are masked using a given mask character when
		/// being identical to the separator or containing the mask character itself.
		/// For example use ',' as separator character, and '"' as masking character.
		/// </summary>
		/// <param name="list"> The list to join to a string. May be null or contain null. </param>
		/// <param name="separator"> The separator character. </param>
		/// <param name="mask"> The masking character. </param>
		/// <returns> The joined string. </returns>
		public static string Join( IEnumerable<string> list, char separator = ',', char mask = '"' )
		{
			// Split skips whitespace around elements and trims unmasked ones. A whitespace
			// separator or mask, or a separator equal to the mask, would therefore produce text
			// that does not split back into the same list.
			if( char.IsWhiteSpace( separator ) )
				throw new ArgumentException( "separator must not be a whitespace character" );

			if( char.IsWhiteSpace( mask ) )
				throw new ArgumentException( "mask must not be a whitespace character" );

			if( separator == mask )
				throw new ArgumentException( "separator and mask characters must be different" );

			if( list == null )
				return null;

			var joinedList = new System.Text.StringBuilder();
			foreach( string element in list )
			{
				// The separator goes only between elements, so a one-element list contains none.
				if( joinedList.Length > 0 )
					joinedList.Append( separator );

				joinedList.Append( element.Mask( mask, new[] { separator } ) );
			}

			return joinedList.ToString();
		}

		/// <summary>
		/// Splits a given string along a separator character into a list of substrings, where masked portions or substrings
		/// are unmasked using a given mask character. This function is the inverse operation of <see cref="Join" />.
		/// </summary>
		/// <param name="stringlist"> The joined list to split into the separated strings. May be null. </param>
		/// <param name="separator"> The separator character. </param>
		/// <param name="mask"> The masking character. </param>
		/// <returns> The splitted list. </returns>
		public static List<string> Split( string stringlist, char separator = ',', char mask = '"' )
		{
			// Split turns a syntax error into an exception. Use SplitExt to get the partial list
			// and the error position instead.
			var result = SplitExt( stringlist, separator, mask );
			if( result.Error != null )
				throw result.Error;

			return result.Strings?.ToList();
		}

		/// <summary>
		/// Splits a given string along a separator character into a list of substrings. Returns additional error information.
		/// </summary>
		/// <param name="stringlist"> The joined list to split into the separated strings. May be null. </param>
		/// <param name="separator"> The separator character. </param>
		/// <param name="mask"> The masking character. </param>
		/// <returns> The splitted list and error information. </returns>
		public static SplitResult SplitExt( string stringlist, char separator = ',', char mask = '"' )
		{
			if( char.IsWhiteSpace( separator ) )
				throw new ArgumentException( "separator must not be a whitespace character" );

			if( char.IsWhiteSpace( mask ) )
				throw new ArgumentException( "mask must not be a whitespace character" );

			if( separator == mask )
				throw new ArgumentException( "separator and mask characters must be different" );

			// Null input gives a null list, and empty input gives an empty one.
			if( stringlist == null )
				return new SplitResult( null );

			var result = new List<string>();
			if( stringlist.Length == 0 )
				return new SplitResult( result.ToArray() );

			var state = State.Start;
			var index = 0;
			var buffer = new System.Text.StringBuilder();

			var length = stringlist.Length;
			var lastIndex = length - 1;

			// The loop runs one past the last character so that an End token reaches the state
			// machine and the final element is committed.
			for( ; index <= length ; index++ )
			{
				var charType = CharType.Other;
				if( index == length )
					charType = CharType.End;
				else if( char.IsWhiteSpace( stringlist, index ) )
					charType = CharType.Whitespace;
				else if( stringlist[index] == separator )
					charType = CharType.Separator;
				else if( stringlist[index] == mask )
				{
					// A doubled mask is an escaped mask only inside a masked element. Index is
					// advanced over the second mask, and because both characters are equal,
					// appending stringlist[index] adds a single mask. Outside a masked element
					// each mask is read on its own.
					if( ( state == State.MaskedElement ) && ( index < lastIndex ) && ( stringlist[index + 1] == mask ) )
					{
						charType = CharType.QuotedMask;
						index++;
					}
					else
						charType = CharType.Mask;
				}

				// The table must hold an entry for every CharType in each of the states Start,
				// Element, MaskedElement, MaskedElementEnd and Separator. End is never looked up
				// because the loop stops after the End token, and Error returns at once.
				if( !StateMachine.TryGetValue( Tuple.Create( state, charType ), out var stateAction ) )
					throw new InvalidOperationException( "Internal error in state machine" );

				if( stateAction.NewState == State.Error )
					return new SplitResult( result.ToArray(), new InvalidOperationException( $"Syntax error at position {index + 1}" ), index );

				state = stateAction.NewState;
				if( stateAction.Action == Action.AppendChar )
					buffer.Append( stringlist[index] );
				else if( stateAction.Action == Action.CommitBuffer )
				{
					result.Add( buffer.ToString() );
					buffer.Clear();
				}
				else if( stateAction.Action == Action.CommitTrimmedBuffer )
				{
					// Unmasked elements keep inner whitespace but lose trailing whitespace, and
					// leading whitespace was never appended. Masked elements are committed
					// unchanged.
					result.Add( buffer.ToString().TrimEnd() );
					buffer.Clear();
				}
			}

			return new SplitResult( result.ToArray() );
		}

		/// <summary>
		/// Removes all empty elements from a string list. If <param name="trim"> trim </param> is true
		/// then all whitespace characters around element text is trimmed, leaving elements containing only whitespaces also
		/// removed.
		/// </summary>
		/// <param name="list"> The elements to filter. May be null. </param>
		/// <param name="trim"> True iff the strings should be trimmed before elements are filtered. </param>
		/// <returns> A filtered list. If the passed list is null, null is returned. </returns>
		public static List<string> FilterEmptyStrings( List<string> list, bool trim = false )
		{
			if( list == null )
				return null;

			// Trimming happens after filtering. Whitespace-only elements were already removed by
			// the filter, so no element becomes empty here.
			var filteredstringlist = new List<string>( FilterEmptyStrings( list.AsEnumerable(), trim ) );
			if( trim )
				for( var i = 0 ; i < filteredstringlist.Count ; i++ )
					filteredstringlist[i] = filteredstringlist[i].Trim();

			return filteredstringlist;
		}

		/// <summary>
		/// Removes all empty elements from a string list. If <param name="trim"> trim </param> is true then all whitespace
		/// characters around element text is trimmed, leaving elements containing only whitespaces also removed.
		/// </summary>
		/// <param name="list"> The elements to filter. May be null. </param>
		/// <param name="trim"> True iff the strings should be trimmed before elements are filtered. </param>
		/// <returns> A filtered list. </returns>
		private static IEnumerable<string> FilterEmptyStrings( IEnumerable<string> list, bool trim )
		{
			// With trim, null and whitespace-only elements are dropped. Without it, only null and
			// zero-length elements are dropped.
			return trim
				? list.Where( elem => !string.IsNullOrWhiteSpace( elem ) )
				: list.Where( elem => !string.IsNullOrEmpty( elem ) );
		}

		/// <summary>
		/// Determines the longest leading portion of all strings contained in the given list.
		/// </summary>
		/// <param name="list"> The list to search the longest common beginning for. </param>
		/// <returns>
		/// The longest common beginning, an empty string if there is no common beginning, or null if the list of
		/// strings is empty or contains null.
		/// </returns>
		public static string LongestCommonBeginning( IEnumerable<string> list )
		{
			// Stays null for an empty list. A null item resets it to null and stops the scan.
			string commonBegin = null;
			foreach( var item in list )
			{
				if( item == null )
				{
					commonBegin = null;
					break;
				}

				// If the current beginning starts with the item, the item itself is the shorter
				// common beginning. If the item starts with the current beginning, that beginning
				// is kept.
				if( commonBegin == null )
					commonBegin = item;
				else if( commonBegin.StartsWith( item ) )
					commonBegin = item;
				else if( !item.StartsWith( commonBegin ) )
				{
					// Only reached when neither string is a prefix of the other, so a differing
					// position inside the shorter length always exists. Example: "abcx" and "abyz"
					// give "ab".
					var commonBeginLength = 0;
					for( var i = 0 ; i < Math.Min( item.Length, commonBegin.Length ) ; i++ )
						if( item[i] != commonBegin[i] )
						{
							commonBeginLength = i;
							break;
						}

					commonBegin = commonBegin.Substring( 0, commonBeginLength );
				}
			}

			return commonBegin;
		}

		private enum Action
		{
			None,

			/// <summary>
			/// The current character should to be appended to the buffer
			/// </summary>
			AppendChar,

			/// <summary>
			/// The actual buffer contents should be added to the result list
			/// </summary>
			CommitBuffer,

			/// <summary>
			/// The actual buffer with trimmed whitespaces should be added to the result list
			/// </summary>
			CommitTrimmedBuffer
		}

		private enum CharType
		{
			/// <summary>
			/// Whitespace
			/// </summary>
			Whitespace,

			/// <summary>
			/// Separator
			/// </summary>
			Separator,

			/// <summary>
			/// Quote
			/// </summary>
			Mask,

			/// <summary>
			/// QuotedMask
			/// </summary>
			QuotedMask,

			/// <summary>
			/// Other character
			/// </summary>
			Other,

			/// <summary>
			/// End of string
			/// </summary>
			End
		}

		/// <summary>
		/// Pairs the next state with the action to run for the current character. The one-argument
		/// constructor only builds the Error entry.
		/// </summary>
		private readonly struct StateAction
		{
			public StateAction( State newState, Action action )
			{
				NewState = newState;
				Action = action;
			}

			public StateAction( State newState )
			{
				if( newState != State.Error )
					throw new ArgumentException( "newState must be error state", nameof( newState ) );

				NewState = newState;
				Action = Action.None;
			}

			public readonly State NewState;
			public readonly Action Action;
		}

		/// <summary>
		/// Information about the parsing process and parsing results.
		/// </summary>
		public readonly struct SplitResult
		{
			/// <summary>
			/// Initializes a new instance of the SplitResult structure.
			/// </summary>
			/// <param name="strings"> Read strings. </param>
			/// <param name="error"> Parsing error that occured. </param>
			/// <param name="errorIndex"> Character index where the parsing error occured. </param>
			public SplitResult( string[] strings, Exception error = null, int errorIndex = -1 )
			{
				Strings = strings;
				Error = error;
				ErrorIndex = errorIndex;
			}

			/// <summary>
			/// Gets or sets the context strings.
			/// </summary>
			public string[] Strings { get; }

			/// <summary>
			/// Gets or sets the parsing error (if any).
			/// </summary>
			public Exception Error { get; }

			/// <summary>
			/// Gets or sets the character index where the parsing error occured.
			/// </summary>
			public int ErrorIndex { get; }
		}

		/// <summary>
		/// Possible states for state machine.
		/// </summary>
		private enum State
		{
			Start,
			Element,
			MaskedElement,
			MaskedElementEnd,
			Separator,
			Error,
			End
		}

		/// <summary>
		/// Example: ` a , "b,""c" ,,d ` splits into "a", "b,"c" and "d". Whitespace after a closing
		/// mask is ignored and any other text there is an error. Leading separators and repeated
		/// separators add no elements, while "" yields an empty element.
		/// </summary>
		private static readonly Dictionary<Tuple<State, CharType>, StateAction>
			StateMachine = new Dictionary<Tuple<State, CharType>, StateAction>
			{
				/* Start */ { Tuple.Create( State.Start, CharType.Whitespace ), new StateAction( State.Start, Action.None ) },
				{ Tuple.Create( State.Start, CharType.Separator ), new StateAction( State.Separator, Action.None ) },
				{ Tuple.Create( State.Start, CharType.Mask ), new StateAction( State.MaskedElement, Action.None ) },
				{ Tuple.Create( State.Start, CharType.QuotedMask ), new StateAction( State.Error ) },
				{ Tuple.Create( State.Start, CharType.Other ), new StateAction( State.Element, Action.AppendChar ) },
				{ Tuple.Create( State.Start, CharType.End ), new StateAction( State.End, Action.None ) },

				/* Element */
				{
					Tuple.Create( State.Element, CharType.Whitespace ),
					new StateAction( State.Element, Action.AppendChar )
				},
				{
					Tuple.Create( State.Element, CharType.Separator ),
					new StateAction( State.Separator, Action.CommitTrimmedBuffer )
				},
				{ Tuple.Create( State.Element, CharType.Mask ), new StateAction( State.Error ) },
				{ Tuple.Create( State.Element, CharType.QuotedMask ), new StateAction( State.Error ) },
				{ Tuple.Create( State.Element, CharType.Other ), new StateAction( State.Element, Action.AppendChar ) },
				{
					Tuple.Create( State.Element, CharType.End ), new StateAction( State.End, Action.CommitTrimmedBuffer )
				},

				/* MaskedElement */
				{
					Tuple.Create( State.MaskedElement, CharType.Whitespace ),
					new StateAction( State.MaskedElement, Action.AppendChar )
				},
				{
					Tuple.Create( State.MaskedElement, CharType.Separator ),
					new StateAction( State.MaskedElement, Action.AppendChar )
				},
				{
					Tuple.Create( State.MaskedElement, CharType.Mask ), new StateAction( State.MaskedElementEnd, Action.None )
				},
				{
					Tuple.Create( State.MaskedElement, CharType.QuotedMask ),
					new StateAction( State.MaskedElement, Action.AppendChar )
				},
				{
					Tuple.Create( State.MaskedElement, CharType.Other ),
					new StateAction( State.MaskedElement, Action.AppendChar )
				},
				{ Tuple.Create( State.MaskedElement, CharType.End ), new StateAction( State.Error ) },

				/* MaskedElementEnd */
				{
					Tuple.Create( State.MaskedElementEnd, CharType.Whitespace ),
					new StateAction( State.MaskedElementEnd, Action.None )
				},
				{
					Tuple.Create( State.MaskedElementEnd, CharType.Separator ),
					new StateAction( State.Separator, Action.CommitBuffer )
				},
				{ Tuple.Create( State.MaskedElementEnd, CharType.Mask ), new StateAction( State.Error ) },
				{ Tuple.Create( State.MaskedElementEnd, CharType.QuotedMask ), new StateAction( State.Error ) },
				{ Tuple.Create( State.MaskedElementEnd, CharType.Other ), new StateAction( State.Error ) },
				{
					Tuple.Create( State.MaskedElementEnd, CharType.End ),
					new StateAction( State.End, Action.CommitBuffer )
				},

				/* Separator */
				{
					Tuple.Create( State.Separator, CharType.Whitespace ), new StateAction( State.Separator, Action.None )
				},
				{
					Tuple.Create( State.Separator, CharType.Separator ), new StateAction( State.Separator, Action.None )
				},
				{
					Tuple.Create( State.Separator, CharType.Mask ), new StateAction( State.MaskedElement, Action.None )
				},
				{ Tuple.Create( State.Separator, CharType.QuotedMask ), new StateAction( State.Error ) },
				{
					Tuple.Create( State.Separator, CharType.Other ),
					new StateAction( State.Element, Action.AppendChar )
				},
				{ Tuple.Create( State.Separator, CharType.End ), new StateAction( State.End, Action.None ) },
			};
	}
}
