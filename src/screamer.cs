using UnityEngine;

/// <summary>
/// The last view of ControlCam.cam. ControlCam picks ActiveHead before it enables the view.
/// </summary>
public class screamer : MonoBehaviour
{
    public GameObject BearHead;

    public GameObject ActiveHead;

    void OnEnable()
    {
        ActiveHead.SetActive(true);
    }
}
