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

		// Numbers are read with a point on a device whose culture writes a comma; a value with its own end
		// tag leaves the path of the values after it as it was.
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try {
			XMLParser.Results values = XMLParser.LoadDoc(new System.IO.StringReader(
				"<GameValues><Rate><FLOAT Level2=\"1.5\"></FLOAT><INT Level3=\"1\"/></Rate></GameValues>"));
			Assert.Equal(1.5f, values.GetFloatData("GameValues/Rate/Level2"));
			Assert.Equal(1, values.GetIntData("GameValues/Rate/Level3"));
		} finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}
}
