/*
 * Toggles the saved sound setting, stores it at once, swaps the on and off icons and sets the BGM
 * config volume to 1 or 0.
 */
using UnityEngine;

public class Setting : MonoBehaviour {

    public GameObject SoundOn;
    public GameObject SoundOff;

	// Use this for initialization
	void Start () {
        SetSoundButton();
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void OnTouchSound()
    {
        // Sounding before and after the toggle gives exactly one click either way: turning off
        // plays here while the volume is still up, turning on plays below.
        if (Singleton<SoundManager>.Instance.BgmConfigVolume > 0f)
        {
            Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
        }

        // Flipped and saved immediately, so the choice survives a restart.
        Singleton<SaveManager>.Instance.Config.IsSound = !Singleton<SaveManager>.Instance.Config.IsSound;
        Singleton<SaveManager>.Instance.Save();
        SetSoundButton();

        Singleton<SoundManager>.Instance.BgmConfigVolume = Singleton<SaveManager>.Instance.Config.IsSound ? 1f :0;

        if (Singleton<SoundManager>.Instance.BgmConfigVolume > 0f)
        {
            Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
        }
    }

    private void SetSoundButton()
    {
        if (Singleton<SaveManager>.Instance.Config.IsSound)
        {
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
        }
        else
        {
            SoundOn.SetActive(false);
            SoundOff.SetActive(true);
        }
    }
}
