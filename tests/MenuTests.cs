using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void M1_MoneyShown()
    {
        Open("menu");
        Assert.Equal("5000", TextOf("ScoreText"));
        PlayerPrefs.SetInt("Score", 1200);
        Open("menu");
        Assert.Equal("1200", TextOf("ScoreText"));
    }
}
