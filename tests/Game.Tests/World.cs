using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in has one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty world with the game's singletons cleared and a temporary
/// persistentDataPath; the builders make what the game's scenes hold.</summary>
public abstract class World : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

    protected World()
    {
        StandIn.Reset();
        OfficeManager.created = FPSController.created = SplashScreen.created = false;
        LevelManagerNM.created = LevelManagerS.created = LevelManagerCK.created = false;
        PauseUI.paused = LevelSelect.engaged = false;
        Application.persistentDataPath = dataPath;
    }

    public void Dispose()
    {
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected static GameObject Make(string name, string tag = "Untagged", Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components) { tag = tag };
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>An object holding T and the other components.</summary>
    protected static T Add<T>(string name, Transform parent = null, params Type[] more) where T : Component =>
        Make(name, "Untagged", parent, more.Append(typeof(T)).ToArray()).GetComponent<T>();

    /// <summary>The player: FPSController, Rigidbody, CapsuleCollider, AudioSource and a child Camera
    /// tagged MainCamera, 0.75 up.</summary>
    protected static FPSController Player(float speed = 2f)
    {
        GameObject p = Make("Player", "player", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(FPSController));
        Make("Camera", "MainCamera", p.transform, typeof(Camera)).transform.localPosition = Vector3.up * 0.75f;
        var fps = p.GetComponent<FPSController>();
        fps.speed = speed;
        fps.sprintSpeed = speed * 3;
        fps.maxAngle = 80;
        fps.grassSteps = new[] { new AudioClip(), new AudioClip() };
        return fps;
    }

    protected static OfficeManager Office() =>
        Make("Office", "office", null, typeof(AudioSource), typeof(OfficeManager)).GetComponent<OfficeManager>();

    /// <summary>The bug report panel as the outroUI prefabs hold it.</summary>
    protected static OutroUI Outro(Transform parent = null)
    {
        GameObject o = Make("OutroUI", "outro", parent, typeof(AudioSource), typeof(OutroUI));
        o.GetComponent<OutroUI>().moveSpeed = 900;
        Make("Notification_A", parent: o.transform).transform.localPosition = Vector3.down * 450;
        GameObject b = Make("Notification_B", "Untagged", o.transform, typeof(Image));
        b.transform.localPosition = Vector3.down * 450;
        Make("Text", "Untagged", b.transform, typeof(Text));
        GameObject report = Make("Bug_Report", parent: o.transform);
        report.transform.localPosition = Vector3.down * 900;
        Make("Screeny", "Untagged", report.transform, typeof(Image), typeof(AudioSource));
        return o.GetComponent<OutroUI>();
    }

    /// <summary>OutroUI.NotifyBugFound has run: Notification_A is shown.</summary>
    protected static bool Reported(OutroUI outro) => outro.transform.Find("Notification_A").localPosition == Vector3.zero;

    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        StandIn.Frame();
        Input.SetKey(key, false);
        StandIn.Frame();
    }

    protected static void Click()
    {
        Input.SetMouseButton(0, true);
        StandIn.Frame();
        Input.SetMouseButton(0, false);
        StandIn.Frame();
    }

    /// <summary>What physics sends when other enters the trigger of target.</summary>
    protected static void Enter(Component target, Component other) =>
        target.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

    protected static void Exit(Component target, Component other) =>
        target.gameObject.SendMessage("OnTriggerExit", other.GetComponent<Collider>());

    protected static void Collide(Component target, Component other) =>
        target.gameObject.SendMessage("OnCollisionEnter", new Collision(other.GetComponent<Collider>()));
}
