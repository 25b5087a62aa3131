using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelBugTests : World
{
    static T Put<T>(string name, string tag = "Untagged", Transform parent = null, params System.Type[] more) where T : Component =>
        Make(name, tag, parent, more).AddComponent<T>();

    static PauseUI Pause()
    {
        PauseUI ui = Put<PauseUI>("Pause", "Untagged", null, typeof(Canvas));
        Press(KeyCode.Escape);
        return ui;
    }

    static AudioSource Sound(OutroUI o) => o.GetComponent<AudioSource>();

    [Fact]
    public void DustZonesFreezeTheGameLongerEachTimeAndTheLastReports()
    {
        FPSController p = Player();
        OutroUI o = Outro();
        TerrainData grass = Put<Terrain>("Terrain").terrainData;
        ParticleSystem leaves = Put<ParticleSystem>("Leaves");
        Transform zones = Make("Dust_Zones").transform;
        Dust a = Put<Dust>("A", "Untagged", zones, typeof(ParticleSystem)), b = Put<Dust>("B", "Untagged", zones, typeof(ParticleSystem));
        ParticleSystem pa = a.GetComponent<ParticleSystem>(), pb = b.GetComponent<ParticleSystem>();
        Text fps = Put<FrameRateController>("FPS", "frame_counter", null, typeof(Text)).GetComponent<Text>();
        StandIn.Frame();
        Input.SetKey(KeyCode.W, true);
        Enter(a, p);
        Enter(a, p);
        StandIn.Frames(3, .25f);
        Assert.Equal(("FPS:30", Vector3.zero, 0f), (fps.text, p.transform.position, grass.wavingGrassStrength));
        Assert.True(pa.isPaused && pb.isPaused && leaves.isPaused);
        StandIn.Frames(2, .25f);
        Assert.True(pa.isPlaying && !pb.isPlaying && leaves.isPlaying && grass.wavingGrassStrength == .5f);
        Assert.True(p.transform.position != Vector3.zero && !Reported(o));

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
        var lev = Put<LevitateGlitch>("Levitator").transform;
        var arches = new ArchSensor[5];
        for (int i = 0; i < 5; i++) (arches[i] = Put<ArchSensor>("Arch")).levitator = lev;
        CaveDoor cave = Put<CaveDoor>("Cave", "Untagged", null, typeof(Animator));
        DoorSensor d1 = Put<DoorSensor>("D1"), d2 = Put<DoorSensor>("D2");
        d1.caveDoor = d2.caveDoor = cave.transform;
        TunnelDoor tunnel = Put<TunnelDoor>("Tunnel", "Untagged", null, typeof(Animator));
        tunnel.maxGold = 2;
        GoldBar g1 = Put<GoldBar>("Gold"), g2 = Put<GoldBar>("Gold");
        g1.tunnelDoor = g2.tunnelDoor = tunnel.transform;
        StandIn.Frame();

        foreach (ArchSensor s in new[] { arches[0], arches[0], arches[1], arches[2], arches[3] }) Enter(s, p);
        Assert.False(Reported(o));
        Enter(arches[4], p);
        StandIn.Frame(.5f);
        Assert.True(Reported(o));
        Assert.Equal(.5f, p.transform.position.y, 3);

        Enter(d1, p);
        Enter(d1, p);
        Assert.Empty(cave.GetComponent<Animator>().triggers);
        Enter(d2, p);
        Assert.Equal(new[] { "open_sesame" }, cave.GetComponent<Animator>().triggers);

        Enter(g1, p);
        StandIn.Frame();
        Assert.True(g1 == null && tunnel.GetComponent<Animator>().triggers.Count == 0);
        Enter(g2, p);
        Assert.Equal(new[] { "open_sesame" }, tunnel.GetComponent<Animator>().triggers);

        p.transform.eulerAngles = new Vector3(0, 90, 0);
        Enter(Put<CavernFloor>("Floor"), p);
        Assert.Equal(new Vector3(0, 0, -22.2f), p.transform.position);
        Assert.Equal(Vector3.zero, p.transform.eulerAngles);
    }

    [Fact]
    public void BoatsTheLakeAndTheNightWork()
    {
        FPSController p = Player();
        p.turnSpeed = 1;
        OutroUI o = Outro();
        Boat boat = Put<Boat>("Boat");
        boat.boatSpeed = 2;
        Transform flat = Put<BoatS>("BoatS").transform;
        LightBoat light = Put<LightBoat>("LightBoat");
        light.decayTime = 1;
        for (int i = 0; i < 3; i++) Make("Piece", "Untagged", light.transform);
        LakeGlitch lake = Put<LakeGlitch>("Lake");
        NightGlitch night = Put<NightGlitch>("Night");
        Light l = Put<Light>("Night_light");
        Input.SetAxis("Mouse X", 30);
        StandIn.Frames(8, .25f);
        Assert.Equal((new Vector3(-4, 0, 0), new Vector3(270, 30, 0)), (boat.transform.position, flat.eulerAngles));
        Assert.Equal((3, new Vector3(0, 2, 0)), (light.transform.childCount, p.transform.position));

        Input.SetAxis("Mouse Y", -45);
        Input.SetKey(KeyCode.W, true);
        PauseUI ui = Pause();
        StandIn.Frames(8, .25f);
        Assert.Equal(3, light.transform.childCount);
        Assert.Equal(-4.067f, boat.transform.position.x, 3);
        ui.ResumeGame();
        StandIn.Frames(4, .25f);
        Assert.Equal(2, light.transform.childCount);
        Assert.True(p.transform.position.y == 2 && p.transform.position.z > 1);
        StandIn.Frames(9, .25f);
        Assert.False(Reported(o));
        StandIn.Frame(.25f);
        Assert.True(Reported(o) && light == null);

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
        Image output = Put<Image>("Output");
        output.color = Color.black;
        Crafting craft = Put<Crafting>("Craft");
        (craft.output, craft.button, craft.batSprite) = (output, Put<Button>("Craft_Button").transform, new Sprite());
        EquipEnhancement equip = Put<EquipEnhancement>("Equip");
        Text stats = Put<Text>("Stats", "Untagged", equip.transform);
        Button enhance = Put<Button>("Enhance_Button", "Untagged", equip.transform);
        Text label = Put<Text>("Label", "Untagged", enhance.transform);
        Put<DialoguePanel>("Dialogue_canvas");
        Canvas corrupt = Put<Canvas>("Dialogue_canvas_corrupt");
        Make("Camp_fire_6").transform.position = new Vector3(0, .75f, 6);
        RockPanel rock = Put<RockPanel>("Rock_info_panel", "Untagged", null, typeof(Canvas));
        (rock.rayLength, rock.buttonRadius, rock.range) = (2, 1, 10);
        Canvas panel = rock.GetComponent<Canvas>();
        corrupt.enabled = panel.enabled = false;
        StandIn.Frame();

        craft.Craft();
        Assert.True(output.sprite == craft.batSprite && output.color.Equals(Color.white) && !craft.button.GetComponent<Button>().interactable);
        Assert.True(Reported(o));

        Sound(o).isPlaying = false;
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

        Press(KeyCode.Keypad2);
        Assert.True(Sound(o).isPlaying && corrupt.enabled && GameObject.Find("Dialogue_canvas") == null);

        Sound(o).isPlaying = false;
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
        ElderWalk w1 = Put<ElderWalk>("Elder", "walker", null, typeof(BoxCollider)), w2 = Object.Instantiate(w1);
        (w1.walkSpeed, w1.direction) = (2, Vector3.forward);
        VanishBox box = Put<VanishBox>("Box");
        StandIn.Frames(4, .25f);
        Assert.Equal(Vector3.zero, w1.transform.position);
        w1.started = true;
        StandIn.Frames(4, .25f);
        Assert.Equal(new Vector3(0, 0, 2), w1.transform.position);
        Pause();
        StandIn.Frames(4, .25f);
        Assert.Equal(2.067f, w1.transform.position.z, 3);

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
