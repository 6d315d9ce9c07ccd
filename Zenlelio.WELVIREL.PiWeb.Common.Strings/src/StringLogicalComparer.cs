using System;
using System.Collections.Generic;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Base string comparer for logical sorting.
	/// </summary>
	/// <typeparam name="T"> Object type. </typeparam>
	public class StringLogicalComparer<T> : IComparer<T>, System.Collections.IComparer where T : class
	{
		/// <summary>
		/// Maps each compared object to the text key that decides its order.
		/// </summary>
		private readonly Func<T, string> _Extractor;

		/// <summary>
		/// Initializes a new instance of the <see cref="StringLogicalComparer{T}" /> class.
		/// </summary>
		/// <param name="extractor"> The extractor </param>
		public StringLogicalComparer( Func<T, string> extractor )
		{
			if( extractor == null )
				throw new ArgumentNullException( nameof( extractor ) );

			_Extractor = extractor;
		}

		/// <summary>
		/// Creates a new instance of <see cref="StringLogicalComparer{T}" />.
		/// </summary>
		/// <param name="extractor"> The extractor used to extract the string from T instances. </param>
		/// <returns> The newly created comparer instance. </returns>
		public static StringLogicalComparer<T> Create( Func<T, string> extractor )
		{
			if( extractor == null )
				throw new ArgumentNullException( nameof( extractor ) );

			return new StringLogicalComparer<T>( extractor );
		}

		/// <summary>
		/// Compares two given objects by extracting strings from them and comparing the extracting objects.
		/// </summary>
		/// <param name="x"> Left operand to compare. May be null. </param>
		/// <param name="y"> Right operation to compare. May be null. </param>
		/// <returns>
		/// A value that indicates the relative order of the objects being compared. The return value has the
		/// following meanings:
		/// <list type="bullet">
		/// <item>Less than zero indicates that the comparand <param name="x"> x </param> should be sorted before comparand
		/// <param name="y"> y </param> </item>
		/// <item>Zero both comparand <param name="x"> x </param> and <param name="y"> y </param> are considered equal.</item>
		/// <item>Greater than zero indicates that the comparand <param name="x"> x </param> should be sorted after comparand
		/// <param name="y"> y </param> .</item>
		/// </list>
		/// </returns>
		public int Compare( object x, object y )
		{
			// Objects that are not of type T reach the extractor as null, just like null
			// arguments. The extractor must therefore accept null when this comparer is used
			// through the non-generic interface.
			return StringLogicalComparer.Default.Compare( _Extractor( x as T ), _Extractor( y as T ) );
		}

		/// <summary>
		/// Compares two given objects by extracting strings from them and comparing the extracting objects.
		/// </summary>
		/// <param name="x"> Left operand to compare. May be null. </param>
		/// <param name="y"> Right operation to compare. May be null. </param>
		/// <returns>
		/// A value that indicates the relative order of the objects being compared. The return value has the
		/// following meanings:
		/// <list type="bullet">
		/// <item>Less than zero indicates that the comparand <param name="x"> x </param> should be sorted before comparand
		/// <param name="y"> y </param> </item>
		/// <item>Zero both comparand <param name="x"> x </param> and <param name="y"> y </param> are considered equal.</item>
		/// <item>Greater than zero indicates that the comparand <param name="x"> x </param> should be sorted after comparand
		/// <param name="y"> y </param> .</item>
		/// </list>
		/// </returns>
		public int Compare( T x, T y )
		{
			// Ordering is delegated to StringLogicalComparer.Default on the extracted keys, so two
			// objects with equal keys compare as equal whatever else differs.
			return StringLogicalComparer.Default.Compare( _Extractor( x ), _Extractor( y ) );
		}
	}
}
