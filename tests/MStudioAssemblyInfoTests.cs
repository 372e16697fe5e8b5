/*
 * Checks that IsBetaExpired is true, with the first assertion requiring that the current time has
 * reached ExpireDate.
 */
using NationalInstruments.Internal;
using Xunit;

namespace NationalInstruments.DAQmx.Common.Tests
{
	public class MStudioAssemblyInfoTests
	{
		[Fact]
		public void TheBetaHasExpiredOnceItsExpiryDateIsPast()
		{
			Assert.True(System.DateTime.Now >= MStudioAssemblyInfo.ExpireDate);
			Assert.True(MStudioAssemblyInfo.IsBetaExpired());
		}
	}
}
