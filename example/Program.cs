// The host's part of the game, and no more: scenes and prefabs built in code (art is blank
// placeholders), about 60 frames a second, and the keyboard read from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    // The buttons of the current scene, pressed with `click NAME`.
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    static void Main()
    {
        Host.AddScene("Menu", Menu);
        Host.AddScene("Level1", () => Level(1));
        Host.AddScene("Level2", () => Level(2));
        PhotonNetwork.PrefabPool = new Prefabs();
        SceneManager.LoadScene(0);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var keys = new List<KeyCode>();
        float mouseX = 0, mouseY = 0;
        int framesLeft = 0;
        var clock = Stopwatch.StartNew();
        for (long frame = 1; !Host.quit; frame++)
        {
            bool first = false;
            if (framesLeft == 0)
            {
                keys.Clear();
                mouseX = mouseY = 0;
                if (lines.TryTake(out string line)) framesLeft = Read(line, keys, ref mouseX, ref mouseY);
                else if (lines.IsCompleted) break;
                first = true;
            }
            Host.SetInput(keys, first ? keys : new List<KeyCode>(), mouseX, mouseY);
            Host.Frame();
            framesLeft = Math.Max(0, framesLeft - 1);
            int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
    }

    // One line: key names, MouseX=n, MouseY=n and a count of frames to hold them; or `look`, or `click NAME`.
    static int Read(string line, List<KeyCode> keys, ref float mouseX, ref float mouseY)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        if (words.Length == 0) return frames;
        if (words[0] == "look")
        {
            Console.Write(Host.Look() + "--\n");
            return frames;
        }
        if (words[0] == "click")
        {
            if (buttons.TryGetValue(words[1], out Action press)) press();
            else Console.WriteLine("No button " + words[1] + " here");
            return frames;
        }
        foreach (string word in words)
        {
            if (word.StartsWith("MouseX=")) mouseX = float.Parse(word.Substring(7));
            else if (word.StartsWith("MouseY=")) mouseY = float.Parse(word.Substring(7));
            else if (int.TryParse(word, out int count)) frames = Math.Max(1, count);
            else if (Enum.TryParse(word, out KeyCode key)) keys.Add(key);
            else Console.WriteLine("Unknown key " + word);
        }
        return frames;
    }

    internal static GameObject Make(string name, float x, float y, float z, string material = null, string tag = null, Transform parent = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        if (material != null) go.AddComponent<MeshRenderer>().material = new Material { name = material };
        return go;
    }

    internal static GameObject Box(this GameObject go, float x, float y, float z, bool trigger = false)
    {
        Collider box = go.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return go;
    }

    internal static AudioSource Sound(GameObject go, string clip, float seconds = 1f)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = AudioClip.Create(clip, (int)(seconds * 44100), 1, 44100, false);
        return source;
    }

    static void Menu()
    {
        buttons.Clear();
        UI ui = Make("UI", 0, 0, 0).AddComponent<UI>();
        GameObject credits = Make("Credits", 0, 1.5f, 4, "Credits");
        credits.SetActive(false);
        MusicPlayer music = Make("MusicPlayer", 0, 0, 0).AddComponent<MusicPlayer>();
        music.songs = new[] { "Song1", "Song2", "Song3" }.Select(s => AudioClip.Create(s, 30 * 44100, 1, 44100, false)).ToArray();
        music.volume = 0.5f;

        // A rigidbody walker to look round the menu with.
        GameObject walker = Make("Walker", 0, 0.5f, 0).Box(1, 1, 1);
        walker.AddComponent<Rigidbody>();
        FPS fps = walker.AddComponent<FPS>();
        fps.cam = Make("MenuCamera", 0, 1, 0, null, "MainCamera", walker.transform).AddComponent<Camera>();
        Make("Lift", 2, 1, 6, "Metal").AddComponent<Mover>().speed = 2f;

        buttons["Play"] = () => ui.sceneChange("Level1");
        buttons["Credits"] = () => ui.showObject(credits);
        buttons["Back"] = () => ui.disableObject(credits);
        buttons["MusicOff"] = () => MusicPlayer.main.turnOffMusic();
        buttons["MusicOn"] = () => MusicPlayer.main.turnOnMusic();
        buttons["Quit"] = () => ui.quit();
    }

    // Four lanes, one a slot, ten apart along x; each walks from its spawn point along +z past
    // its puzzle (slot 4 has none: LevelScript finishes it), its door and green light, to its
    // ready pad.
    static void Level(int level)
    {
        buttons.Clear();
        ServerManager server = Make("NetworkManager", 0, 0, 0).AddComponent<ServerManager>();
        RulesManager rules = Make("RulesManager", 0, 0, 0).AddComponent<RulesManager>();
        rules.level = level;
        rules.nextLevelName = level == 1 ? "Level2" : "Menu";
        rules.playerMaterials = new[] { "Red", "Blue", "Yellow", "Purple" }.Select(m => new Material { name = m }).ToArray();
        rules.objectSpawnPoints = new Transform[4];
        rules.SFXDoorOpen = new AudioSource[4];
        for (int i = 0; i < 4; i++)
        {
            int slot = i + 1;
            float x = i * 10;
            server.SpawnPoints[i] = Make("SpawnPoint" + slot, x, 1, 0, null, "SpawnPoint" + slot).transform;
            rules.objectSpawnPoints[i] = Make("ObjectSpawn" + slot, x, 0.25f, 2).transform;
            rules.SFXDoorOpen[i] = Sound(Make("DoorSound" + slot, x, 1, 8), "DoorOpen", 2f);
            rules.greenLights[i] = Make("GreenLight" + slot, x, 3, 8, "Green");
            rules.greenLights[i].SetActive(false);
            Make("Door" + slot, x, 1, 8, "Grey", "door");
            Make("ReadyPad" + slot, x, 0.1f, 11, "Pad").Box(2, 0.2f, 2).Box(2, 2, 2, true).AddComponent<ColliderEvents>();
            if (slot == 4) continue;
            if (level == 1)
            {
                PressurePlate plate = Make("Plate" + slot, x, 0, 5, "Plate").Box(2, 2, 2, true).AddComponent<PressurePlate>();
                plate.playerOnly = true;
                plate.playerToFinish = slot;
            }
            else Socket("Socket" + slot, x, 5, "Player", null);
        }
        UI ui = Make("UI", 0, 0, 0).AddComponent<UI>();
        buttons["Menu"] = () => ui.sceneChange(0);
        Make("LevelScript", 0, 0, 0).AddComponent<LevelScript>();
        if (level == 2) return;

        // Level 1 also hands slot 1's cube on through the zone left of each spawn point, and
        // round slot 1's spawn point stand a socket, a button, a press block with its bell, a
        // security camera and three zones.
        for (int i = 0; i < 4; i++)
            Make("TransferZone" + (i + 1), i * 10 - 4, 1, 0, null, "TransferZone").Box(1, 2, 1, true);
        SpawnANetworkedObject spawner = Make("CubeSpawner", 0, 0.25f, 2).AddComponent<SpawnANetworkedObject>();
        spawner.prefabName = "NetworkedObject";
        spawner.WhichPlayerShouldOwnMe = 1;
        Socket("CubeSocket", 4, 0, "Cube", null).destroyContactObject = true;
        ButtonPress button = Make("Button", -3, 1.6f, 0, "Red").Box(0.5f, 0.5f, 0.5f).AddComponent<ButtonPress>();
        button.platform = Make("Platform", -5, 0, 0, "Wood");
        button.platform.SetActive(false);
        GameObject pressBlock = Make("PressBlock", 0, 1.6f, -3, "Blue").Box(0.5f, 0.5f, 0.5f);
        pressBlock.AddComponent<TestInterface>();
        Socket("Bell", 0, -6, "Player", pressBlock);
        GameObject securityCam = Make("SecurityCam", -3, 1, -3, "Black").Box(1, 2, 1);
        securityCam.AddComponent<Camera>();
        securityCam.AddComponent<blind>();
        Make("DarkZone", 3, 1, -3).Box(2, 2, 2, true).AddComponent<DisableSight>();
        foreach (bool flip in new[] { false, true })
        {
            float x = flip ? 3 : -3;
            GameObject zone = Make(flip ? "ShadeZone" : "LightZone", x, 1, 3).Box(2, 2, 2, true);
            ActivateOnTriggerZone trigger = zone.AddComponent<ActivateOnTriggerZone>();
            trigger.flipActive = flip;
            trigger.objectToActivate = Make(flip ? "Shade" : "Lamp", x, 3, 3, flip ? "Grey" : "Yellow");
            trigger.SFXStepOn = Sound(zone, "StepOn");
            trigger.SFXStepOff = Sound(zone, "StepOff");
        }
        Make("SuperJump", 0, 0, 0).AddComponent<SuperJump>();
    }

    static Connector Socket(string name, float x, float z, string tagToFind, GameObject itemToActivate)
    {
        GameObject socket = Make(name, x, 0.5f, z, "Socket").Box(1, 1, 1);
        Connector connector = socket.AddComponent<Connector>();
        connector.tagToFind = tagToFind;
        connector.ItemToActivate = itemToActivate;
        connector.fireOnce = true;
        connector.SFXOnAccept = Sound(socket, "Accept");
        return connector;
    }
}

