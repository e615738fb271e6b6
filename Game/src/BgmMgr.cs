/*
 * Owns two audio sources on its own game object: one loops the background music, and the other
 * plays one-shot effects. Awake adds both sources before it reads the saved switches. That order
 * matters because InitLocalData may call Stop on the music source. The play methods check only the
 * in-memory switches. The bullet, auto-feed and auto-pick switches have no field here and are read
 * from or written to PlayerPrefs on each call.
 */
using UnityEngine;
using Utils;

/// <summary>
/// Music and sound effects, and the player's switches that SettingWin and MachineWin show. The
/// switches are kept in PlayerPrefs (1 on, 0 off; on by default).
/// </summary>
public class BgmMgr : Singleton<BgmMgr>
{
    private AudioSource bgSource;
    private AudioSource effectSource;

    /// <summary>
    /// These defaults match the default of 1 that InitLocalData uses, so the fields agree with a
    /// fresh install even before they are read.
    /// </summary>
    private bool bgmOn = true;
    private bool soundEffectOn = true;

    void Awake()
    {
        // Both sources sit on this singleton's object. AddComponent runs before InitLocalData, so
        // bgSource is never null when it is stopped there.
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        effectSource = gameObject.AddComponent<AudioSource>();
        InitLocalData();
    }

    /// <summary>
    /// Reads the saved switches; the HUD calls it once the world exists, so the tank's auto-feed
    /// and auto-pick follow what MachineWin last set.
    /// </summary>
    public void InitLocalData()
    {
        // A key that was never saved reads as 1, so a first run starts with music and effects on.
        bgmOn = PlayerPrefs.GetInt("FishTank_BgMusicOn", 1) == 1;
        soundEffectOn = PlayerPrefs.GetInt("FishTank_SoundsMusicOn", 1) == 1;
        if (!bgmOn)
        {
            bgSource.Stop();
        }
        // World.instance is still null at Awake time, so the tank switches are skipped then. The
        // HUD's later call is what copies them into World.
        if (World.instance != null)
        {
            World.instance.isAutoFeed = GetAutoFeedOnOff();
            World.instance.isAutoPick = GetAutoPickUpOnOff();
        }
    }

    public void PlayBgMusic()
    {
        // The clip is loaded on every call, even with music off; only playback depends on the
        // switch.
        bgSource.clip = Resources.Load<AudioClip>("Sounds/Bg/bgmusic");
        if (bgmOn)
        {
            bgSource.Play();
        }
    }

    public void PlayOnceSound(string path, float volume)
    {
        if (soundEffectOn)
        {
            // With effects off the clip is not loaded at all.
            effectSource.PlayOneShot(Resources.Load<AudioClip>(path), volume);
        }
    }

    public void PlayBirthSounds() { PlayOnceSound("Sounds/Fish/birth", 1f); }
    public void PlayDieSounds() { PlayOnceSound("Sounds/Fish/die", 1f); }
    public void PlayEatSounds() { PlayOnceSound("Sounds/Fish/eat", 1f); }
    public void PlayPickupSounds() { PlayOnceSound("Sounds/Fish/pickup", 1f); }
    public void PlayFightSounds() { PlayOnceSound("Sounds/Boss/fight", 1f); }
    public void PlayFightSounds2() { PlayOnceSound("Sounds/Boss/fight2", 1f); }
    public void PlayHitSounds() { PlayOnceSound("Sounds/Boss/hit", 1f); }
    public void PlayBossDieSounds() { PlayOnceSound("Sounds/Boss/bossdie", 1f); }

    /// <summary>
    /// Turning music on goes through PlayBgMusic, which reassigns the clip and plays it. Turning it
    /// off stops the source at once.
    /// </summary>
    public void SetBgmOnOff(bool isOn)
    {
        bgmOn = isOn;
        PlayerPrefs.SetInt("FishTank_BgMusicOn", isOn ? 1 : 0);
        if (isOn)
        {
            PlayBgMusic();
        }
        else
        {
            bgSource.Stop();
        }
    }

    /// <summary>
    /// This changes only later effects. A one-shot that is already playing is not cut off.
    /// </summary>
    public void SetSoundEffectOnOff(bool isOn)
    {
        soundEffectOn = isOn;
        PlayerPrefs.SetInt("FishTank_SoundsMusicOn", isOn ? 1 : 0);
    }

    /// <summary>
    /// No field keeps this switch. It is saved and handed straight to Helper.
    /// </summary>
    public void SetBulletOnOff(bool isOn)
    {
        PlayerPrefs.SetInt("FishTank_BulletOn", isOn ? 1 : 0);
        Helper.SwitchBulletOnOff(isOn);
    }

    public bool GetAutoFeedOnOff()
    {
        return PlayerPrefs.GetInt("FishTank_AutoFeedOn", 1) == 1;
    }

    /// <summary>
    /// This only writes the preference. World.isAutoFeed takes it on the next InitLocalData.
    /// </summary>
    public void SetAutoFeedOnOff(bool isOn)
    {
        PlayerPrefs.SetInt("FishTank_AutoFeedOn", isOn ? 1 : 0);
    }

    public bool GetAutoPickUpOnOff()
    {
        return PlayerPrefs.GetInt("FishTank_AutoPickUpOn", 1) == 1;
    }

    public void SetAutoPickUpOnOff(bool isOn)
    {
        PlayerPrefs.SetInt("FishTank_AutoPickUpOn", isOn ? 1 : 0);
    }
}
