// The build's scenes, made in code as a designer would lay them out in the editor: the objects that
// the scripts look up, the values set in the inspector, and buttons wired to the scripts' methods.
// Art is blank placeholders (named sprites, materials and clips).
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Scenes
{
    /// <summary>
    /// Scene names map to builders that Host runs. game1 and game2 share Game and differ only in
    /// the location index, 0 or 1. Program calls this before Host.Open("menu"), so the names must
    /// be registered first.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("menu", Menu);
        Host.AddScene("game1", () => Game(0));
        Host.AddScene("game2", () => Game(1));
    }

    /// <summary>
    /// Every object made here gets a RectTransform, which is what Commands.Show looks for when it
    /// lists UI. The parent is set with worldPositionStays false, so the object keeps a zero local
    /// position and rotation. Passing active false hides it, and through activeInHierarchy it also
    /// hides every child added to it later.
    /// </summary>
    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The object takes the given name, not its text, so several labels can share a name such as
    /// Text under different parents. The text is empty unless one is passed.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The Image is added before the Button, so GetComponent&lt;Image&gt; on a button returns this
    /// one; WeaponBack and btnImg rely on that. Listeners are added in argument order, and
    /// UnityEvent.Invoke calls them in that order. For Play, the regime and survival flag are
    /// therefore set before LoadLocation runs.
    /// </summary>
    static Button Btn(string name, Transform parent, params UnityAction[] onClick)
    {
        GameObject g = Ui(name, parent);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        foreach (UnityAction a in onClick) b.onClick.AddListener(a);
        return b;
    }

    /// <summary>
    /// This is a plain Transform, so Commands.Show leaves it out of the UI listing. The position is
    /// set after parenting, so it is local to the parent: a gun model sits 0.2 ahead of its arm
    /// wherever the arm goes.
    /// </summary>
    static GameObject Obj(string name, Transform parent, Vector3 position = default(Vector3))
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// Either side may be null: Toggle(null, x) only shows, and Toggle(x, null) only hides. The
    /// checks use Object's bool conversion, so a destroyed object is skipped too.
    /// </summary>
    static UnityAction Toggle(GameObject hide, GameObject show)
    {
        return () => { if (hide) hide.SetActive(false); if (show) show.SetActive(true); };
    }

    /// <summary>
    /// Makes one Sprite per name, in the given order. The sprite name is what Commands.Show prints
    /// in brackets.
    /// </summary>
    static Sprite[] Sprites(params string[] names) { return names.Select(n => new Sprite(n)).ToArray(); }

    static void Menu()
    {
        // Of the five panels under Canvas, only MainMenu starts active. The buttons below switch
        // between the panels with Toggle.
        GameObject canvas = Ui("Canvas", null);
        MenuManager menu = canvas.AddComponent<MenuManager>();
        GameObject main = Ui("MainMenu", canvas.transform);
        GameObject locations = Ui("LocationsMenu", canvas.transform, false);
        GameObject levels = Ui("LevelMenu", canvas.transform, false);
        GameObject lobby = Ui("Lobby", canvas.transform, false);
        GameObject rate = Ui("RatePanel", canvas.transform, false);
        menu.MainMenu = (RectTransform)main.transform;
        menu.LocationsMenu = (RectTransform)locations.transform;
        menu.LevelMenu = (RectTransform)levels.transform;
        menu.blocked = new Sprite("blocked");
        menu.unlocked = new Sprite("unlocked");
        menu.star = Sprites("stars0", "stars1", "stars2", "stars3", "locked");
        // LevelsMax and spent have two entries each, one for each location built below. spent must
        // be set before the location loop, because that loop reads spent[i] for the price labels.
        menu.playerInfo.LevelsMax = new[] { 6, 6 };
        menu.spent = new[] { 1000f, 3000f };
        menu.ScoreText = Label("ScoreText", canvas.transform);
        Text loading = Label("Loading", canvas.transform);
        loading.gameObject.AddComponent<LoadingAnim>().texts = new[] { "Loading.", "Loading..", "Loading..." };
        loading.gameObject.SetActive(false);
        menu.textLoading = loading.gameObject;
        Label("Text", Ui("PanelLoading", canvas.transform, false).transform, "Connecting to the room...");

        // Play and Survival differ only in SwitchSurvival's argument. Each hides MainMenu and
        // shows LocationsMenu before LoadLocation runs.
        Btn("Play", main.transform, () => menu.SetGameRegime(0), () => menu.SwitchSurvival(false), Toggle(main, locations), menu.LoadLocation);
        Btn("Survival", main.transform, () => menu.SetGameRegime(0), () => menu.SwitchSurvival(true), Toggle(main, locations), menu.LoadLocation);
        Btn("Multiplayer", main.transform, () => menu.SetGameRegime(1), Toggle(main, lobby));
        // Both mode buttons pass the same number to SetCaptureMod and SetGameMode.
        Btn("ModeClassic", main.transform, () => menu.SetCaptureMod(0), () => menu.SetGameMode(0));
        Btn("ModeCapture", main.transform, () => menu.SetCaptureMod(1), () => menu.SetGameMode(1));
        Btn("YouTube", main.transform, menu.Click_YoutubeButton);
        Btn("MoreGames", main.transform, () => menu.OpenGameURL("https://example.com/more-games"));
        Btn("Rate", main.transform, Toggle(null, rate));
        ShowHide showHide = canvas.AddComponent<ShowHide>();
        showHide.menu = new[] { main, locations };
        // The ButtonYouTube is added inline, so Channel's listener is bound to that new instance.
        showHide.btns = new[] { Btn("Quit", canvas.transform, showHide.QuitApp).gameObject,
            Btn("Channel", canvas.transform, canvas.AddComponent<ButtonYouTube>().OpenUrlYouTube).gameObject };

        // The three arrays are indexed by location, 0 or 1. loc copies i because a lambda captures
        // the variable itself. Had the lambdas captured i, every button would see 2 once the loop
        // ends; with loc, Location2 calls SelectLocation(1).
        menu.locationButtons = new GameObject[2];
        menu.Buybtn = new GameObject[2];
        menu.CloseImage = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            int loc = i;
            menu.locationButtons[i] = Btn("Location" + (i + 1), locations.transform, () => menu.SelectLocation(loc)).gameObject;
            // The lock image is a child of its location button, so Show prints Lock1 (lock) one
            // level under Location1.
            menu.CloseImage[i] = Ui("Lock" + (i + 1), menu.locationButtons[i].transform);
            menu.CloseImage[i].AddComponent<Image>().sprite = new Sprite("lock");
            menu.Buybtn[i] = Btn("Buy" + (i + 1), locations.transform, () => menu.buyloc(loc)).gameObject;
            // This label is the first Text that Commands.Click finds under the Buy button. So,
            // while LocationsMenu is shown, click 1000 presses Buy1 by its price.
            Label("Price", menu.Buybtn[i].transform, menu.spent[i].ToString());
        }
        Btn("LocationsBack", locations.transform, Toggle(locations, main));

        // Level numbers start at 1, while lvlButtons starts at 0: lvlButtons[2] holds Level3,
        // which calls LoadLevel(3).
        menu.lvlButtons = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int level = i + 1;
            Button b = Btn("Level" + level, levels.transform, () => menu.LoadLevel(level));
            Ui("Image", b.transform).AddComponent<Image>();
            // The Image child has no Text, so Click's label search moves on to this one, and click
            // 3 can press Level3.
            Label("Text", b.transform, level.ToString());
            menu.lvlButtons[i] = b.gameObject;
        }
        // Going back from the levels returns to LocationsMenu, not to MainMenu.
        Btn("LevelsBack", levels.transform, Toggle(levels, locations));

        RateAs rateAs = rate.AddComponent<RateAs>();
        rateAs.starsOn = new GameObject[5];
        rateAs.starsOff = new GameObject[5];
        // Each star n, from 1 to 5, has an off button and an on button, and both call
        // RateAsButton(n). The on buttons start hidden, so at first only the off ones can be
        // clicked.
        for (int i = 0; i < 5; i++)
        {
            int n = i + 1;
            rateAs.starsOff[i] = Btn("StarOff" + n, rate.transform, () => rateAs.RateAsButton(n)).gameObject;
            rateAs.starsOn[i] = Btn("StarOn" + n, rate.transform, () => rateAs.RateAsButton(n)).gameObject;
            rateAs.starsOn[i].SetActive(false);
        }
        Btn("CloseRate", rate.transform, Toggle(rate, null));

        MultiPlayerMenuManager mp = lobby.AddComponent<MultiPlayerMenuManager>();
        mp.RoomBtns = new GameObject[0];
        // The nick panel starts visible and room creation starts hidden. The commands type Nick
        // TEXT and type RoomName TEXT fill the two input fields.
        mp.PanelNickCreation = Ui("PanelNick", lobby.transform);
        mp.PlayerID = Ui("Nick", mp.PanelNickCreation.transform).AddComponent<InputField>();
        // NickOk and Create get no listeners here; they reach the lobby manager only as Button
        // fields.
        mp.NickName_btn = Btn("NickOk", mp.PanelNickCreation.transform);
        mp.PanelRoomCreation = Ui("PanelRoomCreation", lobby.transform, false);
        mp.RoomID = Ui("RoomName", mp.PanelRoomCreation.transform).AddComponent<InputField>();
        Btn("Map1", mp.PanelRoomCreation.transform, () => mp.MapNumber(0));
        Btn("Map2", mp.PanelRoomCreation.transform, () => mp.MapNumber(1));
        mp.Connect_Btn = Btn("Create", mp.PanelRoomCreation.transform);
        mp.btn_CreaRoom = Btn("NewRoom", lobby.transform, Toggle(null, mp.PanelRoomCreation)).gameObject;
        mp.btn_refresh = Btn("Refresh", lobby.transform, mp.Refresh).gameObject;
        mp.RoomContainer = (RectTransform)Ui("RoomContainer", lobby.transform).transform;
        Btn("LobbyBack", lobby.transform, Toggle(lobby, main));
        // The room template carries an Image, a Button, a RoomConnecter and two labels.
        // Object.Instantiate clones children along with components, so every copy gets its own
        // Name and Players labels.
        mp.Room = Host.Prefab("Room", typeof(RectTransform));
        mp.Room.AddComponent<Image>();
        mp.Room.AddComponent<Button>();
        mp.Room.AddComponent<RoomConnecter>();
        Label("Name", mp.Room.transform);
        Label("Players", mp.Room.transform);
    }

    /// <summary>
    /// The name goes to both the object and weaponName. Every gun gets rechargeDelay 1, weaponType
    /// 1 and a Model child that becomes weaponObject. Callers override what differs, as the
    /// launcher does with type 2.
    /// </summary>
    static Weapon Gun(string name, Transform arm, int energy, int magSize, float shootDelay, bool isBot = false)
    {
        Weapon w = Obj(name, arm, new Vector3(0, 0, 0.2f)).AddComponent<Weapon>();
        w.weaponName = name;
        w.isBot = isBot;
        w.energy = energy;
        w.bulletsMagSize = magSize;
        w.shootDelay = shootDelay;
        w.rechargeDelay = 1f;
        w.weaponType = 1;
        w.weaponObject = Obj("Model", w.transform);
        return w;
    }

    /// <summary>A prefab with the component; bloodDelete removes each copy three seconds after it starts.</summary>
    static T Prefab<T>(string name, bool removedAfterThreeSeconds = false) where T : Component
    {
        GameObject g = Host.Prefab(name);
        // For Blood the flag stays false because T is already bloodDelete; passing true there
        // would add two of them.
        if (removedAfterThreeSeconds) g.AddComponent<bloodDelete>();
        return g.AddComponent<T>();
    }

    static void Game(int location)
    {
        // An empty root named with the location counted from 1: Game(1) makes Location2.
        Obj("Location" + (location + 1), null);
        // Commands.Show finds the player by this exact name and lists what is around it, so
        // renaming the object turns that listing off.
        GameObject fps = Obj("FPSController", null);
        fps.tag = "Player";
        fps.layer = 8;
        fps.AddComponent<Collider>();
        fps.AddComponent<FirstPersonController>();
        WeaponController wc = fps.AddComponent<WeaponController>();
        Player player = fps.AddComponent<Player>();
        PlayerController pc = fps.AddComponent<PlayerController>();
        fps.AddComponent<OnTrigger>().attackpower = 100;
        GameObject cam = Obj("Camera", fps.transform);
        cam.AddComponent<Camera>();
        wc.armRotator = cam.transform;
        // The arm hangs under the camera, and Transform composes parent rotations, so the guns
        // turn with the camera.
        wc.arm = Obj("Arm", cam.transform).transform;

        // The grenade template has a Rigidbody and a trigger collider of radius 0.3. Its explosion
        // effect and explosion sound are made with the removal flag set.
        WGranade grenade = Prefab<WGranade>("Grenade");
        grenade.gameObject.AddComponent<Rigidbody>();
        Collider grenadeCollider = grenade.gameObject.AddComponent<Collider>();
        grenadeCollider.radius = 0.3f;
        grenadeCollider.isTrigger = true;
        grenade.postEffect = Prefab<Transform>("Explosion", true).gameObject;
        grenade.explSnd = Prefab<AudioSource>("ExplosionSound", true).gameObject;
        grenade.delay = 3f;
        grenade.radius = 6f;
        grenade.energy = 30f;
        grenade.isBullet = true;
        // The launcher has energy 0 and a magazine of 4. After Gun it is switched to type 2 and
        // fires the grenade prefab with forces of 600 and 20.
        Weapon launcher = Gun("Launcher", wc.arm, 0, 4, 1f);
        launcher.weaponType = 2;
        launcher.bulletPrefab = grenade.gameObject;
        launcher.weaponGranade_force = 600f;
        launcher.weaponGranade_forceH = 20f;
        // Only the pistol gets bulletsInMag here, set to its full magazine of 12.
        Weapon pistol = Gun("Pistol", wc.arm, 40, 12, 0.25f);
        pistol.bulletsInMag = 12;
        // The order pistol, rifle, shotgun, flare gun, launcher is a shared index. It matches
        // weaponImass, the Weapon1 to Weapon5 buttons that call ChangeWeaponTo(id), and the shop's
        // names and prices. Reordering one list without the others mismatches them.
        wc.weapons = new[] { pistol, Gun("Rifle", wc.arm, 30, 30, 0.1f),
            Gun("Shotgun", wc.arm, 90, 6, 0.6f), Gun("FlareGun", wc.arm, 25, 50, 0.08f), launcher };
        wc.blood = Prefab<bloodDelete>("Blood").gameObject;
        Obj("GlobalFire", null);
        foreach (string snd in new[] { "sndCoin", "sndHealthPack", "sndDie" }) Obj(snd, null).AddComponent<AudioSource>();
        pc.player = player;
        // Two spawn points sit 10 units either side of the origin on x.
        pc.rndPosPlayer = new[] { Obj("Spawn1", null, new Vector3(10, 0, 0)).transform, Obj("Spawn2", null, new Vector3(-10, 0, 0)).transform };

        // The HUD
        GameObject canvas = Ui("Canvas", null);
        GameObject game = Ui("Game", canvas.transform);
        pc.score1 = Label("Money", game.transform);
        // Kills1 and Kills2 refer to one label, as do Time1 and Time2, so both fields of each pair
        // write into the same Text.
        pc.Kills1 = pc.Kills2 = Label("Kills", game.transform);
        pc.Time1 = pc.Time2 = Label("Time", game.transform);
        pc.hpBar = Ui("HealthBar", game.transform).AddComponent<Image>();
        pc.weapontxt = Label("Ammo", game.transform);
        pc.weaponimage = Ui("WeaponIcon", game.transform).AddComponent<Image>();
        pc.weaponImass = Sprites("pistol", "rifle", "shotgun", "flaregun", "launcher");
        pc.wtxt = new Text[5];
        pc.WeaponBack = new Image[5];
        // id copies i for the same capture reason as in the menu. WeaponBack holds the button's
        // own Image from Btn.
        for (int i = 0; i < 5; i++)
        {
            int id = i;
            Button b = Btn("Weapon" + (i + 1), game.transform, () => wc.ChangeWeaponTo(id));
            pc.WeaponBack[i] = b.GetComponent<Image>();
            pc.wtxt[i] = Label("Ammo" + (i + 1), b.transform);
        }
        // The out-of-ammo label starts hidden, after its HideByTimer with a 2-second timer is
        // added.
        pc.Ammoout = Label("AmmoOut", game.transform, "OUT OF AMMO").gameObject;
        pc.Ammoout.AddComponent<HideByTimer>().timer = 2f;
        pc.Ammoout.SetActive(false);
        wc.blinkerAnimator = Ui("Blinker", game.transform).AddComponent<Animator>();
        GameObject rifleIcon = Ui("RifleIcon", game.transform, false);
        GameObject joy = Ui("Joystick", game.transform);
        joy.AddComponent<Canvas>();
        GameObject banner = Ui("MissionBanner", game.transform);
        pc.DeadPanel = Ui("DeadPanel", game.transform, false);
        // Respawn calls ResurrectMP first and then hides the dead panel.
        Btn("Respawn", pc.DeadPanel.transform, pc.ResurrectMP, Toggle(pc.DeadPanel, null));

        GameController gc = Obj("GameController", null).AddComponent<GameController>();
        pc.gameController = gc;
        gc.player = fps.transform;
        gc.playerController = pc;
        gc.playerWeapons = wc;
        gc.GAME = game;
        gc.joy1 = joy;
        gc.joy2 = Ui("Joystick2", game.transform);
        gc.miss = banner;
        gc.miss1 = Label("MissionText1", banner.transform);
        gc.miss2 = Label("MissionText2", banner.transform);
        // The pause panel is made inside this call, hidden, under Canvas. The next line gets it
        // back with Transform.Find, which looks only at Canvas's direct children. Pause calls
        // SetPause(false) before showing the panel, and Resume hides it before calling
        // SetPause(true).
        Btn("Pause", game.transform, () => gc.SetPause(false), Toggle(null, Ui("PausePanel", canvas.transform, false)));
        GameObject pause = canvas.transform.Find("PausePanel").gameObject;
        Btn("Resume", pause.transform, Toggle(pause, null), () => gc.SetPause(true));
        // Kept so the same Replay button can be handed to the deathmatch controller below.
        Button replay = Btn("Replay", pause.transform, gc.Replay);
        Btn("PauseMenu", pause.transform, gc.LoadMenu);
        Btn("PauseQuit", pause.transform, gc.Quit);

        // The shop panel starts hidden. The Shop component lives on its own root object, not under
        // the panel.
        gc.SHOP = Ui("ShopPanel", canvas.transform, false);
        Shop shop = Obj("Shop", null).AddComponent<Shop>();
        shop.weaponName = new[] { "Pistol", "Rifle", "Shotgun", "Flare gun", "Grenade launcher" };
        // Prices follow the weapon order of wc.weapons, from 100 for the pistol to 800 for the
        // grenade launcher. mags starts as five zeros.
        shop.price = new[] { 100, 300, 400, 500, 800 };
        shop.mags = new int[5];
        shop.btnImg = new Image[5];
        shop.btnTxt = new Text[5];
        shop.btnTxt2 = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            int id = i;
            Button b = Btn("Buy" + (i + 1), gc.SHOP.transform, () => shop.Buy(id));
            shop.btnImg[i] = b.GetComponent<Image>();
            shop.btnTxt[i] = Label("Name", b.transform);
            shop.btnTxt2[i] = Label("Count", b.transform);
        }
        pc.score2 = Label("ShopMoney", gc.SHOP.transform);
        gc.MissionInfo = Label("MissionInfo", gc.SHOP.transform);
        GameObject rifleShopIcon = Ui("RifleShopIcon", gc.SHOP.transform, false);
        Btn("CloseShop", gc.SHOP.transform, gc.CloseShop);

        GameObject missions = Ui("Missions", canvas.transform);
        gc.missions = Enumerable.Range(1, 6).Select(n => Ui("Mission" + n, missions.transform, false)).ToArray();
        gc.ScreenWin = Ui("ScreenWin", canvas.transform, false);
        Btn("WinMenu", gc.ScreenWin.transform, gc.LoadMenu);
        Btn("WinReplay", gc.ScreenWin.transform, gc.Replay);
        gc.ScreenLose = Ui("ScreenLose", canvas.transform, false);
        // Resurrect on the lose screen calls Ressurect, while Respawn on the dead panel calls
        // ResurrectMP.
        Btn("Resurrect", gc.ScreenLose.transform, pc.Ressurect);
        Btn("LoseMenu", gc.ScreenLose.transform, gc.LoadMenu);
        Btn("LoseReplay", gc.ScreenLose.transform, gc.Replay);
        Btn("LoseQuit", gc.ScreenLose.transform, gc.Quit);
        // Five labels are made, and only Faint gets text, YOU DIED.
        foreach (string s in new[] { "Title", "Score", "Best", "Hint", "Faint" }) Label(s, gc.ScreenLose.transform, s == "Faint" ? "YOU DIED" : "");
        gc.tutor = Ui("Tutor", canvas.transform, false);
        // Closing the tutorial hides it and then calls SetPause(true), in the same order as
        // Resume.
        Btn("CloseTutor", gc.tutor.transform, Toggle(gc.tutor, null), () => gc.SetPause(true));
        gc.NoMoneyPanel = Ui("NoMoney", canvas.transform, false);
        Btn("CloseNoMoney", gc.NoMoneyPanel.transform, Toggle(gc.NoMoneyPanel, null));

        // Deathmatch
        PlayerIOController pio = Obj("PlayerIO", null).AddComponent<PlayerIOController>();
        pio.ReplayBtn = replay.gameObject;
        pio.stats_name = Label("StatsNames", game.transform);
        pio.stats_date = Label("StatsData", game.transform);
        pio.Blood = Ui("BloodFlash", game.transform, false);
        // hidenUISP holds the Stats button and both stats labels. hidenUIMP holds the mission
        // banner and the shared kills and time labels.
        pio.hidenUISP = new[] { Btn("Stats", game.transform, pio.Stats).gameObject, pio.stats_name.gameObject, pio.stats_date.gameObject };
        pio.hidenUIMP = new[] { banner, pc.Kills1.gameObject, pc.Time1.gameObject };
        // The remote player template is tagged mpbot. Its weapons mirror the player's by object
        // name and shootDelay, so wc.weapons must already be filled. Each copy has energy 0, one
        // round, isBot and MultiPlayer set.
        GameObject remote = Host.Prefab("RemotePlayer");
        remote.tag = "mpbot";
        remote.AddComponent<Collider>();
        MultiPlayerController mpc = remote.AddComponent<MultiPlayerController>();
        mpc.anim = remote.AddComponent<Animator>();
        WeaponController rwc = remote.AddComponent<WeaponController>();
        rwc.isBot = true;
        rwc.arm = Obj("Arm", remote.transform).transform;
        rwc.weapons = wc.weapons.Select(w => Gun(w.name, rwc.arm, 0, 1, w.shootDelay, true)).ToArray();
        foreach (Weapon w in rwc.weapons) { w.MultiPlayer = true; w.bulletsInMag = 1; }
        // The nick floats 1.2 above the remote player and carries a LookAt.
        mpc.Nick = Obj("Nick", remote.transform, new Vector3(0, 1.2f, 0)).AddComponent<TextMesh>();
        mpc.Nick.gameObject.AddComponent<LookAt>();
        pio.mp = new[] { remote };

        // Bots and pickups
        GameObject bot = Host.Prefab("Bot");
        // The bot template is tagged bot and has a NavMeshAgent.
        bot.tag = "bot";
        bot.AddComponent<Collider>();
        bot.AddComponent<NavMeshAgent>();
        WeaponController bwc = bot.AddComponent<WeaponController>();
        bwc.isBot = true;
        bwc.arm = Obj("Arm", bot.transform).transform;
        // Select with an index names the four guns BotGun1 to BotGun4, with energies 20, 15, 40
        // and 10. The next line fills each 30-round magazine and sets bulletsMag to 10.
        bwc.weapons = new[] { 20, 15, 40, 10 }.Select((e, i) => Gun("BotGun" + (i + 1), bwc.arm, e, 30, 0.3f, true)).ToArray();
        foreach (Weapon w in bwc.weapons) { w.bulletsInMag = 30; w.bulletsMag = 10; }
        bot.AddComponent<Player>().isBot = true;
        BotController bc = bot.AddComponent<BotController>();
        bc.weapons = bwc;
        bc.weaponsMesh = bwc.weapons.Select(w => w.weaponObject).ToArray();
        bc.animator = bot.AddComponent<Animator>();
        // The ragdoll and the death sound are made with the removal flag set. The death sound gets
        // its own AudioSource and two clips.
        bc.BotRagDoll = Prefab<Rigidbody>("Ragdoll", true).gameObject;
        RandomSound deathSound = Prefab<RandomSound>("BotDeathSound", true);
        deathSound.snd = deathSound.gameObject.AddComponent<AudioSource>();
        deathSound.sounds = new[] { new AudioClip("death1"), new AudioClip("death2") };
        bc.sndDeath = deathSound.gameObject;
        gc.bot = new[] { bot };
        // BotAdder sits 30 along z, with radius 8 and a 3-second bot delay. It uses the same bot
        // template as the GameController.
        BotAdder adder = Obj("BotAdder", null, new Vector3(0, 0, 30)).AddComponent<BotAdder>();
        adder.bot = bot;
        adder.radius = 8f;
        adder.botTimeDelay = 3f;
        adder.makeNewBots = true;

        // The pickups lie on a diagonal. With the player still at the origin and facing +z, Show
        // lists the coin as 5.7 m, 45° left: the distance is sqrt(32), and atan2(-4, 4) gives
        // -45°. The trigger colliders keep the default radius of 0.5.
        GameObject coin = Obj("Coin", null, new Vector3(-4, 0, 4));
        coin.AddComponent<Collider>().isTrigger = true;
        coin.AddComponent<Coin>().addMoney = 50;
        GameObject pack = Obj("HealthPack", null, new Vector3(-8, 0, 8));
        pack.AddComponent<Collider>().isTrigger = true;
        HealthPack hp = pack.AddComponent<HealthPack>();
        hp.addH = 1000;
        // The health pack adds 1000 and is given the player's Player component directly.
        hp.player = player;
        GameObject gun = Obj("GunPickup", null, new Vector3(-12, 0, 12));
        gun.AddComponent<Collider>().isTrigger = true;
        gunUP up = gun.AddComponent<gunUP>();
        up.Weaponsmag = new[] { rifleIcon };
        up.Weaponsmagshop = new[] { rifleShopIcon };
    }
}
