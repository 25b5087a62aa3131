/*
 * Drives the office scenery behaviours through frames and checks what can be seen afterwards:
 * animator flags, random hair and skins, a held device, a rolling chair, a revolving door,
 * scrolling textures, a fixed sign, a camera-facing sprite loop and strobing text. Each test
 * builds objects with Make or Add and sets the behaviour's public fields. It then advances time
 * with StandIn.Frame or Run before it asserts. The expected numbers agree with each Run step
 * counting as a quarter second: for the water scroll, 2 steps × 0.25 × (1, 2) = (0.5, 1).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public partial class HubTests
{
    /// <summary>
    /// Builds a prefab that carries a MeshRenderer; the tests expect its spawned copies to be named
    /// with a "(Clone)" suffix and to keep a MeshRenderer whose first material can be checked.
    /// </summary>
    static Transform Prefab(string name) => StandIn.Prefab(Make(name, "Untagged", null, typeof(MeshRenderer))).transform;

    static Material[] Mats(int n) => Enumerable.Range(0, n).Select(_ => new Material()).ToArray();

    /// <summary>
    /// Walks a chain of child indices from t and adds "Bone" children at each level until the
    /// wanted index exists, so Bone(t, 0, 0, 2) returns the third child of the first child of the
    /// first child, creating any that are missing.
    /// </summary>
    static Transform Bone(Transform t, params int[] path)
    {
        foreach (int i in path)
        {
            while (t.childCount <= i) Make("Bone", parent: t);
            t = t.GetChild(i);
        }
        return t;
    }

    [Fact]
    public void PersonSetsAnimatorFlags()
    {
        person p = Add<person>("Person", null, typeof(Animator));
        p.isTalker = p.isTyper = true;
        StandIn.Frame();
        Animator a = p.GetComponent<Animator>();
        Assert.Equal((true, false, false, true), (a.GetBool("isTalker"), a.GetBool("isConcierge"), a.GetBool("isPlayer"), a.GetBool("isTyper")));
        // The random animation offset must land between 0 and 2.
        Assert.InRange(a.GetFloat("offset"), 0f, 2f);
    }

    [Fact]
    public void HairOnTheHead()
    {
        hair h = Add<hair>("Person");
        Transform head = Bone(h.transform, 0, 0, 0);
        (h.hairPrefabs, h.hairMats) = (new[] { Prefab("Bun"), Prefab("Bob") }, Mats(2));
        // Hair is expected on the child three levels down the first-child chain, with a material
        // drawn from hairMats.
        StandIn.Frame();
        Transform grown = head.GetChild(0);
        Assert.Contains(grown.name, new[] { "Bun(Clone)", "Bob(Clone)" });
        Assert.Contains(grown.GetComponent<MeshRenderer>().sharedMaterials[0], h.hairMats);
    }

    [Fact]
    public void ClothesWearASkin()
    {
        clothes c = Add<clothes>("Person", null, typeof(SkinnedMeshRenderer));
        c.skins = Mats(3);
        StandIn.Frame();
        Assert.Contains(c.GetComponent<SkinnedMeshRenderer>().sharedMaterials[0], c.skins);
    }

    [Fact]
    public void GameboyInHand()
    {
        Transform body = Make("Body").transform;
        body.rotation = Quaternion.Euler(0, 90, 0);
        gameboy g = Add<gameboy>("Kid", body);
        Transform hand = Bone(g.transform, 0, 0, 2, 0, 0);
        (g.isGaming, g.device, g.positionOffset) = (true, Prefab("Gameboy"), Vector3.forward);
        StandIn.Frame();
        Transform held = hand.GetChild(0);
        // The body is turned 90° about Y, so the forward offset is expected to come out as world
        // right: Euler(0, 90, 0) × (0, 0, 1) = (1, 0, 0).
        Assert.Equal(("Gameboy(Clone)", hand.position + Vector3.right), (held.name, held.position));
    }

    [Fact]
    public void ChairWaitsAndRolls()
    {
        Random.InitState(1);
        chair c = Add<chair>("Chair", null, typeof(AudioSource));
        (c.moveDelay, c.rollSpeed) = (1, 1);
        AudioSource audio = c.GetComponent<AudioSource>();
        // With moveDelay 1, three quarter-second steps leave the chair silent and the fourth
        // starts the roll sound.
        Run(3);
        Assert.False(audio.isPlaying);
        Run(1);
        Assert.True(audio.isPlaying);
        Run(4);
        float x = c.transform.position.x;
        // One roll must move the chair off zero but keep it within a quarter unit of the range 0
        // to 2.
        Assert.InRange(x, -0.25f, 2.25f);
        Assert.True(Mathf.Abs(x) > 0.05f);
        audio.isPlaying = false;
        // Once the sound is stopped, the chair is expected to stay put for four steps and to start
        // again on the fifth.
        Run(4);
        Assert.Equal((x, false), (c.transform.position.x, audio.isPlaying));
        Run(1);
        Assert.True(audio.isPlaying);
        c.rollSpeed = 3; // each step covers 3/4 of the way, so the second one passes the target
        Run(3);
        x = c.transform.position.x;
        Run(2);
        // With the faster roll the chair settles within three steps and does not move on the next
        // two.
        Assert.Equal(x, c.transform.position.x);
    }

    [Fact]
    public void RevolvingDoorSpinsOnABump()
    {
        revolvingDoor r = Add<revolvingDoor>("Revolving");
        Transform wings = Make("Wings", parent: r.transform).transform;
        (r.spinTime, r.degPerSec) = (1, 30);
        Run(1);
        // Nothing spins before a collision.
        Assert.Equal(0f, wings.localEulerAngles.y);
        Collide(r, Add<BoxCollider>("Box"));
        Run(6);
        float y = wings.localEulerAngles.y;
        // Six steps (1.5 s) at 30°/s against spinTime 1 give at least 30°, with room for one extra
        // 7.5° step.
        Assert.InRange(y, 30f, 37.51f);
        Run(4);
        // Spinning then stops, and only the Wings child turns; the door's own yaw stays 0.
        Assert.Equal((y, 0f), (wings.localEulerAngles.y, r.transform.eulerAngles.y));
    }

    [Fact]
    public void TextureScrolls()
    {
        texture_scroll t = Add<texture_scroll>("Belt", null, typeof(MeshRenderer));
        MeshRenderer r = t.GetComponent<MeshRenderer>();
        r.sharedMaterials = Mats(2);
        (t.dxScroll, t.dyScroll, t.matIndex) = (0.5f, 1, 1);
        Run(4);
        // Four steps × 0.25 × (0.5, 1) = (0.5, 1), and only the material at matIndex 1 is offset.
        Assert.Equal(new Vector2(0.5f, 1), r.materials[1].mainTextureOffset);
    }

    [Fact]
    public void WaterScrollsUnlessPaused()
    {
        WaterScroll w = Add<WaterScroll>("Water", null, typeof(MeshRenderer));
        MeshRenderer r = w.GetComponent<MeshRenderer>();
        (r.sharedMaterials, w.scrollRate) = (Mats(1), new Vector2(1, 2));
        Run(2);
        Assert.Equal(new Vector2(0.5f, 1), r.material.mainTextureOffset);
        // The static pause flag freezes the offset.
        PauseUI.paused = true;
        Run(2);
        Assert.Equal(new Vector2(0.5f, 1), r.material.mainTextureOffset);
    }

    [Fact]
    public void FixedRotationHolds()
    {
        Transform parent = Make("Parent").transform;
        FixedRotation f = Add<FixedRotation>("Sign", parent);
        f.transform.rotation = Quaternion.Euler(0, 45, 0);
        StandIn.Frame();
        parent.Rotate(new Vector3(10, 90, 0));
        StandIn.Frame();
        // After the parent turns, the sign keeps the world rotation it had, not the parent's.
        Assert.Equal(new Vector3(0, 45, 0), f.transform.eulerAngles);
    }

    [Fact]
    public void BillboardFacesAndCycles()
    {
        Camera cam = Add<Camera>("Camera");
        (cam.tag, cam.transform.rotation) = ("MainCamera", Quaternion.Euler(20, 30, 0));
        BillboardAnimation b = Add<BillboardAnimation>("Fire", null, typeof(SpriteRenderer));
        (b.fireSprites, b.cycleDuration) = (Sprites(4), 1);
        Sprite[] s = b.fireSprites;
        // With cycleDuration 1 over four sprites, each quarter-second step shows the next sprite,
        // and the sequence wraps from s[3] back to s[0].
        foreach (Sprite next in new[] { s[1], s[2], s[3], s[0], s[1] })
        {
            Run(1);
            Assert.Same(next, b.GetComponent<SpriteRenderer>().sprite);
        }
        // Only the camera's yaw is copied; its 20° pitch is dropped.
        Assert.Equal(new Vector3(0, 30, 0), b.transform.eulerAngles);
    }

    [Fact]
    public void TextGlitchStrobes()
    {
        TextGlitch t = Add<TextGlitch>("Title", null, typeof(Text));
        (t.glitchRate, t.normal, t.strobeColor) = (2, Color.green, Color.red);
        Text text = t.GetComponent<Text>();
        StandIn.Frame();
        // Dropping the rate to 0 after one frame lets a burst that has already begun finish: red
        // and green alternate, red first, three to five times, and the text ends green.
        t.glitchRate = 0;
        Color[] seen = Enumerable.Range(0, 12).Select(_ => { StandIn.Frame(); return text.color; }).ToArray();
        int strobes = seen.Count(c => c.Equals(Color.red));
        Assert.InRange(strobes, 3, 5);
        Assert.Equal(Enumerable.Range(0, 2 * strobes).Select(i => i % 2 == 0 ? Color.red : Color.green), seen.Take(2 * strobes));
        Assert.Equal(Color.green, text.color);
    }
}
