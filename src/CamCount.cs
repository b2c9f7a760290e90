/*
 * Shows how many cameras are free out of the total, reading ControlCam.Instance each frame, and
 * keeps playButton visible only while the two counts are equal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamCount : MonoBehaviour
{
    private Text text;
    public GameObject playButton;
    // Use this for initialization
    void Start()
    {
        text = this.GetComponent<Text>();
    }
    
    // Update is called once per frame
    void Update()
    {
        text.text = ControlCam.Instance.CountFreeCam + "/" + ControlCam.Instance.CountCam;
        if (ControlCam.Instance.CountFreeCam == ControlCam.Instance.CountCam)
        {
            playButton.SetActive(true);
        }
        else
        {
            playButton.SetActive(false);
        }
    }
}
