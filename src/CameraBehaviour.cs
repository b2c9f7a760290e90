/*
 * Holds the four bot figures that can appear on one camera view, plus that view's sounds.
 * botcontroller shows a figure through ActivateOnCameraBot after checking BotIsActive. When the
 * view changes, ControlCam.Cam hides every figure on the previous view, raises Looks on the new
 * one and starts its timers. Each time the object is enabled, it plays one random clip from
 * randomNoises.
 */
using UnityEngine;
using System.Collections;

public class CameraBehaviour : MonoBehaviour {

    public AudioClip[] randomNoises;

    public GameObject HareBot;

    public GameObject FoxyBot;

    public GameObject BearBot;

    public GameObject ChikenBot;

    /// <summary>
    /// Set in Awake. ScaryBreath needs it, so the timers must not start before Awake has run.
    /// </summary>
    private ControlCam cc;

    /// <summary>
    /// ControlCam.Cam raises this on every switch to this view and resets it to 0 when it starts a
    /// noise spell.
    /// </summary>
    public int Looks;

    public void StarBreathTimer()
    {
        StartCoroutine(ScaryBreath());
    }

    public void StartNotYourCamAdsTimer()
    {
        StartCoroutine(NotYourCamLookAds());
    }

    IEnumerator NotYourCamLookAds()
    {
        yield return new WaitForSeconds(10);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, and deactivating this object stops the coroutine. The
    /// breath plays only if the view stays enabled for five unpaused seconds.
    /// </summary>
    IEnumerator ScaryBreath()
    {
        yield return new WaitForSeconds(5);
        cc.GetComponent<AudioSource>().PlayOneShot(cc.ScaryBreathClip, 1.0f);
    }

    public void ActivateOnCameraBot(BotModel model) {
        switch (model)
        {
            case BotModel.Bear:
                BearBot.SetActive(true);
                break;
            case BotModel.Chiken:
                ChikenBot.SetActive(true);
                break;
            case BotModel.Foxy:
                FoxyBot.SetActive(true);
                break;
            case BotModel.Hare:
                HareBot.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Uses activeSelf, so a figure counts as shown even under an inactive parent. Models without a
    /// case give false.
    /// </summary>
    public bool BotIsActive(BotModel model) {
        switch (model)
        {
            case BotModel.Bear:
                if (BearBot.activeSelf)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case BotModel.Chiken:
                if (ChikenBot.activeSelf)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case BotModel.Foxy:
                if (FoxyBot.activeSelf)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case BotModel.Hare:
                if (HareBot.activeSelf)
                {
                    return true;
                }
                else
                {
                    return false;
                }
        }
        return false;
    }

    public void DeactivateOnCameraBots() {
        HareBot.SetActive(false);
        FoxyBot.SetActive(false);
        BearBot.SetActive(false);
        ChikenBot.SetActive(false);
    }

    public void OnEnable () {
        // Integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
        // picked.
        GetComponent<AudioSource>().clip = randomNoises[Random.Range(0, randomNoises.Length)];
        GetComponent<AudioSource>().Play();
    }
    
	public void Awake()
	{
        cc = FindObjectOfType<ControlCam>();
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
