// The night scene, built in code from the game's classes and joined as the scene joins them.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class NightScene
{
    public const int SecurityCams = 6;

    /// <summary>
    /// Engine.Build calls this with loading set, so no Awake or OnEnable fires until it returns,
    /// and then only on objects active in the hierarchy; any field a component reads there must be
    /// set by the end.
    /// </summary>
    public static void Build()
    {
        ControlCam cc = Make("ControlCam").AddComponent<ControlCam>();
        cc.audioSource = cc.gameObject.AddComponent<AudioSource>();
        cc.cam_switch = Clip("cam_switch");
        cc.LookInCam = Clip("LookInCam");
        cc.WhiteNoiseClip = Clip("WhiteNoise");
        cc.Ambient = Clip("Ambient");
        cc.ScaryBreathClip = Clip("ScaryBreath");
        cc.NightStartClip = Clip("NightStart");
        cc.rewardSucceed = Clip("rewardSucceed");
        cc.rewardUnactive = Clip("rewardUnactive");
        // Closed doors and the flashlight empty the bar in under a minute of the first night.
        cc.deltaEnergy = 0.005f;
        // The two tables have ten entries each, and an entry pair never sums above SecurityCams:
        // at most 4 + 2 = 6.
        cc.CountActiveCam = new[] { 1, 2, 3, 4, 4, 4, 4, 4, 4, 4 };
        cc.CountDisableCam = new[] { 0, 1, 2, 2, 2, 2, 2, 2, 2, 2 };

        // Security camera i watches the area around (20 i, 0, 0); the main view and the screamer
        // view look at the office, away from the areas.
        cc.cam = new GameObject[SecurityCams + 2];
        cc.spot = new GameObject[cc.cam.Length];
        for (int i = 0; i < cc.cam.Length; i++)
        {
            bool security = i < SecurityCams;
            // For i = 5 the area is (100, 0, 0); both office views share (0, 0, -50), so Spot6 and
            // Spot7 sit at the same place.
            Vector3 area = security ? new Vector3(20 * i, 0, 0) : new Vector3(0, 0, -50);
            // Only MainView starts active, so the security views and the screamer get no Awake or
            // OnEnable until they are enabled.
            GameObject view = cc.cam[i] = Make(security ? "Cam" + i : i == SecurityCams ? "MainView" : "ScreamerView", null, i == SecurityCams);
            view.transform.forward = new Vector3(0, -0.4f, security ? 1 : -1);
            // A security view stands 10 before its area looking towards +z; an office view stands
            // at (0, 4, -40) looking towards -z.
            view.transform.position = area + new Vector3(0, 4, security ? -10 : 10);
            view.AddComponent<Camera>();
            // Spots carry the light tag and start inactive; Program.Screen lists each active one
            // by its index.
            cc.spot[i] = Make("Spot" + i, null, false, "light");
            cc.spot[i].transform.position = area;
            Box(cc.spot[i], 10).isTrigger = true;
            if (security)
            {
                CameraBehaviour cb = view.AddComponent<CameraBehaviour>();
                cb.randomNoises = new[] { Clip("noise" + i) };
                cb.BearBot = Make("Bear", view, false);
                cb.ChikenBot = Make("Chiken", view, false);
                cb.FoxyBot = Make("Foxy", view, false);
                cb.HareBot = Make("Hare", view, false);
                view.AddComponent<AudioSource>();
                Box(Make("Camera", view), 1);
            }
        }
        // ActiveHead is not set here, and the screamer's OnEnable uses it, so it must be assigned
        // before the last view is enabled.
        screamer scream = cc.cam[cc.cam.Length - 1].AddComponent<screamer>();
        scream.BearHead = Make("BearHead", scream.gameObject, false);

        cc.energy = Make("Energy").AddComponent<Image>();
        cc.energyText = Make("EnergyText").AddComponent<Text>();
        cc.batteryText = Make("BatteryText").AddComponent<Text>();
        cc.time = Make("Clock").AddComponent<Text>();
        cc.rEnergy = Make("rEnergy", null, false);
        cc.nextBtn = Make("Next", null, false);
        cc.Win = Make("Win", null, false);
        cc.Lose = Make("Lose", null, false);
        cc.WhiteNoise = Make("WhiteNoise", null, false);
        cc.RewardText = Make("RewardText", null, false);
        cc.CameraScreen = Make("CameraScreen", null, false);
        cc.GameScreen = Make("GameScreen");
        // While CameraSetScreen is active, Program.Press refuses every button but choose and play.
        cc.CameraSetScreen = Make("CameraSetScreen");

        cc.PlanGameObject = Make("Plan", cc.CameraSetScreen);
        cc.plan = cc.PlanGameObject.AddComponent<SpriteChanger>();
        // Program.Screen prints the first letter of each slot's sprite name, so these names need
        // distinct initials: f, c, d, w.
        cc.plan.FreeSprite = new Sprite { name = "free" };
        cc.plan.ChosenSprite = new Sprite { name = "chosen" };
        cc.plan.DisabledSprite = new Sprite { name = "disabled" };
        cc.plan.OnScreenSprite = new Sprite { name = "watched" };
        cc.plan.CamImages = new Image[SecurityCams];
        for (int i = 0; i < SecurityCams; i++)
        {
            cc.plan.CamImages[i] = Make("Slot" + i, cc.PlanGameObject).AddComponent<Image>();
        }
        GameObject count = Make("CamCount", cc.CameraSetScreen);
        count.AddComponent<Text>();
        // Program obeys play only while this Play child is active in the hierarchy.
        count.AddComponent<CamCount>().playButton = Make("Play", count);

        cc.canvasPhone = Make("Phone");
        // Program.Screen finds Active and Inactive by name through transform.Find, so renaming
        // them breaks the screen line.
        Make("Active", cc.canvasPhone, false).AddComponent<WdAADWm45812859292KdSxSglaO>();
        Make("Inactive", cc.canvasPhone);
        cc.doorLeft = Make("DoorLeft").AddComponent<Animator>();
        cc.doorRight = Make("DoorRight").AddComponent<Animator>();
        cc.doorV = Make("DoorV").AddComponent<Animator>();
        Make("GameManager").AddComponent<GameManager>();

        // Knight zones centre on x = 0, 20, 40 and Ghost zones on x = 60, 80, 100.
        cc.enemy = new[] { Monster("Knight", 1, BotModel.Foxy, 0), Monster("Ghost", 2, BotModel.Hare, 3) };
        cc.botspawn = new[] { Make("KnightSpawn", null, false), Make("GhostSpawn", null, false) };
        cc.enemyPos = new Vector3[cc.enemy.Length];
    }

    // Three zones in the areas of three cameras from firstArea on, three waypoints each.
    static GameObject Monster(string name, int type, BotModel model, int firstArea)
    {
        GameObject bot = Make(name);
        botcontroller bc = bot.AddComponent<botcontroller>();
        bc.type = type;
        bc.Model = model;
        bc.countWPNeed = 3;
        bc.WPzone = new GameObject[3];
        for (int z = 0; z < bc.WPzone.Length; z++)
        {
            GameObject zone = bc.WPzone[z] = Make(name + "Zone" + z);
            zone.transform.position = new Vector3(20 * (firstArea + z), 0, 0);
            foreach (Vector3 offset in new[] { new Vector3(-3, 0, -3), new Vector3(3, 0, -3), new Vector3(0, 0, 3) })
            {
                // Make first copies the zone's position, then the offset is added: a zone at (20,
                // 0, 0) gets (17, 0, -3), (23, 0, -3) and (20, 0, 3).
                Make("WP", zone).transform.position = zone.transform.position + offset;
            }
        }
        bot.transform.position = bc.WPzone[0].transform.position;
        bot.AddComponent<NavMeshAgent>();
        bc.anim = bot.AddComponent<Animation>();
        bot.AddComponent<AudioSource>();
        Box(bot, 1);
        return bot;
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            // The child takes the parent's position once and does not follow later moves of the
            // parent.
            g.transform.parent = parent.transform;
            g.transform.position = parent.transform.position;
        }
        // During Build this only records the flag, because SetActive sends nothing while the
        // engine is loading.
        g.SetActive(active);
        return g;
    }

    static Collider Box(GameObject g, float size)
    {
        Collider box = g.AddComponent<Collider>();
        box.size = Vector3.one * size;
        return box;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
