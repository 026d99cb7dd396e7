using Xunit;
using UnityEngine;

public class StartTests {
	[Fact]
	public void LaterRunsSkipTheSlidesAndShowTheLoadingBar() {
		Play.Fresh(("FirstSceneTutorialFinished", 1));
		Runtime.LoadScene("FirstScene");
		Play.Commands("wait 0.5");
		Play.CatalogueLoaded();
		string shown = Play.Commands("show");
		Assert.DoesNotContain("First Run Slide", shown);
		Assert.Contains("Loading Percentage: 100%", shown);
	}
}
