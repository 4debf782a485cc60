/*
 * Checks Version.CompareVersion from a 1.2.3 client: a newer major version gives Change, a newer
 * minor HaveToDownload, a newer patch ShallYouDownload, and an equal or older version Ok.
 */
using Sysanex;
using Xunit;

public class VersionTests
{
	[Fact]
	public void CompareVersionTellsTheUpdateKinds()
	{
		Version client = new Version("1.2.3");
		Assert.Equal(eVersionCompareResultType.Change, client.CompareVersion(new Version(2, 0, 0)));
		Assert.Equal(eVersionCompareResultType.HaveToDownload, client.CompareVersion(new Version(1, 3, 0)));
		Assert.Equal(eVersionCompareResultType.ShallYouDownload, client.CompareVersion(new Version(1, 2, 4)));
		Assert.Equal(eVersionCompareResultType.Ok, client.CompareVersion(new Version(1, 2, 3)));
		Assert.Equal(eVersionCompareResultType.Ok, client.CompareVersion(new Version(1, 1, 9)));
	}
}
