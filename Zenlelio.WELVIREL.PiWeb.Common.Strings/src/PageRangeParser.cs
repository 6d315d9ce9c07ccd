using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// This class can be used to parse a page range string.
	/// </summary>
	public static class PageRangeParser
	{
		/// <summary>
		/// Parses the specified page range string into a sequence of page numbers.
		/// </summary>
		/// <param name="ranges">String containing the page ranges.</param>
		/// <param name="throwError">Determines if an error should be thrown if the range string is erroneous.</param>
		/// <param name="maxPageNumber">The maximum page number.</param>
		/// <param name="minPageNumber">The minimum page number.</param>
		/// <returns>
		/// Returns a sequence of page numbers.
		/// </returns>
		/// <exception cref="System.ArgumentException">
		/// Throws if the maximum or the minimum page number is below 0.
		/// </exception>
		/// <exception cref="System.InvalidOperationException">
		/// Throws if the page range string contains erroneous characters.
		/// </exception>
		public static IEnumerable<int> Parse( string ranges, bool throwError, int maxPageNumber, int minPageNumber = 1 )
		{
			if ( maxPageNumber < 0 )

				throw new ArgumentException( string.Format( "The maximum page number '{0}' should not be less than 0.", maxPageNumber ) );


			if ( minPageNumber < 0 )

				throw new ArgumentException( string.Format( "The minimum page number '{0}' should not be less than 0.", minPageNumber ) );


			if ( maxPageNumber < minPageNumber || maxPageNumber == 0 )
				return new int[ 0 ];


			List<int> pages = new List<int>();

			try
			{
				foreach ( var pageEntry in ranges.Split( ',', ';' ) )
				{
					if ( IsPageRange( pageEntry ) )
					{
						var pageEntries = ParsePageRange( pageEntry, minPageNumber, maxPageNumber, throwError );

						pages.AddRange( pageEntries );
					}
					else if ( !string.IsNullOrWhiteSpace( pageEntry ) )
					{
						var page = ParsePage( pageEntry, minPageNumber, maxPageNumber, throwError );

						if ( page != null )
							pages.Add( page.Value );
					}
				}
			}
			catch
			{
				pages.Clear();

				if ( throwError )
					throw;
			}

			return pages;
		}

		/// <summary>
		/// Determines whether the specified page range is a page range.
		/// </summary>
		/// <param name="pageRange">The page range.</param>
		/// <returns>
		/// 	<c>true</c> if the entry is a page range; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsPageRange( string pageRange )
		{
			return pageRange.Contains( "-" );
		}

		/// <summary>
		/// Parses the page range into a sequence of page.
		/// </summary>
		/// <param name="pageRange">The page range.</param>
		/// <param name="minPageNumber">The minimum page number.</param>
		/// <param name="maxPageNumber">The maximum page number.</param>
		/// <param name="throwError">if set to <c>true</c> throws an error.</param>
		/// <returns></returns>
		private static List<int> ParsePageRange( string pageRange, int minPageNumber, int maxPageNumber, bool throwError )
		{
			var pages = new List<int>();

			var rangeValues = pageRange.Split( '-' );

			var start = int.Parse( rangeValues[ 0 ] );
			var end = int.Parse( rangeValues[ 1 ] );

			if ( throwError && Math.Min( start, end ) < minPageNumber )

				throw new InvalidOperationException( string.Format( "The start '{0}' or the end page '{1}' is less than the minimum page '{2}'.", start, end, minPageNumber ) );


			if ( throwError && Math.Max( start, end ) > maxPageNumber )

				throw new InvalidOperationException( string.Format( "The start '{0}' or the end page '{1}' is greater than the maximum page '{2}'.", start, end, maxPageNumber ) );


			// descending alternative
			if ( end < start )
			{
				for ( int i = start; i >= end; i-- )
				{
					if ( IsPageInGivenRange( i, minPageNumber, maxPageNumber ) )

						pages.Add( i );
				}
			}
			else
			{
				// i >= start ends the loop where i++ wraps around after an end of int.MaxValue
				for ( int i = start; i <= end && i >= start; i++ )
				{
					if ( IsPageInGivenRange( i, minPageNumber, maxPageNumber ) )

						pages.Add( i );
				}
			}

			return pages;
		}

		/// <summary>
		/// Parses the input as a page.
		/// </summary>
		/// <param name="page">The page as string.</param>
		/// <param name="minPageNumber">The minimum page number.</param>
		/// <param name="maxPageNumber">The maximum page number.</param>
		/// <param name="throwError">if set to <c>true</c> throws a error.</param>
		/// <returns></returns>
		private static int? ParsePage( string page, int minPageNumber, int maxPageNumber, bool throwError )
		{
			var pageNumber = int.Parse( page );

			if ( IsPageInGivenRange( pageNumber, minPageNumber, maxPageNumber ) )

				return pageNumber;


			if ( throwError )

				throw new InvalidOperationException( string.Format( "The page '{0}' is not in the range of minimum '{1}' and maximum '{2}'.", pageNumber, minPageNumber, maxPageNumber ) );


			return null;
		}

		/// <summary>
		/// Determines whether [is page in range] [the specified page number].
		/// </summary>
		/// <param name="pageNumber">The page number.</param>
		/// <param name="minPageNumber">The minimum page number.</param>
		/// <param name="maxPageNumber">The maximum page number.</param>
		/// <returns>
		/// 	<c>true</c> if [is page in range] [the specified page number]; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsPageInGivenRange( int pageNumber, int minPageNumber, int maxPageNumber )
		{
			return ( ( pageNumber >= minPageNumber ) && ( pageNumber <= maxPageNumber ) );
		}
	}
}
