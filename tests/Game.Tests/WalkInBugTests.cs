/*
 * Triggers each walk-in bug object with the player and checks three things: whether the outro
 * reports a bug, what else the object does, and whether a second trigger reports again. Bug builds
 * an outro, a player turning at 10 per mouse unit and an object named after T with the given
 * parts. It lets the caller set fields and then runs one frame before the test starts. Again and
 * Locked hold the two recurring checks: a repeat report, and a player who can turn but not walk.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WalkInBugTests : World
{
    OutroUI outro;
    FPSController p;

    T Bug<T>(Action<T> set, params Type[] parts) where T : MonoBehaviour
    {
        outro = Outro();
        p = Player();
        p.turnSpeed = 10;
        // T is added after the listed parts, so the components it works with already exist.
        T s = Make(typeof(T).Name, "Untagged", null, parts.Append(typeof(T)).ToArray()).GetComponent<T>();
        set?.Invoke(s);
        StandIn.Frame();
        return s;
    }

    T Bug<T>(params Type[] parts) where T : MonoBehaviour => Bug<T>(null, parts);

    void In(Component s) => Enter(s, p);

    bool Again(Action act)
    {
        // Moves Notification_A to (0, -1, 0) first, so Reported reflects only what act triggers.
        outro.transform.Find("Notification_A").localPosition = Vector3.down;
        act();
        return Reported(outro);
    }

    /// <summary>
    /// True when one frame of W leaves the player in place while mouse X still turns the camera.
    /// </summary>
    bool Locked()
    {
        Vector3 at = p.transform.position;
        Transform cam = p.transform.Find("Camera");
        float y = cam.eulerAngles.y;
        Input.SetKey(KeyCode.W, true);
        Input.SetAxis("Mouse X", 1);
        StandIn.Frame();
        Input.SetKey(KeyCode.W, false);
        return p.transform.position == at && cam.eulerAngles.y != y;
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    [Fact]
    public void Bridge()
    {
        var s = Bug<Bridge>();
        Collide(s, p);
        Assert.True(Reported(outro));
        // A second collision reports nothing more.
        Assert.False(Again(() => Collide(s, p)));
    }

    [Fact]
    public void BridgeVanish()
    {
        var s = Bug<BridgeVanish>();
        var planks = Make("Planks", "Untagged", s.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        In(s);
        Assert.False(planks.enabled);
        Assert.True(Reported(outro));
        Assert.True(Locked());
    }

    [Fact]
    public void Chimney()
    {
        var s = Bug<Chimney>();
        In(s);
        // Entering sets the fog density to 0.75; a second entry leaves the density alone.
        Assert.Equal((0.75f, true), (RenderSettings.fogDensity, Reported(outro)));
        RenderSettings.fogDensity = 0.1f;
        Assert.False(Again(() => In(s)));
        Assert.Equal(0.1f, RenderSettings.fogDensity);
    }

    [Fact]
    public void Flute()
    {
        var flat = Bug<Flute>(f => f.isFlat = true, typeof(AudioSource));
        var plain = Make("Plain", "Untagged", null, typeof(AudioSource), typeof(Flute));
        In(plain.transform);
        Assert.True(plain.GetComponent<AudioSource>().isPlaying);
        // A flute without isFlat plays but reports nothing; the flat one reports once and still
        // plays on re-entry.
        Assert.False(Reported(outro));
        In(flat);
        Assert.True(Reported(outro));
        flat.GetComponent<AudioSource>().isPlaying = false;
        Assert.False(Again(() => In(flat)));
        Assert.True(flat.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Fountain()
    {
        var s = Bug<Fountain>();
        var ps = Make("Spray", "Untagged", s.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        In(s);
        Exit(s, p);
        // A click after leaving the fountain does nothing; only a click while inside darkens the
        // spray and reports.
        Click();
        Assert.False(Reported(outro));
        In(s);
        Click();
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f), ps.main.startColor);
        Assert.True(Reported(outro));
        Assert.False(Again(Click));
    }

    [Fact]
    public void Glitch0()
    {
        var s = Bug<Glitch0>();
        Exit(s, p);
        StandIn.Frame(1f);
        // Each exit lifts the player 2 units over a second and reports every time; with the outro
        // untagged the lift still happens.
        Assert.Equal(V(0, 2, 0), p.transform.position);
        Assert.True(Reported(outro));
        Assert.True(Again(() => Exit(s, p)));
        outro.tag = "Untagged";
        Exit(s, p);
        StandIn.Frame(1f);
        Assert.Equal(V(0, 4, 0), p.transform.position);
    }

    [Fact]
    public void Glitch3()
    {
        var s = Bug<Glitch3>();
        In(s);
        Assert.True(Reported(outro));
        Assert.False(Again(() => Collide(s, p)));
    }

    [Fact]
    public void Glitch4S()
    {
        var s = Bug<Glitch4S>();
        In(s);
        Assert.True(Reported(outro));
        p.transform.position = Vector3.zero;
        Assert.False(Again(() => In(s)));
        // A repeat entry still moves the player to (130.5, 4.5, -145) but reports nothing.
        Assert.Equal(V(130.5f, 4.5f, -145f), p.transform.position);
    }

    [Fact]
    public void Ground()
    {
        var s = Bug<Ground>();
        In(s);
        Assert.True(Reported(outro));
        // Ground reports on every entry.
        Assert.True(Again(() => In(s)));
    }

    [Fact]
    public void IglooDoor()
    {
        In(Bug<IglooDoor>());
        StandIn.Frame();
        Assert.Equal("Sky_dive", StandIn.LoadedScene);
        // The door loads Sky_dive and drops the player at a height of 100 with walking locked.
        Assert.Equal(V(0, 100, 0), p.transform.position);
        Assert.True(Locked());
    }

    [Fact]
    public void IglooGlitch()
    {
        var s = Bug<IglooGlitch>(g => g.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() }, typeof(MeshRenderer));
        In(s);
        StandIn.Frame();
        Assert.True(Reported(outro));
        // The object is destroyed by the frame after entry.
        Assert.True(s.gameObject == null);
    }

    [Fact]
    public void OlderScrollWithTileSwitch()
    {
        var scroll = Bug<OlderScroll>();
        var old = Make("Old", "Untagged", scroll.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        old.enabled = false;
        var tile = Make("Tile", "Untagged", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(TileSwitch));
        tile.GetComponent<TileSwitch>().scrollTransform = scroll.transform;
        StandIn.Frame();
        In(scroll);
        Assert.False(Reported(outro));
        In(tile.transform);
        // The tile turns on the scroll's Old renderer and hides its own renderer and collider;
        // only after that does entering the scroll report and destroy it.
        Assert.Equal((true, false, false), (old.enabled, tile.GetComponent<MeshRenderer>().enabled, tile.GetComponent<BoxCollider>().enabled));
        In(scroll);
        StandIn.Frame();
        Assert.True(Reported(outro));
        Assert.True(scroll.gameObject == null);
    }

    [Fact]
    public void Platform()
    {
        var s = Bug<Platform>(x => x.trollTime = 1);
        In(s);
        StandIn.Frame(0.6f);
        // With trollTime 1, 0.6 s is not yet enough and 1.2 s is.
        Assert.False(Reported(outro));
        StandIn.Frame(0.6f);
        Assert.True(Reported(outro));
        Assert.True(Locked());
        // The platform and the player end together at y 2.4.
        Assert.Equal((V(0, 2.4f, 0), V(0, 2.4f, 0)), (s.transform.position, p.transform.position));
    }

    [Fact]
    public void SlideGlitch()
    {
        var s = Bug<SlideGlitch>();
        In(s);
        Assert.True(Reported(outro));
        // The body is made kinematic and walking is locked.
        Assert.True(p.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Locked());
        Assert.False(Again(() => In(s)));
    }

    [Fact]
    public void StairsReset()
    {
        var s = Bug<StairsReset>();
        p.transform.eulerAngles = V(0, 90, 0);
        In(s);
        Assert.True(Reported(outro));
        p.transform.position = Vector3.zero;
        Assert.False(Again(() => In(s)));
        // A repeat entry still moves the player to (1.68, 10.9, -13.6) and zeroes its yaw but
        // reports nothing.
        Assert.Equal((V(1.68f, 10.9f, -13.6f), Vector3.zero), (p.transform.position, p.transform.eulerAngles));
    }

    [Fact]
    public void Treasure()
    {
        var gold = Make("Gold", "Untagged", null, typeof(Text)).GetComponent<Text>();
        var s = Bug<Treasure>(t => t.goldText = gold, typeof(Animator), typeof(AudioSource));
        In(s);
        Assert.Equal(new[] { "open" }, s.GetComponent<Animator>().triggers);
        // Entering fires the "open" trigger, plays the sound and shows the text Gold: NaN.
        Assert.Equal("Gold: NaN", gold.text);
        Assert.True(s.GetComponent<AudioSource>().isPlaying);
        Assert.True(Reported(outro));
        Assert.False(Again(() => In(s)));
    }

    [Fact]
    public void WaterGlitch()
    {
        var s = Bug<WaterGlitch>();
        Collide(s, p);
        Assert.True(Reported(outro));
        Assert.True(Locked());
        // The water object removes itself after reporting.
        Assert.True(s.gameObject == null);
    }

    [Fact]
    public void WaterfallGlitch()
    {
        var s = Bug<WaterfallGlitch>();
        In(s);
        Assert.True(Reported(outro));
        Assert.True(Locked());
        Assert.False(Again(() => In(s)));
    }

    [Fact]
    public void WheelPuzzle()
    {
        // The wheel starts rolled 90° about Z, so its spin about world Y can be told apart.
        var s = Bug<WheelPuzzle>(w => { w.degreesPerSec = 90; w.verticalSpeed = 3; w.transform.eulerAngles = V(0, 0, 90); });
        Collide(s, p);
        Assert.True(Reported(outro));
        Vector3 at = s.transform.position, up = s.transform.rotation * Vector3.up;
        StandIn.Frame(1f);
        // In one second the wheel rises by verticalSpeed 3 and its up direction turns 90° about
        // world Y.
        Assert.Equal(at + V(0, 3, 0), s.transform.position);
        Assert.Equal(Quaternion.Euler(0, 90, 0) * up, s.transform.rotation * Vector3.up);
    }

    [Fact]
    public void ZipLine()
    {
        var end = Make("End", "Untagged", null, typeof(BoxCollider), typeof(ZipLine)).GetComponent<ZipLine>();
        end.transform.position = V(30, 0, 40);
        var start = Bug<ZipLine>(z => { z.isStart = true; z.endPoint = end.transform; z.startOffset = V(0, -1, 0); }, typeof(BoxCollider));
        p.zipSpeed = 5;
        In(start);
        // Entering the start puts the player at the start position plus startOffset.
        Assert.Equal(V(0, -1, 0), p.transform.position);
        StandIn.Frame(1f);
        // The path to the end at (30, 0, 40) has direction (0.6, 0, 0.8), so at zipSpeed 5 one
        // second moves the player (3, 0, 4).
        Assert.Equal(V(3, -1, 4), p.transform.position);
        In(end);
        Assert.True(Reported(outro));
        Assert.True(Locked());
        // Arriving at the end reports, locks walking and disables both zip line components.
        Assert.False(start.enabled || end.enabled);
    }
}
