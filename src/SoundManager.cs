/*
 * Plays the game's audio on four AudioSources: background music, one looping track, UI clicks and
 * one-shot effects, fetching clips by name from GameControl's resource library. When a named sound
 * is an online one still loading, playBackgroundMusic and playLoop1 start a coroutine that polls
 * every 0.1 s until the clip appears and then plays it. Each channel's hunting flag ends that
 * polling, as does emptying its name; stop, pause and a new play call all clear the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

    public AudioSource themeSong;
    public AudioSource loop1;
    public AudioSource click;
    public AudioSource oneShots;

    /// <summary>
    /// Name of the clip last requested; empty after stopBackgroundMusic.
    /// </summary>
    public string backgroundMusicName;
    private bool huntingBackgroundMusic;

    public string loop1Name;
    private bool huntingLoop1;

    void Start()
    {
        //will be playing on start, want to stop
        themeSong.Pause();
    }

    public void PlayThemeSong()
    {
        // iTween.AudioTo tweens the source to volume 0.4 and pitch 1 over 0.1 s; FadeOutThemeSong
        // takes it down to 0.1 over 1 s.
        iTween.AudioTo(themeSong.gameObject, 0.4f, 1, 0.1f);
    }

    public void FadeOutThemeSong()
    {
        iTween.AudioTo(themeSong.gameObject, 0.1f, 1, 1f);        
    }

    public void pauseMusic()
    {
        themeSong.Pause();
    }

    

    public void unPauseMusic()
    {
        themeSong.UnPause();
    }

    public void PlayClick()
    {
        // SoundBox.isMuted gates only clicks and one-shots in this class; music and loops do not
        // check it.
        if (!SoundBox.isMuted)
        {
            click.Play();
        }
    }

    public void playBackgroundMusic(string name, float volume)
    {
        // Clearing the flag lets a waiting hunt stop at its next check, unless this call starts a
        // new one.
        huntingBackgroundMusic = false;
        themeSong.volume = volume;
        // Same non-empty name resumes the paused clip instead of restarting it, once the clip is in
        // place; one still downloading is looked up and hunted again.
        if (name == backgroundMusicName && name != string.Empty && themeSong.clip != null && themeSong.clip == GameControl.instance.resources.GetAudioClip(name))
        {
            themeSong.UnPause();
        }
        else
        {
            backgroundMusicName = name;
            AudioClip thisClip = GameControl.instance.resources.GetAudioClip(name);
            // A name the library cannot supply, and that is not an online sound still loading,
            // starts nothing; the source keeps whatever it was playing.
            if (thisClip != null)
            {
                themeSong.clip = thisClip;
                themeSong.Play();
            }
            else
            {
                ResourceLibrary.Sound mysound = GameControl.instance.resources.GetSound(name);
                if (mysound != null && mysound.fromOnline && !mysound.soundLoaded)
                {
                    huntingBackgroundMusic = true; //need to continually search for it in the background until it is fully loaded
                    StartCoroutine(continueHuntingBackgroundMusic());
                }
            }
        }
    }

    IEnumerator continueHuntingBackgroundMusic()
    {
        bool running = true;
        
        while (running)
        {
            // Ends when stopBackgroundMusic empties the name, or when a pause or new request
            // clears the flag; otherwise it retries every 0.1 s.
            if (backgroundMusicName == string.Empty || !huntingBackgroundMusic)
            {
                running = false;
            }
            else
            {
                AudioClip thisClip = GameControl.instance.resources.GetAudioClip(backgroundMusicName);
                if (thisClip != null)
                {
                    themeSong.clip = thisClip;
                    themeSong.Play();
                    running = false;
                    huntingBackgroundMusic = false;
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }
                
            }
        }

    }

    public void stopBackgroundMusic()
    {
        themeSong.Stop();
        // Emptying the name ends any hunt at its next check, and the next request for the same
        // name then starts the clip fresh.
        backgroundMusicName = string.Empty;
        huntingBackgroundMusic = false;
    }

    public void pauseBackgroundMusic()
    {
        themeSong.Pause();
        // Pause keeps the name, so a later request for the same name resumes rather than restarts,
        // provided the clip was already set.
        huntingBackgroundMusic = false;
    }

    public void playLoop1(string name, float volume)
    {
        huntingLoop1 = false;
        loop1.volume = volume;
        // Same resume-or-start rule as playBackgroundMusic, applied to the loop1 source.
        if (name == loop1Name && name != string.Empty && loop1.clip != null && loop1.clip == GameControl.instance.resources.GetAudioClip(name))
        {
            loop1.UnPause();
        }
        else
        {
            loop1Name = name;
            AudioClip thisClip = GameControl.instance.resources.GetAudioClip(name);
            if (thisClip != null)
            {
                loop1.clip = thisClip;
                loop1.Play();
            }
            else
            {
                ResourceLibrary.Sound mysound = GameControl.instance.resources.GetSound(name);
                if (mysound != null && mysound.fromOnline && !mysound.soundLoaded)
                {
                    huntingLoop1 = true; //need to continually search for it in the background until it is fully loaded
                    StartCoroutine(continueHuntingLoop1());
                }
            }
        }
    }

    IEnumerator continueHuntingLoop1()
    {
        bool running = true;

        while (running)
        {
            if (loop1Name == string.Empty || !huntingLoop1)
            {
                running = false;
            }
            else
            {
                AudioClip thisClip = GameControl.instance.resources.GetAudioClip(loop1Name);
                if (thisClip != null)
                {
                    loop1.clip = thisClip;
                    loop1.Play();
                    running = false;
                    huntingLoop1 = false;
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }

            }
        }

    }

    public void stopLoop1()
    {
        loop1.Stop();
        loop1Name = string.Empty;
        huntingLoop1 = false;
    }

    public void stopAllLoops()
    {
        stopBackgroundMusic();
        stopLoop1();
        huntingLoop1 = false;
    }

    

    public void stopAllOneShots()
    {
        // Stop on the shared source also ends one-shots started with PlayOneShot.
        oneShots.Stop();
    }

    public float playOneShot (string clipName,float volume,bool wait = false, bool loop = false)
    {
        if(SoundBox.isMuted)
        {
            // Returns 0 both when muted and when the clip is missing, the same as for a
            // zero-length clip.
            return 0;
        }
        AudioClip clip = GameControl.instance.resources.GetAudioClip(clipName);
        if (clip != null)
        {
            if (wait)
            {
                StartCoroutine ("DelayedCallback", clip.length);
            }
            
            // Volume is clamped to 0..1 before the per-clip cuts: 1.5 becomes 1, then 0.2 for
            // "Buzz" or 0.5 for "Ding".
            volume = Mathf.Clamp01(volume);
            if (clipName == "Buzz")
            {
                volume = volume * 0.2f;
            }
            if (clipName == "Ding")
            {
                volume = volume * 0.5f;
            }
            if (loop)
            {
                loop = false;
            }
            oneShots.loop = loop;
            if (!loop)
            {
                oneShots.PlayOneShot(clip, volume);
                // Returns the clip length in seconds so callers can time what follows; one-shots
                // on this source can overlap.
                return clip.length;
            }
            else
            {
                oneShots.clip = clip;
                oneShots.Play();
                return clip.length;
            }
            
        }
        return 0;
    }
    
    


}