// The two prefabs, built for the networking library when it instantiates them.
class Prefabs : IPunPrefabPool
{
    public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
    {
        GameObject go = Program.Make(prefabId, 0, 0, 0, prefabId == "NetworkedPlayer" ? "Player" : "Orange", prefabId == "NetworkedPlayer" ? "Player" : "Cube");
        go.transform.position = position;
        go.transform.rotation = rotation;
        PhotonView view = go.AddComponent<PhotonView>();
        if (prefabId != "NetworkedPlayer")
        {
            go.Box(0.5f, 0.5f, 0.5f).AddComponent<Rigidbody>();
            go.AddComponent<Pickupable>();
            NetworkedObject cube = go.AddComponent<NetworkedObject>();
            cube.SFXOnGiveOwnership = Program.Sound(go, "Give");
            cube.SFXOnGetOwnership = Program.Sound(go, "Get");
            cube.SFXOnCollision = Program.Sound(go, "Bump");
            return go;
        }
        go.Box(1, 2, 1).AddComponent<CharacterController>();
        GameObject eye = Program.Make("PlayerCamera", 0, 0.6f, 0, null, "MainCamera", go.transform);
        Camera cam = eye.AddComponent<Camera>();
        FirstPersonController controller = go.AddComponent<FirstPersonController>();
        controller.crosshairImage = new Texture2D(32, 32) { name = "Crosshair" };
        PickUpObject hands = go.AddComponent<PickUpObject>();
        hands.cam = cam;
        hands.dis = 2f;
        hands.smooth = 10f;
        NetworkedPlayer player = go.AddComponent<NetworkedPlayer>();
        player.myPView = view;
        player.myCamera = cam;
        player.myFPSC = controller;
        player.myListener = eye.AddComponent<AudioListener>();
        return go;
    }

    public void Destroy(GameObject gameObject) => UnityEngine.Object.Destroy(gameObject);
}
