/*
 * Plays day or night music by following DayCycleManager. Start picks a random track from the list
 * for the current period, PlayMusic checks each frame whether the source has stopped and starts
 * another track, and Update fades the current track out when day and night switch. The
 * transitioning flag links them: FadeOut stops the source, and PlayMusic then draws a random track
 * from the new list instead of waiting delayTime and moving to the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : AudioPlayer
{
    [Header("Music")]
    [SerializeField] private List<AudioClip> dayMusic;
    [SerializeField] private List<AudioClip> nightMusic;
    [SerializeField] private float fadeOutPeriod = 3f; //Time in seconds

    private bool playingDayMusic;
    private bool transitioning;
    private int currentSong;

    void Start()
    {
        //Obtains the audio source and destroys the obj if none exist
        aSource = GetComponent<AudioSource>();
        if (aSource == null)
        {
            Debug.Log("<color=red>Audio Volume Error: </color>" + gameObject.name + " does not have an audio source. Destroying script.");
            Destroy(this);
            return;
        }

        SetVolume();
        AudioManager.Instance.RegisterAudioObject(this);

        //Sets music based on day/night
        if (DayCycleManager.Instance.IsDay)
        {
            playingDayMusic = true;
            // Integer Random.Range excludes Count, so the index is valid; an empty list would make
            // the lookup throw.
            currentSong = Random.Range(0, dayMusic.Count);
            aSource.clip = dayMusic[currentSong];
        }
        else
        {
            playingDayMusic = false;
            currentSong = Random.Range(0, nightMusic.Count);
            aSource.clip = nightMusic[currentSong];
        }

        //Start playing music
        aSource.Play();
        StartCoroutine(PlayMusic());
    }

    void Update()
    {
        //Handles when switching between day/night music
        if (!playingDayMusic && DayCycleManager.Instance.IsDay)
        {
            playingDayMusic = true;
            transitioning = true;
            StartCoroutine(FadeOut());
        }
        else if (playingDayMusic && !DayCycleManager.Instance.IsDay)
        {
            playingDayMusic = false;
            transitioning = true;
            StartCoroutine(FadeOut());
        }
    }

    //Handles looping through the tracks. Tracks are not currently shuffled
    private IEnumerator PlayMusic()
    {
        while (gameObject)
        {
            //If music stops playing, changes to the next (or first) track
            if(!aSource.isPlaying)
            {
                if(!transitioning)
                {
                    // After a track ends on its own, the player pauses for delayTime and then
                    // plays the next index in order.
                    yield return new WaitForSeconds(delayTime);
                }
                else if (playingDayMusic)
                {
                    currentSong = Random.Range(0, dayMusic.Count);
                }
                else
                {
                    currentSong = Random.Range(0, nightMusic.Count);
                }
                transitioning = false;

                // The index is advanced even after a random draw: with four tracks, a draw of 3
                // becomes 4 and wraps to 0.
                currentSong++;
                if (playingDayMusic)
                {
                    if (currentSong >= dayMusic.Count)
                    {
                        currentSong = 0;
                    }

                    aSource.clip = dayMusic[currentSong];
                    aSource.Play();
                }
                else 
                {
                    if (currentSong >= nightMusic.Count)
                    {
                        currentSong = 0;
                    }

                    aSource.clip = nightMusic[currentSong];
                    aSource.Play();
                }
            }

            yield return null;
        }
    }

    //Fade the track to silence
    private IEnumerator FadeOut()
    {
        // The fade takes 100 equal steps: a 3 second period and a volume of 0.6 give steps of
        // 0.006 every 0.03 seconds.
        float delay = fadeOutPeriod / 100;
        float reduction = aSource.volume / 100;

        while (aSource.volume > 0)
        {
            aSource.volume -= reduction;


            yield return new WaitForSeconds(delay);
        }

        // Stopping makes isPlaying false, which lets PlayMusic pick the next track on its
        // following frame.
        aSource.Stop();
        // Volume is restored from the master and music settings directly, not through the flags in
        // SetVolume.
        aSource.volume = Settings.MasterVolume * Settings.MusicVolume;
    }
}
