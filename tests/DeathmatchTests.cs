/*
 * Plays network deathmatch from both ends. The game's own player, Ann, is driven through menus and
 * input, while Bob is a bare PlayerIO client in the same room whose every incoming message is kept
 * in bobGot. Enter must run first in each test: it takes Ann from the menu into room Arena and
 * joins Bob. After that, Bob's Send calls act as a remote player, and Got filters what Ann's
 * client broadcast. Ann's messages carry her id first, so in a pos message index 3 is z, 4 her
 * turn angle and 5 the weapon; Bob sends the same fields without an id.
 */
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>The game's player, from the menu into room "Arena", against Bob on a second client.</summary>
public class DeathmatchTests : GameTest
{
    /// <summary>
    /// Filled from the network callback in arrival order; tests Clear it so they see only what the
    /// next step sends.
    /// </summary>
    readonly List<Message> bobGot = new List<Message>();
    /// <summary>
    /// Set only once Bob's CreateJoinRoom succeeds, so it stays null until Enter's last wait has
    /// passed.
    /// </summary>
    Connection bob;

    void Enter()
    {
        Open("menu");
        Click("Multiplayer");
        Commands.Type("Nick", "Ann");
        Click("NickOk");
        // Arena is later clicked as a button, so the connection and room list need these waits to
        // settle first.
        Host.Run(1.1f);
        Click("NewRoom");
        Commands.Type("RoomName", "Arena");
        Click("Map1", "Create");
        Host.Run(1.1f);
        Click("Arena");
        Host.Run(0.5f);
        // Bob's handler is attached inside the join callback, so messages sent before he joined
        // never reach bobGot.
        PlayerIO.Connect("game", "public", "Bob", null, null, null, c => c.Multiplayer.CreateJoinRoom("Arena", "test", true, null, null,
            x => { bob = x; x.OnMessage += (s, m) => bobGot.Add(m); }));
        Host.Run(0.5f);
    }

    List<Message> Got(string type) { return bobGot.Where(m => m.Type == type).ToList(); }

    /// <summary>The game player's id, as Bob learns it from its position when it steps forward.</summary>
    string Ann()
    {
        // Ann sends no pos while standing, as D1 checks, so she walks forward for a second to make
        // her client send one.
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Host.Run(1f);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        return Got("pos").First().GetString(0);
    }

    void BobAt(float x, float z, int weapon = 0)
    {
        // The fields are x, y, z, angle, weapon and a flag; the 0.1 s run lets Ann's client
        // receive and apply them.
        bob.Send("pos", x, 0f, z, 0f, weapon, false);
        Host.Run(0.1f);
    }

    /// <summary>
    /// Null once the avatar is gone, which D5 relies on.
    /// </summary>
    static Transform Avatar { get { return Find("RemotePlayer(Clone)")?.transform; } }

    [Fact]
    public void D1_JoinHidesSinglePlayerUiAndSendsPositionWhenActive()
    {
        Enter();
        // Joining a room hides the single-player mission, kill counter and shop, and leaves time
        // running.
        Assert.False(Shown("MissionBanner") || Shown("Kills") || Shown("ShopPanel"));
        Assert.True(Shown("Stats"));
        Assert.Equal(1, Time.timeScale);
        Host.Run(4f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("bot"));
        // Four seconds of standing still produce no bots and no pos message.
        Assert.Empty(Got("pos"));
        Assert.StartsWith("Ann", Ann());
        List<Message> pos = Got("pos");
        Assert.True(pos.Last().GetFloat(3) > pos.First().GetFloat(3));
        // Each half-second wait before Clear lets the last step's messages arrive, so the next Got
        // sees only the new step.
        Host.Run(0.5f);
        bobGot.Clear();
        Click("Weapon2");
        Host.Run(0.5f);
        // Button Weapon2 selects weapon id 1, which Ann reports at index 5 of a single pos
        // message.
        Assert.Equal(1, Got("pos").Single().GetInt(5));
        Host.Run(0.5f);
        bobGot.Clear();
        // With the controller's turnSpeed of 90, one second at Mouse X 1 turns about 90 degrees,
        // well above the 45 checked at index 4.
        Commands.Run("axis Mouse X 1");
        Host.Run(1f);
        Commands.Run("axis Mouse X 0");
        Assert.True(Got("pos").Last().GetFloat(4) > 45);
        Host.Run(0.5f);
        bobGot.Clear();
        Host.Run(1f);
        Assert.Empty(Got("pos"));
    }

