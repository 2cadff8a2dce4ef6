/*
 * Plays single-player levels of the first location from the menu, driving the real scenes through
 * Host and checking HUD text, PlayerPrefs and objects found by name. The Fps-based properties look
 * the player up again on every use, since StartLevel replaces the scene and a kept reference would
 * point at the old player. Most tests run StartLevel, then Play, then waits by Host.Run or Until.
 * Until can aim the player at the nearest bot each frame, and the tests expect firing to follow
 * from that aim alone.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelTests : GameTest
{
    static GameObject Fps { get { return Find("FPSController"); } }
    static Player Me { get { return Fps.GetComponent<Player>(); } }
    static PlayerController PC { get { return Fps.GetComponent<PlayerController>(); } }
    /// <summary>
    /// Slots 0, 1 and 2 of this array match the buttons Weapon1, Weapon2 and Weapon3.
    /// </summary>
    static Weapon[] Guns { get { return Fps.GetComponent<WeaponController>().weapons; } }
    static GameController GC { get { return Get<GameController>("GameController"); } }
    static GameObject[] Bots { get { return GameObject.FindGameObjectsWithTag("bot"); } }

    /// <summary>From the menu, as a player starts a level (or survival) of the first location.</summary>
    static void StartLevel(int level)
    {
        // Setting LevelEnded0 to level - 1 unlocks the level. Level 21 means survival, which has
        // no level button.
        PlayerPrefs.SetInt("LevelEnded0", level - 1);
        Open("menu");
        Click(level == 21 ? "Survival" : "Play", "Location1");
        if (level != 21) Click("Level" + level);
        // 0.04 s of frames lets the requested level scene load before the caller looks for its
        // objects.
        Host.Run(0.04f);
    }

    /// <summary>
    /// Purchases are clicked while the shop is open; closing the shop and tutorial then starts
    /// play.
    /// </summary>
    static void Play(params string[] buys) { Click(buys); Click("CloseShop", "CloseTutor"); }
    /// <summary>
    /// Facing y = 180 is used where bots must stay unhurt, since the player fires at what it faces.
    /// </summary>
    static void TurnAway() { Fps.transform.rotation = Quaternion.Euler(0, 180, 0); }

    /// <summary>Runs frames until done, at most for the given seconds; aiming turns the player to the nearest bot.</summary>
    static bool Until(Func<bool> done, float seconds, bool aim = false)
    {
        // Time advances by Host.FrameTime per pass. done is checked before each frame and once
        // more after the last, so a condition met on the final frame still counts.
        for (float t = 0; t < seconds; t += Host.FrameTime)
        {
            if (done()) return true;
            // With no bot, FirstOrDefault gives null and the player keeps its heading; otherwise
            // the nearest bot is chosen afresh every frame.
            GameObject bot = Bots.OrderBy(b => Vector3.Distance(b.transform.position, Fps.transform.position)).FirstOrDefault();
            if (aim && bot) Fps.transform.LookAt(bot.transform.position);
            Host.Frame();
        }
        return done();
    }

    [Fact]
    public void G1_LevelStartShowsMissionOpensShopPauses()
    {
        // Level 2's mission is 25 kills in 120 s, shown with the shop while time stands still;
        // level 1 has a kills-only goal of 15.
        StartLevel(2);
        Assert.Equal("KILL 25 ENEMIES IN 120 SECONDS", TextOf("MissionInfo"));
        Assert.True(Shown("ShopPanel") && Shown("Mission2"));
        Assert.Equal(0, Time.timeScale);
        StartLevel(1);
        Assert.Equal("KILL 15 ENEMIES", TextOf("MissionText1"));
    }

    [Fact]
    public void G2_ShopBuysAndClosesWithTutorialTwice()
    {
        // Score is the saved money: 350 minus the 300 of Buy2 leaves 50, and the rifle gets one
        // magazine of 30. A second buy fails on money and changes nothing.
        PlayerPrefs.SetInt("Score", 350);
        StartLevel(1);
        Click("Buy2");
        Assert.Equal(50, PC.money);
        Assert.Equal((1, 30), (Guns[1].bulletsMag, Guns[1].bulletsInMag));
        Assert.Equal("30", Find("Buy2").transform.Find("Count").GetComponent<Text>().text);
        Click("Buy2");
        Assert.True(Shown("NoMoney"));
        Assert.Equal(50, PC.money);
        Fps.GetComponent<WeaponController>().weapons = Guns.Append(null).ToArray(); // a slot left empty
        // Closing the shop saves w2 and Score even with an empty slot, then shows the tutorial
        // with time still stopped.
        Click("CloseNoMoney", "CloseShop");
        Assert.Equal((1, 50), (PlayerPrefs.GetInt("w2"), PlayerPrefs.GetInt("Score")));
        Assert.True(Shown("Tutor"));
        Assert.Equal(0, Time.timeScale);
        // The tutorial appears on the first two level starts and not on the third, which resumes
        // time at once.
        StartLevel(1);
        Click("CloseShop");
        Assert.True(Shown("Tutor"));
        StartLevel(1);
        Click("CloseShop");
        Assert.False(Shown("Tutor"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void G3_BotsSpawnUpToTheMaximum()
    {
        // Level 6 has one bot 3.1 s into play and two after 12.1 s, with botNum agreeing; survival
        // brings at least five within 4 s.
        StartLevel(6);
        Play();
        TurnAway();
        Host.Run(3.1f);
        Assert.Single(Bots);
        Host.Run(9f);
        Assert.Equal(2, Bots.Length);
        Assert.Equal(2, GC.botNum);
        StartLevel(21);
        Play();
        TurnAway();
        Host.Run(4f);
        Assert.True(Bots.Length >= 5);
    }

    [Fact]
    public void G4_BotsChaseStopFireAndHurt()
    {
        StartLevel(1);
        Play();
        TurnAway();
        Host.Run(3.1f);
        GameObject bot = Bots.Single();
        float start = Vector3.Distance(bot.transform.position, Fps.transform.position);
        // Within a second the bot reaches state 1 with its NavMeshAgent stopped. It then fires at
        // the player, and over the next 10 s ends closer than where it started.
        Assert.True(Until(() => bot.GetComponent<BotController>().state == 1, 1f));
        Assert.True(bot.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
        Assert.True(Until(() => Me.health < 5000, 10f));
        Assert.StartsWith("Fire", bot.GetComponent<Animator>().state);
        Host.Run(10f);
        Assert.True(Vector3.Distance(bot.transform.position, Fps.transform.position) < start);
    }

    [Fact]
    public void G5_AimedWeaponFiresHurtsAndBleeds()
    {
        StartLevel(1);
        Play();
        Host.Run(3.1f);
        Player bot = Bots.Single().GetComponent<Player>();
        // Aiming alone makes the pistol fire: the bot's health falls below 100 within a second,
        // blood appears, and the 12-round magazine is no longer full.
        Assert.True(Until(() => bot.health < 100, 1f, aim: true));
        Assert.True(Shown("Blood(Clone)"));
        Host.Run(0.3f);
        Assert.True(Guns[0].bulletsInMag < 12);
        // The blood is gone 3.1 s after the player turns away.
        TurnAway();
        Host.Run(3.1f);
        Assert.False(Shown("Blood(Clone)"));
    }

    [Fact]
    public void G5_MagazinesReloadAndEmptyWeaponShowsAmmoOut()
    {
        StartLevel(1);
        Play();
        // The HUD's 12/72 fits six magazines of 12, so bulletsMag reaching 5 means a spare was
        // loaded, refilling the gun to 12 within 2 s.
        Assert.True(Until(() => Guns[0].bulletsMag == 5, 30f, aim: true));
        Assert.True(Until(() => Guns[0].bulletsInMag == 12, 2f));
        // Weapon3 holds no ammo (0/0 in G11), so AmmoOut shows within 0.5 s and hides again about
        // 2 s later.
        Click("Weapon3");
        Assert.Equal(2, Fps.GetComponent<WeaponController>().currentWeaponId);
        Assert.True(Guns[2].weaponObject.activeSelf && !Guns[0].weaponObject.activeSelf);
        Host.Run(0.5f);
        Assert.True(Shown("AmmoOut"));
        Host.Run(2.1f);
        Assert.False(Shown("AmmoOut"));
    }

    [Fact]
    public void G6_GrenadeExplodesOnBot()
    {
        StartLevel(1);
        // Buy5 supplies grenades and Weapon5 selects them; aiming throws one, and its explosion
        // kills the bot within 3 s.
        Play("Buy5");
        Click("Weapon5");
        Host.Run(3.1f);
        Assert.True(Until(() => Shown("Grenade(Clone)"), 1f, aim: true));
        Assert.True(Until(() => PC.mission_Kills == 1, 3f, aim: true));
        Assert.True(Shown("Explosion(Clone)"));
    }

    [Fact]
    public void G7_BotDeathPaysAndLeavesRagdoll()
    {
        StartLevel(1);
        Play();
        Host.Run(3.1f);
        GameObject bot = Bots.Single();
        Assert.Equal(1, GC.botNum);
        Assert.True(Until(() => !bot, 3f, aim: true));
        // A bot kill adds 25 to the starting 5000 and brings botNum back to 0, leaving a ragdoll
        // behind.
        Assert.Equal((1, 5025, 0), (PC.mission_Kills, PC.money, GC.botNum));
        Assert.Equal("5025", TextOf("Money"));
        Assert.True(Shown("Ragdoll(Clone)"));
        // The test allows up to 30 s for BotDeathSound to appear and expects it still playing 1.1
        // s later.
        Assert.True(Until(() => Shown("BotDeathSound(Clone)"), 30f, aim: true));
        AudioSource sound = Get<AudioSource>("BotDeathSound(Clone)");
        Host.Run(1.1f);
        Assert.True(sound.isPlaying);
        Assert.StartsWith("death", sound.clip.name);
    }

    [Fact]
    public void G8_EnoughKillsWin()
    {
        StartLevel(1);
        Play();
        // Level 1 is won at 15 kills within the 90 s allowed here. Winning stops time, marks level
        // 1 ended, saves three stars under lvl0_1 and stores the money as Score.
        Assert.True(Until(() => Shown("ScreenWin"), 90f, aim: true));
        Assert.Equal(15, PC.mission_Kills);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal((1, 3, PC.money), (PlayerPrefs.GetInt("LevelEnded0"), PlayerPrefs.GetInt("lvl0_1"), PlayerPrefs.GetInt("Score")));
    }

    [Fact]
    public void G9_DeathLosesAndSurvivalKeepsBestKills()
    {
        // After two survival kills, facing away lets bots kill the player. Death shows Faint,
        // plays sndDie, logs YOU LOSE as a warning, disables walking and saves 2 as maxkill.
        StartLevel(21);
        Play();
        Assert.True(Until(() => PC.mission_Kills == 2, 10f, aim: true));
        TurnAway();
        Assert.True(Until(() => Shown("ScreenLose"), 120f));
        Assert.True(Shown("Faint"));
        Assert.True(Get<AudioSource>("sndDie").isPlaying);
        Assert.Contains("Warning: YOU LOSE!", Out.ToString());
        Assert.False(Get<FirstPersonController>("FPSController").enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("maxkill"));
    }

    [Fact]
    public void G9_TimerRunningOutLoses()
    {
        StartLevel(6);
        // Ten rifle purchases at 300 each cost 3000. The loss then comes from the clock, as health
        // stays above 0 and no Faint shows.
        Play(Enumerable.Repeat("Buy2", 10).ToArray());
        Click("Weapon2");
        Assert.True(Until(() => Shown("ScreenLose"), 265f, aim: true));
        Assert.True(Me.health > 0 && PC.mission_Kills < 100);
        Assert.False(Shown("Faint"));
    }

    [Fact]
    public void G10_ResurrectCostsFiveHundred()
    {
        // With 600 saved, Resurrect charges 500 and restores 5000 health and play. With 100 left,
        // a second Resurrect shows NoMoney and the player stays at 0 health.
        PlayerPrefs.SetInt("Score", 600);
        StartLevel(21);
        Play();
        Assert.True(Until(() => Shown("ScreenLose"), 120f));
        Click("Resurrect");
        Assert.Equal((5000, 100), (Me.health, PC.money));
        Assert.False(Shown("ScreenLose"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<FirstPersonController>("FPSController").enabled);
        Assert.True(Until(() => Shown("ScreenLose"), 120f));
        Click("Resurrect");
        Assert.True(Shown("NoMoney"));
        Assert.Equal(0, Me.health);
    }

    [Fact]
    public void G11_Hud()
    {
        StartLevel(2);
        Play("Buy2");
        TurnAway();
        Host.Run(1f);
        // With 300 spent on the rifle from 5000, money reads 4700. One second into the 120 s
        // mission the clock shows 1:59, and the selected Weapon1 button is red.
        Assert.Equal(new[] { "12/72", "30/30", "0/0" }, new[] { "Ammo", "Ammo2", "Ammo3" }.Select(TextOf));
        Assert.Equal(("Kills: 0/25", "Time: 1:59", "4700"), (TextOf("Kills"), TextOf("Time"), TextOf("Money")));
        Assert.Equal("pistol", Get<Image>("WeaponIcon").sprite.name);
        Assert.Equal(Color.red, Get<Image>("Weapon1").color);
        Host.Run(5f);
        Click("Pause");
        Host.Run(0.5f);
        // The health bar's fill is health over the full 5000.
        Assert.Equal(Me.health / 5000f, Get<Image>("HealthBar").fillAmount);
        // In survival, the Time field shows the best kill count from maxkill, and Kills shows no
        // target.
        PlayerPrefs.SetInt("maxkill", 7);
        StartLevel(21);
        Play();
        Host.Run(0.5f);
        Assert.Equal(("Best Score: 7", "Kills: 0"), (TextOf("Time"), TextOf("Kills")));
    }

    [Fact]
    public void G12_Pickups()
    {
        StartLevel(1);
        Play();
        // Walking toward the coin must collect the coin (+50 money and its sound), then the health
        // pack (back to 5000), then the gun pickup (one rifle magazine and its icon).
        Me.health = 4500;
        Fps.transform.LookAt(Find("Coin").transform);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Assert.True(Until(() => !Shown("Coin"), 2f));
        Assert.Equal(5050, PC.money);
        Assert.True(Get<AudioSource>("sndCoin").isPlaying);
        Assert.True(Until(() => !Shown("HealthPack"), 2f));
        Assert.Equal(5000, Me.health);
        Assert.True(Until(() => !Shown("GunPickup"), 2f));
        Assert.Equal(1, Guns[1].bulletsMag);
        Assert.True(Shown("RifleIcon"));
    }

    [Fact]
    public void G13_TouchDamage()
    {
        StartLevel(1);
        Play();
        // Trigger colliders tagged Zombi and Bos hurt on contact, by 100 and 300; each is created
        // on its own frame.
        foreach (string tag in new[] { "Zombi", "Bos" })
        {
            var enemy = new GameObject(tag);
            enemy.tag = tag;
            enemy.AddComponent<Collider>().isTrigger = true;
            Host.Frame();
        }
        Assert.Equal(5000 - 100 - 300, Me.health);
    }

    [Fact]
    public void G14_PauseStopsTimeAndHidesJoystick()
    {
        StartLevel(1);
        Play();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<Canvas>("Joystick").enabled);
        // Pause stops time, disables the joystick canvas and clears isActive; Resume restores all
        // three.
        Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Get<Canvas>("Joystick").enabled);
        Assert.False(PC.isActive);
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<Canvas>("Joystick").enabled && PC.isActive);
    }

    [Fact]
    public void G16_UiEventsHideHudAndPutWeaponsAway()
    {
        StartLevel(1);
        Play();
        // With the HUD hidden and all weapon objects put away, aiming at a bot must no longer hurt
        // it.
        PC.HideGameGUI();
        Fps.GetComponent<WeaponController>().ChangeWeaponToZERO();
        Assert.False(Shown("Game"));
        Assert.DoesNotContain(Guns, w => w.weaponObject.activeSelf);
        Host.Run(3.1f);
        Player bot = Bots.Single().GetComponent<Player>();
        // Until's result is ignored, as done should never hold here; the bot must still be at 100
        // after 2 s of aiming.
        Until(() => bot.health < 100, 2f, aim: true);
        Assert.Equal(100, bot.health);
    }

    [Fact]
    public void G15_LeaveReplayQuit()
    {
        StartLevel(1);
        Play("Buy2");
        // Replay reloads the level and shows its shop again. PauseMenu saves w1, w2, Score and
        // levels, then returns to the menu with time running.
        Click("Pause", "Replay");
        Host.Run(0.04f);
        Assert.True(Shown("ShopPanel"));
        Click("CloseShop", "Pause", "PauseMenu");
        Assert.Equal((11, 1, 4700, 1), (PlayerPrefs.GetInt("w1"), PlayerPrefs.GetInt("w2"), PlayerPrefs.GetInt("Score"), PlayerPrefs.GetInt("levels")));
        Host.Run(0.04f);
        Assert.True(Shown("MainMenu"));
        Assert.Equal(1, Time.timeScale);
        StartLevel(1);
        // PauseQuit ends in Application.Quit, which sets Host.QuitAsked.
        Click("CloseShop", "Pause", "PauseQuit");
        Assert.True(Host.QuitAsked);
    }
}
