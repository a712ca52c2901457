/*
 * Plays background music through the attached AudioSource. Clips come from LoadMusics, which must
 * run before Start, because Start plays either the stage track at StateKeeper's currentMusic index
 * or the first track. MissionEnded switches to the win or lose clip, and FadeTo lowers the volume
 * over about a second before switching clips. Pause, Unpause and Stop act on the source directly.
 */
using UnityEngine;
using System.Collections;

public class MusicController : MonoBehaviour
{

    static MusicController instance;

    protected AudioClip[] musics;

    protected AudioClip completedMusic;
    protected AudioClip failedMusic;

    public static MusicController Instance
    {
        get
        {
            return instance;
        }
    }

    public MusicContainer musicCont;

    public bool playStageMusic = true;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }


    void Start()
    {
        if (playStageMusic)
        {
            PlayStage();
        }
        else
        {
            Play();
        }
    }

    public void LoadMusics(MusicContainer cont)
    {
        musics = cont.inGameMusics;
        completedMusic = cont.completedMusic;
        failedMusic = cont.failedMusic;


    }

    void PlayStage()
    {
        if (!StateKeeper.Instance.MusicOn)
            return;
        // An out-of-range stored index resets to 0 and is saved back; for example, currentMusic 3
        // with three tracks plays track 0.
        if (StateKeeper.Instance.currentMusic >= musics.Length)
        {
            StateKeeper.Instance.currentMusic = 0;
        }
        GetComponent<AudioSource>().clip = musics[StateKeeper.Instance.currentMusic];
        if (GetComponent<AudioSource>().clip != null)
            GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Plays the end clip without checking StateKeeper's MusicOn, unlike PlayStage and Play.
    /// </summary>
    public void MissionEnded(bool win)
    {
        GetComponent<AudioSource>().Stop();
        if (win)
        {
            GetComponent<AudioSource>().clip = completedMusic;
        }
        else
        {
            GetComponent<AudioSource>().clip = failedMusic;

        }

        GetComponent<AudioSource>().Play();
    }

    public void Play()
    {
        if (!StateKeeper.Instance.MusicOn)
            return;
        GetComponent<AudioSource>().clip = musics[0];
        GetComponent<AudioSource>().Play();
    }

    public void Pause()
    {
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Pause();
        }
    }

    public void Unpause()
    {
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    public void Stop()
    {
        if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Stop();
    }

    public void FadeTo(AudioClip music)
    {

        StartCoroutine("FadingTo", music);
    }

    IEnumerator FadingTo(AudioClip music)
    {
        float volume = GetComponent<AudioSource>().volume;
        // Ten steps of 0.1 each, every 0.1 seconds, take full volume to silence in about one
        // second; the starting volume is restored when the new clip starts.
        for (int i = 0; i < 10; i++)
        {
            GetComponent<AudioSource>().volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        GetComponent<AudioSource>().clip = music;
        GetComponent<AudioSource>().volume = volume;
        GetComponent<AudioSource>().Play();
    }
}
