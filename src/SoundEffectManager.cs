/*
 * Plays one sound per player action. PlayActionEffect assigns the clip for the given action to the
 * AudioSource, then calls Play on the AudioPlayer on the same GameObject.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour
{
    private static SoundEffectManager instance;
    [SerializeField]
    private AudioClip tillPlotEffect;
    [SerializeField]
    private AudioClip plantSeedEffect;
    [SerializeField]
    private AudioClip waterPlotEffect;
    [SerializeField]
    private AudioClip harvestCropEffect;
    [SerializeField]
    private AudioClip weedPlotEffect;
    [SerializeField]
    private AudioClip placeTrapEffect;
    [SerializeField]
    private AudioClip repairTrapEffect;
    [SerializeField]
    private AudioClip placeFencingEffect;
    /// <summary>
    /// Both components are fetched in Awake from this GameObject.
    /// </summary>
    private AudioSource aSource;
    private AudioPlayer aPlayer;

    public static SoundEffectManager Instance { get { return instance; } }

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
        aSource = GetComponent<AudioSource>();
        aPlayer = GetComponent<AudioPlayer>();
    }

    public void PlayActionEffect(Enums.ACTIONS action)
    {
        // Actions without a case, Ferilizing included, fall to default and get a null clip.
        switch (action)
        {
            case Enums.ACTIONS.Tilling:
                aSource.clip = tillPlotEffect;
                break;
            case Enums.ACTIONS.Planting:
                aSource.clip = plantSeedEffect;
                break;
            case Enums.ACTIONS.Watering:
                aSource.clip = waterPlotEffect;
                break;
            case Enums.ACTIONS.Harvesting:
                aSource.clip = harvestCropEffect;
                break;
            case Enums.ACTIONS.Weeding:
                aSource.clip = weedPlotEffect;
                break;
            case Enums.ACTIONS.Tinkering:
                aSource.clip = placeTrapEffect;
                break;
            case Enums.ACTIONS.Repairing:
                aSource.clip = repairTrapEffect;
                break;
            case Enums.ACTIONS.Fencing:
                aSource.clip = placeFencingEffect;
                break;
            default:
                aSource.clip = null;
                break;
        }
        // The clip is set on the AudioSource before AudioPlayer.Play is called.
        aPlayer.Play();
    }

    /// <summary>
    /// Clears the static reference, then destroys the object.
    /// </summary>
    public static void Deactivate()
    {
        GameObject go = instance.gameObject;
        instance = null;
        Destroy(go);
    }
}
