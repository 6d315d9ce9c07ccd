/*
 * Checks the logical comparer built from a key selector: names sort with numbers by value and case
 * ignored, null names sort first, and the non-generic IComparer gives the same order.
 */
using System.Collections;
using System.Linq;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class StringLogicalComparerTests
	{
		class Item
		{
			public string Name;
		}

		[Fact]
		public void Create_SortsByKeyWithNumbersByValueAndNullFirst()
		{
			var items = new[] { "item10", "Item2", null, "item1" }.Select( name => new Item { Name = name } );

			var sorted = items.OrderBy( item => item, StringLogicalComparer<Item>.Create( item => item.Name ) ).Select( item => item.Name );

			// item2 comes before item10 because 2 is less than 10, regardless of case.
			Assert.Equal( new[] { null, "item1", "Item2", "item10" }, sorted );
		}

		[Fact]
		public void NonGenericCompare_GivesTheSameOrder()
		{
			IComparer comparer = StringLogicalComparer<Item>.Create( item => item?.Name );

			Assert.True( comparer.Compare( new Item { Name = "file2" }, new Item { Name = "FILE10" } ) < 0 );
			// b is compared as text with a, so b sorts after a9.
			Assert.True( comparer.Compare( new Item { Name = "b" }, new Item { Name = "a9" } ) > 0 );
			// An object that is not an Item compares equal to null here.
			Assert.Equal( 0, comparer.Compare( null, "no item" ) );
		}
	}
}
