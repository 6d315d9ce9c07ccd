using System;
using System.ComponentModel;

namespace Zenlelio.WELVIREL.PiWeb.Common.Localization
{
	/// <summary>
	/// Converts the values of an enum to text and back. The project holds no localized texts, so the text of a value
	/// is its name.
	/// </summary>
	public class LocalizableEnumConverter : EnumConverter
	{
		/// <summary>
		/// Initializes an instance of the <see cref="LocalizableEnumConverter"/> class.
		/// </summary>
		/// <param name="type">The enum type to convert.</param>
		public LocalizableEnumConverter(Type type) :
			base(type)
		{
		}
	}
}
