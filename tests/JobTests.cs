using Xunit;

public class JobTests
{
    [Fact]
    public void Start()
    {
        using var game = new Game();
        game.Run("wait 1");
        Assert.Contains("sounds: Sounds/Loading", game.Screen());
        game.Run("wait 1.5");
        string screen = game.Screen();
        Assert.Contains("Canvas/tBestScore: Best 0", screen);
        Assert.Contains("Canvas/Coins/tCoin: 0", screen);
        Assert.Contains("Canvas/bUpgrade/PriceBox/Price: 100", screen);
        Assert.Contains("[button] Canvas/dHowToPlay/bClose", screen);
        Assert.False(Game.Visible("Canvas/LoadingImage"));
    }
}
