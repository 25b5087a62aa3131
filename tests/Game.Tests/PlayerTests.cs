/*
 * Exercises the first-person player and the menus around it: walking, turning, pitch limits,
 * jumping, locks, special movement modes, the pause menu, returning to the office, the intro and
 * outro panels and the credits trigger. Ready sets the step rate, turn, jump, zip and altered
 * speeds, and the expected numbers follow from these; the end of the movement-mode test confirms
 * walk speed 2 and sprint speed 6. Hold keeps keys down for ten 0.1 s frames, which is one second,
 * so walking moves 2 units and sprinting 6. Mouse X input of 18 at turnSpeed 5 turns the view 90°.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : World
{
    FPSController p;
    /// <summary>
    /// The camera child is looked up by name on each access, as are the position, body and audio
    /// below.
    /// </summary>
    Transform cam => p.transform.Find("Camera");
    Vector3 at => p.transform.position;
    Rigidbody rb => p.GetComponent<Rigidbody>();
    AudioSource audio => p.GetComponent<AudioSource>();

    void Ready()
    {
        p = Player();
        p.stepRate = .25f; p.turnSpeed = 5; p.jumpFloat = 4; p.zipSpeed = 3; p.alteredSpeed = 1;
    }

    /// <summary>
    /// Compares positions to within a thousandth, since integrated movement is not exact.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 1e-3f, $"{e} != {a}");

    /// <summary>
    /// Presses every key, runs ten 0.1 s frames and then releases them, giving one second of held
    /// input.
    /// </summary>
    static void Hold(params KeyCode[] keys)
    {
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        StandIn.Frames(10, .1f);
        foreach (KeyCode k in keys) Input.SetKey(k, false);
    }

    /// <summary>
    /// Sets the axis afresh before each of the n frames.
    /// </summary>
    static void Mouse(string axis, float v, int n = 1)
    {
        for (int i = 0; i < n; i++) { Input.SetAxis(axis, v); StandIn.Frame(); }
    }

    /// <summary>
    /// True if one second of W changes the player's position; this tells a locked player from a
    /// free one.
    /// </summary>
    bool Moves()
    {
        Vector3 was = at;
        Hold(KeyCode.W);
        return at != was;
    }

    static float Y(Component c, string child) => c.transform.Find(child).localPosition.y;

    [Fact]
    public void ThePlayerWalksWhereTheCameraLooksToTheSoundOfSteps()
    {
        Ready();
        StandIn.Frame();
        Mouse("Mouse X", 18);
        Mouse("Mouse Y", 4);
        var heard = new List<AudioClip>();
        Input.SetKey(KeyCode.W, true);
        // audio.isPlaying is cleared before each frame, so only sounds started in that frame are
        // recorded.
        for (int i = 0; i < 10; i++) { audio.isPlaying = false; StandIn.Frame(.1f); if (audio.isPlaying) heard.Add(audio.clip); }

        // After the 90° turn, forward is world +x, so one second at speed 2 gives (2, 0, 0); the
        // pitch from Mouse Y leaves the movement flat.
        Near(new Vector3(2, 0, 0), at);
        // Three steps are heard, alternating between the two grass clips and starting with the
        // second.
        Assert.Equal(new[] { p.grassSteps[1], p.grassSteps[0], p.grassSteps[1] }, heard);
    }

    [Fact]
    public void SBacksAAndDSidestepAndShiftSprints()
    {
        Ready();
        StandIn.Frame();
        Hold(KeyCode.S);
        Near(new Vector3(0, 0, -2), at);
        Hold(KeyCode.A);
        Near(new Vector3(-2, 0, -2), at);
        Hold(KeyCode.D, KeyCode.LeftShift);
        // Sprinting sideways covers 6 units in the second, from x = -2 to 4.
        Near(new Vector3(4, 0, -2), at);
    }

    [Fact]
    public void ThePitchIsHeldWithinMaxAngle()
    {
        Ready();
        StandIn.Frame();
        Mouse("Mouse Y", 1, 30);
        // Thirty frames of upward input pitch past the limit but stop at 80° up, read as 280;
        // downward input stops at 80°.
        Assert.Equal(280, cam.eulerAngles.x, 2);
        Mouse("Mouse Y", -1, 60);
        Assert.Equal(80, cam.eulerAngles.x, 2);
    }

    [Fact]
    public void SpaceJumpsAgainOnlyAfterACollision()
    {
        Ready();
        StandIn.Frame();
        Press(KeyCode.Space);
        // A jump sets the upward velocity to jumpFloat.
        Assert.Equal(Vector3.up * 4, rb.velocity);
        rb.velocity = Vector3.zero;
        Press(KeyCode.Space);
        // A second jump is ignored until the player collides with something.
        Assert.Equal(Vector3.zero, rb.velocity);
        Collide(p, Make("Ground", "Untagged", null, typeof(BoxCollider)).transform);
        Press(KeyCode.Space);
        Assert.Equal(Vector3.up * 4, rb.velocity);
    }

    [Fact]
    public void LocksLeaveLookingOrNothingAndUnlockingGivesBackTheStateBefore()
    {
        Ready();
        StandIn.Frame();
        // Under the movement-only lock the view still turns to 90°, but W does nothing.
        p.LockMovement(true);
        Mouse("Mouse X", 18);
        Assert.False(Moves());
        Assert.Equal(90, cam.eulerAngles.y, 2);
        p.LockMovementAndRotation(true);
        Mouse("Mouse X", 18);
        Assert.Equal(90, cam.eulerAngles.y, 2);
        // Releasing the full lock restores the movement-only lock, so the view turns again to 180°
        // while walking stays blocked.
        p.LockMovementAndRotation(false);
        Mouse("Mouse X", 18);
        Assert.False(Moves());
        Assert.Equal(180, cam.eulerAngles.y, 2);
    }

    [Fact]
    public void BoatLevitationZipSlideAndAlteredMovement()
    {
        Ready();
        StandIn.Frame();
        p.transform.position = Vector3.up * 3;
        // Height is held at 3 even after an upward nudge, and the player ends at x 1, z 2.
        p.LockHeight(true, 1, 2);
        p.transform.position += Vector3.up;
        StandIn.Frames(10, .1f);
        Near(new Vector3(1, 3, 2), at);
        // Levitate raises the player 3 units over the second and makes the body kinematic.
        p.Levitate(3);
        StandIn.Frames(10, .1f);
        Near(new Vector3(1, 6, 2), at);
        Assert.True(rb.isKinematic);
        // At zipSpeed 3 the zip moves the player 3 units along +x in one second.
        p.ZipLine(Vector3.right);
        StandIn.Frames(10, .1f);
        Near(new Vector3(4, 6, 2), at);
        // Slidey movement walks 2 units with no footstep sound and leaves the body non-kinematic.
        p.SetSlideyMovement();
        Hold(KeyCode.W);
        Near(new Vector3(4, 6, 4), at);
        Assert.False(rb.isKinematic || audio.isPlaying);
        p.ZipLine(Vector3.right);
        // Normal movement ends the pending zip, and in the altered state the player moves 1 unit
        // in the second despite Shift, with footsteps.
        p.SetNormalMovement();
        p.AlteredState(true);
        Hold(KeyCode.W, KeyCode.LeftShift);
        Near(new Vector3(4, 6, 5), at);
        Assert.True(audio.isPlaying && !rb.isKinematic);
        // Leaving the altered state restores walk speed 2 and sprint speed 6.
        p.AlteredState(false);
        Assert.Equal((2f, 6f), (p.speed, p.sprintSpeed));
    }

    /// <summary>
    /// Builds a hidden pause canvas with a main page at x 0 and a help page 800 to the right; at
    /// 1600 per second, three quarter-second frames are enough for either page to finish sliding.
    /// </summary>
    PauseUI Pause()
    {
        GameObject g = Make("PauseUI", "Untagged", null, typeof(Canvas), typeof(PauseUI));
        g.GetComponent<Canvas>().enabled = false;
        Make("Pause_Main", parent: g.transform);
        Make("Pause_Help", parent: g.transform).transform.localPosition = Vector3.right * 800;
        g.GetComponent<PauseUI>().scrollSpeed = 1600;
        return g.GetComponent<PauseUI>();
    }

    (float, float) Pages(PauseUI ui) => (ui.transform.Find("Pause_Main").localPosition.x, ui.transform.Find("Pause_Help").localPosition.x);

    [Fact]
    public void EscapePausesTheHelpPageSlidesAndEscapeResumes()
    {
        Ready();
        PauseUI ui = Pause();
        StandIn.Frame();
        Press(KeyCode.Escape);
        // Escape shows the menu, sets the static paused flag, freezes the body and frees the
        // cursor.
        Assert.True(ui.GetComponent<Canvas>().enabled && PauseUI.paused && rb.isKinematic);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.False(Moves());
        ui.ShowHelpMenu();
        StandIn.Frames(3, .25f);
        Assert.Equal((-800f, 0f), Pages(ui));
        ui.ShowPauseMenu();
        StandIn.Frames(3, .25f);
        Assert.Equal((0f, 800f), Pages(ui));
        ui.ShowHelpMenu();
        StandIn.Frames(3, .25f);
        Press(KeyCode.Escape);
        Assert.False(ui.GetComponent<Canvas>().enabled || PauseUI.paused || rb.isKinematic);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Resuming from the help page puts both pages back at their starting x.
        Assert.Equal((0f, 800f), Pages(ui));
        Assert.True(Moves());
    }

    /// <summary>
    /// Sets up the player, an office whose return position is (1, 2, 3), a held equip and all four
    /// created flags, so tests can check that going back to the office clears them.
    /// </summary>
    OfficeManager Hub()
    {
        Ready();
        OfficeManager office = Office();
        office.playerPos = new Vector3(1, 2, 3);
        Make("Mouse", "equip", p.transform);
        LevelManagerNM.created = LevelManagerS.created = LevelManagerCK.created = SplashScreen.created = true;
        return office;
    }

    /// <summary>
    /// The return must load office_4, place the player at the office position, remove every equip
    /// and the given level manager, and clear the created flags.
    /// </summary>
    void AssertBackInTheOffice(GameObject levelManager)
    {
        Assert.Equal("office_4", StandIn.LoadedScene);
        Assert.Equal(new Vector3(1, 2, 3), at);
        Assert.True(GameObject.FindWithTag("equip") == null && levelManager == null);
        Assert.False(LevelManagerNM.created || LevelManagerS.created || LevelManagerCK.created || SplashScreen.created);
    }

    [Fact]
    public void SaveAndExitPutsThePlayerBackInTheOfficeAndSaves()
    {
        Hub();
        Make("Torch", "equip");
        GameObject lm = Make("Level_Manager", "level_manager");
        PauseUI ui = Pause();
        StandIn.Frame();
        p.transform.eulerAngles = Vector3.up * 40;
        cam.eulerAngles = new Vector3(10, 40, 0);
        cam.localPosition = Vector3.zero;
        Press(KeyCode.Escape);
        // Gravity is bent here so the return can be seen resetting it to 9.81 downward.
        Physics.gravity = Vector3.up * 10;
        ui.SaveAndExit();
        StandIn.Frame();

        AssertBackInTheOffice(lm);
        Assert.Equal((new Vector3(0, -9.81f, 0), false), (Physics.gravity, rb.isKinematic));
        // Player and camera rotations are zeroed, and the camera is put back 0.75 above the
        // player.
        Assert.Equal((Vector3.zero, Vector3.zero, Vector3.up * .75f), (p.transform.eulerAngles, cam.eulerAngles, cam.localPosition));
        Assert.True(File.Exists(Path.Combine(dataPath, "pg.dat")) && !PauseUI.paused);
    }

    [Fact]
    public void TheIntroPanelRisesAndQSendsItDownAndBack()
    {
        var intro = Make("IntroUI", "intro", null, typeof(IntroUI)).GetComponent<IntroUI>();
        intro.moveSpeed = 450;
        float y() => intro.transform.localPosition.y;
        StandIn.Frame(.25f);
        // At 450 per second, a quarter second raises the panel from -450 by 112.5 to -337.5; five
        // more frames stop it at 0.
        Assert.Equal(-337.5f, y());
        StandIn.Frames(5, .25f);
        Assert.Equal(0f, y());
        // Each Q tap flips the panel, first down to -450 and then back up to 0.
        foreach (float end in new[] { -450f, 0f })
        {
            Input.SetKey(KeyCode.Q, true);
            StandIn.Frame();
            Input.SetKey(KeyCode.Q, false);
            StandIn.Frames(6, .25f);
            Assert.Equal(end, y());
        }
    }

    [Theory]
    [InlineData("CK", 1, 0, 0)]
    [InlineData("S", 0, 1, 0)]
    [InlineData("NM", 0, 0, 1)]
    public void AFoundBugIsReportedWithAScreenshotAndFStartsTheNextLevel(string world, int ck, int s, int nm)
    {
        Ready();
        OfficeManager office = Office();
        Transform intro = StandIn.Prefab(Make("IntroUI", "intro")).transform, outro = StandIn.Prefab(Outro().gameObject).transform;
        Transform[] intros = { intro, intro }, outros = { outro, outro };
        GameObject lm = Make("Level_Manager", "level_manager");
        // Each world gets its own level manager with two intro and two outro prefabs; in the NM
        // case the outro is built when the tutorial scene loads instead.
        if (world == "CK") { var m = lm.AddComponent<LevelManagerCK>(); m.introUI = intros; m.outroUI = outros; }
        if (world == "S") { var m = lm.AddComponent<LevelManagerS>(); m.introUI = intros; m.outroUI = outros; m.equips = new[] { StandIn.Prefab(Make("Mouse", "equip")).transform }; }
        if (world == "NM") { lm.AddComponent<LevelManagerNM>(); StandIn.Scene("tutorial", () => Outro()); }
        StandIn.Frames(2);
        OutroUI o = GameObject.FindWithTag("outro").GetComponent<OutroUI>();
        Transform screeny = o.transform.Find("Bug_Report/Screeny");

        o.NotifyBugFound();
        Assert.True(Reported(o) && o.GetComponent<AudioSource>().isPlaying);
        Press(KeyCode.F);
        Assert.Equal(-450, Y(o, "Notification_A"));
        Assert.True(screeny.GetComponent<AudioSource>().isPlaying);
        Texture shot = screeny.GetComponent<Image>().sprite.texture;
        // The screenshot shown in the report is 1600 × 900.
        Assert.Equal((1600, 900), (shot.width, shot.height));
        StandIn.Frames(4, .25f);
        // One second after F the report panel has risen to 0, and the player stays frozen while it
        // shows.
        Assert.Equal(0, Y(o, "Bug_Report"));
        Assert.False(Moves() || !rb.isKinematic);
        Press(KeyCode.F);
        // The second F selects level 1 and raises only the played world's highest level to 1.
        Assert.Equal((1, ck, s, nm), (office.selectedLevel, office.highestLevelCK, office.highestLevelS, office.highestLevelNM));
    }

    [Fact]
    public void BeforeAnyBugFShowsNoticeBWhichFadesHidesAndTurnsOpaque()
    {
        OutroUI o = Outro();
        Image b = o.transform.Find("Notification_B").GetComponent<Image>();
        StandIn.Frame();
        Press(KeyCode.F);
        // Without a found bug, F raises notice B instead.
        Assert.Equal(0, Y(o, "Notification_B"));
        StandIn.Frames(5, .25f);
        // After 1.25 s notice B has faded to half opacity; 1.75 s later it is hidden at -450 and
        // its alpha is reset to 0.9.
        Assert.Equal(.5f, b.color.a, 3);
        StandIn.Frames(7, .25f);
        Assert.Equal(-450, Y(o, "Notification_B"));
        Assert.Equal(.9f, b.color.a);
    }

    [Fact]
    public void TheCreditTriggerFadesToCreditsThatScrollBackToTheOffice()
    {
        Hub();
        GameObject lm = Make("Level_Manager", "level_manager");
        // The level manager is kept across the scene load so the trip back to the office can be
        // seen destroying it.
        Object.DontDestroyOnLoad(lm);
        var t = Make("CreditTrigger", "Untagged", null, typeof(BoxCollider), typeof(CreditTrigger)).GetComponent<CreditTrigger>();
        t.fadeTime = 1;
        t.creditsScene = "credits";
        Image bg = Make("Fade", "Untagged", Make("Canvas", parent: t.transform).transform, typeof(Image)).GetComponent<Image>();
        StandIn.Scene("credits", () => Make("Credits", "Untagged", null, typeof(Credits)).GetComponent<Credits>().speed = 250);
        StandIn.Frame();
        Enter(t, p);
        StandIn.Frames(2, .25f);
        // With fadeTime 1, half a second fades the screen to half-opaque black and one second to
        // opaque; the equip survives until the credits scene loads on the next frame.
        Assert.Equal(new Color(0, 0, 0, .5f), bg.color);
        StandIn.Frames(2, .25f);
        Assert.Equal(1, bg.color.a, 3);
        Assert.NotNull(GameObject.FindWithTag("equip"));
        StandIn.Frame(.25f);
        Assert.Equal("credits", StandIn.LoadedScene);
        Assert.Null(GameObject.FindWithTag("equip"));

        StandIn.Frame(.25f);
        // At speed 250 the credits move 62.5 in a quarter second, while the player stays frozen.
        Assert.Equal(62.5f, GameObject.Find("Credits").transform.localPosition.y);
        Assert.False(Moves() || !rb.isKinematic);
        // An equip picked up during the credits must also be gone after the return.
        Make("Torch", "equip", p.transform);
        StandIn.Frames(8, .25f);
        AssertBackInTheOffice(lm);
        Assert.True(Moves());
    }
}
