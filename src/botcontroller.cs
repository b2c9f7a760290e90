/*
 * Moves one enemy over a NavMesh between waypoints grouped in WPzone and tracks whether the
 * current ControlCam view sees it. Each unpaused frame, Update calls visible, which tests the bot
 * against the active camera's frustum and casts a ray toward the camera. It then calls seen, which
 * writes this bot's state into the shared bbool and Activebot flags, and steers by type: types 1
 * and 2 walk random waypoints of the current zone and change zone after countWPNeed picks. A seen
 * bot has isActive false, so its agent and animation stop. Light triggers push it back a zone, and
 * ControlCam calls replay between nights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class botcontroller : MonoBehaviour
{
    private ControlCam cc;
    public int type;
    public BotModel Model;
    public bool isActive;
    public NavMeshAgent agent;
    public Transform[] WP; 
    public Transform CurrWP;
    public Transform Player; 
    public Transform[] TrWP;
    public GameObject[] PlayerWP;
    public GameObject[] TrWPcnst;
    public Transform CurrWPT;
    public bool translate;
    /// <summary>
    /// countWp counts waypoint picks in the current zone. Reaching countWPNeed moves the bot to
    /// another zone.
    /// </summary>
    public int countWp;
    public int countWPNeed;
    public int transcount;
    public bool choose;
    public float botspeed;
    /// <summary>
    /// A light trigger sets spot. Update clears it once spotcount, set to 500 and lowered by 1 each
    /// unpaused frame, drops below 0.
    /// </summary>
    bool spot;
    int spotcount;
    public GameObject[] WPzone;
    public int CurZone;
    /// <summary>
    /// Frames counted by Update. Type 2 times its waypoint picks from this value rather than the
    /// frame count.
    /// </summary>
    public int timerchange;
    public bool isInPlanes;    
    /// <summary>
    /// Limits the 1-in-20 roll in visible to once per stretch of being seen. It is cleared whenever
    /// the bot leaves the view or the ray misses.
    /// </summary>
    bool _botChecked;

    public Animation anim;
    private enum AnimationState {
        Walk,
        Run,
        ScreamRun,
        Stay,
        Scream,
    }
    AnimationState animState;

    void Awake()
    {
        cc =FindObjectOfType<ControlCam>();
        agent = GetComponent<NavMeshAgent>();
        // GetComponentsInChildren includes WPzone[CurZone]'s own Transform, so the zone object
        // itself is one of the possible waypoints.
        WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
        CurrWP = WP[UnityEngine.Random.Range(0, WP.Length)];
    }

    void StartC()
    {
        cc = FindObjectOfType<ControlCam>();
        agent = GetComponent<NavMeshAgent>();
        WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
        CurrWP = WP[UnityEngine.Random.Range(0, WP.Length)];
    }

    void Update()
    {
        if (Time.timeScale > 0) {                                                   
            visible();
            seen();
            spotcount--;
            timerchange++;
            AnimUpdate();
            if (isActive)
            {
                if (spot&& spotcount < 0) spot = false;

                    agent.Resume();

                // Types other than 1 and 2 have no case, so no destination is set for them here.
                switch (type)
                {
                    case 1://рыцарь
                        // Type 1 picks a new waypoint on one frame in every 200 but steers to
                        // CurrWP every frame.
                        if (UnityEngine.Time.frameCount % 200 == 1)
                        {
                            CurrWP = changer(WP);
                            countWp++;
                        }

                        agent.SetDestination(CurrWP.position);
                        // Zone 0 always moves to 1 first. Integer Random.Range(-1, 1) gives -1 or
                        // 0, so unless Activebot.knight is true the knight stays or steps back.
                        // When it is true, the knight steps forward but never past the last zone.
                        if (countWp >= countWPNeed)
                        {
                            translate = true;
                            
                            if (CurZone == 0) CurZone++;
                            if (!Activebot.knight)
                            {
                                if (CurZone > 0 && CurZone < WPzone.Length - 1)
                                    CurZone += UnityEngine.Random.Range(-1, 1);
                            }
                            else
                                if (CurZone > 0 && CurZone < WPzone.Length - 1) CurZone++;
                            WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
                            countWp = 0;
                        }
                        break;

                    case 2://призрак                        
                        // The divisor uses integer division: gameMode 3 gives 350 - 50 = 300
                        // frames between picks, and gameMode 7 gives 200.
                        if (timerchange  % (350 - (cc.gameMode/2) * 50)  == 1)
                        {
                            CurrWP = changer(WP);
                            countWp++;
                            animState = (AnimationState)UnityEngine.Random.Range(0, 5);
                        }
                        agent.SetDestination(CurrWP.position);
                        if (countWp >= countWPNeed)
                        {
                            if (CurZone == 0) CurZone++;
                            // The int Random.Range(-1, 2) yields -1, 0 or 1, so from the zone
                            // before the last the ghost reaches at most the last one.
                            if (!Activebot.ghost)
                            {
                                if (CurZone > 0 && CurZone < WPzone.Length - 1)
                                    CurZone += UnityEngine.Random.Range(-1, 2);
                            }
                            else
                                if (CurZone > 0 && CurZone < WPzone.Length - 1) CurZone += UnityEngine.Random.Range(-1, 2);
                            WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
                            countWp = 0;
                        }
                        break;
                }
            }
            else
            {
                agent.Stop();
            }
        }
        else {
            agent.Stop();
        }
    }

    /// <summary>
    /// A trigger tagged Camera freezes the bot until OnTriggerExit sets isActive back.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Camera" ) isActive = false;
        
        // Light sends the bot back one zone (never below 0), clears Player and clears the
        // Activebot flag of its own type. Types outside 0 to 3 clear no flag.
        if (other.tag == "light")
        {
            spot = true;
            spotcount = 500;
            Player = null;
            choose = false;
            if (CurZone > 0) CurZone--;
            WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
            switch (type)
            {
                case 0:
                    Activebot.corpse = false;
                    break;
                case 1:
                    Activebot.knight = false;
                    break;
                case 2:
                    Activebot.ghost = false;
                    break;
                case 3:
                    Activebot.bear = false;
                    break;
            }
        }
    }

    /// <summary>
    /// The IsPlaying checks keep a running clip from restarting each frame. Walk and Scream both
    /// use the Walking clip.
    /// </summary>
    public void AnimUpdate() {
        if (isActive)
        {
            switch (animState)
            {
                case AnimationState.Walk:
                    if (!anim.IsPlaying("Walking")) anim.Play("Walking");
                    break;

                case AnimationState.Run:
                    if (!anim.IsPlaying("Running")) anim.Play("Running");
                    break;

                case AnimationState.ScreamRun:
                    if (!anim.IsPlaying("RunsAndScream")) anim.Play("RunsAndScream");
                    break;

                case AnimationState.Scream:
                    if (!anim.IsPlaying("Walking")) anim.Play("Walking");
                    break;

                case AnimationState.Stay:
                    if (!anim.IsPlaying("StandBy")) anim.Play("StandBy");
                    break;
            }
        }
        else {
            anim.Stop();
        }
    }

    /// <summary>
    /// Draws until it gets a waypoint other than CurrWP, so Ch needs some entry that is not CurrWP
    /// for this to return.
    /// </summary>
    Transform changer(Transform[] Ch)
    {
        Transform tmp = Ch[UnityEngine.Random.Range(0, Ch.Length)];
        while (CurrWP == tmp)
        {
            tmp = Ch[UnityEngine.Random.Range(0, Ch.Length)];
        }
        return tmp;
    }

    /// <summary>
    /// Starts from a random element and keeps the nearest one by squared distance below 10000, that
    /// is within 100 units. If none is that close, the random one is returned; an empty array gives
    /// null.
    /// </summary>
    GameObject closedbot(GameObject[] obj)
    {
        float closestp = 10000f;
        if (obj.Length > 0)
        {
            GameObject t = obj[UnityEngine.Random.Range(0, obj.Length)];

            for (int i = 0; i < obj.Length; i++)
            {
                if ((gameObject.transform.position - obj[i].transform.position).sqrMagnitude < closestp)
                {
                    closestp = (gameObject.transform.position - obj[i].transform.position).sqrMagnitude;
                    t = obj[i];
                }
            }

            return t;
        }
        else
        {
            return null;
        }
    }

    Transform closedp(Transform[] obj)
    {
        float closestp = 100000f;
        if (obj.Length > 0)
        {
            Transform t = obj[UnityEngine.Random.Range(0, obj.Length)];

            for (int i = 0; i < obj.Length; i++)
            {
                if ((gameObject.transform.position - obj[i].position).sqrMagnitude < closestp)
                {
                    closestp = (gameObject.transform.position - obj[i].position).sqrMagnitude;
                    t = obj[i];
                }
            }
            return t;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Takes the WP-tagged object nearest this bot and uses its parent's children, dropping index
    /// 0, which is the parent's own Transform. Needs at least one such object, and it must have a
    /// parent.
    /// </summary>
    void Wpchoose()
    {
        GameObject[] zones = GameObject.FindGameObjectsWithTag("WP");
        GameObject closestbot = closedbot(zones);
        Transform[] WPs_cbot = closestbot.transform.parent.GetComponentsInChildren<Transform>();
        WP = new Transform[WPs_cbot.Length - 1];

        for (int i = 0; i < WPs_cbot.Length - 1; i++)
        {
            WP[i] = WPs_cbot[i + 1];
        }
    }

    /// <summary>
    /// Mirrors isActive into bbool for this type: the flag is true while the camera sees the bot.
    /// </summary>
    void seen()
    {
        if (isActive)
        {
            switch (type)
            {
                case 0:
                    bbool.corpse = false;
                    break;
                case 1:
                    bbool.knight = false;
                    break;
                case 2:
                    bbool.ghost = false;
                    break;
                case 3:
                    bbool.bear = false;
                    break;
            }
        }
        else {
            switch (type)
            {
                case 0:
                    bbool.corpse = true;
                    break;
                case 1:
                    bbool.knight = true;
                    break;
                case 2:
                    bbool.ghost = true;
                    break;
                case 3:
                    bbool.bear = true;
                    break;
            }
        }
        // While spot is false, bbool.knight turns on Activebot.knight. Past 6000 timer steps,
        // which is 4:48 on ControlCam's clock, the knight, ghost and bear flags all turn on.
        if (!spot)
        {
            if (bbool.knight) Activebot.knight = true;

            if (cc.timer > 6000) { Activebot.knight = Activebot.ghost = Activebot.bear  = true;
}
        }
    }

    /// <summary>
    /// Resets the bot, and every shared flag in Activebot and bbool for all types, before the next
    /// night. ControlCam then moves the bot to its start and deactivates it.
    /// </summary>
    public void replay()
    {
        CurZone = 0;
        countWp = 0;
        translate = false;
        spot = false;

        Activebot.bear=
        Activebot.knight=
        Activebot.ghost=
        Activebot.corpse = false;
        
        choose = false;

        bbool.bear=
        bbool.knight=
        bbool.ghost=
        bbool.corpse = false;

        StartC();
        agent.Stop();
        gameObject.name = "enemy";
    }

    void OnTriggerStay(Collider other)
    {
        
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Camera") isActive = true;
        
    }

    /// <summary>
    /// After two scaled seconds, shows ControlCam's noise overlay and plays the noise clip on this
    /// bot's own AudioSource.
    /// </summary>
    IEnumerator OnNoice()
    {
        yield return new WaitForSeconds(2);
        cc.WhiteNoise.SetActive(true);
        GetComponent<AudioSource>().clip = cc.WhiteNoiseClip;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Uses the object's name as a flag. It is set to enemy, then to Camera when the ray finds a
    /// collider named Camera, and the result decides isActive below.
    /// </summary>
    void visible()
    {
        this.name = "enemy";
        Camera cam = cc.cam[cc.activCam].GetComponent<Camera>();
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(cam);
        // The frustum test uses a 1-unit cube around the bot's position.
        Bounds b = new Bounds(transform.position, Vector3.one);
        if (GeometryUtility.TestPlanesAABB(planes, b))
        {
            isInPlanes = true;

            var dir = cam.transform.position - transform.position;
            var dist = dir.magnitude;

            RaycastHit[] hits;
            // RaycastAll returns every collider along the ray up to the camera, so objects in
            // between do not hide the Camera collider.
            hits = Physics.RaycastAll(this.transform.position, dir,dist);
            
            for (int i = 0; i < hits.Length; i++) {
                
                if (hits[i].collider.name == "Camera")  {

                    isActive = false;
                    this.name = hits[i].collider.name;
                    break;
                }
            }
            if (this.name != "Camera")
            {
                gameObject.name = "enemy";
                isActive = true;
                _botChecked = false;
            }
            else
            {
                if (!_botChecked)
                {
                    // Rolls once per sighting, and only when the active view does not already show
                    // this model and no noise is on. A 0 from Range(0, 20) gives 1 chance in 20.
                    if (cc.ActiveCamera != null && !cc.ActiveCamera.BotIsActive(Model))
                    {
                        if (!cc.WhiteNoise.activeSelf)
                        {
                            int rand = UnityEngine.Random.Range(0, 20);
                            if (rand == 0)
                            {
                                cc.ActiveCamera.ActivateOnCameraBot(Model);
                                cc.ActiveCamera.GetComponent<AudioSource>().PlayOneShot(cc.LookInCam);
                                cc.MonsterLightOn();
                                StartCoroutine(OnNoice());
                            }
                        }
                    }
                }
                isActive = false;
                _botChecked = true;
            }
        }
        else
        {
            isInPlanes = false;
            isActive = true;
            _botChecked = false;
        }
    }
}
