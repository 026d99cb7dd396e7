using Xunit;

public class LevelFileTests {
	[Fact]
	public void LevelFileIsReadFromResourcesWithItsFallbacks() {
		Play.Fresh();
		XMLParser.Results level = XMLParser.LoadDoc("Level 1");
		Assert.Equal("Level 1", level.GetStringData("Level/LevelData/FileName"));
		Assert.False(level.GetBoolData("Level/LevelData/NeedsPaywall"));
		Assert.Equal(1, level.GetIntData("Level/Player/Bases"));
		Assert.Equal(-4f, level.GetFloatData("Level/Player/BaseNode1/X"));
		Assert.Equal(3, level.GetIntData("Level/Unaligned/BaseNode2/MaxLevel"));
		// Missing keys: the given fallback, an empty string, and true for a bool.
		Assert.Equal(7, level.GetIntData("Level/AI1/Bases", 7));
		Assert.Equal("", level.GetStringData("Level/AI1/Color"));
		Assert.True(level.GetBoolData("Level/Unaligned/BaseNode3/DestroyBase"));
	}
}
