// Does the host's part, as Unity would: builds what the scenes of this run hold, runs frames, presses
// keys and the mouse and sends the trigger messages that physics would. The game's scripts do the rest.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

const float Dt = 0.05f; // one frame, in seconds

// The scripts' Debug.Log is the game's console: it goes to stderr, so stdout holds one line a step.
TextWriter output = Console.Out;
Console.SetOut(Console.Error);
string dataPath = Path.Combine(Path.GetTempPath(), "game-example-" + Guid.NewGuid());
Application.persistentDataPath = dataPath;

StandIn.Scene("Start_menu", () =>
{
    Make("New_Game_Flag", null);
    Make("Menu", null, typeof(Canvas), typeof(StartMenu));
});

StandIn.Scene("office_4", () =>
{
    GameObject player = Make("Player", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(FPSController));
    player.tag = "player";
    player.transform.position = new Vector3(0, 1, 0);
    FPSController fps = player.GetComponent<FPSController>();
    fps.speed = 2; fps.sprintSpeed = 6; fps.turnSpeed = 2; fps.maxAngle = 80; fps.stepRate = 0.4f; fps.sprintStepRate = 0.2f;
    fps.grassSteps = new[] { new AudioClip(), new AudioClip() };
    GameObject cam = Make("Camera", player.transform, typeof(Camera));
    cam.tag = "MainCamera";
    cam.transform.localPosition = new Vector3(0, 0.75f, 0);

    GameObject office = Make("Office", null, typeof(AudioSource), typeof(OfficeManager));
    office.tag = "office";
    OfficeManager om = office.GetComponent<OfficeManager>();
    om.maxLevelNM = 13; om.maxLevelS = 13; om.maxLevelCK = 12;

    GameObject phone = Make("Smartphone", null, typeof(Canvas), typeof(SmartPhone));
    phone.tag = "smartphone";
    phone.GetComponent<Canvas>().enabled = false;
    GameObject button = Make("Email_button", phone.transform);
    Make("Unread_icon", button.transform, typeof(Image)).GetComponent<Image>().enabled = false;

    GameObject notif = Make("Email_notification", null, typeof(Canvas), typeof(AudioSource), typeof(EmailNotif));
    notif.tag = "email";
    notif.GetComponent<Canvas>().enabled = false;

    Make("Email_zone_0", null, typeof(BoxCollider), typeof(EmailZone)).GetComponent<EmailZone>().emailCode = 0;

    GameObject tv = Make("TV_NM", null, typeof(BoxCollider), typeof(tv));
    tv.tag = "tv";
    tv.GetComponent<tv>().id = 1;
    GameObject select = Make("Level_select", tv.transform, typeof(Canvas), typeof(LevelSelect));
    LevelSelect ls = select.GetComponent<LevelSelect>();
    ls.previews = new[] { new Sprite() };
    ls.titles = new[] { "Level 0" };
    ls.nextScene = "Plantation";
    ls.g_id = "NM";
    Make("Level_preview", select.transform, typeof(Image));
    Make("Level_title", select.transform, typeof(Text));

    GameObject roof = Make("Roof_access", null, typeof(BoxCollider), typeof(AudioSource), typeof(door));
    roof.GetComponent<door>().roofAccess = true;
    roof.GetComponent<door>().doorSounds = new[] { new AudioClip(), new AudioClip() };
    Make("Pivot", roof.transform);

    Splash(null);
});

StandIn.Scene("Plantation", () =>
{
    GameObject manager = StandIn.Prefab(Make("LevelManagerNM", null, typeof(LevelManagerNM)));
    manager.tag = "level_manager";
    // Level 0 instantiates none of the manager's intro, outro or equip prefabs; later levels do.
    LevelManagerNM nm = manager.GetComponent<LevelManagerNM>();
    nm.introUI = new Transform[0]; nm.outroUI = new Transform[0]; nm.equips = new Transform[0];
    Splash(manager.transform);
});

// The tutorial scene holds level 0, which nothing on this run reads: it loads empty.

