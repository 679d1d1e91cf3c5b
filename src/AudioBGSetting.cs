/*
 * Toggle button for background music. Start shows the muted icon when saved data has music off,
 * and each click flips AudioManager's background mute and swaps the sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;
using StartScene;

public class AudioBGSetting : MonoBehaviour
{
    private Image btnImg;
    /// <summary>
    /// Index 0 is shown when sound is on and index 1 when muted, so both must be assigned.
    /// </summary>
    public Sprite[] Icons;

    void Start()
    {
        btnImg = GetComponent<Image>();

        if (!GameDataManager.instance.getGameMusic())
        {
            btnImg.sprite = Icons[1];
        }
    }

    public void OnBGSettingClick()
    {
        if (!AudioManager.Instance.isBGMute)
        {
            AudioManager.Instance.MuteBG();
            btnImg.sprite = Icons[1];
        }
        else
        {
            AudioManager.Instance.RepalyBG();
            btnImg.sprite = Icons[0];
        }
    }
}
