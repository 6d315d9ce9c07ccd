using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Zenlelio.WELVIREL.PiWeb.Common.Strings
{
	/// <summary>
	/// This class can be used to parse strings representing CSV files or deserialize
	/// such files.
	/// </summary>
	public static class CsvParser
	{
		/// <summary>
		/// Converts the specified input to data table.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="firstRowIsHeader">If <see langword="true"/> the first row becomes column names.</param>
		/// <returns></returns>
		public static DataTable StringArrayToDataTable( string[,] input, bool firstRowIsHeader )
		{
			var table = new DataTable();
			table.BeginLoadData();

			int numberOfColumns = input.GetLength( 0 );
			int numberOfRows = input.GetLength( 1 );

			var columns = new Dictionary<int, string>();

			if ( numberOfRows > 0 )
			{
				int yPosition = 0;

				if ( firstRowIsHeader )
				{
					for ( int xPosition = 0; xPosition < numberOfColumns; xPosition++ )
					{
						string columnName = input[ xPosition, 0 ];

						if ( !string.IsNullOrEmpty( columnName ) )
						{
							table.Columns.Add( columnName );
							columns[ xPosition ] = columnName;
						}
					}

					yPosition = 1;
				}
				else
				{
					for ( int xPosition = 0; xPosition < numberOfColumns; xPosition++ )
					{
						string columnName = string.Format( "Column {0:000}", xPosition );
						table.Columns.Add( columnName );
						columns[ xPosition ] = columnName;
					}
				}

				while ( yPosition < numberOfRows )
				{
					DataRow row = table.NewRow();

					for ( int xPosition = 0; xPosition < numberOfColumns; xPosition++ )
					{
						string columnName = null;
						if ( columns.TryGetValue( xPosition, out columnName ) )
							row[ columnName ] = input[ xPosition, yPosition ];
					}

					table.Rows.Add( row );

					yPosition++;
				}
			}

			table.EndLoadData();

			return table;
		}

		/// <summary>
		/// Parses the specified file as string[,].
		/// </summary>
		/// <param name="fileName">The name of the file to parse. </param>
		/// <param name="e">OPTIONAL A event information which can be used to cancel the parsing operation.</param>
		/// <returns></returns>
		public static string[,] ParseFileAsStringArray( string fileName, CancelEventArgs e = null )
		{
			return ParseAsStringArray( File.ReadAllText( fileName, Encoding.Default ), e );
		}

		/// <summary>
		/// Parses the specified file as string[,].
		/// </summary>
		/// <param name="fileName">The name of the file to parse. </param>
		/// <param name="encoding">The encoding applied to the contents of the file.</param>
		/// <param name="e">OPTIONAL A event information which can be used to cancel the parsing operation.</param>
		/// <returns></returns>
		public static string[,] ParseFileAsStringArray( string fileName, Encoding encoding, CancelEventArgs e = null )
		{
			return ParseAsStringArray( File.ReadAllText( fileName, encoding ), e );
		}

		/// <summary>
		/// Parses the input stream as string[,].
		/// </summary>
		/// <param name="inputStream">The input stream.</param>
		/// <param name="e">OPTIONAL A event information which can be used to cancel the parsing operation.</param>
		/// <returns></returns>
		public static string[,] ParseAsStringArray( Stream inputStream, CancelEventArgs e = null )
		{
			using ( var streamReader = new StreamReader( inputStream ) )
				return ParseAsStringArray( streamReader, e );
		}

		/// <summary>
		/// Parses the input stream as string[,]
		/// </summary>
		/// <param name="inputStream">The input stream.</param>
		/// <param name="encoding">The encoding applied to the contents of the file.</param>
		/// <param name="e">OPTIONAL A event information which can be used to cancel the parsing operation.</param>
		/// <returns></returns>
		public static string[,] ParseAsStringArray( Stream inputStream, Encoding encoding, CancelEventArgs e = null )
		{
			using ( var streamReader = new StreamReader( inputStream, encoding ) )
				return ParseAsStringArray( streamReader, e );
		}

		/// <summary>
		/// Parses the input text reader as string[,]
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="e">OPTIONAL A event information which can be used to cancel the parsing operation.</param>
		/// <returns></returns>
		private static string[,] ParseAsStringArray( TextReader reader, CancelEventArgs e = null )
		{
			return ParseAsStringArray( reader.ReadToEnd(), e );
		}

		/// <summary>
		/// Parses the input string as string[,]
		/// </summary>
		/// <param name="inputString">The input string.</param>
		/// <param name="e">OPTIONAL A event information which can be used to cancel the parsing operation.</param>
		/// <returns></returns>
		public static string[,] ParseAsStringArray( string inputString, CancelEventArgs e = null )
		{
			return ParseAsStringArray( inputString, CultureInfo.CurrentCulture.TextInfo.ListSeparator[ 0 ], e );
		}

		/// <summary>
		/// Parses the input string as string[,] using the specified separatorChar.
		/// </summary>
		/// <param name="inputString">The input string.</param>
		/// <param name="separator">The separator char which should be used.</param>
		/// <param name="e">OPTIONAL A event information which can be used to cancel the parsing operation.</param>
		/// <returns></returns>
		public static string[,] ParseAsStringArray( string inputString, char separator, CancelEventArgs e = null )
		{
			var csvSplit = new Regex( string.Format( @"((?<field>[^""{0}\r\n]+)|""(?<field>([^""]|"""")+)"")?({0}|(?<rowbreak>\r\n|\n|$))", Regex.Escape( separator.ToString() ) ), RegexOptions.Compiled );

			e = e ?? new CancelEventArgs();

			var rowActual = new List<string>();

			var allRows = new List<List<string>>();

			int index = 0;
			int maxIndex = 0;

			string delimiter = string.Empty;
			string currentValue = string.Empty;

			foreach ( Match m in csvSplit.Matches( inputString ) )
			{
				currentValue = m.Result( "${field}" ).Replace( "\"\"", "\"" );
				delimiter = m.Result( "${rowbreak}" );

				if ( currentValue.Length > 0 )
					rowActual.Add( currentValue );
				else
					rowActual.Add( null );

				index += 1;

				// a last line without line break ends with the empty 'rowbreak' at the end of the input
				if ( delimiter.Length > 0 || ( m.Length > 0 && m.Groups[ "rowbreak" ].Success ) )
				{
					allRows.Add( rowActual );

					// cancelable process so user doesn't have to wait
					if ( e.Cancel )
						break;

					if ( index > maxIndex )
						maxIndex = index;

					rowActual = new List<string>();
					index = 0;
				}
			}

			if ( delimiter.Length == 0 )
			{
				bool onlyNullEntries = true;

				foreach ( var actualEntry in rowActual )
					onlyNullEntries &= string.IsNullOrEmpty( actualEntry );

				if ( !onlyNullEntries )
					allRows.Add( rowActual );

				if ( index > maxIndex )
					maxIndex = index;
			}

			var returnValue = new string[ maxIndex, allRows.Count ];

			for ( int i = 0; i < allRows.Count; i++ )
			{
				for ( int j = 0; j < maxIndex; j++ )
				{
					if ( j < allRows[ i ].Count )
					{
						string stringValue = allRows[ i ][ j ];

						if ( stringValue != null )
							returnValue[ j, i ] = stringValue.Trim();
					}
				}
			}

			return returnValue;
		}
	}
}
