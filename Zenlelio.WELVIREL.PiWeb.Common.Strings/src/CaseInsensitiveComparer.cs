/*
 * Adapts the non-generic System.Collections.CaseInsensitiveComparer to IComparer<string>, so every
 * comparison goes to one wrapped instance. Default builds a new current-culture wrapper on each
 * access, while DefaultInvariant creates an invariant-culture wrapper on first use and returns
 * that same instance afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	internal class CaseInsensitiveComparer : IComparer<string>
	{
		System.Collections.CaseInsensitiveComparer _Comparer;

		static IComparer<string> _DefaultInvariant;

		public CaseInsensitiveComparer()
		{
			_Comparer = new System.Collections.CaseInsensitiveComparer();
		}

		public CaseInsensitiveComparer( CultureInfo culture )
		{
			_Comparer = new System.Collections.CaseInsensitiveComparer( culture );
		}

		/// <summary>
		/// Lets DefaultInvariant wrap the framework's invariant comparer instead of constructing
		/// one.
		/// </summary>
		CaseInsensitiveComparer( System.Collections.CaseInsensitiveComparer comparer )
		{
			_Comparer = comparer;
		}

		public static IComparer<string> Default { get { return new CaseInsensitiveComparer(); } }

		public static IComparer<string> DefaultInvariant
		{
			get
			{
				if ( _DefaultInvariant == null )
					_DefaultInvariant = new CaseInsensitiveComparer( System.Collections.CaseInsensitiveComparer.DefaultInvariant );

				return _DefaultInvariant;
			}
		}

		/// <summary>
		/// Explicit implementation, so callers reach Compare only through IComparer&lt;string&gt;.
		/// </summary>
		int IComparer<string>.Compare( string x, string y ) { return _Comparer.Compare( x, y ); }
	}
}
