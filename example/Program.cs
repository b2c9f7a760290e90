// The start: loads the night scene, runs the frames and passes typed commands on as its buttons would.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // A missing prefs file starts the run with no saved values.
        PlayerPrefs.Open(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
        Engine.Register("Night", NightScene.Build);
        Engine.Load("Night");
        // This first frame runs every Start before the opening screen is printed.
        Engine.Frame();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Kept from before the command so the check after the frame can tell whether the scene
            // was rebuilt.
            ControlCam shown = ControlCam.Instance;
            string refused = Press(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            if (refused != null)
            {
                // A refused command advances no frame.
                Console.WriteLine(refused + ": " + line);
                continue;
            }
            Engine.Frame();
            // A rebuild marks the old objects destroyed, and Object's == then makes shown equal
            // null.
            if (shown == null)
            {
                // The scene was built again: its Start runs before the screen is read.
                Engine.Frame();
            }
            Console.WriteLine(Screen());
        }
    }

    // Obeys the command and returns null, or says why it is not obeyed.
    static string Press(string[] words)
    {
        ControlCam cc = ControlCam.Instance;
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length == 2 ? words[1] : null;
        // Only choose, cam, door and wait take one argument; the rest take none, so door alone or
        // light 2 is unknown.
        if (words.Length > 2 || (argument != null) != (command == "choose" || command == "cam" || command == "door" || command == "wait"))
        {
            return "unknown command";
        }
        // wait 1.5 runs round(1.5 × 60) = 90 frames and Main adds one more; it works on the setup
        // screen too, and a number that does not parse ends as unknown command.
        if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.Run(seconds);
            return null;
        }
        // A failed parse leaves n at 0; the argument == n.ToString() guards below then reject such
        // text and forms like 01.
        int.TryParse(argument, out int n);
        bool setup = cc.CameraSetScreen.activeInHierarchy;
        CamCount count = UnityEngine.Object.FindObjectOfType<CamCount>();
        switch (command)
        {
            case "choose" when n >= 0 && n < cc.plan.CamImages.Length && argument == n.ToString():
                if (!setup) return "hidden button";
                cc.plan.ChooseCam(n);
                return null;
            case "play":
                // FindObjectOfType sees only active objects, so once CameraSetScreen is off count
                // is null and play is refused.
                if (count == null || !count.playButton.activeInHierarchy) return "hidden button";
                cc.CameraSetScreen.SetActive(false);
                cc.OnFirstAllow();
                return null;
        }
        // cam accepts 0 to cam.Length - 2, which reaches MainView but never the screamer view.
        Action press = command switch
        {
            "cam" when n >= 0 && n < cc.cam.Length - 1 && argument == n.ToString() => () => cc.Cam(n),
            "light" => cc.Light,
            "flashlight" => cc.flashlight,
            "door" when argument == "L" => cc.openDoorL,
            "door" when argument == "R" => cc.openDoorR,
            "door" when argument == "V" => cc.openDoorV,
            "battery" => cc.InsertBattary,
            "phone" => cc.ShowReward,
            "restart" => cc.SaveProgressAndRestart,
            "zero" => cc.SetZeroTime,
            _ => null,
        };
        if (press == null)
        {
            return "unknown command";
        }
        if (setup)
        {
            return "hidden button";
        }
        press();
        return null;
    }

    // One line of what the screen shows.
    static string Screen()
    {
        ControlCam cc = ControlCam.Instance;
        CamCount count = UnityEngine.Object.FindObjectOfType<CamCount>();
        // A door reads closed only when its Animator last played a state starting with close; one
        // never played counts as open.
        string Door(Animator door) => door.state != null && door.state.StartsWith("close") ? "closed" : "open";
        // Shown tests activeSelf, so an object under an inactive parent still counts.
        string Shown(params GameObject[] objects) => string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name));
        string figures = cc.ActiveCamera == null ? "" : Shown(cc.ActiveCamera.BearBot, cc.ActiveCamera.ChikenBot, cc.ActiveCamera.FoxyBot, cc.ActiveCamera.HareBot);
        string lit = string.Join(" ", Enumerable.Range(0, cc.spot.Length).Where(i => cc.spot[i].activeSelf));
        // Plan letters come from sprite names: free, free, chosen, disabled, free, watched prints
        // ffcdfw.
        var parts = new[]
        {
            cc.time.text,
            "energy " + cc.energyText.text,
            "battery " + cc.batteryText.text,
            count == null ? "" : "setup " + count.GetComponent<UnityEngine.UI.Text>().text + (count.playButton.activeSelf ? " [play]" : "")
                + " plan " + string.Concat(cc.plan.CamImages.Select(slot => slot.sprite.name[0])),
            "view " + cc.cam[cc.activCam].name,
            cc.WhiteNoise.activeSelf ? "white noise" : "",
            lit == "" ? "" : "lit " + lit,
            $"doors L {Door(cc.doorLeft)} R {Door(cc.doorRight)} V {Door(cc.doorV)}",
            "phone " + Shown(cc.canvasPhone.transform.Find("Active").gameObject, cc.canvasPhone.transform.Find("Inactive").gameObject),
            cc.RewardText.activeSelf ? "reward" : "",
            figures == "" ? "" : "figures " + figures,
            string.Join(" ", cc.enemy.Select(e => e.GetComponent<botcontroller>())
                .Where(bot => bot.gameObject.activeSelf && bot.isInPlanes).Select(bot => "monster " + bot.Model + (bot.isActive ? " walking" : " standing"))),
            Shown(cc.Win, cc.Lose),
            cc.cam[cc.cam.Length - 1].activeSelf ? "screamer " + Shown(cc.cam[cc.cam.Length - 1].GetComponent<screamer>().BearHead) : "",
        };
        // Empty parts are dropped, so no blank field sits between separators.
        return string.Join(" | ", parts.Where(p => p != ""));
    }
}
