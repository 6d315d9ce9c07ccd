using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// Defines the position where the name to be searched is placed.
	/// </summary>
	public enum Location
	{
		/// <summary>
		/// At the beginning
		/// </summary>
		Begin,

		/// <summary>
		/// At the end
		/// </summary>
		End
	}

	/// <summary>
	/// Operations for generating names that are not duplicating existing names but fits into a given scheme.
	/// </summary>
	public static class UniqueNameCreator
	{
		/// <summary>
		/// Searches a name that is unique using the original name and appending ' (1)' if needed. If this name is also taken,
		/// ' (2)' will be used, etc.
		/// Names are compared using <param name="comparison"> comparison </param>.
		/// </summary>
		/// <param name="originalName"> The desired name, which will be used if no duplicates exist. </param>
		/// <param name="existingNames"> Names that already exist and shell not be duplicated. </param>
		/// <param name="comparison"> The comparison used when comparing candidate and existing names. </param>
		/// <returns> A unique name. </returns>
		public static string FindUniqueNameFixedFormat( string originalName, IEnumerable<string> existingNames, StringComparison comparison = StringComparison.Ordinal )
		{
			// Unlike FindUniqueName, numbering here starts at 1, so the first alternative for
			// "Report" is "Report (1)".
			return FindUniqueName( originalName, existingNames, comparison, " ({0})", 1 );
		}

		/// <summary>
		/// Generates a unique name based on the given original name e.g. 'Device (2)'.
		///
		/// Names are compared using <param name="comparison"> comparison </param>.
		/// </summary>
		/// <param name="originalName"> The desired name, which will be used if no duplicates exist. </param>
		/// <param name="existingNames"> Names that already exist and shell not be duplicated. </param>
		/// <param name="comparison"> Compare case sensitive (generall used for linux systems)/ignore case (generall used for windows systems). </param>
		/// <param name="countFormat"> Provides format of number e.g. OriginalName (2) </param>
		/// <param name="countStartNumber"> Provides number to start iteration with e.g. Start with number 1 => OriginalName (1)</param>
		/// <param name="countFormatLocation"> Provides position of number <see cref="Location"/> </param>
		/// <returns> A unique name. </returns>
		public static string FindUniqueName( string originalName, IEnumerable<string> existingNames, StringComparison comparison = StringComparison.Ordinal, string countFormat = " ({0})", int countStartNumber = 2, Location countFormatLocation = Location.End )
		{
			if( originalName == null )
				throw new ArgumentNullException( nameof( originalName ) );

			if( existingNames == null )
				throw new ArgumentNullException( nameof( existingNames ) );

			var name = originalName;
			// Materialized once because the names are searched again for every candidate.
			var existingList = existingNames.ToList();
			// The original name is returned unchanged when it is not taken. The comparison decides
			// whether case matters.
			if( existingList.Any( n => string.Equals( n, originalName, comparison ) ) )
			{
				// A name that already carries a number in the format continues from it. If "Device
				// (5)" is taken, the base is "Device" and the candidates are "Device (5)", then
				// "Device (6)".
				var baseName = GetBaseName( name, countFormat, countFormatLocation, out var nameNumber );
				// Example with the defaults: with "Device" and "Device (2)" taken, the result is
				// "Device (3)".
				var i = nameNumber ?? countStartNumber;

				do
				{
					if( countFormatLocation == Location.Begin )
						name = string.Format( countFormat, i++ ) + baseName;
					else
						name = baseName + string.Format( countFormat, i++ );
				}
				while( existingList.Any( n => string.Equals( n, name, comparison ) ) );
			}

			return name;
		}

		/// <summary>
		/// Tries to extract the base name from the given original name.
		/// </summary>
		/// <param name="originalName"> Original name and format string representing a numbered name pattern. </param>
		/// <param name="location"> Location to search for the original name. </param>
		/// <param name="number"> The current number looked from. Null, if nothing can be read from originalName. </param>
		/// <returns> originalName without the formatting. </returns>
		private static string GetBaseName( string originalName, string format, Location location, out int? number )
		{
			var indexOfFormatNumber = format.IndexOf( "{0}", StringComparison.InvariantCulture );
			if( indexOfFormatNumber > -1 )
			{
				// The text before and after {0} is matched literally and the number is captured as
				// digits. The pattern is anchored at the start or end of the name according to
				// location.
				var escName = $"{Regex.Escape( format.Substring( 0, indexOfFormatNumber ) )}(\\d+){Regex.Escape( format.Substring( indexOfFormatNumber + 3 ) )}";
				var regex = new Regex( location == Location.Begin ? "^" + escName : escName + "$" );
				var match = regex.Match( originalName );
				if( match.Success )
				{
					number = int.Parse( match.Groups[1].Value );
					return regex.Replace( originalName, "" );
				}
			}

			number = null;
			return originalName;
		}
	}
}
