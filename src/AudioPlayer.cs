/*
 * Plays its AudioSource at a volume scaled by the settings, with a cooldown between plays; Start
 * sets the volume and registers the object with the AudioManager, and Play starts the cooldown
 * coroutine before playing.
 */
using System.Collections;
using UnityEngine;

//Simple Audio Object that can start playing itself

public class AudioPlayer : MonoBehaviour
{
    [SerializeField] protected float delayTime;
    [SerializeField] private bool isMusic;
    [SerializeField] private bool isEffect;
    [SerializeField] private bool isVoice;

    protected AudioSource aSource;
    private bool delayed;

    void Start()
    {
        //Obtains the audio source and destroys the obj if none exist
        aSource = GetComponent<AudioSource>();
        if (aSource == null)
        {
            Debug.Log("<color=red>Audio Volume Error: </color>" + gameObject.name + " does not have an audio source. Destroying script.");
            // Destroy(this) removes only this component; the return keeps SetVolume from using the
            // missing source.
            Destroy(this);
            return;
        }

        SetVolume();
        AudioManager.Instance.RegisterAudioObject(this);
    }

    public void SetVolume()
    {
        //Multipliers
        float vol = Settings.MasterVolume;
        // Multipliers stack, so master 0.8 with music 0.5 gives 0.4; with no flag set, the master
        // volume is used alone.
        if(isMusic)
        {
            vol *= Settings.MusicVolume;
        }
        if (isEffect)
        {
            vol *= Settings.EffectsVolume;
        }
        if (isVoice)
        {
            vol *= Settings.VoiceVolume;
        }

        aSource.volume = vol;
    }

    public void Play()
    {
        if(!delayed)
        {
            // The coroutine sets delayed before its first yield, so calls made during delayTime
            // are ignored.
            StartCoroutine(Delay());
            aSource.Play();
        }
    }

    public IEnumerator Delay()
    {
        //Prevents playing the sound back to back
        delayed = true;
        yield return new WaitForSeconds(delayTime);
        delayed = false;
    }
}