// 1. The game opens on the start menu; its New Game button calls StartMenu.NewGame.
SceneManager.LoadScene("Start_menu");
StandIn.Frame(Dt);
GameObject.Find("Menu").GetComponent<StartMenu>().NewGame();
StandIn.Frame(Dt);
Step($"Start_menu: New Game loads {StandIn.LoadedScene}, New_Game_Flag along: {GameObject.Find("New_Game_Flag") != null}");

// 2. The office.
OfficeManager officeMan = GameObject.FindWithTag("office").GetComponent<OfficeManager>();
Transform playerT = GameObject.FindWithTag("player").transform;
StandIn.Frames(50, Dt);
Step($"office_4: splash over, New_Game_Flag gone: {GameObject.Find("New_Game_Flag") == null}, progress saved and reset: {File.ReadAllText(Path.Combine(dataPath, "pg.dat"))}, "
    + $"TV NM locked {GameObject.Find("TV_NM").GetComponent<tv>().locked}, roof door locked {GameObject.Find("Roof_access").GetComponent<door>().locked}");

Input.SetKey(KeyCode.W, true);
StandIn.Frames(20, Dt);
Input.SetKey(KeyCode.W, false);
StandIn.Frame(Dt);
Step($"office_4: W held 1 s, player at {playerT.position}");

Canvas phoneCanvas = GameObject.FindWithTag("smartphone").GetComponent<Canvas>();
Press(KeyCode.E);
Step($"office_4: E opens the phone: shown {phoneCanvas.enabled}, cursor {Cursor.lockState}");
Press(KeyCode.E);
Step($"office_4: E closes it: shown {phoneCanvas.enabled}, cursor {Cursor.lockState}");

GameObject tvNM = GameObject.Find("TV_NM");
Enter(GameObject.Find("Email_zone_0"), playerT);
StandIn.Frame(Dt);
Image unread = GameObject.FindWithTag("smartphone").transform.Find("Email_button/Unread_icon").GetComponent<Image>();
Step($"office_4: email zone 0 entered: latestEmail {officeMan.latestEmail}, notification {GameObject.FindWithTag("email").GetComponent<Canvas>().enabled}, "
    + $"unread icon {unread.enabled}, TV NM locked {tvNM.GetComponent<tv>().locked}");

// 3. The TV of world NM, its level select, and level 0.
Enter(tvNM, playerT);
Input.SetMouseButton(0, true);
StandIn.Frame(Dt);
Input.SetMouseButton(0, false);
StandIn.Frame(Dt);
Step($"office_4: mouse held at TV NM: level select engaged {LevelSelect.engaged}, highest level {officeMan.highestLevelNM}, "
    + $"title \"{tvNM.transform.Find("Level_select/Level_title").GetComponent<Text>().text}\"");

tvNM.transform.Find("Level_select").GetComponent<LevelSelect>().EnterLevel();
StandIn.Frame(Dt);
Step($"office_4: EnterLevel loads {StandIn.LoadedScene}");

StandIn.Frames(50, Dt);
LevelManagerNM managerNM = GameObject.FindWithTag("level_manager").GetComponent<LevelManagerNM>();
Step($"Plantation: splash spawned {managerNM.name}, which starts {managerNM.curLevel}");
Step($"{StandIn.LoadedScene}: player at {playerT.position}");

Directory.Delete(dataPath, true);

static GameObject Make(string name, Transform parent, params Type[] components)
{
    var go = new GameObject(name, components);
    if (parent != null) go.transform.parent = parent;
    return go;
}

// A splash: it waits a second, fades its Image out over a second, then spawns levelMan if it has one.
static void Splash(Transform levelMan)
{
    GameObject splash = Make("Splash", null, typeof(Canvas), typeof(SplashScreen));
    SplashScreen s = splash.GetComponent<SplashScreen>();
    s.chillTime = 1; s.fadeTime = 1; s.levelMan = levelMan;
    Make("Image", splash.transform, typeof(Image));
}

// A key pressed and let go.
static void Press(KeyCode key)
{
    Input.SetKey(key, true);
    StandIn.Frame(Dt);
    Input.SetKey(key, false);
    StandIn.Frame(Dt);
}

// What physics sends when the player walks into a trigger.
static void Enter(GameObject trigger, Transform player) => trigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());

void Step(string line) => output.WriteLine(line);
