/*
 * Drives the office hub and the front-end scenes frame by frame, and checks their timing, saved
 * progress and input handling. Hub builds one shared office: a player, an OfficeManager with level
 * caps 17, 13 and 13, the phone, the e-mail overlay, the TV with its level select and the roof
 * door. Tests that use it run one StandIn.Frame before any trigger or click. Run steps a fixed
 * count of fixed-length frames, so each assertion lands at a known elapsed time. Saved rereads
 * pg.dat under dataPath on every access, so each assertion sees what was last written.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public partial class HubTests : World
{
    FPSController player;
    OfficeManager office;
    SmartPhone phone;
    EmailNotif notif;
    tv tv1;
    LevelSelect select;
    door roof;

    string Saved => File.ReadAllText(Path.Combine(dataPath, "pg.dat"));

    static string Scene => StandIn.LoadedScene;

    /// <summary>
    /// Steps n frames of dt seconds; with the default 0.25 s, four frames make one second of game
    /// time.
    /// </summary>
    static void Run(int n, float dt = 0.25f) => StandIn.Frames(n, dt);

    /// <summary>
    /// Each sprite is a distinct object, so Assert.Same can tell which index a component picked.
    /// </summary>
    static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(_ => new Sprite()).ToArray();

    /// <summary>
    /// The door gets a Pivot child and two clips; DoorsAndTheRoofDoor reads the rotation from child
    /// 0 and expects clip 0 on opening and clip 1 on closing.
    /// </summary>
    static door Door(string name)
    {
        door d = Add<door>(name, null, typeof(AudioSource));
        Make("Pivot", parent: d.transform);
        d.doorSounds = new[] { new AudioClip(), new AudioClip() };
        return d;
    }

    /// <summary>
    /// Builds a splash with a 1 s wait and a 2 s fade, and returns its Image child so a test can
    /// watch its alpha and its destruction; levelMan is passed through as given, with null for the
    /// office path.
    /// </summary>
    static Image Splash(Transform levelMan)
    {
        SplashScreen s = Add<SplashScreen>("Splash");
        (s.chillTime, s.fadeTime, s.levelMan) = (1, 2, levelMan);
        return Add<Image>("Image", s.transform);
    }

    /// <summary>
    /// The three maxLevel values are the caps that EmailsAndPhone raises the highest levels to in
    /// order to unlock the later e-mails. Both canvases start disabled and the e-mail view
    /// inactive, so later assertions show only what the code turned on. Unread_icon sits under
    /// Email_button because the tests find it by that path.
    /// </summary>
    void Hub()
    {
        player = Player();
        office = Office();
        (office.maxLevelNM, office.maxLevelS, office.maxLevelCK) = (17, 13, 13);
        phone = Add<SmartPhone>("Smartphone", null, typeof(Canvas));
        phone.tag = "smartphone";
        phone.GetComponent<Canvas>().enabled = false;
        phone.emailSprites = Sprites(4);
        phone.emailView = Add<Image>("Email_view", phone.transform).transform;
        phone.emailView.gameObject.SetActive(false);
        Add<Image>("Unread_icon", Make("Email_button", parent: phone.transform).transform).enabled = false;
        notif = Add<EmailNotif>("Email_canvas", null, typeof(Canvas), typeof(AudioSource));
        notif.tag = "email";
        notif.GetComponent<Canvas>().enabled = false;
        tv1 = Add<tv>("TV");
        (tv1.tag, tv1.id) = ("tv", 1);
        select = Add<LevelSelect>("Level_select", tv1.transform);
        Add<Image>("Level_preview", select.transform);
        Add<Text>("Level_title", select.transform);
        (select.previews, select.titles, select.nextScene) = (Sprites(4), new[] { "L0", "L1", "L2", "L3" }, "World");
        roof = Door("Roof_access");
        roof.roofAccess = true;
    }

    EmailZone Zone(int code)
    {
        EmailZone z = Add<EmailZone>("Zone");
        z.emailCode = code;
        return z;
    }

    /// <summary>
    /// Holds W for exactly one frame and reports whether the player moved; false means movement is
    /// blocked, for example while the phone or the level select has the cursor.
    /// </summary>
    bool Walks()
    {
        Vector3 at = player.transform.position;
        Input.SetKey(KeyCode.W, true);
        StandIn.Frame();
        Input.SetKey(KeyCode.W, false);
        return player.transform.position != at;
    }

    [Fact]
    public void LogoAnimatesThenLoads()
    {
        LogoAnim logo = Add<LogoAnim>("Logo", null, typeof(Image), typeof(AudioSource));
        (logo.frames, logo.frameDuration, logo.Cbeep, logo.Gbeep, logo.nextScene) = (Sprites(69), 0.05f, new AudioClip(), new AudioClip(), "Console");
        Image im = logo.GetComponent<Image>();
        AudioSource audio = logo.GetComponent<AudioSource>();

        // At 0.03 s a frame: after one frame (0.03 s) no sprite is set; after two (0.06 s) frame 0
        // shows with the C beep; at 136 frames (4.08 s) nothing has loaded; two frames later (4.14
        // s) Console is loaded and the G beep is the clip.
        Run(1, 0.03f);
        Assert.Null(im.sprite);
        Run(1, 0.03f);
        Assert.True(im.sprite == logo.frames[0] && audio.isPlaying && audio.clip == logo.Cbeep);
        Run(134, 0.03f);
        Assert.Same(logo.Cbeep, audio.clip);
        Assert.Null(Scene);
        Run(2, 0.03f);
        Assert.Equal(("Console", logo.Gbeep), (Scene, audio.clip));
    }

    [Fact]
    public void FaderFadesHoldsAndMovesOn()
    {
        Image Fader(bool inOnly)
        {
            BasicFader f = Add<BasicFader>("Fader", null, typeof(Image));
            (f.fadeTime, f.holdTime, f.fadeInOnly) = (1, 0.5f, inOnly);
            return f.GetComponent<Image>();
        }
        Image once = Fader(true), both = Fader(false);

        // Both faders run together at 0.25 s a frame with a 1 s fade and a 0.5 s hold. At 0.25 s
        // alpha is 0.75 and the cursor locked; at 1.25 s alpha is 0 and the cursor free; the
        // fade-in-only fader still exists at 1.75 s and is gone at 2 s; the full fader is back at
        // alpha 1 by 3 s and loads Warning one frame later.
        Run(1);
        Assert.Equal((0.75f, CursorLockMode.Locked), (both.color.a, Cursor.lockState));
        Run(4);
        Assert.Equal((0f, CursorLockMode.None), (both.color.a, Cursor.lockState));
        Run(2);
        Assert.True(once);
        Run(1);
        Assert.False(once);
        Run(4);
        Assert.Equal(1f, both.color.a);
        Assert.Null(Scene);
        Run(1);
        Assert.Equal("Warning", Scene);
    }

    [Fact]
    public void SpotlightTurnsToTheMenu()
    {
        SpotlightController s = Add<SpotlightController>("Spot");
        (s.start, s.end, s.duration) = (10, 100, 3);

        // Twelve frames make the full 3 s duration: the yaw reads 90 and no scene is loaded yet;
        // the next frame loads Start_menu.
        Run(12);
        Assert.Equal(90f, s.transform.eulerAngles.y, 2);
        Assert.Null(Scene);
        Run(1);
        Assert.Equal("Start_menu", Scene);
    }

    [Fact]
    public void ContinueAndNewGame()
    {
        StartMenu Menu()
        {
            Make("New_Game_Flag");
            return Add<StartMenu>("Menu");
        }

        // StartGame loads office_4 and removes the flag; NewGame keeps the flag and removes the
        // menu itself.
        Menu().StartGame();
        StandIn.Frame();
        Assert.Equal("office_4", Scene);
        Assert.Null(GameObject.Find("New_Game_Flag"));

        StartMenu menu = Menu();
        menu.NewGame();
        StandIn.Frame();
        Assert.False(menu);
        Assert.NotNull(GameObject.Find("New_Game_Flag"));
    }

    [Fact]
    public void SplashFadesThenStartsOfficeOrWorld()
    {
        // highestLevelS is set first so that the save written as the splash leaves can be checked
        // for it. At 0.5 s a frame, alpha is 0.5 at 2.5 s, and by 4 s the splash is destroyed and
        // its static created flag cleared.
        Office().highestLevelS = 4;
        Image image = Splash(null);

        Run(5, 0.5f);
        Assert.Equal(0.5f, image.color.a);
        Run(3, 0.5f);
        Assert.False(image || SplashScreen.created);
        Assert.Contains("\"highestLevelS\":4", Saved);

        // Given a level-manager prefab, the splash spawns it; after 6 s exactly one object carries
        // the level_manager tag.
        image = Splash(StandIn.Prefab(Make("Level_Manager", "level_manager")).transform);
        Run(12, 0.5f);
        Assert.False(image);
        Assert.Single(GameObject.FindGameObjectsWithTag("level_manager"));
    }

    [Fact]
    public void NewGameFlagResetsProgress()
    {
        // Seeds a save with full progress, so the reset shows in both the OfficeManager fields and
        // the rewritten file.
        Directory.CreateDirectory(dataPath);
        File.WriteAllText(Path.Combine(dataPath, "pg.dat"), "{\"latestEmail\":4,\"highestLevelNM\":17,\"highestLevelS\":13,\"highestLevelCK\":13,\"roofAccess\":true}");
        Hub();
        Make("New_Game_Flag");
        Splash(null);
        Run(8, 0.5f);
        Assert.Equal((0, 0, 0, 0, false, -1), (office.latestEmail, office.highestLevelNM, office.highestLevelS, office.highestLevelCK, office.roofAccess, phone.activeEmail));
        Assert.Null(GameObject.Find("New_Game_Flag"));
        Assert.True(tv1.locked && roof.locked);
        // With no digit 1 to 9 and no true left in the file, every counter went to zero and roof
        // access to false.
        Assert.DoesNotMatch("[1-9]|true", Saved);
    }

    [Fact]
    public void EmailsAndPhone()
    {
        Hub();
        StandIn.Frame();
        Image unread = phone.transform.Find("Email_button/Unread_icon").GetComponent<Image>();
        Canvas overlay = notif.GetComponent<Canvas>(), home = phone.GetComponent<Canvas>();
        AudioSource ding = notif.GetComponent<AudioSource>();
        GameObject view = phone.emailView.gameObject;
        // Before any e-mail has arrived, asking to show one leaves the view closed.
        phone.ShowEmail();
        Assert.False(view.activeSelf);

        EmailZone first = Zone(0);
        Enter(first, player);
        Assert.Equal((1, 0), (office.latestEmail, phone.activeEmail));
        Assert.True(overlay.enabled && unread.enabled && ding.isPlaying && !tv1.locked);
        Assert.Contains("\"latestEmail\":1", Saved);
        // Clearing isPlaying makes a second ding detectable: re-entering zone 0 neither advances
        // latestEmail nor rings.
        ding.isPlaying = false;
        Enter(first, player);
        Assert.Equal((1, false), (office.latestEmail, ding.isPlaying));

        // A later zone sends its e-mail only once the earlier world is finished. The first entry
        // leaves latestEmail at code; after the highest levels reach the caps (NM 17 for code 1,
        // then S 13 for code 2, then CK 13 for code 3), the second entry advances it to code + 1.
        // The fourth e-mail grants roof access and unlocks the roof door.
        for (int code = 1; code <= 3; code++)
        {
            Enter(Zone(code), player);
            Assert.Equal(code, office.latestEmail);
            (office.highestLevelNM, office.highestLevelS, office.highestLevelCK) = (17, code > 1 ? 13 : 0, code > 2 ? 13 : 0);
            Enter(Zone(code), player);
            Assert.Equal(code + 1, office.latestEmail);
        }
        Assert.True(office.roofAccess && !roof.locked);

        Press(KeyCode.E);
        Assert.Equal((true, CursorLockMode.None, false), (home.enabled, Cursor.lockState, Walks()));
        // With four e-mails the view opens on the newest, sprite 3, and clears both the unread
        // icon and the overlay; Next wraps to 0 and Previous wraps back to 3.
        phone.ShowEmail();
        Image shown = view.GetComponent<Image>();
        Assert.Same(phone.emailSprites[3], shown.sprite);
        Assert.False(unread.enabled || overlay.enabled);
        phone.NextEmail();
        Assert.Same(phone.emailSprites[0], shown.sprite);
        phone.PreviousEmail();
        Assert.Same(phone.emailSprites[3], shown.sprite);
        Press(KeyCode.X);
        Assert.False(view.activeSelf);
        Press(KeyCode.E);
        Assert.Equal((false, CursorLockMode.Locked, true), (home.enabled, Cursor.lockState, Walks()));

        // Leaving for the menu removes the player and resets FPSController.created.
        phone.ExitToMenu();
        StandIn.Frame();
        Assert.Equal("Start_menu", Scene);
        Assert.Null(GameObject.FindWithTag("player"));
        Assert.False(FPSController.created);
    }

    [Fact]
    public void TvLevelSelect()
    {
        Hub();
        StandIn.Frame();
        // A click on the locked TV does nothing; after e-mail 0 unlocks it, a click is still
        // ignored while the phone is open.
        Enter(tv1, player);
        Click();
        Assert.False(LevelSelect.engaged);
        Enter(Zone(0), player);
        Press(KeyCode.E);
        Click();
        Assert.False(LevelSelect.engaged);
        Press(KeyCode.E);

        Transform cam = player.transform.Find("Camera");
        Image preview = select.transform.Find("Level_preview").GetComponent<Image>();
        Text title = select.transform.Find("Level_title").GetComponent<Text>();
        (office.highestLevelNM, office.highestLevelS, office.highestLevelCK) = (1, 2, 3);
        foreach ((string g, int top, float yaw) in new[] { ("NM", 1, 90f), ("S", 2, 90f), ("CK", 3, 180f) })
        {
            select.g_id = g;
            Click();
            Assert.Equal((true, CursorLockMode.None, yaw), (LevelSelect.engaged, Cursor.lockState, cam.eulerAngles.y));
            select.PreviousLevel();
            Assert.Equal(("L" + top, select.previews[top]), (title.text, preview.sprite));
            select.NextLevel();
            Assert.Equal(("L0", select.previews[0]), (title.text, preview.sprite));
        }
        Assert.False(Walks());
        Press(KeyCode.Escape);
        Assert.Equal((false, CursorLockMode.Locked, true), (LevelSelect.engaged, Cursor.lockState, Walks()));

        // g_id is still CK from the loop, so Next moves from 0 to 1, and EnterLevel stores 1 and
        // the player's position before loading World.
        Click();
        select.NextLevel();
        select.EnterLevel();
        StandIn.Frame();
        Assert.Equal((1, player.transform.position, "World"), (office.selectedLevel, office.playerPos, Scene));
    }

    [Fact]
    public void DoorsAndTheRoofDoor()
    {
        FPSController p = Player();
        OfficeManager office = Office();
        door d = Door("Door"), top = Door("Roof_access");
        top.roofAccess = true;
        AudioSource audio = d.GetComponent<AudioSource>();
        StandIn.Frame();

        // Opening swings the pivot child to z 270 and plays clip 0; closing plays clip 1.
        Enter(d, p);
        Click();
        Assert.True(d.open && audio.isPlaying && audio.clip == d.doorSounds[0]);
        Assert.Equal(270f, d.transform.GetChild(0).localEulerAngles.z, 2);
        Click();
        Assert.False(d.open);
        Assert.Same(d.doorSounds[1], audio.clip);
        Exit(d, p);

        // The roof door stays locked until OfficeManager.roofAccess is set, and a click while
        // locked still plays a sound. With access, the first click only unlocks and the second
        // opens.
        Enter(top, p);
        Click();
        Assert.True(top.locked && !top.open && top.GetComponent<AudioSource>().isPlaying);
        office.roofAccess = true;
        Click();
        Assert.False(top.locked || top.open);
        Click();
        Assert.True(top.open);
    }

    [Fact]
    public void ElevatorCallsAndCarries()
    {
        // The lift starts at height 5 and moves 4 units a second, so one 0.25 s frame brings it to
        // 4.
        elevator lift = Add<elevator>("Lift", null, typeof(Animator), typeof(AudioSource));
        (lift.tag, lift.transform.position, lift.moveSpeed, lift.doorHoldTime) = ("elevator", Vector3.up * 5, 4, 0.5f);
        lift.doors = Enumerable.Range(0, 5).Select(i => Add<Animator>("Door").transform).ToArray();
        FPSController p = Player();
        // Lit treats mats[1] in material slot 0 as the lit state; both buttons start with the same
        // two-material array.
        button Button(string id, bool inside)
        {
            button b = Add<button>("Button", null, typeof(MeshRenderer), typeof(AudioSource));
            (b.tag, b.transform.position, b.id, b.insideButton, b.rayLength, b.buttonRadius) = ("button", new Vector3(0, 0.75f, 1), id, inside, 0.1f, 0.2f);
            b.GetComponent<MeshRenderer>().sharedMaterials = b.mats = Mats(2);
            return b;
        }
        bool Lit(button b) => b.GetComponent<MeshRenderer>().sharedMaterials[0] == b.mats[1];
        // Steps up to 20 frames until the lift reports OPEN, so the exact arrival frame need not
        // be known.
        void Arrive() { for (int i = 0; i < 20 && lift.state != elevator.LiftStates.OPEN; i++) Run(1); }
        button call = Button("0", false), inner = Button("8", true);
        Animator anim = lift.GetComponent<Animator>(), floor0 = lift.doors[0].GetComponent<Animator>();
        StandIn.Frame();

        Enter(call, p);
        Click();
        Assert.True(Lit(call) && call.GetComponent<AudioSource>().isPlaying);
        Run(1);
        Assert.Equal(4f, lift.transform.position.y);
        Exit(call, p);
        Enter(inner, p);
        // The inside button for 8 is pressed while the lift is already called to 0, and
        // destinationHeight stays 0: the earlier call is served first.
        Click();
        Assert.True(Lit(inner) && lift.destinationHeight == 0);
        Arrive();
        Assert.Equal((0f, 0f), (lift.transform.position.y, p.transform.position.y));
        // Three frames after arrival, the lift's and floor 0's door animators have each received
        // Door_open. Two frames later Door_close follows, both buttons go dark and the lift is
        // back in CHILL.
        Run(3);
        Assert.Equal(new[] { "Door_open", "Door_open" }, anim.triggers.Concat(floor0.triggers));
        Assert.True(lift.GetComponent<AudioSource>().isPlaying);
        Run(2);
        Assert.Equal(new[] { "Door_open", "Door_close" }, anim.triggers);
        Assert.Equal(anim.triggers, floor0.triggers);
        Assert.False(Lit(call) || Lit(inner) || lift.state != elevator.LiftStates.CHILL);

        // A new click on the inside button takes the lift and the player to 8, where the door at
        // index 2 opens.
        Click();
        Arrive();
        Assert.Equal((8f, 8f), (lift.transform.position.y, p.transform.position.y));
        Run(1);
        Assert.Equal(new[] { "Door_open" }, lift.doors[2].GetComponent<Animator>().triggers);
    }
}
