using UnityEngine;

/// <summary>
/// The sounds of every level, on the "SettingPanel" object: one-shot effects, which overlap, on
/// effectSource, and the effect of an action that lasts (pouring, drilling, filling, mixing)
/// looping on loopSource until StopSounds.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public AudioSource effectSource, loopSource;
    public AudioClip btnClickClip, revealClip, dropClip, levelFinishClip;
    public AudioClip[] effectClips;

    public void BtnClickSnd() { PlayOnce(btnClickClip); }

    public void RevealSnd() { PlayOnce(revealClip); }

    public void DropSnd() { PlayOnce(dropClip); }

    public void LevelFinishSnd() { PlayOnce(levelFinishClip); }

    public void PlayAtOnce(int n) { PlayOnce(effectClips[n]); }

    public void PlayParticleSnd(int n)
    {
        loopSource.clip = effectClips[n];
        loopSource.loop = true;
        loopSource.Play();
    }

    public void StopSounds()
    {
        loopSource.Stop();
    }

    void PlayOnce(AudioClip clip)
    {
        effectSource.PlayOneShot(clip);
    }
}
