/*
 * Shows or hides farmyard props according to purchase flags held in FarmFlags: the bench, a fixed
 * pool of scene objects for each animal species, and the order crates. Start replays the bench
 * check and every animal check so that owned items appear again on load. UnlockFlag is the entry
 * point after a purchase and routes a flag key by catalogue category to the matching check. A
 * single instance is reached through Instance, and Deactivate clears and destroys it so that
 * another can register.
 */
using UnityEngine;

public class FarmYardManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; other components reach the manager through Instance.
    /// </summary>
    private static FarmYardManager instance;
    public static FarmYardManager Instance { get { return instance; } }

    [SerializeField]
    private GameObject orderCrates;
    public GameObject OrderCrates { get { return orderCrates; } }

    [Header("Farmyard")]
    [SerializeField]
    private GameObject bench;

    [Header("Animals")]
    [SerializeField]
    private GameObject[] cats;
    [SerializeField]
    private GameObject[] dogs;
    [SerializeField]
    private GameObject[] cows;
    [SerializeField]
    private GameObject[] pigs;
    [SerializeField]
    private GameObject[] chickens;
    [SerializeField]
    private GameObject[] goats;
    [SerializeField]
    private GameObject[] sheeps;

    [Header("Power")]
    [SerializeField]
    private GameObject suckCannister;

    /// <summary>
    /// The first instance registers itself, and any later duplicate destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        //Manage Singleton
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // Runs the same bench and animal checks a purchase would, so a bench or animals bought in
        // an earlier session are shown again on load.
        CheckFarmyard("Bench_Purchased", FarmFlags.GetFlag("Bench_Purchased"));
        // Covers every FARM_ANIMAL value, so each species pool is brought in line with its stored
        // count.
        foreach (Enums.FARM_ANIMAL animal in System.Enum.GetValues(typeof(Enums.FARM_ANIMAL)))
        {
            EnableAnimal(animal);
        }
        // The null check keeps a missing order from throwing before Count is read.
        if (Inventory.Order != null && Inventory.Order.Count > 0)
        {
            orderCrates.SetActive(true);
        }
    }

    /// <summary>
    /// Reads the species' owned count and subtracts one to get the highest index to show, then
    /// activates indices up to it and deactivates the rest. For example, CatsOwned 2 gives target
    /// 1, so cats[0] and cats[1] are active and later cats are inactive. A count of 0 gives -1 and
    /// hides them all, and a count above the array length shows every object.
    /// </summary>
    public void EnableAnimal(Enums.FARM_ANIMAL animal)
    {
        int target = 0;
        switch (animal)
        {
            case Enums.FARM_ANIMAL.Cat:
                target = FarmFlags.GetFlag("CatsOwned") - 1;
                for (int x = 0; x < cats.Length; x++)
                {
                    if (x <= target)
                    {
                        cats[x].SetActive(true);
                    }
                    else
                    {
                        cats[x].SetActive(false);
                    }
                }
                break;
            case Enums.FARM_ANIMAL.Dog:
                target = FarmFlags.GetFlag("DogsOwned") - 1;
                for (int x = 0; x < dogs.Length; x++)
                {
                    if (x <= target)
                    {
                        dogs[x].SetActive(true);
                    }
                    else
                    {
                        dogs[x].SetActive(false);
                    }
                }
                break;
            case Enums.FARM_ANIMAL.Cow:
                target = FarmFlags.GetFlag("CowsOwned") - 1;
                for (int x = 0; x < cows.Length; x++)
                {
                    if (x <= target)
                    {
                        cows[x].SetActive(true);
                    }
                    else
                    {
                        cows[x].SetActive(false);
                    }
                }
                break;
            case Enums.FARM_ANIMAL.Pig:
                target = FarmFlags.GetFlag("PigsOwned") - 1;
                for (int x = 0; x < pigs.Length; x++)
                {
                    if (x <= target)
                    {
                        pigs[x].SetActive(true);
                    }
                    else
                    {
                        pigs[x].SetActive(false);
                    }
                }
                break;
            case Enums.FARM_ANIMAL.Chicken:
                target = FarmFlags.GetFlag("ChickensOwned") - 1;
                for (int x = 0; x < chickens.Length; x++)
                {
                    if (x <= target)
                    {
                        chickens[x].SetActive(true);
                    }
                    else
                    {
                        chickens[x].SetActive(false);
                    }
                }
                break;
            case Enums.FARM_ANIMAL.Goat:
                target = FarmFlags.GetFlag("GoatsOwned") - 1;
                for (int x = 0; x < goats.Length; x++)
                {
                    if (x <= target)
                    {
                        goats[x].SetActive(true);
                    }
                    else
                    {
                        goats[x].SetActive(false);
                    }
                }
                break;
            case Enums.FARM_ANIMAL.Sheep:
                target = FarmFlags.GetFlag("SheepsOwned") - 1;
                for (int x = 0; x < sheeps.Length; x++)
                {
                    if (x <= target)
                    {
                        sheeps[x].SetActive(true);
                    }
                    else
                    {
                        sheeps[x].SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Reads the flag's current value and dispatches by category; a value of 0 returns early, so an
    /// unset flag neither shows nor hides anything.
    /// </summary>
    public void UnlockFlag(string key, Enums.CATALOGUE_CATEGORIES category)
    {
        int val = FarmFlags.GetFlag(key);
        if (val == 0)
        {
            return;
        }
        switch (category)
        {
            case Enums.CATALOGUE_CATEGORIES.Farmyard:
                CheckFarmyard(key, val);
                break;
            case Enums.CATALOGUE_CATEGORIES.Animals:
                CheckAnimal(key, val);
                break;
            case Enums.CATALOGUE_CATEGORIES.Water:
                CheckWater(key, val);
                break;
            case Enums.CATALOGUE_CATEGORIES.Energy:
                CheckEnergy(key, val);
                break;
        }
    }


    #region Category Check

    /// <summary>
    /// Only the key Bench_Purchased with a positive value has an effect, and it only switches the
    /// bench on.
    /// </summary>
    private void CheckFarmyard(string key, int value)
    {
        if (key.Equals("Bench_Purchased") && value > 0)
        {
            bench.SetActive(true);
        }
    }

    private void CheckAnimal(string key, int value)
    {
        // The owned-count keys are "<Animal>sOwned", as the dev menu's ToggleAnimal sets them.
        EnableAnimal((Enums.FARM_ANIMAL)System.Enum.Parse(typeof(Enums.FARM_ANIMAL), key.Substring(0, key.Length - "sOwned".Length)));
    }

    private void CheckWater(string key, int value)
    {

    }

    private void CheckEnergy(string key, int value)
    {

    }

    #endregion

    /// <summary>
    /// Clears the static reference before destroying, so a manager whose Awake runs afterwards
    /// registers instead of destroying itself. Unity applies Destroy at the end of the frame.
    /// </summary>
    public static void Deactivate()
    {
        GameObject toDestroy = instance.gameObject;
        instance = null;

        Destroy(toDestroy);
    }

}
