// Stand-in for the Unity player (the host): the farm's prefabs, as the Unity editor's prefab assets would hold them.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The farm's prefabs, as the project's prefab assets would hold them: built once (again after an
/// EngineHost.Reset has destroyed them), kept out of the scene, and registered under the names src
/// passes to Resources.Load. The scene builder hands the others to the fields that hold them.
/// </summary>
public static class Prefabs
{
    // Layers as the project's tag manager defines them.
    public const int DefaultLayer = 0;
    public const int IgnoreRaycastLayer = 2;
    public const int FenceLayer = 6;

    static GameObject farmplot;

    /// <summary>CrittersManager's trap prefabs, in TRAPS order without None: Fling, Whirl, Suck, Scarecrow.</summary>
    public static Trap[] Traps { get; private set; }

    public static Fencing StoneFencing { get; private set; }
    public static Fencing WoodFencing { get; private set; }
    public static Fencing BrickFencing { get; private set; }

    /// <summary>One critter prefab per Enums.CRITTERS value, indexed by that value.</summary>
    public static Critter[] Critters { get; private set; }

    public static SeedButton SeedButton { get; private set; }
    public static TrapButton TrapButton { get; private set; }
    public static HarvestBar HarvestBar { get; private set; }
    public static LedgerEntry LedgerEntry { get; private set; }
    public static BulkOrderEntry BulkOrderEntry { get; private set; }
    public static ScrollingText InvalidText { get; private set; }
    public static ScrollingText ScrollText { get; private set; }

    /// <summary>
    /// Builds the prefabs when they do not exist (first call, or after EngineHost.Reset destroyed
    /// them; they are built and destroyed all together, so the Farmplot stands for them all) and
    /// registers the ones src loads by name. Safe to call before every farm scene load.
    /// </summary>
    public static void Register()
    {
        if (farmplot == null)
        {
            BuildAll();
        }
        EngineHost.RegisterPrefab("Farmplot", farmplot);
    }

    static void BuildAll()
    {
        BuildFarmplot();
        BuildTraps();
        BuildFences();
        BuildCritters();
        BuildButtons();
        BuildRows();
        BuildScrollingTexts();
    }

    // ------------------------------------------------------------------ Farmplot

    static void BuildFarmplot()
    {
        GameObject root = EngineHost.NewPrefab("Farmplot");
        root.tag = "Farmplot";
        root.layer = DefaultLayer;
        FarmPlot plot = root.AddComponent<FarmPlot>();
        CropTimer timer = root.AddComponent<CropTimer>();
        Build.Set(timer, "favorableSeasons", new List<Enums.SEASON>());
        // A thin slab whose top is just above the ground (y 0.015): the manager scales the plot by
        // 1.5, so the collider covers exactly its 1.5 x 1.5 tile; a click hits it before the
        // ground, and critters standing on it stick out above it.
        BoxCollider box = root.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, -0.09f, 0f);
        box.size = new Vector3(1f, 0.2f, 1f);

        GameObject mound = MeshObj("mound", root.transform, "Mound");
        mound.SetActive(false);
        GameObject crop = MeshObj("crop", root.transform, "CropStage");
        crop.SetActive(false);
        GameObject grass = MeshObj("grass", root.transform, "Grass");
        GameObject weed = MeshObj("weed", root.transform, "Weed");
        weed.SetActive(false);
        GameObject line = MeshObj("line", root.transform, "GridLine");
        line.SetActive(false);
        GameObject harvestEffect = Build.Obj("harvestEffect", root.transform);
        harvestEffect.SetActive(false);

        TextMeshProUGUI plotText = Build.Text("plotText", root.transform);
        Slider slider = Build.Slider("slider", root.transform, 0f, 100f);
        slider.gameObject.SetActive(false);
        Image sliderColor = Build.Image("sliderColor", slider.transform);

        Build.Set(plot, "mound", mound);
        Build.Set(plot, "crop", crop);
        Build.Set(plot, "grass", grass);
        Build.Set(plot, "weed", weed);
        Build.Set(plot, "line", line);
        Build.Set(plot, "harvestEffect", harvestEffect);
        Build.Set(plot, "plotText", plotText.gameObject);
        Build.Set(plot, "slider", slider);
        Build.Set(plot, "sliderColor", sliderColor);

