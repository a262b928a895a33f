/*
 * Plays sound effects and looping music through two serialized AudioSources, loading clips by name
 * from the Resources "Sound/" folder. Every play method is gated by the "sound" switch, but Stop
 * and TurnOffMusic are not. Awake resets the global listener volume to full.
 */
using UnityEngine;

class AudioManager : Singleton<AudioManager> {
    [SerializeField]
    private AudioSource soundSource;
    [SerializeField]
    private AudioSource musicSource;

    void Awake()
    {
        AudioListener.volume = 1;
    }

    public void TurnOffMusic()
    {
        // Only clears the music clip and ignores the "sound" switch.
        musicSource.clip = null;
    }

    public void PlayMusic(AudioClip clip)
    {
        // When sound is switched off, the current music clip is left in place.
        if (!Switcher.Get("sound"))
        {
            return;
        }
        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.Play();
    }

    // Play any AudioClip for sounds (no loop)
    public void PlayAudio(AudioClip audio)
    {
        if (!Switcher.Get("sound"))
        {
            return;
        }
        // Resets the clip and loop state that PlayAudioRepeat may have set.
        soundSource.clip = null;
        soundSource.loop = false;
        //check source null
        if(soundSource == null)
        {
            soundSource = GetComponent<AudioSource>();
        }
        // PlayOneShot does not assign the clip, so several effects can overlap on this one source.
        soundSource.PlayOneShot(audio);
    }
    
    public void PlayAudio(string audioName)
    {
        // Resources.Load returns null when no clip exists at this path.
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/" + audioName);
        PlayAudio(audioPlay);
    }
    /// <summary>
    /// Loops a named clip on the effects source until Stop is called.
    /// </summary>
    public void PlayAudioRepeat(string audioName)
    {
        if (!Switcher.Get("sound"))
        {
            return;
        }
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/" + audioName);
        soundSource.clip = audioPlay;
        soundSource.loop = true;
        soundSource.Play();
    }
    public void Stop()
    {
        soundSource.Stop();
    }
    public void PlaySoundClick()
    {
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/Click");
        PlayAudio(audioPlay);
    }

    public void PlaySoundFlip()
    {
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/Flip");
        PlayAudio(audioPlay);
    }
    public void PlaySoundJoin()
    {
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/Join");
        PlayAudio(audioPlay);
    }
    public void PlaySoundDiv()
    {
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/ChiaBai");
        PlayAudio(audioPlay);
    }

    public void PlaySoundUpDown()
    {
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/UpDown");
        PlayAudio(audioPlay);
    }

    public void PlaySoundHitCard()
    {
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/HitCard");
        PlayAudio(audioPlay);
    }

    public void PlaySoundSortCard()
    {
        AudioClip audioPlay = Resources.Load<AudioClip>("Sound/SortCard");
        PlayAudio(audioPlay);
    }
}
