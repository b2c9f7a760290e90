using UnityEngine;

/// <summary>
/// Stand-in for the ad network's rewarded video: it shows no video, reports it watched to its end
/// and hands the reward on.
/// </summary>
public class WdAADWm45812859292KdSxSglaO : MonoBehaviour
{
    public void ShowRewardedVideo()
    {
        Debug.Log("rewarded video: watched to its end");
        ControlCam.Instance.GetReward();
    }
}
