using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The camera plan: one Image per security camera, marked from ControlCam.ActiveCam (1 free,
/// 0 chosen, 2 disabled). Choosing here is what makes a camera switchable.
/// </summary>
public class SpriteChanger : MonoBehaviour
{
    public Image[] CamImages;

    public Sprite FreeSprite;

    public Sprite ChosenSprite;

    public Sprite DisabledSprite;

    public Sprite OnScreenSprite;

    public void StartC()
    {
        ControlCam cc = ControlCam.Instance;
        cc.CountFreeCam = 0;
        for (int i = 0; i < CamImages.Length; i++)
        {
            switch (cc.ActiveCam[i])
            {
                case 0:
                    CamImages[i].sprite = ChosenSprite;
                    cc.CountFreeCam++;
                    break;
                case 1:
                    CamImages[i].sprite = FreeSprite;
                    break;
                case 2:
                    CamImages[i].sprite = DisabledSprite;
                    break;
            }
        }
    }

    public void SetActive(int camIndex)
    {
        StartC();
        CamImages[camIndex].sprite = OnScreenSprite;
    }

    /// <summary>
    /// A slot of the plan on the camera setup screen: chooses a free camera while fewer than
    /// CountCam are chosen, hands a chosen one back, and leaves a disabled one.
    /// </summary>
    public void ChooseCam(int camIndex)
    {
        ControlCam cc = ControlCam.Instance;
        if (cc.ActiveCam[camIndex] == 1 && cc.CountFreeCam < cc.CountCam)
        {
            cc.ActiveCam[camIndex] = 0;
        }
        else if (cc.ActiveCam[camIndex] == 0)
        {
            cc.ActiveCam[camIndex] = 1;
        }
        StartC();
    }
}
