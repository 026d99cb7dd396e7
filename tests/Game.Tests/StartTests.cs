using Xunit;
using UnityEngine;

public class StartTests {
	[Fact]
	public void FirstRunShowsTheSlidesAndTheirEndIsRemembered() {
		Play.Fresh();
		Runtime.LoadScene("FirstScene");
		string shown = Play.Commands("wait 0.5", "show");
		Assert.Contains("screens: First Run Slide 1", shown);

		shown = Play.Commands("click Next Slide 1", "click Next Slide 2", "click Next Slide 3", "show");
		Assert.DoesNotContain("First Run Slide", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstSceneTutorialFinished"));
	}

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
