using Xunit;

public class MenuRulesTests
{
	[Fact]
	public void FormatLevelTimeWritesMinutesSecondsAndHundredths()
	{
		Assert.Equal("01:15.50", MainMenuScript.FormatLevelTime(75.5f));
		Assert.Equal("00:07.25", MainMenuScript.FormatLevelTime(7.25f));
		Assert.Equal("12:05.00", MainMenuScript.FormatLevelTime(725f));
	}
}
