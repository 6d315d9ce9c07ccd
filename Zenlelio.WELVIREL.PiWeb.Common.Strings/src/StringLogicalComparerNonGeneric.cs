using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Compares strings in logical order: runs of digits compare by their numeric value, so "file2" sorts before
	/// "file10", and other text compares without regard to case. Null sorts before any text.
	/// </summary>
	public class StringLogicalComparer : IComparer<string>
	{
		/// <summary>
		/// Gets the default logical string comparer.
		/// </summary>
		public static StringLogicalComparer Default { get; } = new StringLogicalComparer();

		/// <summary>
		/// Compares two strings in logical order.
		/// </summary>
		/// <param name="x"> Left operand to compare. May be null. </param>
		/// <param name="y"> Right operand to compare. May be null. </param>
		/// <returns> Less than zero if x sorts before y, zero if both are equal, greater than zero if x sorts after y. </returns>
		public int Compare( string x, string y )
		{
			if( x == null || y == null )
				return ( x != null ).CompareTo( y != null );

			var indexX = 0;
			var indexY = 0;

			while( indexX < x.Length && indexY < y.Length )
			{
				// Where only one side starts with digits, its text part is read as empty, so digits sort before text.
				var isNumber = char.IsDigit( x[ indexX ] ) && char.IsDigit( y[ indexY ] );

				var partX = ReadPart( x, ref indexX, isNumber );
				var partY = ReadPart( y, ref indexY, isNumber );

				var result = isNumber
					? ComparePartsAsNumbers( partX, partY )
					: CaseInsensitiveComparer.DefaultInvariant.Compare( partX, partY );

				if( result != 0 )
					return result;
			}

			return ( indexX < x.Length ).CompareTo( indexY < y.Length );
		}

		/// <summary>
		/// Reads the run of digits or of other characters that starts at the index, and moves the index behind it.
		/// </summary>
		static string ReadPart( string text, ref int index, bool digits )
		{
			var start = index;
			while( index < text.Length && char.IsDigit( text[ index ] ) == digits )
				index++;

			return text.Substring( start, index - start );
		}

		/// <summary>
		/// Compares two runs of digits by their value, whatever their length.
		/// </summary>
		static int ComparePartsAsNumbers( string x, string y )
		{
			x = x.TrimStart( '0' );
			y = y.TrimStart( '0' );

			return x.Length != y.Length ? x.Length.CompareTo( y.Length ) : string.CompareOrdinal( x, y );
		}
	}
}
