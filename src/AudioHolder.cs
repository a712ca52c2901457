/*
 * Plays short interface sounds such as clicks and confirmations through one AudioSource, reached
 * through the static Instance. Each method replaces the current clip, so a new sound cuts off the
 * previous one. A method returns without playing when StateKeeper's SoundOn is false or no
 * AudioSource was found.
 */
using UnityEngine;

public class AudioHolder : MonoBehaviour
{
    public static AudioHolder Instance
    {
        get
        {
            return instance;
        }
    }

    static AudioHolder instance;
    public AudioClip click;
    public AudioClip confirm;
    public AudioClip cancel;
    public AudioClip cash;
    public AudioClip denied;


    protected AudioSource audioSrc;
    StateKeeper state;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        // StateKeeper.Instance is cached once here, so it must exist before this Awake runs;
        // otherwise every sound method throws on the null state.
        state = StateKeeper.Instance;

        audioSrc = GetComponent<AudioSource>();
    }

    public void Click()
    {
        if (!state.SoundOn || audioSrc == null)
            return;
        audioSrc.clip = click;
        audioSrc.Play();
    }

    public void Confirm()
    {
        if (!state.SoundOn || audioSrc == null)
            return;
        audioSrc.clip = confirm;
        audioSrc.Play();
    }

    public void Cancel()
    {
        if (!state.SoundOn || audioSrc == null)
            return;
        audioSrc.clip = cancel;
        audioSrc.Play();
    }

    public void Cash()
    {
        if (!state.SoundOn || audioSrc == null)
            return;
        GetComponent<AudioSource>().clip = cash;
        GetComponent<AudioSource>().Play();
    }

    public void Denied()
    {
        if (!state.SoundOn || audioSrc == null)
            return;
        GetComponent<AudioSource>().clip = denied;
        GetComponent<AudioSource>().Play();
    }
}
