using Xunit;

public class StartTests
{
	[Fact]
	public void ANewUserStartsFromTheSplashToTheTitleChecks()
	{
		var (player, _) = Play.Run(null, "wait 3\nshow\nclick Agree\nwait 4\nshow");
		Assert.Contains("scene 0 \"logo\" loaded", player);
		Assert.Contains("permissionStorageTitle text=\"Storage permission\"", player);
		Assert.Contains("scene 1 \"title\" loaded", player);
		Assert.Contains("label=\"Version 1.0.0\"", player);
		Assert.Contains("UseTermsPopup\n  goFrame", player);
	}
}
