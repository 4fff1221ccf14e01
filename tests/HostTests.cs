/*
 * Plays New game and Inventory from the menu, then checks the host's printed screen for the game
 * header, a full HP bar, zero gold and timber.
 */
using Xunit;

public class HostTests : Play
{
    [Fact]
    public void NewGameFromTheMenuShowsTheBarsGoldAndStartingKit()
    {
        Load("menu");
        Do("click New game", "click Inventory");
        string screen = Example.Host.Screen();
        Assert.Contains("--- game ---", screen);
        Assert.Contains("HP Bar:  fill 1.00", screen);
        Assert.Contains("Gold: \"0\"", screen);
        Assert.Contains("Text: \"Timber\"", screen);
    }
}
