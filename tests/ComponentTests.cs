/*
 * Each test builds one or a few game components on bare objects, fills their fields as a scene
 * would, activates them and drives the engine through Host. It then checks the result on the
 * objects, in PlayerPrefs or in the captured console. Make and Inspector are the two wiring
 * helpers: Make leaves the object inactive so fields can be set before the components start, and
 * Inspector writes private fields by reflection. C1 and C7 also move into the registered scenes,
 * so their later steps depend on the menu and level content.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Components that no scene holds, put on an object as a designer would, then run by the engine.</summary>
public class ComponentTests : GameTest
{
    /// <summary>An inactive object with the components; the caller sets their fields, then activates it.</summary>
    static GameObject Make(string name, params Type[] components)
    {
        var g = new GameObject(name);
        // Deactivating before AddComponent keeps the components from starting until the caller's
        // SetActive(true), by which time their fields are filled.
        g.SetActive(false);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    static void Inspector(object component, string field, object value)
    {
        // Only non-public instance fields are found. A misspelt or public field name makes
        // GetField return null, and SetValue then throws NullReferenceException, failing the test.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    [Fact]
    public void C1_GameManager()
    {
        Open("menu");
        // LevelCurrent0 = 3 marks level 3 of location 0 as the one being played. Win later stores
        // its stars under lvl0_3, and the menu shows them on Level3.
        PlayerPrefs.SetInt("LevelCurrent0", 3);
        GameObject g = Make("GameManager", typeof(GameManager));
        GameManager gm = g.GetComponent<GameManager>();
        gm.screenGame = new GameObject("Game");
        gm.screenWin = Make("Win");
        gm.screenLose = Make("Lose");
        // The win screen needs an Image child, because the star sprite is read back from the first
        // Image found under it.
        new GameObject("Image").AddComponent<Image>().transform.SetParent(gm.screenWin.transform);
        gm.star = new[] { new Sprite("s0"), new Sprite("s1"), new Sprite("s2"), new Sprite("s3") };
        g.SetActive(true);
        // timeScale is zeroed before the first frame, so the check after that frame shows the
        // manager setting it back to 1 when it starts.
        Time.timeScale = 0;
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        gm.ChangeState("Pause");
        Assert.Equal((0f, GameManager.GameState.Pause), (Time.timeScale, gm.gameState));
        // Five stars is more than the four sprites cover; the expected saved value 3 and sprite s3
        // show the count held to three.
        gm.playerInfo.Star = 5;
        gm.Win();
        Assert.True(gm.screenWin.activeSelf && !gm.screenGame.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("lvl0_3"));
        Assert.Equal("s3", gm.screenWin.GetComponentInChildren<Image>().sprite.name);
        gm.Lose();
        Assert.True(gm.screenLose.activeSelf);
        // 'game' is not among the registered scenes, so restarting logs a load error instead of
        // changing scene, yet timeScale must still be back at 1.
        gm.LevelRestart();
        Host.Frame();
        Assert.Contains("Error: Scene 'game' couldn't be loaded", Out.ToString());
        Assert.Equal(1, Time.timeScale);
        // LoadMenulLevel writes param_level = 1 and requests the menu. The change happens on the
        // next frame and destroys g, so g then tests false.
        gm.LoadMenulLevel();
        Assert.Equal(1, PlayerPrefs.GetInt("param_level"));
        Host.Frame();
        Assert.False(g);
        Assert.True(Shown("MainMenu"));
        // the menu sees the level won, with its stars, in the location the level was started in
        Click("Play", "Location1");
        // Level 3 shows three stars from lvl0_3, and level 4, never won, shows none.
        Assert.Equal(("stars3", "stars0"), (Stars(3), Stars(4)));
    }

    [Fact]
    public void C2_TouchCameraPansZoomsTurns()
    {
        GameObject g = Make("Camera", typeof(Camera), typeof(TouchCamera));
        g.SetActive(true);
        Camera cam = g.GetComponent<Camera>();
        // A one-finger drag of 10 pixels to the right should move the camera left: the expected x
        // is -10 × 5 / 720 × 2, about -0.139.
        Host.Touches(new Vector2(100, 100));
        Host.Frame();
        Host.Touches(new Vector2(110, 100));
        Host.Frame();
        Assert.Equal(-10 * 5f / 720 * 2, g.transform.position.x, 4);
        // Size scales with the inverse of the change in finger spread: 200 to 100 pixels gives the
        // expected 10, and 100 back to 200 halves it to 5.
        Host.Touches(new Vector2(540, 360), new Vector2(740, 360));
        Host.Frame();
        Host.Touches(new Vector2(590, 360), new Vector2(690, 360));
        Host.Frame();
        Assert.Equal(10, cam.orthographicSize, 4);
        // The line between the fingers turns from horizontal to vertical here, so besides zooming
        // the camera is expected to roll to a z angle of 270.
        Host.Touches(new Vector2(640, 260), new Vector2(640, 460));
        Host.Frame();
        Assert.Equal(5, cam.orthographicSize, 4);
        Assert.Equal(270, g.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void C3_ResizerScalesButtonsByAspect()
    {
        // The expected values fit a scale of x by the screen's aspect over 4:3. 1920/1080 ÷ 4/3 =
        // 4/3 turns 300 into 400, and at 1440×1080 the ratio is 1, giving 300 again, so the resize
        // works from the first position.
        Screen.width = 1920;
        Screen.height = 1080;
        var button = new GameObject("Button");
        button.transform.position = new Vector3(300, 50, 0);
        GameObject g = Make("Resizer", typeof(Resizer));
        g.GetComponent<Resizer>().btn = new[] { button };
        g.SetActive(true);
        Assert.Equal(400, button.transform.position.x, 3);
        Screen.width = 1440;
        // Pressing U and running a frame makes the resizer apply the new width.
        Host.KeyDown(KeyCode.U);
        Host.Frame();
        Assert.Equal(300, button.transform.position.x, 3);
    }

    [Fact]
    public void C4_OptimizerTurnsFarObjectsOff()
    {
        GameObject near = new GameObject("Near"), far = new GameObject("Far");
        near.tag = far.tag = "Tree";
        // With the camera at z 0 the trees are 50 and 150 away, and at z 160 they are 110 and 10
        // away. The expected states put the switch-off distance above 50 and below 110.
        near.transform.position = new Vector3(0, 0, 50);
        far.transform.position = new Vector3(0, 0, 150);
        GameObject cam = Make("Camera", typeof(Optimizer));
        cam.SetActive(true);
        Host.Frame();
        Assert.True(near.activeSelf && !far.activeSelf);
        cam.transform.position = new Vector3(0, 0, 160);
        Host.Frame();
        Assert.True(!near.activeSelf && far.activeSelf);
    }

    [Fact]
    public void C5_Movers()
    {
        GameObject spinner = Make("Spinner", typeof(rotate));
        GameObject placed = Make("Placed", typeof(positioner));
        GameObject coin = Make("Coin", typeof(Coin));
        placed.GetComponent<positioner>().init = new Vector3(1, 2, 3);
        coin.transform.position = new Vector3(0, 1, 0);
        foreach (GameObject g in new[] { spinner, placed, coin }) g.SetActive(true);
        // After 0.2 s the spinner has turned 11 degrees about y, and its height has left 0
        // slightly without passing 0.05.
        Host.Run(0.2f);
        Assert.Equal(11, spinner.transform.eulerAngles.y, 3);
        Assert.InRange(Math.Abs(spinner.transform.position.y), 1e-4f, 0.05f);
        Vector3 coinRight = coin.transform.right;
        // At 0.5 s in all, the coin is expected at 1 + sin(1) × 0.125, about 1.105. It has also
        // turned, so its right vector differs.
        Host.Run(0.3f);
        Assert.Equal(1 + Mathf.Sin(1f) * 0.125f, coin.transform.position.y, 2);
        Assert.NotEqual(coinRight, coin.transform.right);
        // positioner must pull the local position back to init within 9.6 s of it being moved.
        placed.transform.localPosition = new Vector3(9, 9, 9);
        Host.Run(9.6f);
        Assert.Equal(new Vector3(1, 2, 3), placed.transform.localPosition);
    }

    [Fact]
    public void C6_MaterialChangerInitiateCharacterAnimator()
    {
        var mesh = new GameObject("Mesh").AddComponent<SkinnedMeshRenderer>();
        GameObject g = Make("Changer", typeof(MaterialChanger));
        g.GetComponent<MaterialChanger>().meshObj = mesh;
        g.SetActive(true);
        g.GetComponent<MaterialChanger>().ChandeMaterial(new Material("Camo"));
        Assert.Equal("Camo", mesh.material.name);

        // initiate instantiates its prefab when activated, so the clone exists before any frame
        // has run.
        GameObject spawner = Make("Spawner", typeof(initiate));
        spawner.GetComponent<initiate>().prefab = Host.Prefab("Crate");
        spawner.SetActive(true);
        Assert.True(Shown("Crate(Clone)"));

        // The animator sits on a separate object named Model_Hands, not on the body.
        // characteranimator must reach it there, leaving its state empty while the controller
        // stands still and setting Run once velocity is 3 along z.
        Animator hands = new GameObject("Model_Hands").AddComponent<Animator>();
        GameObject body = Make("Body", typeof(CharacterController), typeof(characteranimator));
        body.SetActive(true);
        Host.Frame();
        Assert.Equal("", hands.state);
        body.GetComponent<CharacterController>().velocity = new Vector3(0, 0, 3);
        Host.Frame();
        Assert.Equal("Run", hands.state);
    }

    [Fact]
    public void C7_SceneSwaperAndTestAds()
    {
        // From game2, NextScene leads to the main menu, and from the menu to Location1; a fresh
        // Swaper is made in each scene.
        Open("game2");
        Make("Swaper", typeof(SceneSwaper)).SetActive(true);
        Find("Swaper").GetComponent<SceneSwaper>().NextScene();
        Host.Frame();
        Assert.True(Shown("MainMenu"));
        Make("Swaper", typeof(SceneSwaper)).SetActive(true);
        Find("Swaper").GetComponent<SceneSwaper>().NextScene();
        Host.Frame();
        Assert.True(Shown("Location1"));

        GameObject panel = Make("LoadingPanel");
        Text text = new GameObject("Info").AddComponent<Text>();
        GameObject g = Make("Ads", typeof(TestAds));
        TestAds ads = g.GetComponent<TestAds>();
        // loadingPanel and charText are private, so they are set through Inspector before
        // activation, which shows the panel at once.
        Inspector(ads, "loadingPanel", panel);
        Inspector(ads, "charText", text);
        g.SetActive(true);
        Assert.True(panel.activeSelf);
        // After one frame the text holds the loading line. Reward then replaces it rather than
        // adding a line.
        Host.Frame();
        Assert.Equal("Загрузка данных..\n", text.text);
        ads.Reward();
        Assert.Equal("Reward\n", text.text);
        panel.SetActive(false);
        // Restart shows the panel again, and the menu loads on the next frame.
        ads.Restart();
        Assert.True(panel.activeSelf);
        Host.Frame();
        Assert.True(Shown("MainMenu"));
    }
}
