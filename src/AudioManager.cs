using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that keeps every AudioPlayer that registers in its Start, so a change of the
/// volume settings reaches all of them. It must Awake before any AudioPlayer starts.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    private List<AudioPlayer> audioPlayers = new List<AudioPlayer>();

    public static AudioManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Players destroyed since the last call (critters, their chew sounds) are dropped here, so
    /// the list does not grow night after night.
    /// </summary>
    public void RegisterAudioObject(AudioPlayer player)
    {
        RemoveDestroyedPlayers();

        if (player != null && !audioPlayers.Contains(player))
        {
            audioPlayers.Add(player);
        }
    }

    /// <summary>
    /// Recomputes the volume of every registered player that still exists from the current
    /// Settings.
    /// </summary>
    public void UpdateVolume()
    {
        RemoveDestroyedPlayers();

        for (int i = 0; i < audioPlayers.Count; i++)
        {
            audioPlayers[i].SetVolume();
        }
    }

    /// <summary>
    /// Unity's null check is also true for a destroyed player.
    /// </summary>
    private void RemoveDestroyedPlayers()
    {
        for (int i = audioPlayers.Count - 1; i >= 0; i--)
        {
            if (audioPlayers[i] == null)
            {
                audioPlayers.RemoveAt(i);
            }
        }
    }

    public static void Deactivate()
    {
        GameObject go = instance.gameObject;
        instance = null;
        Destroy(go);
    }
}