    [Fact]
    public void D2_OtherPlayerShowsMovingWithNameTag()
    {
        Enter();
        BobAt(5, 5, 2);
        // Bob's first pos creates his avatar at his spot, carrying his id, a TextMesh name tag and
        // his weapon 2.
        Assert.Equal(new Vector3(5, 0, 5), Avatar.position);
        Assert.Equal("Bob", Avatar.GetComponent<MultiPlayerController>().PlayerID);
        Assert.Equal("Bob", Avatar.Find("Nick").GetComponent<TextMesh>().text);
        Assert.Equal(2, Avatar.GetComponent<WeaponController>().currentWeaponId);
        // 0.1 s into a move from z 5 to 8, the avatar is partway and running; 0.5 s later it has
        // arrived and stands again.
        BobAt(5, 8);
        Assert.Equal("Run", Avatar.GetComponent<Animator>().state);
        Assert.True(Avatar.position.z > 5 && Avatar.position.z < 8);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(5, 0, 8), Avatar.position);
        Assert.Equal("Combat_Mode_Standing", Avatar.GetComponent<Animator>().state);
        // The tag is turned to face the player on the ground plane, within one degree.
        Transform tag = Avatar.Find("Nick");
        Vector3 toPlayer = Find("FPSController").transform.position - tag.position;
        Assert.True(Vector3.Angle(tag.forward, new Vector3(toPlayer.x, 0, toPlayer.z)) < 1);
    }

    [Fact]
    public void D3_HitsAreSentAndReceived()
    {
        Enter();
        // Bob at (0, 6) is in Ann's line of fire, so she shoots him within half a second. Her
        // shoot message carries damage 20–39 at index 0 and her own id at index 1.
        BobAt(0, 6);
        Host.Run(0.5f);
        Message hit = Got("shoot").First();
        Assert.InRange(hit.GetInt(0), 20, 39);
        Assert.StartsWith("Ann", hit.GetString(1));
        // Bob sends 100 damage back with Ann's id as target. From the 500 health that D4 shows
        // after respawn this leaves 400, and the blood flash lasts under 0.2 s.
        bob.Send("shoot", hit.GetString(1), 100, "Bob");
        Host.Frame();
        Assert.Equal(400, Get<Player>("FPSController").health);
        Assert.True(Shown("BloodFlash"));
        Host.Run(0.2f);
        Assert.False(Shown("BloodFlash"));
    }

    [Fact]
    public void D4_DeathNamesKillerAndRespawn()
    {
        Enter();
        string ann = Ann();
        BobAt(5, 5);
        // 500 damage is her whole health, so one hit kills her, and her death message names Bob at
        // index 1.
        bob.Send("shoot", ann, 500, "Bob");
        Host.Run(0.1f);
        Assert.True(Shown("DeadPanel"));
        Assert.Equal("Bob", Got("death").Single().GetString(1));
        Click("Respawn");
        Assert.False(Shown("DeadPanel"));
        Assert.Equal(500, Get<Player>("FPSController").health);
        // Respawn restores full health and puts her at one of two points, x = 10 or x = -10.
        Assert.Contains(Find("FPSController").transform.position, new[] { new Vector3(10, 0, 0), new Vector3(-10, 0, 0) });
        // A death message from Bob carrying Ann's id credits her with the kill: money reads 5100,
        // and his avatar plays its death animation.
        bob.Send("death", ann);
        Host.Run(0.1f);
        Assert.Equal("5100", TextOf("Money"));
        Assert.Equal("Die_on_belt", Avatar.GetComponent<Animator>().state);
    }

    [Fact]
    public void D5_LeavingPlayerLosesAvatar()
    {
        Enter();
        BobAt(5, 5);
        Assert.NotNull(Avatar);
        // A leaving client's avatar is removed within 0.1 s.
        bob.Disconnect();
        Host.Run(0.1f);
        Assert.Null(Avatar);
    }

    [Fact]
    public void D6_StatsListKillsAndDeaths()
    {
        Enter();
        string ann = Ann();
        bob.Send("death", ann);
        // Each list starts with a newline and puts Ann before Bob. One death message from Bob
        // gives Ann one kill and Bob one death.
        Click("Stats");
        Host.Run(0.1f);
        Assert.Equal("\n" + ann + "\nBob", TextOf("StatsNames"));
        Assert.Equal("\nkills: 1   death: 0\nkills: 0   death: 1", TextOf("StatsData"));
    }
}
