/*
 * Tests each aimed bug with xUnit. Every test gets a fresh instance, so the constructor builds a
 * new player and outro from World helpers, and the test adds one interactive object near the
 * player. Each test then drives frames through StandIn.Frame and Input and asserts on the object's
 * state and on Reported(outro). Some tests set static state such as PauseUI.paused, RenderSettings
 * and Physics.gravity. Those that pause the game clear PauseUI.paused again before they end.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class AimedBugTests : World
{
    /// <summary>
    /// These are rebuilt for each test, because xUnit constructs the class anew for every Fact.
    /// </summary>
    readonly FPSController player;
    readonly OutroUI outro;

    public AimedBugTests() { player = Player(); outro = Outro(); }

    /// <summary>
    /// Find looks only among the player's direct children, so this is null if no child is named
    /// Camera.
    /// </summary>
    Transform Cam => player.transform.Find("Camera");
    /// <summary>
    /// Tests set isPlaying to false after a report and later check that it stays false, to show
    /// that a repeated action does not chime again.
    /// </summary>
    AudioSource Chime => outro.GetComponent<AudioSource>();

    /// <summary>
    /// The dynamic assignment binds at run time, so T must have settable rayLength, buttonRadius
    /// and range members that accept a float. Otherwise the binder throws when the test runs. The
    /// cast back returns the same component that was placed at the given position.
    /// </summary>
    static T Aimable<T>(Vector3 at, Transform parent = null, params Type[] more) where T : Component
    {
        T t = Add<T>(typeof(T).Name, parent, more);
        t.transform.position = at;
        dynamic s = t;
        s.rayLength = 0.5f; s.buttonRadius = 0.5f; s.range = 6f;
        return (T)s;
    }

    /// <summary>
    /// LookAt leaves the camera's rotation unchanged if the camera already sits at the target's
    /// position.
    /// </summary>
    void Aim(Component c) => Cam.LookAt(c.transform.position);

    /// <summary>
    /// The button state is set once and holds for each of the frames run, so frames = 2 means two
    /// frames with the button in that state.
    /// </summary>
    static void Mouse(bool down, int frames = 1)
    {
        Input.SetMouseButton(0, down);
        StandIn.Frames(frames);
    }

    /// <summary>
    /// Holds W for two frames and returns only the change in z. A result of 0 means the walk was
    /// blocked.
    /// </summary>
    float Walk()
    {
        float z = player.transform.position.z;
        Input.SetKey(KeyCode.W, true);
        StandIn.Frames(2);
        Input.SetKey(KeyCode.W, false);
        return player.transform.position.z - z;
    }

    [Fact]
    public void TenApplesInTheBasketWakeTheSwarm()
    {
        Hand hand = Add<Hand>("Hand", Cam, typeof(MeshRenderer));
        Basket basket = Add<Basket>("Basket", null);
        basket.hand = hand;
        Text text = basket.appleText = Add<Text>("Apples", null);
        text.fontSize = 60;
        ParticleSystem swarm = Add<ParticleSystem>("Apple_Swarm", basket.transform, typeof(AppleSwarm));
        swarm.transform.position = new Vector3(4, 0, 4);
        Enter(basket, player);
        Click();
        // A click on the basket before any apple is picked leaves the counter text unset.
        Assert.Null(text.text);
        for (int i = 1; i <= 10; i++)
        {
            Apple apple = Aimable<Apple>(new Vector3(i - 5, 2, 3));
            apple.hand = hand;
            Enter(apple, player);
            Aim(apple);
            Click();
            // The comparison with null relies on the engine's overloaded equality, so it holds
            // once the clicked apple is destroyed. Meanwhile the hand's renderer is shown.
            Assert.True(apple == null && hand.GetComponent<MeshRenderer>().enabled);
            StandIn.Frame();
            // hasApple stays false for one frame after the pick and turns true on the second
            // frame.
            Assert.False(hand.hasApple);
            StandIn.Frame();
            Assert.True(hand.hasApple);
            Click();
            // The tenth drop is skipped here because it replaces the count with the "Undead" text
            // checked after the loop.
            if (i < 10) Assert.Equal("Apples: " + i, text.text);
        }
        Assert.True(swarm.isPlaying && Reported(outro));
        // Font size 20 replaces the 60 set above.
        Assert.Equal(("Apples: Undead", 20), (text.text, text.fontSize));
        (Chime.isPlaying, hand.hasApple) = (false, true);
        Click();
        Assert.Equal((20, false), (text.fontSize, Chime.isPlaying));
        StandIn.Frame();
        // One frame later the swarm faces the player: its forward axis equals the unit vector from
        // the swarm at (4, 0, 4) toward the player.
        Assert.Equal((player.transform.position - swarm.transform.position).normalized, swarm.transform.rotation * Vector3.forward);
    }

    [Fact]
    public void TheDetectorFindsTheNuggetInTheRedZone()
    {
        GoldNugget nugget = Add<GoldNugget>("Nugget", null, typeof(Animator));
        nugget.transform.position = new Vector3(0, 0, 10);
        // A squared threshold of 9 is a distance of 3. With the nugget at z = 10, a player at z =
        // 8 is 2 away (4 ≤ 9) and shows Red, while z = 5 is 5 away (25 > 9) and shows Yellow.
        nugget.redZoneSqr = 9;
        Text status = nugget.metalStatus = Add<Text>("Metal_Status", null);
        ParticleSystem fx = Add<ParticleSystem>("Particles", nugget.transform);
        StandIn.Frame();
        Enter(nugget, player);
        Assert.Equal(("Status:\nYellow", Color.yellow), (status.text, status.color));
        Exit(nugget, player);
        Assert.Equal(("Status:\nGreen", Color.green), (status.text, status.color));
        Enter(nugget, player);
        foreach (float z in new[] { 8f, 5f, 8f })
        {
            player.transform.position = new Vector3(0, 0, z);
            StandIn.Frame();
            Assert.Equal(z > 7 ? "Status:\nRed" : "Status:\nYellow", status.text);
        }
        // Digging unparents and plays the particles, fires the single "found" trigger and sets the
        // status back to Green.
        Click();
        Assert.True(fx.transform.parent == null && fx.isPlaying);
        Assert.Equal(new[] { "found" }, nugget.GetComponent<Animator>().triggers);
        Assert.Equal(("Status:\nGreen", Color.green), (status.text, status.color));
        // After the find, leaving and entering again no longer shows Yellow, and a second click
        // adds no trigger.
        Exit(nugget, player);
        Enter(nugget, player);
        StandIn.Frame();
        Click();
        Assert.Equal(("Status:\nGreen", 1), (status.text, nugget.GetComponent<Animator>().triggers.Count));
        Assert.True(nugget != null);
        // The nugget survives until its animator is in the Done state, and one frame later it is
        // destroyed.
        nugget.GetComponent<Animator>().Play("Done");
        StandIn.Frame();
        Assert.True(nugget == null);
    }

    Stump StumpAt(Vector3 at, Transform prefab)
    {
        // Each stump is a child of its own Tree object, whose MeshRenderer the test watches, and
        // carries a ParticleSystem.
        Stump s = Aimable<Stump>(at, Add<MeshRenderer>("Tree", null).transform, typeof(ParticleSystem));
        s.stumpPrefab = prefab;
        Enter(s, player);
        return s;
    }

    [Fact]
    public void TheAxeChopsAimedStumpsAndTheGlitchedOneBecomesATower()
    {
        Axe axe = Make("Axe", "equip", Cam, typeof(Animator), typeof(Axe)).GetComponent<Axe>();
        Transform prefab = StandIn.Prefab(Make("Stump_model", "stump")).transform;
        Stump plain = StumpAt(new Vector3(1, 1.75f, 2), prefab), odd = StumpAt(new Vector3(2, 2.75f, 4), prefab);
        odd.glitched = true;
        MeshRenderer tree = plain.transform.parent.GetComponent<MeshRenderer>(), oddTree = odd.transform.parent.GetComponent<MeshRenderer>();
        // With frames of 0.3 s, the glitched tree's renderer is on at 0.3 s, off at 0.6 s and on
        // again at 1.2 s.
        StandIn.Frame(0.3f);
        Assert.True(oddTree.enabled);
        StandIn.Frame(0.3f);
        Assert.False(oddTree.enabled);
        StandIn.Frames(2, 0.3f);
        Assert.True(oddTree.enabled);
        Aim(odd);
        Click();
        axe.GetComponent<Animator>().Play("Idle");
        StandIn.Frames(2); // the click, then a frame before the chop leaves Idle
        // After the click the chop is only requested: the trigger is set but chopped stays false
        // until the animator passes through Chop and back to Idle.
        Assert.True(!axe.chopped && axe.GetComponent<Animator>().triggers.SequenceEqual(new[] { "chop" }));
        axe.GetComponent<Animator>().Play("Chop");
        StandIn.Frame();
        axe.GetComponent<Animator>().Play("Idle");
        StandIn.Frame();
        // The plain tree's renderer is hidden and its stump's particles play, although the camera
        // aimed at the glitched stump.
        Assert.True(axe.chopped && plain.GetComponent<ParticleSystem>().isPlaying && !tree.enabled);
        StandIn.Frame();
        // chopped is true for one frame only. The glitched tree is destroyed at once, while the
        // plain tree stays as long as its particles play.
        Assert.True(!axe.chopped && oddTree == null && tree != null && Reported(outro));
        plain.GetComponent<ParticleSystem>().Stop();
        StandIn.Frame();
        // Stopping the particles lets the plain tree be destroyed on the next frame.
        Assert.True(tree == null);
        // Expects 25 objects tagged "stump", spaced one unit apart going up from the glitched
        // stump's position. The prefab itself is out of every scene, so the lookup does not find
        // it.
        Assert.Equal(Enumerable.Range(0, 25).Select(i => odd.transform.position + Vector3.up * i),
            GameObject.FindGameObjectsWithTag("stump").Select(s => s.transform.position));
    }

    LeafPile Pile(float x)
    {
        LeafPile pile = Add<LeafPile>("Leaf_pile", null);
        pile.tag = "leaf_pile";
        pile.transform.position = new Vector3(x, 0.75f, 4);
        pile.shrinkRate = 0.5f;
        Add<ParticleSystem>("Leaf_Particles", pile.transform);
        return pile;
    }

    [Fact]
    public void TheVacuumEatsLeafPilesThenACow()
    {
        Vacuum vac = Aimable<Vacuum>(Cam.position, Cam);
        vac.cowSpeed = 60;
        vac.shrinkRate = 0.9f;
        Text fill = vac.fillText = Add<Text>("Capacity", null);
        ParticleSystem milk = Add<ParticleSystem>("Milk", vac.transform);
        LeafPile first = Pile(-2), last = Pile(2);
        Pile(0);
        Transform cow = Make("Cow", "cow").transform;
        cow.position = new Vector3(0, 0.75f, -4);
        StandIn.Frame();
        Aim(first);
        Mouse(true);
        ParticleSystem leaves = first.transform.Find("Leaf_Particles").GetComponent<ParticleSystem>();
        // One frame of 1/60 s shrinks the pile to shrinkRate raised to dt / 0.017: 0.5 to the
        // power of about 0.98, roughly 0.507. The pile's particles start playing at the same time.
        Assert.True(first.transform.localScale == Vector3.one * Mathf.Pow(0.5f, 1 / 60f / 0.017f) && leaves.isPlaying);
        // The leaf particles point from the pile toward the vacuum.
        Assert.Equal((vac.transform.position - leaves.transform.position).normalized, leaves.transform.rotation * Vector3.forward);
        StandIn.Frames(3);
        // Four held frames are not enough: the pile still exists and the fill text is unset.
        Assert.True(first != null && fill.text == null);
        StandIn.Frame();
        Assert.True(first == null);
        // Of the three piles made, eating the first one shows 33%.
        Assert.Equal("Capacity: 33%", fill.text);
        Aim(cow);
        StandIn.Frame();
        // The cow starts behind the player at z = -4 and is pulled toward the vacuum while
        // shrinking.
        Assert.True(cow.position.z > -4 && cow.localScale.x < 1);
        StandIn.Frames(4);
        // After four more frames the cow is gone, the milk plays and the outro gets its report.
        Assert.True(cow == null && milk.isPlaying && Reported(outro));
        Assert.Equal("Capacity: Moo", fill.text);
        Aim(last);
        Chime.isPlaying = false;
        StandIn.Frame();
        // Once the cow is eaten, aiming at the remaining pile leaves it full size and does not
        // chime.
        Assert.True(last.transform.localScale == Vector3.one && !Chime.isPlaying);
    }

    Torch TorchAt(float x, Material lit)
    {
        Torch t = Aimable<Torch>(new Vector3(x, 1, 3), null, typeof(MeshRenderer));
        // Two material slots are given because the test reads the lit material from index 1.
        t.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
        t.luminescence = lit;
        Enter(t, player);
        return t;
    }

    [Fact]
    public void TorchesLightAndTheRiggedAndTallOnesReport()
    {
        Material lit = new Material(), dark = new Material();
        Torch plain = TorchAt(-2, lit), rigged = TorchAt(2, lit);
        rigged.rigged = true;
        ParticleSystem[] fire = { Add<ParticleSystem>("Fire", rigged.transform), Add<ParticleSystem>("Sparks", rigged.transform) };
        TallTorch tall = Add<TallTorch>("Tall_torch", null);
        tall.darkSky = dark;
        GameObject billboard = Make("Fire_billboard", parent: tall.transform), lamp = Make("Point light", parent: tall.transform);
        Material Lit(Torch t) => t.GetComponent<MeshRenderer>().sharedMaterials[1];
        StandIn.Frame();
        Aim(plain);
        Click();
        // An ordinary torch lights up without reporting.
        Assert.True(Lit(plain) == lit && !Reported(outro));
        Aim(rigged);
        Click();
        // The rigged torch lights up, plays both of its particle systems and reports.
        Assert.True(Lit(rigged) == lit && fire.All(f => f.isPlaying) && Reported(outro));
        Chime.isPlaying = false;
        // The tall torch is entered, not aimed at. The first click hides its billboard and light,
        // switches the skybox and chimes, and the second click chimes no more.
        Enter(tall, player);
        Click();
        Assert.True(!billboard.activeSelf && !lamp.activeSelf && RenderSettings.skybox == dark && Chime.isPlaying);
        Chime.isPlaying = false;
        Click();
        Assert.False(Chime.isPlaying);
    }

    [Fact]
    public void AnAimedClickCarriesABox()
    {
        Transform boxes = Make("Boxes").transform;
        Box box = Aimable<Box>(new Vector3(1, 0.5f, 3), boxes, typeof(Rigidbody));
        StandIn.Frame();
        Aim(box);
        Mouse(true);
        // Holding the button parents the box to the camera and makes it kinematic. Releasing it
        // puts the box back under Boxes with physics on.
        Assert.True(box.transform.parent == Cam && box.GetComponent<Rigidbody>().isKinematic);
        Mouse(false);
        Assert.True(box.transform.parent == boxes && !box.GetComponent<Rigidbody>().isKinematic);
    }

    Bird BirdAt(float x)
    {
        Bird b = Add<Bird>("Bird", null, typeof(MeshFilter), typeof(MeshRenderer));
        b.tag = "bird";
        b.transform.position = new Vector3(x, 5, 20);
        // A scale of 4.5 is the normal bird size. The glitched bird is then found as the one whose
        // scale reads one.
        b.transform.localScale = Vector3.one * 4.5f;
        (b.cow, b.cowMat, b.bird, b.birdMat) = (new Mesh(), new Material(), new Mesh(), new Material());
        return b;
    }

    [Fact]
    public void TheBinocularsZoomOnTheGlitchedBird()
    {
        Bird[] birds = { BirdAt(-3), BirdAt(3) };
        Binoculars bino = Aimable<Binoculars>(Cam.position, Cam);
        bino.range = 30;
        MeshRenderer[] looks = { Add<MeshRenderer>("Binocs", bino.transform), Add<MeshRenderer>("Lenses", bino.transform) };
        // After a 2.5 s frame, one bird has become a cow with scale one. After 2 s more it still
        // has scale one, and after another 0.1 s it is a bird again at 4.5.
        StandIn.Frame(2.5f);
        Bird odd = birds.Single(b => b.transform.localScale == Vector3.one), other = birds.Single(b => b != odd);
        Assert.True(odd.GetComponent<MeshFilter>().mesh == odd.cow && odd.GetComponent<MeshRenderer>().sharedMaterials[0] == odd.cowMat);
        StandIn.Frame(2f);
        Assert.Equal(Vector3.one, odd.transform.localScale);
        StandIn.Frame(0.1f);
        Assert.True(odd.GetComponent<MeshFilter>().mesh == odd.bird && odd.transform.localScale == Vector3.one * 4.5f);
        Aim(other);
        PauseUI.paused = true;
        Mouse(true);
        // While paused, holding the button leaves the field of view at 60.
        Assert.Equal(60, Camera.main.fieldOfView);
        PauseUI.paused = false;
        Mouse(false);
        Mouse(true, 2);
        // Unpaused, two held frames zoom to a field of view of 10, set the fog to 0.0075 and hide
        // the binocular meshes. Aiming at the ordinary bird gives no report.
        Assert.True(Camera.main.fieldOfView == 10 && RenderSettings.fogDensity == 0.0075f && !looks.Any(r => r.enabled) && !Reported(outro));
        Aim(odd);
        StandIn.Frame();
        Assert.True(Reported(outro));
        Chime.isPlaying = false;
        // The report chimes once: another frame on the glitched bird leaves the chime silent.
        StandIn.Frame();
        Assert.False(Chime.isPlaying);
        Mouse(false);
        // Releasing gives a field of view of 70, not the 60 seen earlier, sets the fog back to the
        // reset value of 0.01 and shows the meshes again.
        Assert.True(Camera.main.fieldOfView == 70 && RenderSettings.fogDensity == 0.01f && looks.All(r => r.enabled));
    }

    [Fact]
    public void BirdSFliesBetweenPerchesAndFallsUpWhenClicked()
    {
        Transform perches = Make("Perches", "perches").transform;
        Vector3[] spots = { new Vector3(0, 2, 6), new Vector3(3, 2, 6), new Vector3(0, 2, 16) };
        foreach (Vector3 s in spots) Add<Perch>("Perch", perches).transform.position = s;
        BirdS bird = Aimable<BirdS>(Vector3.zero, null, typeof(Animator), typeof(Rigidbody), typeof(BoxCollider));
        bird.speed = 6;
        bird.range = 20;
        Vector3 from = default, heading = default;
        // Runs a frame and checks that the bird heads toward a perch whose squared distance is at
        // least 12. From (0, 2, 6), the perch 3 away (9) is excluded and the one 10 away (100)
        // qualifies.
        void Heads()
        {
            StandIn.Frame();
            (from, heading) = (bird.transform.position, bird.transform.rotation * Vector3.forward);
            Assert.Contains(spots, s => (s - from).sqrMagnitude >= 12 && (s - from).normalized == heading);
        }
        Heads();
        Assert.Contains(from, spots);
        StandIn.Frames(10);
        // Ten frames at speed 6 and 1/60 s each cover 10 × 6 / 60 = 1 unit along the heading.
        Assert.Equal(from + heading, bird.transform.position);
        Enter(perches.GetChild(0), player);
        // A perch entered by the player does not count; only the bird's own entry sets onPerch.
        Assert.False(bird.onPerch);
        Enter(perches.GetChild(0), bird);
        Assert.True(bird.onPerch);
        Heads();
        Assert.False(bird.onPerch);
        PauseUI.paused = true;
        StandIn.Frame();
        Vector3 stop = bird.transform.position;
        Aim(bird);
        Mouse(true, 2);
        // While paused, the bird neither moves nor reports when clicked.
        Assert.True(bird.transform.position == stop && !Reported(outro));
        PauseUI.paused = false;
        StandIn.Frame();
        Assert.Equal(new[] { "pause", "resume" }, bird.GetComponent<Animator>().triggers);
        // The click held during the pause takes effect once the game resumes: the animator gets
        // "pause" then "resume", gravity flips to point up, and all constraints are cleared.
        Assert.True(Reported(outro) && Physics.gravity == Vector3.up * 10 && bird.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.None);
        Chime.isPlaying = false;
        StandIn.Frame();
        // The bird ends one frame's flight (6 × 1/60 = 0.1) past where it stopped, and the chime
        // does not repeat.
        Assert.True(stop + heading * 0.1f == bird.transform.position && !Chime.isPlaying);
    }

    [Fact]
    public void TheBookOpensPagesReportsAndGivesBackTheWalk()
    {
        Book book = Aimable<Book>(new Vector3(2, 2, 3));
        GameObject[] pages = new[] { "Title", "Page_0", "Page_1", "Page_2" }.Select(n => Make(n, parent: book.transform)).ToArray();
        Array.ForEach(pages, p => p.SetActive(false));
        StandIn.Frame();
        Aim(book);
        Click();
        // Opening the book shows the title, levels the camera, frees the cursor and blocks
        // walking.
        Assert.True(pages[0].activeSelf && Cam.eulerAngles == Vector3.zero && Cursor.lockState == CursorLockMode.None);
        Assert.Equal(0, Walk());
        book.NextPage();
        Assert.True(pages[1].activeSelf && !pages[0].activeSelf);
        book.NextPage();
        book.NextPage();
        Assert.True(pages[3].activeSelf && !pages[2].activeSelf && Reported(outro));
        // The extra frame is needed so that the next NextPage closes the book: that call hides the
        // last page, locks the cursor again and gives back the walk.
        StandIn.Frame();
        book.NextPage();
        Assert.True(!pages[3].activeSelf && Cursor.lockState == CursorLockMode.Locked);
        Assert.True(Walk() > 0);
    }

    [Fact]
    public void TheCauldronBlursTheViewAndAltersTheWalk()
    {
        var post = Cam.gameObject.AddComponent<PostProcessingBehaviour>();
        post.enabled = false;
        player.alteredSpeed = 0.5f;
        Cauldren pot = Aimable<Cauldren>(new Vector3(-1, 0, 3));
        pot.blurry = new PostProcessingProfile();
        StandIn.Frame();
        Aim(pot);
        Click();
        Assert.True(Reported(outro) && post.enabled && post.profile == pot.blurry);
        // Both walking and sprinting speeds take the altered value of 0.5.
        Assert.Equal((0.5f, 0.5f), (player.speed, player.sprintSpeed));
    }

    [Fact]
    public void EachSweepDropsDustAboveThePlayer()
    {
        Make("Dust", "dust");
        Animator broom = Add<Animator>("Broom", Cam, typeof(Broom));
        player.transform.position = new Vector3(3, 1, 4);
        StandIn.Frame();
        Click();
        Click();
        Assert.Equal(new[] { "clean_up", "clean_up" }, broom.triggers);
        // Skip(1) leaves out the Dust object made at the start. The two drops are expected at the
        // player's x and z with y = 10.
        Assert.Equal(new[] { new Vector3(3, 10, 4), new Vector3(3, 10, 4) },
            GameObject.FindGameObjectsWithTag("dust").Skip(1).Select(d => d.transform.position));
    }
}
