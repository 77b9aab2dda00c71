/*
 * Checks that BuildVersion reads its version numbers, bundle id and Google release setup from the
 * shipped resources. It also checks that, when its settings file cannot be found, the setup stays
 * Google_dev while the full version still reads 1.4.2.17.
 */
using Xunit;

public class BuildVersionTests : SceneTest
{
	[Fact]
	public void ReadsVersionAndBuildSettingsFromTheShippedResources()
	{
		BuildVersion version = BuildVersion.GetInstance();

		Assert.Equal("1.4.2", version.GetBundleVersion());
		Assert.Equal("1.4.2.17", version.GetVersionString(true));
		Assert.Equal("1.4.2", version.GetVersionString(false));
		Assert.Equal("com.examplestudio.brawler", version.GetBundleId());
		Assert.Equal(BuildVersion.SetupType.Google_release, version.setupType);
		Assert.Equal("_1_4_2_17_google_release", version.GetAndroidApkSuffix());
		Assert.True(BuildVersion.IsSetupForGooglePlay(version.setupType));
		Assert.False(BuildVersion.IsSetupForAmazon(version.setupType));
	}

	[Fact]
	public void WithoutBuildSettingsTheDefaultsStand()
	{
		// buildSettingsFile is static, so the finally block puts it back; without that, every
		// later test would read the missing file.
		string settings = BuildVersion.buildSettingsFile;
		BuildVersion.buildSettingsFile = "missingBuildSettings";
		try
		{
			BuildVersion version = new BuildVersion();
			Assert.Equal(BuildVersion.SetupType.Google_dev, version.setupType);
			Assert.Equal("1.4.2.17", version.GetBundleVersionFull());
		}
		finally
		{
			BuildVersion.buildSettingsFile = settings;
		}
	}
}
