using Xunit;
using Zenlelio.WELVIREL.PiWeb.Common.Strings;

namespace Zenlelio.WELVIREL.PiWeb.Common.Tests
{
	public class TruncateTests
	{
		[Fact]
		public void Truncate_LongPath_KeepsStartAndFileName()
		{
			Assert.Equal( @"C:\pat...\sample.txt", @"C:\path1\path2\sample.txt".Truncate( 20 ) );
		}

		[Fact]
		public void Truncate_LastComponentLongerThanMaximum_CutsIt()
		{
			Assert.Equal( "averylong...", "/dir/averylongfilename.txt".Truncate( 12 ) );
		}

		[Fact]
		public void Truncate_FittingString_ComesBackUnchanged()
		{
			Assert.Equal( "short.txt", "short.txt".Truncate( 20 ) );
		}
	}
}
