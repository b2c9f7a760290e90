// Tests of the night through the example's scene: what the player does, then the rules it rests on.
using System.Linq;
using UnityEngine;
using Xunit;

public class NightTests
{
    /// <summary>
    /// Every expected energy drain below is built from this unit; the refused switch, for example,
    /// costs 2 * Delta / 2, so energy reads 0.995.
    /// </summary>
    const float Delta = 0.005f;

    [Fact]
    public void StartsTheSavedNightWithItsBatteries()
    {
        // The saved gamemode 2 starts night mode 3, the saved value plus one, and the saved
        // battary count 3 shows as 3/5.
        ControlCam cc = Night.Start("battary=3 gamemode=2");

        Assert.Equal(3, cc.gameMode);
        Assert.Equal("3/5", cc.batteryText.text);
        Assert.Equal("0/3", Object.FindObjectOfType<CamCount>().GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains(2, cc.ActiveCam);
        // For each security camera, the setup image shows DisabledSprite exactly when its
        // ActiveCam entry is 2.
        Assert.All(Enumerable.Range(0, NightScene.SecurityCams), i => Assert.Equal(cc.ActiveCam[i] == 2, cc.plan.CamImages[i].sprite == cc.plan.DisabledSprite));
        Assert.Equal("opendoorN3l", cc.doorLeft.state);
        Assert.Equal(0, cc.countdoor);
        // Before the setup is played, camera 6 is the one in view.
        Assert.Equal(6, cc.activCam);
        Assert.True(cc.cam[6].activeSelf);
        Assert.Equal(1, cc.energy.fillAmount);
    }

    [Fact]
    public void CameraSetupChoosesUpToTheNightsCountThenPlays()
    {
        // Saved gamemode 1 gives mode 2, which allows two picks, just as the 0/3 counter allows
        // three for mode 3.
        ControlCam cc = Night.Start("gamemode=1");
        GameObject play = Object.FindObjectOfType<CamCount>().playButton;
        // ActiveCam 2 marks a camera the night disables and 1 a free one; free must hold at least
        // three entries for the picks below.
        int disabled = System.Array.IndexOf(cc.ActiveCam, 2);
        int[] free = Enumerable.Range(0, NightScene.SecurityCams).Where(i => cc.ActiveCam[i] == 1).ToArray();

        // Picking the disabled camera changes nothing, so only free[1] is counted.
        cc.plan.ChooseCam(disabled);
        cc.plan.ChooseCam(free[1]);
        Engine.Frame();
        Assert.Equal(2, cc.ActiveCam[disabled]);
        Assert.Equal(1, cc.CountFreeCam);
        Assert.False(play.activeSelf);

        // free[2] fills the second pick and shows the play button; free[0] is then refused and
        // stays at 1.
        cc.plan.ChooseCam(free[2]);
        cc.plan.ChooseCam(free[0]);
        Engine.Frame();
        Assert.Equal(1, cc.ActiveCam[free[0]]);
        Assert.Equal(2, cc.CountFreeCam);
        Assert.True(play.activeSelf);

        // Picking free[1] again releases it, dropping the count back to one.
        cc.plan.ChooseCam(free[1]);
        Assert.Equal(1, cc.ActiveCam[free[1]]);
        Assert.Equal(1, cc.CountFreeCam);

        // Play puts free[0] into the released slot, and that camera becomes the one in view.
        Night.Play(cc, free[0]);
        Assert.Equal(free[0], cc.activCam);
        Assert.Equal(cc.plan.OnScreenSprite, cc.plan.CamImages[free[0]].sprite);
    }

    [Fact]
    public void SwitchingCamerasRefusesCostsBreathesAndComesBack()
    {
        ControlCam cc = Night.Start();
        Night.Play(cc, 0);
        Assert.Equal(0, cc.activCam);

        // Camera 1 was not picked, so the switch is refused into white noise but still costs
        // energy.
        cc.Cam(1);
        Assert.Equal(0, cc.activCam);
        Assert.True(cc.WhiteNoise.activeSelf);
        Assert.Equal(1 - 2 * Delta / 2, cc.energy.fillAmount, 4);

        // The breath must sound between 298 and 302 frames after the refusal.
        Night.Frames(60 * 5 - 2);
        Assert.DoesNotContain("sound: ScaryBreath", Night.Sounds.ToString());
        Night.Frames(4);
        Assert.Contains("sound: ScaryBreath", Night.Sounds.ToString());
        // At frame 892 the view is still camera 0; by frame 902 it has gone back to camera 6.
        Night.Frames(60 * 10 - 10);
        Assert.Equal(0, cc.activCam);
        Night.Frames(10);
        Assert.Equal(6, cc.activCam);
    }

    [Fact]
    public void ACameraLookedAtOftenIsNoised()
    {
        ControlCam cc = Night.Start();
        Night.Play(cc, 0);
        // Switching away and back counts looks on camera 0 until it is noised, for at most 100
        // rounds.
        for (int i = 0; i < 100 && !cc.WhiteNoise.activeSelf; i++)
        {
            cc.Cam(6);
            cc.Cam(0);
        }
        Assert.True(cc.WhiteNoise.activeSelf);
        // Noising resets the look count, and the camera is still noised on the next look.
        Assert.Equal(0, cc.ActiveCamera.Looks);
        cc.Cam(6);
        cc.Cam(0);
        Assert.True(cc.WhiteNoise.activeSelf);
    }

    [Fact]
    public void LightsAndTheFlashlightDrainAndAMonstersLightGoesOff()
    {
        ControlCam cc = Night.Start();
        Night.Play(cc, 0);
        // Light toggles the spot on the camera in view: on first, then off.
        cc.Light();
        Assert.True(cc.spot[0].activeSelf);
        cc.Light();
        Assert.False(cc.spot[0].activeSelf);

        float before = cc.energy.fillAmount;
        // The flashlight costs 0.05 at once, then 100 frames drain 2 * Delta = 0.01 more.
        cc.flashlight();
        Assert.Equal(before - 0.05f, cc.energy.fillAmount, 4);
        Night.Frames(100);
        Assert.Equal(before - 0.05f - Delta * 2, cc.energy.fillAmount, 4);

        // Once a sighting lights the spot, the knight is shown on camera, and moving to camera 6
        // puts the spot out.
        Night.LightUpKnight(cc);
        Assert.True(cc.spot[0].activeSelf);
        Assert.True(cc.ActiveCamera.FoxyBot.activeSelf);
        cc.Cam(6);
        Assert.False(cc.spot[0].activeSelf);
    }

    [Fact]
    public void DrainsGrowWithTheNight()
    {
        ControlCam cc = Night.Start("gamemode=3");
        // In mode 4 one switch costs Mathf.Sqrt(2) * Delta / 2, about 0.0035, less than the 0.005
        // in mode 1.
        cc.Cam(0);
        Assert.Equal(1 - Mathf.Sqrt(2) * Delta / 2, cc.energy.fillAmount, 4);

        cc.energy.fillAmount = 1;
        cc.flashlight();
        cc.openDoorL();
        Night.Frames(100);
        // Flashlight plus one closed door over 100 frames in mode 4: 0.05 + 0.035 + Delta *
        // Mathf.Sqrt(13) ≈ 0.018, leaving about 0.897.
        Assert.Equal(1 - 0.05f - Delta * 7 - Delta * Mathf.Sqrt(4 * 3.25f), cc.energy.fillAmount, 4);
    }

    [Fact]
    public void DoorsToggleAndDrain()
    {
        ControlCam cc = Night.Start();
        cc.openDoorL();
        cc.openDoorR();
        cc.openDoorV();
        // Each open call toggles its door, so from the start all three close and countdoor reaches
        // 3.
        Assert.Equal(("closedoorN3l", "closedoorN3", "closedoorN3r"), (cc.doorLeft.state, cc.doorRight.state, cc.doorV.state));
        Assert.Equal(3, cc.countdoor);
        Night.Frames(100);
        // Three closed doors over 100 frames drain 0.015 * Mathf.Sqrt(3.25) ≈ 0.027, leaving about
        // 0.973.
        Assert.Equal(1 - Delta * 3 * Mathf.Sqrt(3.25f), cc.energy.fillAmount, 4);

        cc.openDoorL();
        Assert.Equal("opendoorN3l", cc.doorLeft.state);
        Assert.Equal(2, cc.countdoor);
    }

    [Fact]
    public void EnergyRunsOutToTheBearScreamer()
    {
        ControlCam cc = Night.Start();
        cc.openDoorL();
        cc.openDoorR();
        cc.openDoorV();
        cc.flashlight();
        // With every drain on, energy runs out within 60 seconds and the bear screamer freezes the
        // game.
        Engine.Run(60);

        screamer scream = cc.cam[7].GetComponent<screamer>();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(scream.BearHead, scream.ActiveHead);
        Assert.True(scream.BearHead.activeSelf);
        // Of cameras 0 to 7, only the screamer's camera 7 stays active.
        Assert.Equal(new[] { 7 }, Enumerable.Range(0, 8).Where(i => cc.cam[i].activeSelf));
    }

    [Fact]
    public void ABatteryAddsFivePercentAndIsSaved()
    {
        ControlCam cc = Night.Start("battary=1");
        cc.energy.fillAmount = 0.5f;
        // One battery adds 0.05, spends the saved count and shows rEnergy; with none left, a
        // second insert adds nothing.
        cc.InsertBattary();
        Assert.Equal(0.55f, cc.energy.fillAmount, 4);
        Assert.Equal(0, PlayerPrefs.GetInt("battary"));
        Assert.True(cc.rEnergy.activeSelf);

        cc.InsertBattary();
        Assert.Equal(0.55f, cc.energy.fillAmount, 4);
    }

    [Fact]
    public void TheClockRunsAndTheNightsEndLoadsTheNextNight()
    {
        ControlCam cc = Night.Start();
        // A timer of 3000 reads 2:24 on the clock, and SetZeroTime brings it back to 0:00.
        cc.timer = 3000;
        Engine.Frame();
        Assert.Equal("2:24", cc.time.text);
        cc.SetZeroTime();
        Engine.Frame();
        Assert.Equal("0:00", cc.time.text);

        // A timer of 10001 ends the night; two frames later the saved gamemode is 1 and a new
        // scene runs mode 2 at normal speed.
        cc.timer = 10001;
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("gamemode"));
        Assert.NotSame(cc, ControlCam.Instance);
        Assert.Equal(2, ControlCam.Instance.gameMode);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheSeventhNightWinsAndModeTenLoses()
    {
        // Ending mode 7 shows Win and stops time.
        ControlCam cc = Night.Start("gamemode=6");
        cc.timer = 10001;
        Engine.Frame();
        Assert.True(cc.Win.activeSelf);
        Assert.Equal(0, Time.timeScale);

        // In mode 10 the picked camera 0 is refused and camera 6 stays in view; Lose appears
        // between 3 and 5 seconds in.
        cc = Night.Start("gamemode=9");
        Night.Play(cc, 0);
        Assert.Equal(6, cc.activCam);
        Engine.Run(3);
        Assert.False(cc.Lose.activeSelf);
        Engine.Run(2);
        Assert.True(cc.Lose.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ThePhoneRingsAndRewardsOnce()
    {
        ControlCam cc = Night.Start();
        GameObject active = cc.canvasPhone.transform.Find("Active").gameObject;
        // The phone's Active child must appear between 29.5 and 30.5 seconds.
        Engine.Run(29.5f);
        Assert.False(active.activeSelf);
        Engine.Run(1);
        Assert.True(active.activeSelf);

        cc.energy.fillAmount = 0.5f;
        cc.ShowReward();
        Assert.False(active.activeSelf);
        // The reward lands between 119 and 122 frames after ShowReward and adds 0.15; its text is
        // gone 2.1 seconds later.
        Night.Frames(118);
        Assert.Equal(0.5f, cc.energy.fillAmount, 4);
        Night.Frames(4);
        Assert.Equal(0.65f, cc.energy.fillAmount, 4);
        Assert.True(cc.RewardText.activeSelf);
        Engine.Run(2.1f);
        Assert.False(cc.RewardText.activeSelf);

        // A second reward only plays rewardUnactive and adds nothing.
        cc.ShowReward();
        Engine.Run(3);
        Assert.Contains("sound: rewardUnactive", Night.Sounds.ToString());
        Assert.Equal(0.65f, cc.energy.fillAmount, 4);

        // A scene without the phone canvas rings its animator, and the video is still shown.
        cc = Night.Start();
        cc.SceneAnimator = cc.gameObject.AddComponent<Animator>();
        cc.gameObject.AddComponent<WdAADWm45812859292KdSxSglaO>();
        cc.canvasPhone = null;
        Engine.Run(30.5f);
        Assert.Equal("phoneRing", cc.SceneAnimator.state);
        cc.energy.fillAmount = 0.5f;
        cc.ShowReward();
        Engine.Run(2.1f);
        Assert.Equal(0.65f, cc.energy.fillAmount, 4);
        Assert.False(cc.SceneAnimator.enabled);
    }

    [Fact]
    public void SaveAndRestartPlaysTheSameNightAgain()
    {
        ControlCam cc = Night.Start("gamemode=2");
        // Restarting keeps the saved gamemode 2 and, after two frames, a new controller runs mode
        // 3 again.
        cc.SaveProgressAndRestart();
        Engine.Frame();
        Engine.Frame();
        Assert.NotSame(cc, ControlCam.Instance);
        Assert.Equal(3, ControlCam.Instance.gameMode);
        Assert.Equal(2, PlayerPrefs.GetInt("gamemode"));
    }

    [Fact]
    public void MonstersWalkStopWhenSeenAndALightPushesThemBack()
    {
        ControlCam cc = Night.Start();
        botcontroller knight = cc.enemy[0].GetComponent<botcontroller>(), ghost = cc.enemy[1].GetComponent<botcontroller>();
        Vector3 spawn = knight.transform.position;
        // Before play the knight leaves its spawn within 0.2 seconds; once camera 0 watches it, it
        // holds still for 5 seconds and Activebot.knight is set.
        Engine.Run(0.2f);
        Assert.NotEqual(spawn, knight.transform.position);
        Night.Play(cc, 0);
        Engine.Frame();
        Vector3 seen = knight.transform.position;
        Engine.Run(5);
        Assert.Equal(seen, knight.transform.position);
        Assert.True(Activebot.knight);

        Vector3 start = ghost.transform.position;
        // Waits up to 60 seconds for the ghost to leave zone 0.
        for (int i = 0; i < 60 && ghost.CurZone == 0; i++)
        {
            Engine.Run(1);
        }
        Assert.NotEqual(start, ghost.transform.position);
        Assert.True(ghost.CurZone > 0);
        int zone = ghost.CurZone;
        // The test takes zone n to be watched by camera 3 + n near x = 20 * (3 + n); for zone 1 it
        // waits up to 20 seconds for x to come within 4 of 80.
        int area = 3 + zone;
        for (int i = 0; i < 20 && System.Math.Abs(ghost.transform.position.x - 20 * area) > 4; i++)
        {
            Engine.Run(1);
        }
        // Camera 0 is picked again to free its slot, then the area's camera is picked, viewed and
        // lit, which must push the ghost back one zone and clear Activebot.ghost.
        cc.plan.ChooseCam(0);
        cc.plan.ChooseCam(area);
        cc.Cam(area);
        cc.Light();
        Night.Frames(2);
        Assert.Equal(zone - 1, ghost.CurZone);
        Assert.False(Activebot.ghost);

        // Ending the night sends the knight back to zone 0 and clears Activebot.knight.
        cc.timer = 10001;
        Engine.Frame();
        Assert.Equal(0, knight.CurZone);
        Assert.False(Activebot.knight);
    }
}
