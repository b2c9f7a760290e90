// Starts the example's night scene for a test: its own PlayerPrefs file, a seeded Random, the sounds caught.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Night
{
    public static StringWriter Sounds;

    public static ControlCam Start(string prefs = "", int seed = 4)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, prefs.Replace(' ', '\n'));
        PlayerPrefs.Open(path);
        UnityEngine.Random.InitState(seed);
        Activebot.knight = Activebot.ghost = bbool.knight = bbool.ghost = false;
        Console.SetOut(Sounds = new StringWriter());
        Engine.Register("Night", NightScene.Build);
        Engine.Load("Night");
        Engine.Frame();
        return ControlCam.Instance;
    }

    // The setup screen's slots, then its play button.
    public static void Play(ControlCam cc, params int[] slots)
    {
        foreach (int slot in slots)
        {
            cc.plan.ChooseCam(slot);
        }
        cc.CameraSetScreen.SetActive(false);
        cc.OnFirstAllow();
    }

    public static void Frames(int count)
    {
        Engine.Run(count * Engine.FrameSeconds);
    }

    // Looks at the knight on camera 0 from the main view until a sighting lights its spot.
    public static void LightUpKnight(ControlCam cc)
    {
        for (int i = 0; i < 200 && !cc.spot[0].activeSelf; i++)
        {
            cc.Cam(cc.cam.Length - 2);
            Engine.Frame();
            cc.Cam(0);
            Engine.Frame();
            cc.energy.fillAmount = 1;
            cc.SetZeroTime();
            if (cc.WhiteNoise.activeSelf)
            {
                Engine.Run(10);
            }
        }
    }
}
