/*
 * Checks how a free name is found among taken names by adding a count: in brackets at the end by
 * default, continuing from a count the name already has, or with a fixed format at the beginning.
 */
using System;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class UniqueNameCreatorTests
	{
		[Fact]
		public void FindUniqueName_SkipsTakenNumbers()
		{
			Assert.Equal( "Device (3)", UniqueNameCreator.FindUniqueName( "Device", new[] { "Device", "Device (2)" } ) );
			// The default comparison is case-sensitive, so device does not block Device.
			Assert.Equal( "Device", UniqueNameCreator.FindUniqueName( "Device", new[] { "device" } ) );
			Assert.Equal( "Device (2)", UniqueNameCreator.FindUniqueName( "Device", new[] { "device" }, StringComparison.OrdinalIgnoreCase ) );
		}

		[Fact]
		public void FindUniqueName_NameWithNumber_ContinuesFromIt()
		{
			// A name that already ends in (5) continues counting from there.
			Assert.Equal( "Device (6)", UniqueNameCreator.FindUniqueName( "Device (5)", new[] { "Device (5)" } ) );
		}

		[Fact]
		public void FindUniqueNameFixedFormat_StartsAtOne()
		{
			Assert.Equal( "Report (1)", UniqueNameCreator.FindUniqueNameFixedFormat( "Report", new[] { "Report" } ) );
		}

		[Fact]
		public void FindUniqueName_CountAtTheBeginning()
		{
			// With the format {0}_ at the beginning, the taken count 2 moves on to 3.
			Assert.Equal( "3_Device", UniqueNameCreator.FindUniqueName( "2_Device", new[] { "2_Device" }, StringComparison.Ordinal, "{0}_", 2, Location.Begin ) );
		}
	}
}
