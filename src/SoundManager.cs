using UnityEngine;

/// <summary>
/// Plays the interface sounds, each its own clip on the scene's AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource audioSource;
    public AudioClip buttonClick, buttonClosed, buyIAP;

    void Awake()
    {
        instance = this;
    }

    public void SoundButtonClick()
    {
        Play(buttonClick);
    }

    public void SoundButtonClosed()
    {
        Play(buttonClosed);
    }

    public void Sound_BuyIAP()
    {
        Play(buyIAP);
    }

    void Play(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }
}
