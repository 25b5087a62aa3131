/*
 * Checks the in-level glitch scripts: each one shows its effect and reports the level's bug
 * through OutroUI, and Reported or the outro's AudioSource tells whether a report happened. Most
 * tests clear that source's isPlaying after a report, then trigger again to show the report fires
 * only once. Time runs at 0.25 s a frame, and Pause opens the pause menu with Escape so that
 * motion can be compared while paused.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelBugTests : World
{
    static PauseUI Pause()
    {
        PauseUI ui = Add<PauseUI>("Pause", null, typeof(Canvas));
        Press(KeyCode.Escape);
        return ui;
    }

    /// <summary>
    /// The outro's audio source; a fresh isPlaying after clearing it marks a new report.
    /// </summary>
    static AudioSource Sound(OutroUI o) => o.GetComponent<AudioSource>();

    [Fact]
    public void DustZonesFreezeTheGameLongerEachTimeAndTheLastReports()
    {
        // W is held throughout, so a frozen player shows as an unchanged position; zone A is
        // entered twice in a row.
        FPSController p = Player();
        OutroUI o = Outro();
        TerrainData grass = Add<Terrain>("Terrain").terrainData;
        ParticleSystem leaves = Add<ParticleSystem>("Leaves");
        Transform zones = Make("Dust_Zones").transform;
        Dust a = Add<Dust>("A", zones, typeof(ParticleSystem)), b = Add<Dust>("B", zones, typeof(ParticleSystem));
        ParticleSystem pa = a.GetComponent<ParticleSystem>(), pb = b.GetComponent<ParticleSystem>();
        FrameRateController counter = Add<FrameRateController>("FPS", null, typeof(Text));
        counter.tag = "frame_counter";
        Text fps = counter.GetComponent<Text>();
        StandIn.Frame();
        Input.SetKey(KeyCode.W, true);
        Enter(a, p);
        Enter(a, p);
        // At 0.75 s the game is frozen: the counter reads FPS:30, the player and grass are still,
        // and both zones' particles and the leaves are paused. By 1.25 s it has resumed, but only
        // the entered zone's particles play again, and nothing is reported yet.
        StandIn.Frames(3, .25f);
        Assert.Equal(("FPS:30", Vector3.zero, 0f), (fps.text, p.transform.position, grass.wavingGrassStrength));
        Assert.True(pa.isPaused && pb.isPaused && leaves.isPaused);
        StandIn.Frames(2, .25f);
        Assert.True(pa.isPlaying && !pb.isPlaying && leaves.isPlaying && grass.wavingGrassStrength == .5f);
        Assert.True(p.transform.position != Vector3.zero && !Reported(o));

        // Entering a disabled zone does nothing. Entered while enabled, B as the last zone freezes
        // longer: still frozen at 1.75 s with FPS:0 and the report made, and resumed by 2 s.
        b.enabled = false;
        Enter(b, p);
        Assert.Equal("FPS:30", fps.text);
        b.enabled = true;
        Enter(b, p);
        StandIn.Frames(7, .25f);
        Assert.True(Reported(o) && fps.text == "FPS:0" && pa.isPaused);
        StandIn.Frame(.25f);
        Assert.True(pa.isPlaying && pb.isPlaying);
    }

    [Fact]
    public void CavernArchesDoorsGoldAndFloorWork()
    {
        FPSController p = Player();
        OutroUI o = Outro();
        var lev = Add<LevitateGlitch>("Levitator").transform;
        var arches = new ArchSensor[5];
        for (int i = 0; i < 5; i++) (arches[i] = Add<ArchSensor>("Arch")).levitator = lev;
        CaveDoor cave = Add<CaveDoor>("Cave", null, typeof(Animator));
        DoorSensor d1 = Add<DoorSensor>("D1"), d2 = Add<DoorSensor>("D2");
        d1.caveDoor = d2.caveDoor = cave.transform;
        TunnelDoor tunnel = Add<TunnelDoor>("Tunnel", null, typeof(Animator));
        tunnel.maxGold = 2;
        GoldBar g1 = Add<GoldBar>("Gold"), g2 = Add<GoldBar>("Gold");
        g1.tunnelDoor = g2.tunnelDoor = tunnel.transform;
        StandIn.Frame();

        // Arch 0 entered twice counts once, so four distinct arches are not enough; the fifth
        // reports, and half a second later the player has been lifted to y 0.5.
        foreach (ArchSensor s in new[] { arches[0], arches[0], arches[1], arches[2], arches[3] }) Enter(s, p);
        Assert.False(Reported(o));
        Enter(arches[4], p);
        StandIn.Frame(.5f);
        Assert.True(Reported(o));
        Assert.Equal(.5f, p.transform.position.y, 3);

        // The cave door needs both sensors: D1 twice adds no trigger, then D2 fires open_sesame
        // once.
        Enter(d1, p);
        Enter(d1, p);
        Assert.Empty(cave.GetComponent<Animator>().triggers);
        Enter(d2, p);
        Assert.Equal(new[] { "open_sesame" }, cave.GetComponent<Animator>().triggers);

        // With maxGold 2, the first bar is destroyed without opening the tunnel; the second opens
        // it.
        Enter(g1, p);
        StandIn.Frame();
        Assert.True(g1 == null && tunnel.GetComponent<Animator>().triggers.Count == 0);
        Enter(g2, p);
        Assert.Equal(new[] { "open_sesame" }, tunnel.GetComponent<Animator>().triggers);

        // The floor moves the player to (0, 0, -22.2) and resets the rotation, here from yaw 90.
        p.transform.eulerAngles = new Vector3(0, 90, 0);
        Enter(Add<CavernFloor>("Floor"), p);
        Assert.Equal(new Vector3(0, 0, -22.2f), p.transform.position);
        Assert.Equal(Vector3.zero, p.transform.eulerAngles);
    }

    [Fact]
    public void BoatsTheLakeAndTheNightWork()
    {
        FPSController p = Player();
        p.turnSpeed = 1;
        OutroUI o = Outro();
        Boat boat = Add<Boat>("Boat");
        boat.boatSpeed = 2;
        Transform flat = Add<BoatS>("BoatS").transform;
        LightBoat light = Add<LightBoat>("LightBoat");
        light.decayTime = 1;
        for (int i = 0; i < 3; i++) Make("Piece", "Untagged", light.transform);
        LakeGlitch lake = Add<LakeGlitch>("Lake");
        NightGlitch night = Add<NightGlitch>("Night");
        Light l = Add<Light>("Night_light");
        // Mouse X 30 with turnSpeed 1 for 2 s: the boat at speed 2 moves 4 units along -x, the
        // flat boat turns to yaw 30, no light piece has decayed and the player stands at y 2.
        Input.SetAxis("Mouse X", 30);
        StandIn.Frames(8, .25f);
        Assert.Equal((new Vector3(-4, 0, 0), new Vector3(270, 30, 0)), (boat.transform.position, flat.eulerAngles));
        Assert.Equal((3, new Vector3(0, 2, 0)), (light.transform.childCount, p.transform.position));

        Input.SetAxis("Mouse Y", -45);
        Input.SetKey(KeyCode.W, true);
        // While paused for 2 s, no piece decays and the boat only creeps to x -4.067.
        PauseUI ui = Pause();
        StandIn.Frames(8, .25f);
        Assert.Equal(3, light.transform.childCount);
        Assert.Equal(-4.067f, boat.transform.position.x, 3);
        // After resuming, one piece decays in the first second (decayTime 1), and W moves the
        // player forward in z while y stays 2 despite Mouse Y -45. The report comes on the
        // fourteenth frame after resuming, when the light object is destroyed.
        ui.ResumeGame();
        StandIn.Frames(4, .25f);
        Assert.Equal(2, light.transform.childCount);
        Assert.True(p.transform.position.y == 2 && p.transform.position.z > 1);
        StandIn.Frames(9, .25f);
        Assert.False(Reported(o));
        StandIn.Frame(.25f);
        Assert.True(Reported(o) && light == null);

        // Leaving the lake reports, and so does entering the night, which also sets its light to
        // intensity 2 and red; a second night entry stays silent.
        Sound(o).isPlaying = false;
        Exit(lake, p);
        Assert.True(Sound(o).isPlaying);
        Sound(o).isPlaying = false;
        Enter(night, p);
        Assert.True(Sound(o).isPlaying && l.intensity == 2 && l.color.Equals(Color.red));
        Sound(o).isPlaying = false;
        Enter(night, p);
        Assert.False(Sound(o).isPlaying);
    }

    [Fact]
    public void BrokenMenusReportOnce()
    {
        FPSController p = Player();
        p.turnSpeed = 1;
        OutroUI o = Outro();
        Image output = Add<Image>("Output");
        output.color = Color.black;
        Crafting craft = Add<Crafting>("Craft");
        (craft.output, craft.button, craft.batSprite) = (output, Add<Button>("Craft_Button").transform, new Sprite());
        EquipEnhancement equip = Add<EquipEnhancement>("Equip");
        Text stats = Add<Text>("Stats", equip.transform);
        Button enhance = Add<Button>("Enhance_Button", equip.transform);
        Text label = Add<Text>("Label", enhance.transform);
        Add<DialoguePanel>("Dialogue_canvas");
        Canvas corrupt = Add<Canvas>("Dialogue_canvas_corrupt");
        Make("Camp_fire_6").transform.position = new Vector3(0, .75f, 6);
        RockPanel rock = Add<RockPanel>("Rock_info_panel", null, typeof(Canvas));
        (rock.rayLength, rock.buttonRadius, rock.range) = (2, 1, 10);
        Canvas panel = rock.GetComponent<Canvas>();
        corrupt.enabled = panel.enabled = false;
        StandIn.Frame();

        // Crafting shows the bat sprite in white, disables its button and reports at once.
        craft.Craft();
        Assert.True(output.sprite == craft.batSprite && output.color.Equals(Color.white) && !craft.button.GetComponent<Button>().interactable);
        Assert.True(Reported(o));

        Sound(o).isPlaying = false;
        // Five enhancements reach 5/5, grey out the button and label it maxed out, with no report;
        // the sixth attempt reports and the seventh stays silent.
        for (int i = 0; i < 5; i++) equip.Enhance();
        Assert.Equal("Upgraded Stats:\n5/5", stats.text);
        Assert.Equal(enhance.colors.disabledColor, enhance.colors.normalColor);
        Assert.EndsWith("(maxed out)", label.text);
        Assert.False(Sound(o).isPlaying);
        equip.Enhance();
        Assert.True(Sound(o).isPlaying);
        Sound(o).isPlaying = false;
        equip.Enhance();
        Assert.False(Sound(o).isPlaying);

        // Keypad 2 removes the dialogue canvas, enables the corrupt one and reports.
        Press(KeyCode.Keypad2);
        Assert.True(Sound(o).isPlaying && corrupt.enabled && GameObject.Find("Dialogue_canvas") == null);

        Sound(o).isPlaying = false;
        // With turnSpeed 1 the mouse axis turns the player. Turned 90 away, a click opens nothing;
        // turned back toward the camp fire at z 6, a click opens the rock panel and reports, and a
        // further click does not report again.
        Input.SetAxis("Mouse X", 90);
        Click();
        Assert.False(panel.enabled || Sound(o).isPlaying);
        Input.SetAxis("Mouse X", -90);
        Click();
        Assert.True(panel.enabled && Sound(o).isPlaying);
        Sound(o).isPlaying = false;
        Click();
        Assert.False(Sound(o).isPlaying);
    }

    [Fact]
    public void StartedWalkersWalkUnlessPausedAndVanishInTheBox()
    {
        Player();
        OutroUI o = Outro();
        ElderWalk w1 = Add<ElderWalk>("Elder", null, typeof(BoxCollider));
        w1.tag = "walker";
        // w2 is copied before speed and direction are set, so it keeps their defaults; it only
        // shows that a second vanish is silent.
        ElderWalk w2 = Object.Instantiate(w1);
        (w1.walkSpeed, w1.direction) = (2, Vector3.forward);
        VanishBox box = Add<VanishBox>("Box");
        // Not started, the walker stays put; started, 1 s at speed 2 moves it 2 along z; paused
        // for 1 s, it only reaches 2.067.
        StandIn.Frames(4, .25f);
        Assert.Equal(Vector3.zero, w1.transform.position);
        w1.started = true;
        StandIn.Frames(4, .25f);
        Assert.Equal(new Vector3(0, 0, 2), w1.transform.position);
        Pause();
        StandIn.Frames(4, .25f);
        Assert.Equal(2.067f, w1.transform.position.z, 3);

        // The box ignores an untagged collider; it destroys the first walker with a report and the
        // second without a sound.
        GameObject other = Make("Rock", "Untagged", null, typeof(BoxCollider));
        Enter(box, other.transform);
        Enter(box, w1);
        StandIn.Frame();
        Assert.True(Reported(o) && w1 == null && other != null);
        Sound(o).isPlaying = false;
        Enter(box, w2);
        StandIn.Frame();
        Assert.True(w2 == null && !Sound(o).isPlaying);
    }
}
