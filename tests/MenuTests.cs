/*
 * Plays the game's menu and multiplayer lobby through the GameTest helpers and checks the results
 * in PlayerPrefs, in on-screen text and sprites, and in the text log read through Out. MenuTests
 * covers the single-player menu: money, location and level progress, loading, survival, buying
 * locations, game modes, links, rating and quit. LobbyTests starts extra PlayerIO clients that
 * create or join rooms, then reads the lobby's room list. In both classes, Host.Run and Host.Frame
 * advance time so that scene loads and network callbacks can finish before each assertion.
 */
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void M1_MoneyShown()
    {
        Open("menu");
        // With no saved Score the menu shows 5000, and reopening the menu picks up the new stored
        // value.
        Assert.Equal("5000", TextOf("ScoreText"));
        PlayerPrefs.SetInt("Score", 1200);
        Open("menu");
        Assert.Equal("1200", TextOf("ScoreText"));
    }

    [Fact]
    public void M2_LocationShowsLevelsWithStarsAndLocks()
    {
        // LevelEnded0 = 2 with star counts 3 and 1 should give stars3 and stars1 on levels 1 and
        // 2. Level 3 shows stars0 and the unlocked sprite, and level 4 is locked with its number
        // text hidden.
        PlayerPrefs.SetInt("LevelEnded0", 2);
        PlayerPrefs.SetInt("lvl0_1", 3);
        PlayerPrefs.SetInt("lvl0_2", 1);
        Open("menu");
        Click("Play", "Location1");
        Assert.Equal(new[] { "stars3", "stars1", "stars0", "locked" }, new[] { 1, 2, 3, 4 }.Select(Stars));
        Assert.Equal("unlocked", Get<Image>("Level3").sprite.name);
        Assert.Equal("blocked", Get<Image>("Level4").sprite.name);
        Assert.False(Find("Level4").transform.Find("Text").gameObject.activeSelf);
        // Location2 has no saved progress, so only its first level is open and shows stars0.
        Click("LevelsBack", "Location2");
        Assert.Equal("stars0", Stars(1));
        Assert.Equal("locked", Stars(2));
    }

    [Fact]
    public void M3_OpenLevelLoadsWithLoadingText_LockedDoesNothing()
    {
        Open("menu");
        // Level2 of a location with no finished levels is locked, so clicking it stores nothing
        // and shows no loading text.
        Click("Play", "Location2", "Level2");
        Assert.False(PlayerPrefs.HasKey("LevelCurrent1"));
        Assert.False(Shown("Loading"));
        Click("Level1");
        Assert.Equal("Loading.", TextOf("Loading"));
        // The key suffix and the Location value are zero-based, so Location2 is stored as 1.
        // Starting a level also saves the default 5000 score.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCurrent1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Location"));
        Assert.Equal(5000, PlayerPrefs.GetInt("Score"));
        // The scene switch is only seen after one more frame.
        Host.Frame();
        Assert.True(Shown("Location2"));
        Assert.True(Shown("FPSController"));
    }

    [Fact]
    public void M3_LoadingAnimCyclesItsTexts()
    {
        Open("menu");
        var g = new GameObject("Loading");
        g.SetActive(false);
        g.AddComponent<Text>();
        g.AddComponent<LoadingAnim>().texts = new[] { "a", "b" };
        g.SetActive(true);
        // The text still changes with timeScale at 0, so the animation has to advance on time that
        // scaling does not stop. It switches after about half a second and wraps from the last
        // text back to the first.
        Time.timeScale = 0;
        Assert.Equal("a", g.GetComponent<Text>().text);
        Host.Run(0.52f);
        Assert.Equal("b", g.GetComponent<Text>().text);
        Host.Run(0.52f);
        Assert.Equal("a", g.GetComponent<Text>().text);
    }

    [Fact]
    public void M3_StartingALevelKeepsTheOtherLocationsCurrentLevel()
    {
        PlayerPrefs.SetInt("LevelCurrent0", 3);
        PlayerPrefs.SetInt("LevelEnded0", 3);
        Open("menu");
        Click("Play", "Location2", "Level1");
        // Starting a level in Location2 must leave Location1's saved current level at 3.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelCurrent0"));
    }

    [Fact]
    public void M4_SurvivalLoadsLocationAtLevel21()
    {
        Open("menu");
        Click("Survival", "Location2");
        // Survival starts the location at level 21. After a short run the mission text reads
        // SURVIVE!.
        Assert.Equal(21, PlayerPrefs.GetInt("LevelCurrent1"));
        Host.Run(0.04f);
        Assert.True(Shown("Location2"));
        Assert.Equal("SURVIVE!", TextOf("MissionInfo"));
    }

    [Fact]
    public void M5_BuyLocation()
    {
        // Worked case: with 2000 points, Buy2 is refused and the score stays at 2000. Buy1 then
        // costs 1000, leaving 1000, and it hides both Buy1 and Lock1. Ownership is saved under
        // LocationHave0 and still holds after the menu is reopened.
        PlayerPrefs.SetInt("Score", 2000);
        Open("menu");
        Click("Play");
        Assert.True(Shown("Buy1") && Shown("Lock1") && Shown("Buy2"));
        Click("Buy2");
        Assert.Equal("2000", TextOf("ScoreText"));
        Assert.True(Shown("Buy2"));
        Click("Buy1");
        Assert.Equal("1000", TextOf("ScoreText"));
        Assert.False(Shown("Buy1") || Shown("Lock1"));
        Assert.Equal(1, PlayerPrefs.GetInt("LocationHave0"));
        Open("menu");
        Click("Play");
        Assert.False(Shown("Buy1"));
        Assert.True(Shown("Buy2") && Shown("Lock2"));
    }

    [Fact]
    public void M6_Modes()
    {
        Open("menu");
        Click("ModeCapture", "Multiplayer");
        // Choosing capture and then Multiplayer sets isDeathMatch to 1. Going back to Play clears
        // it, while Capture stays set and becomes GAMEMODE 1 when a level starts.
        Assert.Equal(1, PlayerPrefs.GetInt("isDeathMatch"));
        Click("LobbyBack", "Play");
        Assert.Equal(0, PlayerPrefs.GetInt("isDeathMatch"));
        Assert.Equal(1, PlayerPrefs.GetInt("Capture"));
        Click("Location1", "Level1");
        Assert.Equal(1, PlayerPrefs.GetInt("GAMEMODE"));
    }

    [Fact]
    public void M7_Links()
    {
        Open("menu");
        Click("YouTube", "Channel", "MoreGames");
        string channel = "OpenURL https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1\n";
        // The channel link is opened twice, once from the YouTube button and once from the Channel
        // button, followed by the more-games link.
        Assert.Equal(channel + channel + "OpenURL https://example.com/more-games\n", Out.ToString());
    }

    [Fact]
    public void M8_Rate()
    {
        Application.companyName = "Mobile Hero";
        Open("menu");
        // Clicking the third empty star lights stars 1 to 3. A rating of 3 opens a mail link with
        // that rating in the body, while a rating of 5 opens a store page that depends on
        // Application.companyName.
        Click("Rate", "StarOff3");
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(n => Shown("StarOn" + n)));
        Assert.Contains("OpenURL mailto:support02@mail.example?subject=Shooter&body=I rate this game at 3", Out.ToString());
        Click("StarOff5");
        Assert.Contains("OpenURL market://details?id=com.defaultcompany.shooter", Out.ToString());
        Application.companyName = "Amazing Games";
        Click("StarOn1");
        Assert.EndsWith("OpenURL http://www.amazon.com/gp/mas/dl/android?p=com.defaultcompany.shooter\n", Out.ToString());
        Click("CloseRate", "Rate");
        // Closing and reopening the rating panel resets all five stars to off.
        Assert.Equal(5, Enumerable.Range(1, 5).Count(n => Shown("StarOff" + n) && !Shown("StarOn" + n)));
    }

    [Fact]
    public void M9_ShowHideAndQuit()
    {
        Open("menu");
        Click("Play");
        Assert.True(Shown("Quit") && Shown("Channel"));
        Click("Location1");
        // Quit and Channel hide one frame after a location's level list opens, and they show again
        // after going back. Quit is then both recorded and logged.
        Host.Frame();
        Assert.False(Shown("Quit") || Shown("Channel"));
        Click("LevelsBack", "Quit");
        Assert.True(Host.QuitAsked);
        Assert.EndsWith("Quit\n", Out.ToString());
    }

    [Fact]
    public void M10_BackFromGameRefreshesStars()
    {
        // Opening the menu with levels = 1 shows the stored location's levels with fresh stars,
        // then clears the flag to 0.
        PlayerPrefs.SetInt("levels", 1);
        PlayerPrefs.SetInt("Location", 1);
        PlayerPrefs.SetInt("LevelEnded1", 1);
        PlayerPrefs.SetInt("lvl1_1", 2);
        Open("menu");
        Assert.Equal("stars2", Get<MenuManager>("Canvas").lvlButtons[0].transform.Find("Image").GetComponent<Image>().sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("levels"));
    }
}