        // Dry soil brown to soaked blue; nutrient bars from pale to their own colour.
        Build.Set(plot, "waterColors", Gradient(new Color(0.55f, 0.35f, 0.15f), new Color(0.1f, 0.4f, 1f)));
        Build.Set(plot, "nutrientColors", new Gradient[]
        {
            Gradient(new Color(0.9f, 0.9f, 0.6f), new Color(0.2f, 0.7f, 0.2f)),
            Gradient(new Color(0.9f, 0.8f, 0.8f), new Color(0.8f, 0.2f, 0.3f)),
            Gradient(new Color(0.9f, 0.85f, 0.7f), new Color(0.9f, 0.5f, 0.1f)),
        });
        Build.Set(plot, "growthColor", new Color32(80, 200, 60, 255));
        Build.Set(plot, "stressColor", new Color32(220, 50, 40, 255));
        Build.Set(plot, "grassOffset", 0.3f);

        farmplot = root;
    }

    // ------------------------------------------------------------------ Traps

    /// <summary>
    /// The parts whose material follows the upgrade level, as src/Resources/Traps holds them:
    /// TrapRef.trapMaterials has (MaxUpgradeLevel + 1) x parts entries, level by level, in this
    /// part order (Fling: Base, Arm; Whirl: Base, Blades; Scarecrow: Body). The Suck trap's body
    /// is the renderer on its root.
    /// </summary>
    static void BuildTraps()
    {
        FlingTrap fling = TrapRoot<FlingTrap>("FlingTrap", new[] { "Base", "Arm" }, true);
        Build.Set(fling, "resetDelay", 6f);

        WhirlTrap whirl = TrapRoot<WhirlTrap>("WhirlTrap", new[] { "Base", "Blades" }, true);
        Build.Set(whirl, "resetDelay", 8f);
        Build.Set(whirl, "stunDuration", 2f);

        // The Suck trap swaps the material of the renderer on its root at night.
        SuckTrap suck = TrapRoot<SuckTrap>("SuckTrap", new string[0], false);
        suck.gameObject.AddComponent<MeshFilter>().mesh = Build.Asset<Mesh>("Suck_Body");
        suck.gameObject.AddComponent<MeshRenderer>().material = Build.Asset<Material>("Suck_Body_Level0");

        ScarecrowTrap scarecrow = TrapRoot<ScarecrowTrap>("ScarecrowTrap", new[] { "Body" }, false);

        Traps = new Trap[] { fling, whirl, suck, scarecrow };
    }

    static T TrapRoot<T>(string name, string[] meshes, bool resettable) where T : Trap
    {
        GameObject root = EngineHost.NewPrefab(name);
        T trap = root.AddComponent<T>();
        string art = name.Replace("Trap", "");

        List<GameObject> parts = new List<GameObject>();
        foreach (string part in meshes)
        {
            parts.Add(MeshObj(part, root.transform, art + "_" + part));
        }
        Build.Set(trap, "trapMeshes", parts.ToArray());
        Build.Set(trap, "activeMat", Build.Asset<Material>(art + "_Active"));
        Build.Set(trap, "deactiveMat", Build.Asset<Material>(art + "_Idle"));

        // Screen-space bars; Initialize moves them under the HUD's trap slider content.
        if (resettable)
        {
            Slider reset = Build.Slider("ResetSlider", root.transform, 0f, 1f);
            reset.gameObject.SetActive(false);
            Build.Set(trap, "resetSlider", reset);
            Slider oil = Build.Slider("OilSlider", root.transform, 0f, 100f);
            oil.gameObject.SetActive(false);
            Build.Set(trap, "oilSlider", oil);
            Slider partsSlider = Build.Slider("PartsSlider", root.transform, 0f, 30f);
            partsSlider.gameObject.SetActive(false);
            Build.Set(trap, "partsSlider", partsSlider);
        }

        if (typeof(T) != typeof(ScarecrowTrap))
        {
            Build.Set(trap, "aPlayer", Audio("TrapSound", root.transform, art + "_Sound", false, true));
        }
        return trap;
    }

    // ------------------------------------------------------------------ Fences

    static void BuildFences()
    {
        StoneFencing = BlockFencePrefab("StoneFencing", "Stone");
        WoodFencing = HollowFencePrefab("WoodFencing", "Wood");
        BrickFencing = BlockFencePrefab("BrickFencing", "Brick");
    }

    static GameObject FenceRoot(string name)
    {
        GameObject root = EngineHost.NewPrefab(name);
        root.layer = FenceLayer;
        // Blocks GameManager's line-of-sight ray (cast at ground height) across the whole tile.
        BoxCollider box = root.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.25f, 0f);
        box.size = new Vector3(1.5f, 1.5f, 1.5f);
        NavMeshObstacle obstacle = root.AddComponent<NavMeshObstacle>();
        obstacle.carving = true;
        // Only switched on for the night (FencingManager.SetObstacle).
        obstacle.enabled = false;
        return root;
    }

    static BlockFence BlockFencePrefab(string name, string material)
    {
        GameObject root = FenceRoot(name);
        BlockFence fence = root.AddComponent<BlockFence>();
        MeshFilter filter = root.AddComponent<MeshFilter>();
        root.AddComponent<MeshRenderer>().material = Build.Asset<Material>(material + "Wall");
        Build.Set(fence, "mesh", filter);
        Build.Set(fence, "singleBlock", Build.Asset<Mesh>(material + "Single"));
        Build.Set(fence, "endBlock", Build.Asset<Mesh>(material + "End"));
        Build.Set(fence, "cornerBlock", Build.Asset<Mesh>(material + "Corner"));
        Build.Set(fence, "straightBlock", Build.Asset<Mesh>(material + "Straight"));
        Build.Set(fence, "teeBlock", Build.Asset<Mesh>(material + "Tee"));
        Build.Set(fence, "crossBlock", Build.Asset<Mesh>(material + "Cross"));
        filter.mesh = Build.Asset<Mesh>(material + "Single");
        return fence;
    }

    static HollowFence HollowFencePrefab(string name, string material)
    {
        GameObject root = FenceRoot(name);
        HollowFence fence = root.AddComponent<HollowFence>();
        string[] parts =
        {
            "nwPost", "nePost", "swPost", "sePost",
            "nWall", "eWall", "sWall", "wWall",
            "nwConnector", "neConnector", "enConnector", "esConnector",
        };
        foreach (string part in parts)
        {
            GameObject go = MeshObj(part, root.transform, material + Pascal(part));
            go.layer = FenceLayer;
            Build.Set(fence, part, go);
        }
        return fence;
    }

    // ------------------------------------------------------------------ Critters

    static void BuildCritters()
    {
        Critters = new Critter[Enum.GetValues(typeof(Enums.CRITTERS)).Length];

        // Rats: steady generalists of the grain and salad beds.
        Critters[(int)Enums.CRITTERS.Rat] = CritterPrefab<BehaviourDefault>(Enums.CRITTERS.Rat, 1f, 2f,
            new[] { Enums.CROPS.Radish, Enums.CROPS.GreenBean, Enums.CROPS.Lettuce, Enums.CROPS.Squash,
                    Enums.CROPS.Peanut, Enums.CROPS.Corn, Enums.CROPS.Barley, Enums.CROPS.Potato });
        // Slugs: slow leaf eaters that turn up inside the farm.
        Critters[(int)Enums.CRITTERS.Slug] = CritterPrefab<BehaviorLazy>(Enums.CRITTERS.Slug, 0.5f, 0.75f,
            new[] { Enums.CROPS.Lettuce, Enums.CROPS.Cabbage, Enums.CROPS.Broccoli, Enums.CROPS.GreenBean,
                    Enums.CROPS.Peas, Enums.CROPS.Radish },
            Enums.CRITTER_ABILITIES.FarmSpawn);
        // Squirrels: quick, greedy, hop over fences for nuts and seeds.
        Critters[(int)Enums.CRITTERS.Squirrel] = CritterPrefab<BehaviorAggressive>(Enums.CRITTERS.Squirrel, 1f, 3f,
            new[] { Enums.CROPS.Peanut, Enums.CROPS.Corn, Enums.CROPS.Peas, Enums.CROPS.Squash,
                    Enums.CROPS.Broccoli, Enums.CROPS.Potato },
            Enums.CRITTER_ABILITIES.Hop);
        // Rabbits: hungry hoppers of greens and roots.
        Critters[(int)Enums.CRITTERS.Rabbit] = CritterPrefab<BehaviourDefault>(Enums.CRITTERS.Rabbit, 1.5f, 2.5f,
            new[] { Enums.CROPS.Carrot, Enums.CROPS.Lettuce, Enums.CROPS.Cabbage, Enums.CROPS.Broccoli,
                    Enums.CROPS.Peas, Enums.CROPS.Radish },
            Enums.CRITTER_ABILITIES.Hop);
        // Gophers: burrow under fences to the root crops.
        Critters[(int)Enums.CRITTERS.Gopher] = CritterPrefab<BehaviorAggressive>(Enums.CRITTERS.Gopher, 1.5f, 1.5f,
            new[] { Enums.CROPS.Potato, Enums.CROPS.Carrot, Enums.CROPS.Onion, Enums.CROPS.Radish,
                    Enums.CROPS.Peanut, Enums.CROPS.Cabbage },
            Enums.CRITTER_ABILITIES.Burrow);
        // Crows: fly in over everything, land near grain and corn.
        Critters[(int)Enums.CRITTERS.Crow] = CritterPrefab<BehaviorCrafty>(Enums.CRITTERS.Crow, 0.75f, 3.5f,
            new[] { Enums.CROPS.Corn, Enums.CROPS.Barley, Enums.CROPS.Peas, Enums.CROPS.Peanut,
                    Enums.CROPS.Onion, Enums.CROPS.Squash },
            Enums.CRITTER_ABILITIES.Fly, Enums.CRITTER_ABILITIES.Glide);
    }

    static Critter CritterPrefab<TBehaviour>(Enums.CRITTERS type, float hunger, float speed,
        Enums.CROPS[] preferences, params Enums.CRITTER_ABILITIES[] abilities) where TBehaviour : CritterBehaviour
    {
        GameObject root = EngineHost.NewPrefab(type.ToString());
        root.tag = "Critter";
        root.layer = DefaultLayer;

        NavMeshAgent agent = root.AddComponent<NavMeshAgent>();
        agent.speed = speed;
        agent.angularSpeed = 360f;
        agent.acceleration = 8f;
        agent.stoppingDistance = 0f;

        Rigidbody body = root.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;

        // Stands above the plot slabs so that a click at night picks the critter, not its plot.
        BoxCollider box = root.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.5f, 0f);
        box.size = new Vector3(0.8f, 1f, 0.8f);

        MeshObj("Model", root.transform, type + "Model");

        Critter critter = root.AddComponent<Critter>();
        TBehaviour behaviour = root.AddComponent<TBehaviour>();

        Build.Set(critter, "hungerMultiplier", hunger);
        Build.Set(critter, "speed", speed);
        Build.Set(critter, "critterType", type);
        Build.Set(critter, "cropPreferences", new List<Enums.CROPS>(preferences));
        Build.Set(critter, "chewEffect", Audio("ChewEffect", root.transform, type + "Chew", false, true));

        Build.Set(behaviour, "CritterAbilities", new List<Enums.CRITTER_ABILITIES>(abilities));
        Build.Set(behaviour, "ChewBarrierWeight", 8);
        GameObject dazed = MeshObj("DazedEffect", root.transform, "DazedStars");
        dazed.SetActive(false);
        Build.Set(behaviour, "dazedEffect", dazed);
        return critter;
    }

    // ------------------------------------------------------------------ UI rows and buttons

    static void BuildButtons()
    {
        Sprite normal = Build.Asset<Sprite>("SlotNormal");
        Sprite highlight = Build.Asset<Sprite>("SlotHighlight");

        GameObject seed = UIRoot("SeedButton");
        seed.AddComponent<Image>().sprite = normal;
        seed.AddComponent<Button>();
        seed.AddComponent<TooltipUser>();
        SeedButton = seed.AddComponent<SeedButton>();
        Build.Set(SeedButton, "seedIcon", Build.Image("Icon", seed.transform));
        Build.Set(SeedButton, "countText", Build.Text("Count", seed.transform, "0"));
        Build.Set(SeedButton, "backgroundSprites", new Sprite[] { normal, highlight });

        GameObject trap = UIRoot("TrapButton");
        trap.AddComponent<Image>().sprite = normal;
        trap.AddComponent<Button>();
        trap.AddComponent<TooltipUser>();
        TrapButton = trap.AddComponent<TrapButton>();
        Build.Set(TrapButton, "iconImage", Build.Image("Icon", trap.transform));
        Build.Set(TrapButton, "countText", Build.Text("Count", trap.transform, "0"));
        Build.Set(TrapButton, "upgradeText", Build.Text("Upgrade", trap.transform));
        Build.Set(TrapButton, "backgroundSprites", new List<Sprite> { normal, highlight });
    }

    static void BuildRows()
    {
        GameObject star = UIRoot("QualityStar");
        star.AddComponent<Image>().sprite = Build.Asset<Sprite>("Star");

        GameObject bar = UIRoot("HarvestBar");
        bar.AddComponent<Image>();
        HarvestBar = bar.AddComponent<HarvestBar>();
        Build.Set(HarvestBar, "cropIcon", Build.Image("Icon", bar.transform));
        Build.Set(HarvestBar, "qualityBar", Build.UI("QualityBar", bar.transform).transform);
        Build.Set(HarvestBar, "qualityStar", star.transform);
        Build.Set(HarvestBar, "nameText", Build.Text("Name", bar.transform));
        Build.Set(HarvestBar, "spoilText", Build.Text("Spoil", bar.transform));
        Build.Set(HarvestBar, "countText", Build.Text("Count", bar.transform));
        Build.Set(HarvestBar, "priceText", Build.Text("Price", bar.transform));

        GameObject ledger = UIRoot("LedgerEntry");
        ledger.AddComponent<Image>();
        LedgerEntry = ledger.AddComponent<LedgerEntry>();
        Build.Set(LedgerEntry, "harvestIcon", Build.Image("Icon", ledger.transform));
        Build.Set(LedgerEntry, "harvestName", Build.Text("Name", ledger.transform));
        Transform quality = Build.UI("Quality", ledger.transform).transform;
        GameObject[] stars = new GameObject[Enum.GetValues(typeof(Enums.QUALITY_LEVEL)).Length];
        for (int i = 0; i < stars.Length; i++)
        {
            // Switched on one per quality level by SetLedgerEntry, so they start hidden.
            stars[i] = Build.Image("Star" + (i + 1), quality).gameObject;
            stars[i].SetActive(false);
        }
        Build.Set(LedgerEntry, "harvestQuality", stars);
        Build.Set(LedgerEntry, "harvestCount", Build.Text("Count", ledger.transform));
        Build.Set(LedgerEntry, "harvestSellPrice", Build.Text("Price", ledger.transform));
        Build.Set(LedgerEntry, "harvestDay", Build.Text("Day", ledger.transform));

        GameObject order = UIRoot("BulkOrderEntry");
        BulkOrderEntry = order.AddComponent<BulkOrderEntry>();
        Build.Set(BulkOrderEntry, "itemIcon", Build.Image("Icon", order.transform));
        Build.Set(BulkOrderEntry, "itemName", Build.Text("Name", order.transform));
        Build.Set(BulkOrderEntry, "itemInInventory", Build.Text("InInventory", order.transform));
        TMP_InputField quantity = Build.Input("Quantity", order.transform);
        quantity.text = "0";
        Build.Set(BulkOrderEntry, "itemQuantity", quantity);
        Build.Set(BulkOrderEntry, "itemPrice", Build.Text("Price", order.transform, "$0"));
    }

    static void BuildScrollingTexts()
    {
        InvalidText = ScrollingPrefab("InvalidText", new Color(0.9f, 0.15f, 0.1f));
        ScrollText = ScrollingPrefab("ScrollText", new Color(0.95f, 0.85f, 0.2f));
    }

    static ScrollingText ScrollingPrefab(string name, Color color)
    {
        GameObject go = UIRoot(name);
        TextMeshProUGUI text = go.AddComponent<TextMeshProUGUI>();
        text.color = color;
        ScrollingText scroll = go.AddComponent<ScrollingText>();
        Build.Set(scroll, "duration", 2f);
        Build.Set(scroll, "scrollSpeed", 30f);
        return scroll;
    }

    // ------------------------------------------------------------------ helpers (shared with FarmScene)

    /// <summary>
    /// A UI prefab: its root's transform is a RectTransform. EngineHost.NewPrefab makes plain
    /// transforms, so the UI object is the only child of a prefab holder; Instantiate clones the
    /// UI object alone, as a scene object named "NAME(Clone)".
    /// </summary>
    internal static GameObject UIRoot(string name)
    {
        GameObject holder = EngineHost.NewPrefab(name + "Prefab");
        return Build.UI(name, holder.transform);
    }

    /// <summary>A child with a MeshFilter and MeshRenderer holding blank art of that name.</summary>
    internal static GameObject MeshObj(string name, Transform parent, string art)
    {
        GameObject go = Build.Obj(name, parent);
        go.AddComponent<MeshFilter>().mesh = Build.Asset<Mesh>(art + "Mesh");
        go.AddComponent<MeshRenderer>().material = Build.Asset<Material>(art + "Mat");
        return go;
    }

    /// <summary>An AudioSource with an AudioPlayer on the same object, playing a blank clip.</summary>
    internal static AudioPlayer Audio(string name, Transform parent, string clip, bool music, bool effect)
    {
        GameObject go = Build.Obj(name, parent);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Build.Asset<AudioClip>(clip);
        AudioPlayer player = go.AddComponent<AudioPlayer>();
        Build.Set(player, "delayTime", 0.25f);
        Build.Set(player, "isMusic", music);
        Build.Set(player, "isEffect", effect);
        return player;
    }

    internal static Gradient Gradient(Color from, Color to)
    {
        Gradient g = new Gradient();
        g.colorKeys = new GradientColorKey[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) };
        g.alphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        return g;
    }

    /// <summary>
    /// For each named serialized field of owner, makes a child of parent holding the widget that
    /// field's type asks for (named after the field, first letter upper case) and sets the field.
    /// </summary>
    internal static void Widgets(Component owner, Transform parent, params string[] fields)
    {
        foreach (string field in fields)
        {
            FieldInfo info = Build.FindField(owner.GetType(), field);
            if (info == null)
            {
                throw new MissingFieldException(owner.GetType().Name, field);
            }
            Build.Set(owner, field, Widget(info.FieldType, Pascal(field), parent));
        }
    }

    internal static object Widget(Type type, string name, Transform parent)
    {
        if (type == typeof(TextMeshProUGUI) || type == typeof(TMP_Text))
        {
            return Build.Text(name, parent);
        }
        if (type == typeof(Image))
        {
            return Build.Image(name, parent);
        }
        if (type == typeof(Button))
        {
            return Build.Button(name, parent);
        }
        if (type == typeof(Slider))
        {
            return Build.Slider(name, parent);
        }
        if (type == typeof(Toggle))
        {
            return Build.Toggle(name, parent);
        }
        if (type == typeof(TMP_InputField))
        {
            return Build.Input(name, parent);
        }
        if (type == typeof(TMP_Dropdown))
        {
            return Build.Dropdown(name, parent);
        }
        if (type == typeof(GameObject))
        {
            return Build.UI(name, parent);
        }
        if (type == typeof(Transform) || type == typeof(RectTransform))
        {
            return Build.UI(name, parent).transform;
        }
        throw new ArgumentException("no widget for a " + type.Name + " (" + name + ")");
    }

    internal static string Pascal(string field)
    {
        return field.Length == 0 ? field : char.ToUpperInvariant(field[0]) + field.Substring(1);
    }
}
