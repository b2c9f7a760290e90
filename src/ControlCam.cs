/*
 * Runs the night: the energy bar, the fixed-step clock, the doors or lamps, the spotlights and
 * which camera object is enabled. Start loads the battery count and mode, then calls StartGame.
 * StartGame disables some camera slots at random, raises gameMode by one, opens the doors and
 * shows the second-to-last camera as the main view. Cam switches views at an energy cost. Update
 * drains energy for lights and doors, returns to the main view after 15 seconds, rings the phone
 * and ends or advances the night. botcontroller reads cam, activCam, ActiveCamera, WhiteNoise and
 * timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlCam : MonoBehaviour
{
    
    /// <summary>
    /// Looks the object up on first use and caches it in _instance, so other scripts need no
    /// Inspector reference.
    /// </summary>
    public static ControlCam Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ControlCam>();
            }
            return _instance;
        }
    }

    [HideInInspector] public float phonetimer = 30f;
    private static ControlCam _instance;

    #region Sounds

    public AudioClip cam_switch;

    public AudioClip LookInCam;

    public AudioClip WhiteNoiseClip;

    public AudioClip Ambient;

    public AudioClip ScaryBreathClip;

    public AudioClip NightStartClip;

    public AudioClip rewardSucceed;

    public AudioClip rewardUnactive;

    public AudioSource audioSource;

    #endregion

    #region gameObjects
    public GameObject[] enemy;
    public GameObject[] botspawn;

    /// <summary>
    /// Start fills this with each enemy's starting position, so it needs at least enemy.Length
    /// entries. It is used to put enemies back for the next night.
    /// </summary>
    public Vector3[] enemyPos;

    public GameObject[] cam;

    public CameraBehaviour ActiveCamera;

    public GameObject[] spot;

    public Image energy;

    public float deltaEnergy;

    /// <summary>
    /// Index into cam of the view shown. cam.Length - 2 is the main view, and botcontroller reads
    /// this index for its frustum test.
    /// </summary>
    public int activCam;

    public int gameMode;

    public GameObject nextBtn;

    public GameObject Win;

    public GameObject Lose;

    /// <summary>
    /// Counts fixed steps while time runs. 1250 steps make one hour on the clock text.
    /// </summary>
    public int timer;

    public Text time;

    public int countlight;

    private int firstActiveCam;

    public GameObject tag;

    public Animator SceneAnimator;

    public Animator doorRight;

    public Animator doorLeft;

    public Animator doorV;

    /// <summary>
    /// Each openDoor call flips one flag and moves countdoor the same way: +1 when the flag becomes
    /// true, -1 when it becomes false.
    /// </summary>
    bool closeR = true,
         closeL = true,
         closeV = true;

    public bool useLamps;

    public GameObject lampRight;

    public GameObject lampLeft;

    public GameObject lampV;

    public GameObject doorR;

    public GameObject doorL;

    public GameObject CameraScreen;

    public GameObject GameScreen;

    public GameObject CameraSetScreen;

    public int countdoor;

    /// <summary>
    /// Camera index whose spot MonsterLightOn switched on. MonsterLightOff sets it back to 20 after
    /// clearing that spot.
    /// </summary>
    private int _monsterLightCam = 20;
    private bool _prevLightMonster;

    public GameObject PlanGameObject;

    public int CountCam;

    public int CountFreeCam;

    /// <summary>
    /// Per camera index: Cam switches only to an entry of 0. StartGame writes 2 into random
    /// entries, and Start writes 1 into all but the last two.
    /// </summary>
    public int[] ActiveCam;

    public int[] CountActiveCam;

    public int[] CountDisableCam;

    public GameObject WhiteNoise;

    public Text batteryText;

    public int batteryAmount;

    public GameObject rEnergy;

    public Text energyText;

    public SpriteChanger plan;

    public GameObject phoneCanvas;

    public GameObject phoneObj;

    public GameObject Obj;

    public GameObject RewardText;

    public GameObject canvasPhone;

    #endregion
    /// <summary>
    /// Set by ShowReward. Nothing in this class sets it back, so the phone offer works once per
    /// scene.
    /// </summary>
    bool reward = false;

    private float camtimer;

    

    float clickoncamer=  0;

    private float lastCamChangeAds = -120;
    private int camChangeCounter = 0;
    /// <summary>
    /// -11 makes Time.time - 10 &lt; start false from the beginning, so no camera starts noisy. The
    /// 13 entries cap the camera indices Cam may use.
    /// </summary>
    private float[] _cameraNoisedStarts = {-11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11};

    // Use this for initialization
    void Start()
     {
        batteryAmount = PlayerPrefs.GetInt("battary");
        for (int i = 0; i < enemy.Length; i++)
        {
            enemyPos[i] = enemy[i].transform.position;
        }
        timer = 0;
        Time.timeScale = 0;
        nextBtn.SetActive(true);
        // ActiveCam is sized to cam. Its last two entries keep 0, so Cam can always switch to the
        // main view.
        activCam = cam.Length - 2;
        ActiveCam = new int[cam.Length];
        for (int i = 0; i < ActiveCam.Length - 2; i++)
        {
            ActiveCam[i] = 1;
        }
        gameMode = PlayerPrefs.GetInt("gamemode", 0);
        // StartGame raises gameMode, so a saved 2 plays with CountActiveCam[2] and then runs as
        // gameMode 3.
        StartGame();
    }

    /// <summary>
    /// Switches to the first camera whose ActiveCam entry is 0 and marks it on the plan. Nothing
    /// happens if no entry is 0.
    /// </summary>
    public void OnFirstAllow() {
        for (int i = 0; i < ActiveCam.Length; i++)
        {
            if (ActiveCam[i] == 0)
            {
                Cam(i);
                plan.SetActive(i);
                break;
            }
        }
    }

    public void SaveProgressAndRestart()
    {
        PlayerPrefs.SetInt("Save", 1);
        // Stores gameMode - 1 because StartGame adds 1 after loading, so the restart replays the
        // same night.
        PlayerPrefs.SetInt("gamemode",gameMode -1);
        GameManager.Instance.LevelRestart();
    }

    public void GetReward()
    {
        // Image.fillAmount stays within 0 to 1, so energy above full is lost.
        energy.fillAmount += 0.15f;
        RewardText.SetActive(true);
        StartCoroutine(offtext());
        Time.timeScale = 1;
    }

    public void ShowReward()
    {

        // The first call plays the success clip and, two seconds later, asks the
        // WdAADWm45812859292KdSxSglaO component to show its video. Later calls only play
        // rewardUnactive.
        if (!reward)
        {
            GetComponent<AudioSource>().PlayOneShot(rewardSucceed);
            StartCoroutine(DelayReward(2));
            reward = true;
            // Without a phone canvas, Update stops the ring animation instead.
            if (canvasPhone != null)
            {
                canvasPhone.transform.Find("Active").gameObject.SetActive(false);
                canvasPhone.transform.Find("Inactive").gameObject.SetActive(true);
            }
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(rewardUnactive);
        }
    }

    IEnumerator DelayReward(float time)
    {
        // Scaled time: while Time.timeScale is 0, this wait does not advance.
        yield return new WaitForSeconds(time);
        // With no phone canvas, the component is searched for in the scene. Otherwise it is taken
        // from the canvas's Active child.
        if (canvasPhone == null)
            FindObjectOfType<WdAADWm45812859292KdSxSglaO>().ShowRewardedVideo();
        else
            canvasPhone.transform.Find("Active").GetComponent<WdAADWm45812859292KdSxSglaO>().ShowRewardedVideo();
    }

    IEnumerator offcam()
    {
        yield return new WaitForSeconds(5.0f);
        Cam(cam.Length - 2);
        CameraScreen.SetActive(false);
        GameScreen.SetActive(true);

        
    }
    public void SetZeroTime()
    {
        timer = 0;
    }

    public IEnumerator offtext()
    {
        yield return new WaitForSeconds(2);
        RewardText.SetActive(false);
    }
    public void flashlight() {

        // Turning the light on costs 0.05 at once. The ongoing cost comes from the drain in
        // Update.
        if (countlight == 0)
        {
            countlight = 2;
            energy.fillAmount -= 0.05f;
        }
        else
        {
            countlight = 0;
        }
    }
    // Update is called once per frame
    void Update()
    {
        batteryText.text = batteryAmount.ToString() + "/5";
        energyText.text = (int)(energy.fillAmount * 100) + "%";
        if (Time.timeScale > 0)
        {
            // Empty energy copies the screamer's BearHead into ActiveHead, pauses time and leaves
            // only the last camera enabled.
            if (energy.fillAmount <= 0)
            {
                cam[cam.Length - 1].GetComponent<screamer>().ActiveHead = cam[cam.Length - 1].GetComponent<screamer>().BearHead;
                Time.timeScale = 0;
                cam[cam.Length - 1].SetActive(true);
                for (int i = 0; i < cam.Length; i++)
                {
                    if (i == cam.Length - 1)
                    {
                        cam[i].SetActive(true);
                    }
                    else
                    {
                        cam[i].SetActive(false);
                    }
                }
            }

            // gameMode 10 takes the other branch: no phone or drain, Cam refuses switches, and the
            // night is lost once timer passes 200 steps.
            if (gameMode != 10)
            {

                // Any view below the main one is a security camera. After 15 seconds of scaled
                // time on it, Update switches back.
                if (activCam < cam.Length-2)
                {

                    camtimer = camtimer + Time.deltaTime;

                    if (camtimer >= 15)
                    {
                        Cam(cam.Length-2);
                        CameraScreen.SetActive(false);
                        GameScreen.SetActive(true);
                    }
                }



                phonetimer -= Time.deltaTime;
                // On every frame after the timer runs out, the ring state is reapplied until
                // reward is set, and from then on the idle state is.
                if (phonetimer < 0)
                {
                    if (!reward)
                    {
                        if (canvasPhone == null)
                            SceneAnimator.Play("phoneRing");
                        else
                        {
                            canvasPhone.transform.Find("Active").gameObject.SetActive(true);
                            canvasPhone.transform.Find("Inactive").gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (canvasPhone == null)
                            SceneAnimator.enabled = false;
                        else
                        {
                            canvasPhone.transform.Find("Active").gameObject.SetActive(false);
                            canvasPhone.transform.Find("Inactive").gameObject.SetActive(true);
                        }
                    }
                }





                // Runs on one frame in every 100. With countlight 2 and gameMode 3, the cost is 6
                // deltaEnergy; from gameMode 4 on, the product 8 is capped at 7.
                if (Time.frameCount % 100 == 1)
                {
                    energy.fillAmount -= deltaEnergy * Mathf.Clamp(countlight * gameMode, 0f, 7f);
                }
                // Scales with countdoor and the square root of gameMode times 3.25. gameMode 4
                // with two doors costs 2 * sqrt(13), about 7.2 deltaEnergy.
                if (Time.frameCount % 100 == 1)
                {
                    energy.fillAmount -= deltaEnergy * countdoor * Mathf.Sqrt(gameMode * 3.25f);
                }
                // StartGame sets countdoor to 3 and then subtracts only for doors it opens. This
                // line brings the count back to 0 once all three flags are false.
                if (!closeL && !closeR && !closeV)
                {
                    countdoor = 0;
                }
                // 10000 steps is 8:00 on the clock text.
                if (timer > 10000)
                {
                    // gameMode 7 ends in a win. Any other value saves gameMode, starts the next
                    // night and puts every enemy back at its spawn.
                    if (gameMode == 7)
                    {
                        Win.SetActive(true);
                        Time.timeScale = 0;

                    }
                    else
                    {
                        // Saves gameMode unreduced. StartGame then reads CountActiveCam[gameMode]
                        // and adds 1 again, so saving 3 leads to gameMode 4.
                        PlayerPrefs.SetInt("gamemode", gameMode);
                        StartGame();
                        Time.timeScale = 0;
                        timer = 0;
                        CameraSetScreen.SetActive(true);
                        GameManager.Instance.NextLvl();
                        for (int i = 0; i < enemy.Length; i++)
                        {
                            enemy[i].GetComponent<botcontroller>().replay();
                            enemy[i].transform.position = enemyPos[i];
                            enemy[i].GetComponent<botcontroller>().botspeed = gameMode;
                            enemy[i].SetActive(false);
                            botspawn[i].SetActive(true);
                        }
                    }
                }
            }
            else
            {
                if (timer > 200)
                {
                    if (!Lose.activeInHierarchy)
                    {
                        Lose.SetActive(true);
                        Debug.Log("ControlCam 200");
                    }
                    Time.timeScale = 0;
                }
            }
            // Hours are timer * 0.0008, that is timer / 1250, and the leftover steps times 0.048
            // give minutes (1250 * 0.048 = 60). For timer 3000: hours 2, leftover 500, minutes 24,
            // shown as 2:24.
            int minutes = (int)((timer - ((int)(timer * 0.0008f) * 1250)) * (0.048));
            // Single-digit minutes get a leading zero, so timer 1300 shows 1:02.
            if (minutes >= 10)
            {
                time.text = ((int)(timer * 0.0008f)) + ":" + minutes;
            }
            else
            {
                time.text = ((int)(timer * 0.0008f)) + ":0" + minutes;
            }
        }
    }

    void FixedUpdate()
    {
        if (Time.timeScale > 0)
        {
            timer++;
        }
    }

    public void StartGame()
    {
        Time.timeScale = 0;
        foreach (GameObject spotObj in spot)
        {
            spotObj.SetActive(false);
        }
        CountCam = CountActiveCam[gameMode];
        int countrand = 0;
        int camIndex = 0;
        // Picks slots 0 to Length-3 with a 40% chance each, wrapping around, until
        // CountDisableCam[gameMode] picks are made. A slot already at 2 can be picked again and
        // still counts.
        while (countrand < CountDisableCam[gameMode])
        {
            if (UnityEngine.Random.RandomRange(0, 100) < 40)
            {
                ActiveCam[camIndex] = 2;
                countrand += 1;
            }
            camIndex++;
            if (camIndex == ActiveCam.Length - 2)
            {
                camIndex = 0;
            }
        }
        // The raise comes after both lookups, so CountActiveCam and CountDisableCam are indexed by
        // the value before it.
        gameMode += 1;
        for (int i = 0; i < enemy.Length; i++)
        {
            // gameMode 1 gives 4.5. From gameMode 5 on, the 10.5 is capped at 10.
            enemy[i].GetComponent<botcontroller>().agent.speed = Mathf.Clamp(gameMode * 1.5f + 3, 1, 10);
        }
        foreach (SpriteChanger spch in FindObjectsOfType<SpriteChanger>())
        {
            spch.StartC();
        }
        countdoor = 3;
        if (closeL)
        {
            openDoorL();
        }
        if (closeR)
        {
            openDoorR();
        }
        if (closeV)
        {
            openDoorV();
        }
        timer = 0;
        Time.timeScale = 1;
        for (int i = 0; i < cam.Length; i++)
        {
            if (i == cam.Length - 2)
            {
                cam[i].SetActive(true);
            }
            else
            {
                cam[i].SetActive(false);
            }
        }
        GetComponent<AudioSource>().PlayOneShot(cam_switch);
        activCam = cam.Length - 2;
        energy.fillAmount = 1;
    }

    /// <summary>
    /// Shows noise for 10 seconds after the start recorded for currentCam. Outside that window, the
    /// noise object hides and the AudioSource stops.
    /// </summary>
    public void WhiteNoiseManagement(int currentCam)
    {
        if (Time.time - 10f < _cameraNoisedStarts[currentCam])
        {
            
            WhiteNoise.SetActive(true);
            GetComponent<AudioSource>().clip = WhiteNoiseClip;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            WhiteNoise.SetActive(false);
            GetComponent<AudioSource>().Stop();
        }
    }

    IEnumerator ShowYourCamlookAds()
    {
        yield return new WaitForSeconds(15f);
    }

    public void Cam(int camer)
    {
        camChangeCounter++;
        // After more than 30 switches, and at most once per 120 seconds, the counter and the stamp
        // reset. Nothing else in this class reads them.
        if (camChangeCounter > 30 && lastCamChangeAds + 120f < Time.time)
        {
            lastCamChangeAds = Time.time;
            camChangeCounter = 0;
        }
        // (gameMode + 1) / 2 is integer division: gameMode 2 costs sqrt(1) * deltaEnergy / 2 and
        // gameMode 4 costs sqrt(2) * deltaEnergy / 2. The cost comes before the ActiveCam check,
        // so a refused switch is charged too.
        energy.fillAmount -= Mathf.Sqrt((gameMode + 1)/2) * deltaEnergy / 2;
        camtimer = 0;
        if (ActiveCam[camer] == 0)
        {
            if (energy.fillAmount>0 && gameMode != 10)
            {
                for (int i = 0; i < cam.Length; i++)
                {
                    if (i == camer)
                    {
                        StopCoroutine("ShowYourCamlookAds");
                        cam[i].SetActive(true);
                        if (ActiveCamera != null)
                            ActiveCamera.DeactivateOnCameraBots();
                        ActiveCamera = cam[i].GetComponent<CameraBehaviour>();
                        if (ActiveCamera != null)
                        {
                            ActiveCamera.Looks++;
                            ActiveCamera.StarBreathTimer();
                            ActiveCamera.StartNotYourCamAdsTimer();
                            var rnd = UnityEngine.Random.Range(0, 20);
                            // rnd is 0 to 19, so with Looks 3 a noise spell starts 1 time in 20,
                            // and with Looks 5 3 times in 20. Looks then restarts from 0.
                            if (rnd <= ActiveCamera.Looks - 3)
                            {
                                ActiveCamera.Looks = 0;
                                _cameraNoisedStarts[i] = Time.time;
                            }
                        }
                        else
                        {
                            if (i == 8)
                            {
                                StartCoroutine("ShowYourCamlookAds");
                            }
                        }
                        WhiteNoiseManagement(i);
                    }
                    else
                    {
                        // Runs for each other index before disabling it, and acts only on the
                        // first camera still active at that moment.
                        MonsterLightOff();
                        cam[i].SetActive(false);
                    }
                }
                GetComponent<AudioSource>().PlayOneShot(cam_switch);
                activCam = camer;
            }

        }
        else
        {

            // A slot whose entry is not 0 shows only noise and leaves the current view as it was.
            WhiteNoise.SetActive(true);
            GetComponent<AudioSource>().clip = WhiteNoiseClip;
            GetComponent<AudioSource>().Play();
        }
    }

    public void MonsterLightOff()
    {
        for (int i = 0; i < cam.Length; i++)
        {
            firstActiveCam = i;
            if (cam[i].activeSelf == true)
            {
                break;
            }
        }
        // Turns off only a spot that MonsterLightOn switched on itself, not one that was already
        // lit.
        if (_monsterLightCam == firstActiveCam && !_prevLightMonster)
        {
            spot[firstActiveCam].SetActive(false);
            _prevLightMonster = false;
            _monsterLightCam = 20;
        }
    }

    /// <summary>
    /// Lights the spot of the first active camera and records in _prevLightMonster whether it was
    /// already on. A spot it switches on is recorded in _monsterLightCam, so MonsterLightOff
    /// switches it off when that camera is left. spot needs an entry for every camera index.
    /// </summary>
    public void MonsterLightOn()
    {
        for (int i = 0; i < cam.Length; i++)
        {
            firstActiveCam = i;
            if (cam[i].activeSelf == true)
            {
                break;
            }
        }

        if (!spot[firstActiveCam].activeSelf)
        {
            spot[firstActiveCam].SetActive(true);
            _prevLightMonster = false;
            _monsterLightCam = firstActiveCam;
        }
        else
        {
            _prevLightMonster = true;
        }
    }

    /// <summary>
    /// Toggles the spot of the first active camera. If none is active, firstActiveCam ends at the
    /// last index.
    /// </summary>
    public void Light()
    {
        for (int i = 0; i < cam.Length; i++)
        {
            firstActiveCam = i;
            if (cam[i].activeSelf == true)
            {
                break;
            }
        }
        if (spot[firstActiveCam].activeSelf)
        {
            spot[firstActiveCam].SetActive(false);
        }
        else
        {
            spot[firstActiveCam].SetActive(true);
        }
    }

    /// <summary>
    /// With useLamps, the lamp object replaces the door animation: it is active when the flag
    /// becomes true and inactive when it becomes false.
    /// </summary>
    public void openDoorR()
    {
        if (!closeR)
        {
            if (!useLamps)
            {
                doorRight.Play("closedoorN3");
            }
            else {
                lampRight.SetActive(true);
            }
            closeR = !closeR;
            countdoor += 1;

        }
        else
        {
            if (!useLamps)
            {
                doorRight.Play("opendoorN3");
            }
            else
            {
                lampRight.SetActive(false);
            }
            closeR = !closeR;
            countdoor -= 1;
        }
    }

    public void openDoorL()
    {
        if (!closeL)
        {
            if (!useLamps)
            {
                doorLeft.Play("closedoorN3l");
            }
            else
            {
                lampLeft.SetActive(true);
            }

            closeL = !closeL;
            countdoor += 1;
        }
        else
        {
            if (!useLamps)
            {
                doorLeft.Play("opendoorN3l");
            }
            else
            {
                lampLeft.SetActive(false);
            }
            closeL = !closeL;
            countdoor -= 1;
        }
    }

    public void openDoorV()
    {
        if (!closeV)
        {
            if (!useLamps)
            {
                doorV.Play("closedoorN3r");
            }
            else
            {
                lampV.SetActive(true);
            }
            closeV = !closeV;
            countdoor += 1;
        }
        else
        {
            if (!useLamps)
            {
                doorV.Play("opendoorN3r");
            }
            else
            {
                lampV.SetActive(false);
            }

            closeV = !closeV;
            countdoor -= 1;

        }
    }

    public void InsertBattary()
    {
        // Uses one stored battery for 0.05 energy and saves the new count under the key Start
        // reads.
        if (batteryAmount > 0)
        {
            rEnergy.SetActive(true);
            batteryAmount--;
            energy.fillAmount += 0.05f;
            PlayerPrefs.SetInt("battary", batteryAmount);
        }
    }
}