public class LobbyTests : GameTest
{
    /// <summary>
    /// Connects a separate client, creates or joins the room with map 0, and runs 0.1 s so the
    /// callbacks complete. It returns null if the join has not finished by then.
    /// </summary>
    static Connection Join(string user, string room)
    {
        Connection conn = null;
        PlayerIO.Connect("game", "public", user, null, null, null, c => c.Multiplayer.CreateJoinRoom(room, "test", true,
            new Dictionary<string, string> { { "MapNumber", "0" } }, null, x => conn = x));
        Host.Run(0.1f);
        return conn;
    }

    static void Connect(string nick)
    {
        Open("menu");
        Click("Multiplayer");
        Commands.Type("Nick", nick);
        Click("NickOk");
        // Running 1.1 s gives the lobby time to connect and fill its room list.
        Host.Run(1.1f);
    }

    static string[] Rooms()
    {
        Transform list = Find("RoomContainer").transform;
        // Each row holds the room name in child 0 and the player count in child 1, joined as
        // "Arena 1 / 8".
        return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i))
            .Select(r => r.GetChild(0).GetComponent<Text>().text + " " + r.GetChild(1).GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void P1_NickAndConnect()
    {
        Join("Ann", "Arena");
        // An empty nick keeps the nick panel open and lists no rooms. A real nick is saved as
        // PlayerNick and loads the list.
        Connect("");
        Assert.True(Shown("PanelNick"));
        Assert.Empty(Rooms());
        Commands.Type("Nick", "Bob");
        Click("NickOk");
        Assert.Equal("Bob", PlayerPrefs.GetString("PlayerNick"));
        Assert.False(Shown("PanelNick"));
        Host.Run(0.1f);
        Assert.Equal(new[] { "Arena 1 / 8" }, Rooms());
    }

    [Fact]
    public void P2_CreateRoom()
    {
        Connect("Bob");
        // Create with no name keeps the creation panel open. Map2 is stored as mapNumber 1, and
        // the new room lists 0 players because no client has joined it.
        Click("NewRoom", "Create");
        Assert.True(Shown("PanelRoomCreation"));
        Assert.Empty(Rooms());
        Commands.Type("RoomName", "Duel");
        Click("Map2", "Create");
        Assert.False(Shown("PanelRoomCreation"));
        Host.Run(0.1f);
        Assert.Equal(new[] { "Duel 0 / 8" }, Rooms());
        Assert.Equal(1, Find("RoomContainer").GetComponentInChildren<RoomConnecter>().mapNumber);
    }

    [Fact]
    public void P3_RefreshShowsRoomsNow()
    {
        Connect("Bob");
        Join("Ann", "Arena");
        // A room joined after the lobby connected only appears after Refresh, with counts grouped
        // per room.
        Assert.Empty(Rooms());
        Host.Run(1f);
        Click("Refresh");
        Host.Run(0.1f);
        Assert.Equal(new[] { "Arena 1 / 8" }, Rooms());
        Join("Cid", "Arena");
        Join("Dee", "Cave");
        Host.Run(1f);
        Click("Refresh");
        Host.Run(0.1f);
        Assert.Equal(new[] { "Arena 2 / 8", "Cave 1 / 8" }, Rooms());
    }

    [Fact]
    public void P4_JoinListedRoomUnlessFull()
    {
        // Eight joins fill the room to 8/8, so clicking it stores no RoomName. Joining Duel,
        // created on Map2, stores Location 1, shows the loading panel, and loads Location2 on the
        // next frame.
        for (int i = 0; i < 8; i++) Join("P" + i, "Full");
        Connect("Bob");
        Click("Full");
        Assert.False(PlayerPrefs.HasKey("RoomName"));
        Click("NewRoom");
        Commands.Type("RoomName", "Duel");
        Click("Map2", "Create");
        Host.Run(1.1f);
        Click("Duel");
        Assert.Equal("Duel", PlayerPrefs.GetString("RoomName"));
        Assert.Equal(1, PlayerPrefs.GetInt("Location"));
        Assert.True(Shown("PanelLoading"));
        Host.Frame();
        Assert.True(Shown("Location2"));
    }
}
