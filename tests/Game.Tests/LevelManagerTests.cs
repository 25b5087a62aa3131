/*
 * Checks how each world's level manager starts and advances levels from the office's selection.
 * Rows lists, per world and in order, what each reachable level must look like; a row's index is
 * the office's selectedLevel, while L.n is the manager's curLevel, which can skip numbers. Enter
 * builds the office, the player and one world's scenes, loads the world scene and finds the
 * manager by tag; Check compares the live scene with a row, and Chain advances through a whole
 * world. The NM and CK managers are prefabs spawned by a splash, while the S manager is placed in
 * its scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelManagerTests : World
{
    // A level as its manager starts it: player place, camera yaw (world), held equipment, drift per second, camera height.
    public record L(int n, float x, float y, float z, float yaw, string held = "", float dx = 0, float dz = 0, float camY = .75f, string panels = null);

    /// <summary>
    /// NaN in a row field makes Check skip that comparison.
    /// </summary>
    const float N = float.NaN;

    /// <summary>
    /// NM has no rows for levels 5, 6, 14 and 15, and CK none for 5, so NM index 5 starts level 7.
    /// dx and dz are drift per second, held lists the equipment names under player and camera, and
    /// panels replaces the default intro and outro pair.
    /// </summary>
    static readonly Dictionary<string, L[]> Rows = new()
    {
        ["NM"] = new L[]
        {
            new(0, 0, 2, 0, 0), new(1, -50, 11, -36, 45, "equip1"), new(2, 62, 11, -23, 155, "equip2"),
            new(3, 51.6f, 11, -59, -81, "equip3"), new(4, -.6f, 11, -78, 0, "equip4"), new(7, -81.6f, 10.9f, -27.4f, -46.7f),
            new(8, 0, 1.5f, -23.75f, 0), new(9, 0, 1, 0, 180), new(10, 4.06f, 10.95f, -87.01f, 23),
            new(11, 94, 10.9f, -84.2f, N, "equip11"), new(12, -5.72f, 10.95f, -86.9f, 86), new(13, 49.9f, 10.95f, -25.85f, -39, "equip13"),
            new(16, 20.2f, 10.95f, -75.68f, 195, "equip16"), new(17, 1.29f, 2.4f, -188, -90, "equip17", -1, panels: "intro17"),
        },
        ["S"] = new L[]
        {
            new(0, 219, 4.5f, -234.31f, 0, "equip0", 0, .5f), new(1, 179, 8.5f, -224.9f, -32.7f, "equip0", -.27f, .42f),
            new(2, 228.4f, 4.5f, -130.2f, -106.5f, "equip0 equip2", -.5f), new(3, N, 0, 0, N, "equip0"),
            new(4, 130.5f, 4.5f, -145, -90, "equip0", -.45f, -.2f), new(5, 166.94f, 4.809f, -79.5f, 47),
            new(6, 5, 4.8f, -224.8f, -90, camY: 0), new(7, -5.45f, 4.8f, -224.7f, -90, camY: 0), new(8, -16.2f, 4.8f, -224.7f, -90, camY: N),
            new(9, -8, 4.8f, -141, 0), new(10, -74.6f, 22.7f, -132.3f, -90, "equip10", camY: 0), new(11, -114, 5.7f, 9.7f, -90),
            new(12, -81.2f, 5.2f, 126.3f, -147), new(13, 77, 5.2f, 69, 180, panels: "intro13"),
        },
        ["CK"] = new L[]
        {
            new(0, 1.68f, 11.5f, -45.3f, 0), new(1, 1.68f, 10.9f, -13.6f, 0), new(2, 18.3f, 27.7f, 30.2f, 0), new(3, 75.7f, 20.6f, 86.8f, -90),
            new(4, 32, 20.8f, 119.8f, -90), new(6, -111, 6.9f, 74.9f, 180), new(7, -143, 10.75f, 179, 125), new(8, -198, 16.1f, 20, 153),
            new(9, -169, 16, -49, 0), new(10, -128, 16, -52, 112), new(11, -61.5f, 10.2f, -94, 101), new(12, 2, 10.2f, -95.5f, 163),
            new(13, 67.8f, 25.9f, -108.7f, 7.8f, panels: "intro13"),
        },
    };

    /// <summary>
    /// One theory case per row, as (world, index): 14 for NM, 14 for S and 13 for CK.
    /// </summary>
    public static IEnumerable<object[]> Starts() => Rows.SelectMany(w => w.Value.Select((l, k) => new object[] { w.Key, k }));

    OfficeManager office;
    FPSController player;
    GameObject man;
    System.Type snowHelper = typeof(LevelHelperS);

    static Transform Pf(GameObject g, string name) { g.name = name; return StandIn.Prefab(g).transform; }

    /// <summary>
    /// Makes n prefabs named tag0, tag1 and so on. make may return a custom object for an index, or
    /// null to fall back; outro slots fall back to a real OutroUI.
    /// </summary>
    static Transform[] Set(string tag, int n, System.Func<int, GameObject> make = null) =>
        Enumerable.Range(0, n).Select(i => Pf(make?.Invoke(i) ?? (tag == "outro" ? Outro().gameObject : Make("", tag)), tag + i)).ToArray();

    /// <summary>
    /// Scenes that call this provide their own intro and outro for level i.
    /// </summary>
    static void Panels(int i) { Make("intro" + i, "intro"); Outro().name = "outro" + i; }

    static void Off<T>(GameObject g) where T : Behaviour => g.GetComponent<T>().enabled = false;

    static T Get<T>(string tag) => GameObject.FindWithTag(tag).GetComponent<T>();

    static IEnumerable<T> Every<T>(string tag) => GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<T>());

    static string Names(IEnumerable<Component> cs) => string.Join(" ", cs.Select(c => c.name.Replace("(Clone)", "")));

    /// <summary>
    /// Positions and directions match within 0.1 units; the message shows both vectors.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < .1f, $"{a} != {b}");

    static void Splash(Transform levelMan)
    {
        GameObject s = Make("Splash", "Untagged", null, typeof(SplashScreen));
        s.GetComponent<SplashScreen>().levelMan = levelMan;
        Make("Image", "Untagged", s.transform, typeof(Image));
    }

    /// <summary>
    /// selectedLevel is set before the world scene loads, so the manager can read it while
    /// starting; five frames give the splash and the manager time to run.
    /// </summary>
    void Enter(string world, int k)
    {
        office = Office();
        player = Player(5);
        office.selectedLevel = k;
        if (world == "NM") NM(); else if (world == "S") S(); else CK();
        SceneManager.LoadScene(world == "NM" ? "Plantation" : world == "S" ? "Snow_field" : "CK_world");
        StandIn.Frames(5);
        man = GameObject.FindWithTag("level_manager");
    }

    void NM()
    {
        var m = Make("", "level_manager", null, typeof(LevelManagerNM)).GetComponent<LevelManagerNM>();
        (m.introUI, m.outroUI) = (Set("intro", 18), Set("outro", 18));
        // Equip 2 carries a Hand and a renderer, and equip 3 a Screen with a Metal_Status text;
        // the level 2 and 3 checks expect these wired to the basket, apples and nuggets.
        m.equips = Set("equip", 18, i => i == 2 ? Make("", "equip", null, typeof(MeshRenderer), typeof(Hand)) : i == 3 ? Make("", "equip") : null);
        Make("Metal_Status", "Untagged", Make("Screen", parent: m.equips[3]).transform, typeof(Text));
        (m.skyDark, m.skyLight, m.slideyMat, m.noSlidey) = (new Material(), new Material(), new PhysicMaterial(), new PhysicMaterial());
        Transform prefab = Pf(m.gameObject, "Level_Manager_NM");
        // tutorial, Cavern and Rock_slide supply the panels for levels 0, 8 and 9; Plantation
        // holds the splash that spawns the manager and the objects that the per-level checks
        // toggle.
        StandIn.Scene("tutorial", () => Panels(0));
        StandIn.Scene("Cavern", () => Panels(8));
        StandIn.Scene("Rock_slide", () => Panels(9));
        StandIn.Scene("Plantation", () =>
        {
            Splash(prefab);
            // A fog of .05 sets the scene's starting value, so the .01 seen from level 9 on must
            // come from the manager.
            RenderSettings.fogDensity = .05f;
            Make("Basket", "basket", null, typeof(Basket));
            for (int i = 0; i < 2; i++) { Make("Apple", "apple", null, typeof(Apple)); Make("Nugget", "nugget", null, typeof(GoldNugget)); }
            Make("Sparks", "Untagged", Make("Tree", "money_tree").transform, typeof(ParticleSystem));
            Off<Box>(Make("Box", "box", null, typeof(Box)));
            Off<Dust>(Make("Dust", "corn_dust", null, typeof(Dust)));
            Make("Counter", "frame_counter");
            Off<Torch>(Make("Torch", "torch", null, typeof(Torch)));
            Make("Sun", "Sun", null, typeof(Light), typeof(LensFlare));
            Off<Stump>(Make("Chop", "Untagged", Make("Stump", "stump").transform, typeof(Stump)));
        });
    }

    void S()
    {
        player.transform.Find("Camera").gameObject.AddComponent<PostProcessingBehaviour>();
        Transform[] intro = Set("intro", 14), outro = Set("outro", 14);
        // Flashlights (2, 10) are removed as the camera's first child, not by tag; 8 holds the level's bug report.
        Transform[] equips = Set("equip", 14, i => i == 8 ? Outro().gameObject : i % 8 == 2 ? Make("") : null);
        equips[8].name = "outro8";
        (Material dark, Transform bird) = (new Material(), Pf(Make(""), "bird"));
        StandIn.Scene("Mystery_lake", () => Panels(3));
        StandIn.Scene("Snow_field", () =>
        {
            var m = Make("Level_Manager_S", "level_manager", null, typeof(LevelManagerS)).GetComponent<LevelManagerS>();
            (m.introUI, m.outroUI, m.equips, m.darkSky, m.birdPrefab) = (intro, outro, equips, dark, bird);
            // snowHelper can be changed before Enter to test another helper.
            Make("Helper", "Untagged", null, snowHelper);
            Off<Light>(Make("Night_light", "Untagged", null, typeof(Light)));
            Make("Day_light", "Untagged", null, typeof(Light));
            Off<DialoguePanel>(Make("Dialogue_canvas", "Untagged", null, typeof(DialoguePanel)));
            Make("Birds", "birds");
            Make("Elder", "walker", null, typeof(ElderWalk));
        });
    }

    void CK()
    {
        var m = Make("", "level_manager", null, typeof(LevelManagerCK)).GetComponent<LevelManagerCK>();
        (m.introUI, m.outroUI, m.normalSky) = (Set("intro", 14), Set("outro", 14), new Material());
        Transform prefab = Pf(m.gameObject, "Level_Manager_CK");
        StandIn.Scene("CK_world", () =>
        {
            Splash(prefab);
            GameObject w = Make("Warning", "Untagged", null, typeof(Canvas));
            Off<Canvas>(w);
            Make("Text", "Untagged", w.transform, typeof(Text));
            // DeadZone shows its countdown on the Warning canvas through its Text child.
            Make("DeadZone", "Untagged", null, typeof(DeadZone)).GetComponent<DeadZone>().warningCanvas = w.transform;
        });
    }

    /// <summary>
    /// Reads curLevel from whichever of the three manager types the found object carries.
    /// </summary>
    int Cur() => (int?)man.GetComponent<LevelManagerNM>()?.curLevel ?? (int?)man.GetComponent<LevelManagerS>()?.curLevel
        ?? (int)man.GetComponent<LevelManagerCK>().curLevel;

    int Highest(string world) => world == "NM" ? office.highestLevelNM : world == "S" ? office.highestLevelS : office.highestLevelCK;

    void Check(L l)
    {
        Transform p = player.transform, cam = p.Find("Camera");
        Assert.Equal(l.n, Cur());
        if (!float.IsNaN(l.x)) Near(new Vector3(l.x, l.y, l.z), p.position);
        // Yaw is compared through forward vectors, so angles such as -81 and 279 count as equal.
        if (!float.IsNaN(l.yaw)) Near(Quaternion.Euler(0, l.yaw, 0) * Vector3.forward, cam.rotation * Vector3.forward);
        if (!float.IsNaN(l.camY)) Near(Vector3.up * l.camY, cam.localPosition);
        // One 1 s frame shows the drift per second; a level with no drift must leave the player in
        // place.
        Vector3 at = p.position;
        StandIn.Frame(1f);
        Near(at + new Vector3(l.dx, 0, l.dz), p.position);
        // The intro- and outro-tagged objects, stripped of (Clone), must be exactly this level's
        // pair or the row's panels string.
        Assert.Equal(l.panels ?? $"intro{l.n} outro{l.n}", Names(new[] { "intro", "outro" }.SelectMany(GameObject.FindGameObjectsWithTag).Select(g => g.transform)));
        // Held equipment is every child of the player and of the camera except the camera itself.
        Assert.Equal(l.held, Names(p.Cast<Transform>().Concat(cam.Cast<Transform>()).Where(t => t != cam)));
    }

    /// <summary>The level's bug is found and the report is passed with F: OutroUI calls TriggerNextLevel.</summary>
    void Advance()
    {
        Get<OutroUI>("outro").NotifyBugFound();
        Press(KeyCode.F);
        StandIn.Frame(1f);
        Press(KeyCode.F);
        StandIn.Frame();
    }

    void Chain(string world, System.Action<int> extra)
    {
        Enter(world, 0);
        L[] rows = Rows[world];
        for (int i = 0; i < rows.Length; i++)
        {
            if (i > 0) Advance();
            // Both selectedLevel and the world's highest level follow the row index, not L.n.
            Assert.Equal((i, i), (office.selectedLevel, Highest(world)));
            Check(rows[i]);
            extra(rows[i].n);
            if (i == 2) Object.Instantiate(man); // a copy, as a scene could hold: it must not start a level
        }
        // Past the last row, TriggerNextLevel still raises selectedLevel and the highest level to
        // the row count, but the manager stays on its last level with only that level's intro
        // left; for NM that is 14, 14 and level 17.
        man.SendMessage("TriggerNextLevel");
        StandIn.Frame();
        Assert.Equal((rows.Length, rows.Length, rows[^1].n), (office.selectedLevel, Highest(world), Cur()));
        Assert.Equal(rows[^1].panels, Names(GameObject.FindGameObjectsWithTag("intro").Select(g => g.transform)));
    }

    [Fact]
    public void NMRunsFromItsSplashThroughEveryLevel() => Chain("NM", n =>
    {
        var nm = man.GetComponent<LevelManagerNM>();
        var col = player.GetComponent<CapsuleCollider>();
        // n is the manager's level number, not the row index.
        if (n == 2)
        {
            Hand hand = Get<Hand>("equip");
            Assert.Same(hand, Get<Basket>("basket").hand);
            Assert.All(Every<Apple>("apple"), a => Assert.Same(hand, a.hand));
        }
        if (n == 3)
        {
            Assert.All(Every<Apple>("apple"), a => Assert.False(a.enabled));
            Assert.True(GameObject.FindWithTag("money_tree").transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
            Assert.All(Every<GoldNugget>("nugget"), g => Assert.Equal("Metal_Status", g.metalStatus.name));
        }
        if (n == 4) Assert.Empty(GameObject.FindGameObjectsWithTag("nugget"));
        // Level 9 gives the player's collider the slidey material and a smaller capsule; level 10
        // restores it and enables the box.
        if (n == 9) Assert.Equal((nm.slideyMat, .25f, 1f), (col.material, col.radius, col.height));
        if (n == 10) Assert.Equal((nm.noSlidey, .4f, 2f, true), (col.material, col.radius, col.height, Get<Box>("box").enabled));
        if (n == 11) Assert.Equal((false, true, .01f), (Get<Box>("box").enabled, Get<Dust>("corn_dust").enabled, RenderSettings.fogDensity));
        if (n == 12 || n == 13)
            Assert.Equal((n == 12, n == 12 ? nm.skyDark : nm.skyLight, n == 13, n == 13, n == 13),
                (Get<Torch>("torch").enabled, RenderSettings.skybox, Get<Light>("Sun").enabled, Get<LensFlare>("Sun").enabled,
                 GameObject.FindWithTag("stump").transform.GetChild(0).GetComponent<Stump>().enabled));
        if (n == 12) Assert.False(Get<Dust>("corn_dust").enabled);
    });

    [Fact]
    public void SRunsFromItsPlacedManagerThroughEveryLevel() => Chain("S", n =>
    {
        if (n == 2)
            Assert.Equal((man.GetComponent<LevelManagerS>().darkSky, true, false),
                (RenderSettings.skybox, GameObject.Find("Night_light").GetComponent<Light>().enabled, GameObject.Find("Day_light").GetComponent<Light>().enabled));
        if (n == 4)
        {
            // By level 4 the copy made at index 2 is gone, and exactly one equip remains, under
            // the player.
            Assert.Same(man, Assert.Single(GameObject.FindGameObjectsWithTag("level_manager")));
            Assert.Same(player.transform, Assert.Single(GameObject.FindGameObjectsWithTag("equip")).transform.parent);
        }
        if (n == 7) Assert.True(GameObject.Find("Dialogue_canvas").GetComponent<DialoguePanel>().enabled);
        if (n == 9) Assert.True(Get<ElderWalk>("walker").started);
        if (n == 10)
        {
            Assert.Equal(3, GameObject.FindWithTag("birds").transform.childCount);
            // Gravity is pushed upward here so that level 11 can show it reset to -9.81 along with
            // the birds removed.
            Physics.gravity = Vector3.up * 10;
        }
        if (n == 11) Assert.Equal((false, new Vector3(0, -9.81f, 0)), ((bool)GameObject.FindWithTag("birds"), Physics.gravity));
        if (n == 13)
            Assert.Equal((false, 2f, 6f), (Camera.main.GetComponent<PostProcessingBehaviour>().enabled, player.speed, player.sprintSpeed));
    });

    [Fact]
    public void CKRunsFromItsSplashThroughEveryLevelButFive() => Chain("CK", n =>
    {
        if (n == 8) Assert.Same(man.GetComponent<LevelManagerCK>().normalSky, RenderSettings.skybox);
    });

    [Theory, MemberData(nameof(Starts))]
    public void TheOfficeSelectionStartsItsLevel(string world, int k)
    {
        Enter(world, k);
        Check(Rows[world][k]);
        if (world == "NM" && k >= 9) Assert.Equal(.01f, RenderSettings.fogDensity); // the Plantation scene's fog is .05
    }

    [Fact]
    public void Level4SHelperStartsLevelFourOnceAndLeavesNineToTheManager()
    {
        // Level4SHelper replaces the default helper; starting from index 3, Check runs after the
        // advances to levels 4 and 9, since only those satisfy i % 5 == 4.
        snowHelper = typeof(Level4SHelper);
        Enter("S", 3);
        for (int i = 4; i <= 9; i++)
        {
            Advance();
            if (i % 5 == 4) Check(Rows["S"][i]);
        }
    }

    [Fact]
    public void OutOfBoundsCountsDownThenRestartsTheCKLevelAndKeepsTheHighest()
    {
        Enter("CK", 3);
        // The highest CK level is set above the restarted level so that a restart that lowered it
        // would show.
        office.highestLevelCK = 9;
        GameObject intro = GameObject.FindWithTag("intro"), zone = GameObject.Find("DeadZone");
        Canvas warning = GameObject.Find("Warning").GetComponent<Canvas>();
        Text text = warning.transform.GetChild(0).GetComponent<Text>();
        player.transform.position = Vector3.down * 50;

        // One frame after contact the countdown reads 4; a second contact does not restart it, and
        // four 1 s frames later it reads 0.
        Collide(zone.transform, player);
        StandIn.Frame();
        Assert.Equal((true, "Player Out of Bounds\nRestarting Level in: 4"), (warning.enabled, text.text));
        Collide(zone.transform, player);
        StandIn.Frames(4, 1f);
        Assert.Equal((true, "Player Out of Bounds\nRestarting Level in: 0"), (warning.enabled, text.text));
        // One second later the warning closes and the level restarts: the old intro is destroyed
        // and row 3 holds again.
        StandIn.Frame(1f);
        Assert.False(warning.enabled);
        Assert.False(intro);
        Check(Rows["CK"][3]);

        // Advancing from the restarted level goes to 4 while highestLevelCK stays 9.
        Advance();
        Assert.Equal((4, 4, 9), (Cur(), office.selectedLevel, office.highestLevelCK));
    }
}
