// Stand-in for the Unity player (the host): the farm scene (build index 1), as the Unity editor's scene file would hold it.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the farm, as the scene asset would hold it: the managers, the HUD canvas with its
/// panels, the farmhouse menus, the pause and dev menus, the player, the camera and the yard
/// around the plot grid. Objects are named after the field or role they fill, since the start
/// program's commands find them by name.
/// </summary>
public static class FarmScene
{
    // ---- World layout -------------------------------------------------------------------
    // Plot (x, y) sits at (1.5x, 0, 1.5y) + (-15, 0, -2): the grid covers x -15.75..2.25 and
    // z -2.75..24.25. The yard lies along its south edge (z < -2.75), everything within reach
    // (distance < 3) of the first row of plots.

    /// <summary>The player's start, at the house door: plots (3..5, 0..1) are within reach.</summary>
    public static readonly Vector3 PlayerStart = new Vector3(-9f, 0f, -3f);
    /// <summary>Where the player walks at nightfall and comes out at dawn (the start).</summary>
    public static readonly Vector3 HouseDoor = new Vector3(-9f, 0f, -3f);
    /// <summary>
    /// The farmhouse mesh sits four units south of HouseDoor, so the door marks the house's north
    /// face, the side that looks onto the yard and the plots.
    /// </summary>
    public static readonly Vector3 House = new Vector3(-9f, 0f, -7f);
    /// <summary>The well, with its RefillWater zone (x -6..-3, z -6.2..-2.8).</summary>
    public static readonly Vector3 Well = new Vector3(-4.5f, 0f, -4.5f);
    /// <summary>The bench, with its Bench zone (x -15..-12, z -6.2..-2.8); shown once bought.</summary>
    public static readonly Vector3 Bench = new Vector3(-13.5f, 0f, -4.5f);
    /// <summary>The order crates, with their OrderPickup zone (x -1.5..1.5, z -6.2..-2.8); shown while an order waits.</summary>
    public static readonly Vector3 OrderCrates = new Vector3(0f, 0f, -4.5f);
    /// <summary>
    /// The suck trap cannister stands beside the house, 1.5 units east and half a unit south of its
    /// centre.
    /// </summary>
    public static readonly Vector3 SuckCannisterPosition = new Vector3(-6f, 0f, -7.5f);
    /// <summary>The middle of the plot grid (critters are flung away from it).</summary>
    public static readonly Vector3 FarmCentre = new Vector3(-6.75f, 0f, 10.75f);
    /// <summary>
    /// The camera sits 10 up and 10 south of its target. With the 45 degree pitch set in
    /// BuildWorld, its line of sight runs back to the target. From PlayerStart (-9, 0, -3) the
    /// camera starts at (-9, 10, -13), and 10√2 units along its forward (0, -0.707, 0.707) lead
    /// back to (-9, 0, -3).
    /// </summary>
    public static readonly Vector3 CameraOffset = new Vector3(0f, 10f, -10f);

    /// <summary>
    /// Builds the whole farm scene in a fixed order, because later steps read static fields that
    /// earlier steps fill: dayCycle and fencing come from BuildManagers, plotSelectionLine and
    /// suckCannister from BuildWorld, and farmUI from BuildHud.
    /// </summary>
    public static void Build()
    {
        // Runs first, before any step below reads Prefabs.
        Prefabs.Register();
        // The event sources are only lambdas that read fields when `ui` runs, so they can be
        // registered before any of the objects they look at exist.
        RegisterEventSources();

        BuildManagers();
        BuildWorld();
        // The qualifier is needed because inside this class the bare name Build means
        // FarmScene.Build. Every HUD, menu and dev panel below hangs under this one Canvas.
        Transform canvas = global::Build.UI("Canvas").transform;
        BuildHud(canvas);
        BuildFarmhouse(canvas);
        BuildPauseMenu(canvas);
        BuildTooltip(canvas);
        BuildDevMenu(canvas);
        BuildAudio();
    }

    /// <summary>
    /// The buttons whose OnClick fires these methods: the player's `ui` command refuses the call
    /// while that button is hidden or not interactable, as a click on it would do nothing.
    /// (Keys reach some of the same methods through GameManager, unaffected.)
    /// </summary>
    public static void RegisterEventSources()
    {
        // The action bar (hidden at night and while paused).
        string[,] actions =
        {
            { "ToggleTillEarth", "tillAction" }, { "TogglePlantCrop", "seedAction" }, { "ToggleWaterCrop", "waterAction" },
            { "ToggleFertilizeCrop", "fertilizeAction" }, { "ToggleHarvestCrop", "harvestAction" }, { "ToggleWeeding", "weedAction" },
            { "ToggleTinkering", "tinkerAction" }, { "ToggleRepairing", "repairAction" }, { "ToggleFencing", "fenceAction" },
        };
        // One registration per row of the table: column 0 is the FarmUIManager method, column 1
        // the field that holds that action's button Image.
        for (int i = 0; i < actions.GetLength(0); i++)
        {
            // The field name is copied into a local declared inside the loop body. Each delegate
            // then captures its own copy, rather than reading the table through a shared index
            // after the loop has ended.
            string field = actions[i, 1];
            // The field holds the button's Image (ActionButton stores it that way). ButtonOf goes
            // from it to the Button on the same GameObject. The lookup happens each time `ui`
            // runs, not now.
            Commands.EventSource<FarmUIManager>(actions[i, 0], delegate(FarmUIManager ui) { return ButtonOf(global::Build.Get(ui, field)); });
        }
        // The dawn pop-up's ConfirmButton gates GetDayConfirmation, so `ui FarmUI
        // GetDayConfirmation` is refused while the pop-up is hidden.
        Commands.EventSource<FarmUIManager>("GetDayConfirmation", delegate(FarmUIManager ui)
        {
            return ChildButton((GameObject)global::Build.Get(ui, "ConfirmDayStart"), "ConfirmButton");
        });
        // SkipDay is gated by the HUD's SkipDayButton. Hiding the HUD (the pause menu does)
        // refuses the command.
        Commands.EventSource<FarmUIManager>("SkipDay", delegate(FarmUIManager ui)
        {
            return ChildButton((GameObject)global::Build.Get(ui, "HUD"), "SkipDayButton");
        });
        // The camera has no field pointing at the HUD, so the source goes through the
        // FarmUIManager.Instance static, read when the command runs.
        Commands.EventSource<CameraController>("SwitchPerspective", delegate(CameraController c)
        {
            return ChildButton((GameObject)global::Build.Get(FarmUIManager.Instance, "HUD"), "PerspectiveButton");
        });
        // UpgradeCategory puts each FarmUpgradeButton on the same GameObject as its Button, so the
        // source is that Button.
        Commands.EventSource<FarmUpgradeButton>("ShowInfo", delegate(FarmUpgradeButton b) { return b.GetComponent<Button>(); });
        // ToggleShop is gated by the HUD's ShopButton, found by its exact child name as with
        // SkipDayButton.
        Commands.EventSource<FarmUIManager>("ToggleShop", delegate(FarmUIManager ui)
        {
            return ChildButton((GameObject)global::Build.Get(ui, "HUD"), "ShopButton");
        });

        // Inventory buttons: empty packs are not interactable.
        Commands.EventSource<SeedButton>("SelectSeed", delegate(SeedButton b) { return b.GetComponent<Button>(); });
        // Seed and trap buttons carry their Button on the same object as the script, so an empty
        // pack that turns its Button non-interactable also blocks the `ui` call.
        Commands.EventSource<TrapButton>("SelectTrap", delegate(TrapButton b) { return b.GetComponent<Button>(); });

        // The trap info panel.
        Commands.EventSource<TrapInfoPanel>("Repair", delegate(TrapInfoPanel p) { return ButtonOf(global::Build.Get(p, "repairButton")); });
        // Both buttons sit inside sub-panels of TrapInfoPanel, so hiding the panel or its
        // RepairsPanel refuses the command.
        Commands.EventSource<TrapInfoPanel>("PickUp", delegate(TrapInfoPanel p) { return ButtonOf(global::Build.Get(p, "pickUpButton")); });
        // The upgrade button lives in UpgradesPanel, which starts hidden.
        Commands.EventSource<TrapInfoPanel>("Upgrade", delegate(TrapInfoPanel p) { return ButtonOf(global::Build.Get(p, "trapUpgradeButton")); });

        // The farmhouse.
        Commands.EventSource<CatalogueManager>("NextPage", delegate(CatalogueManager c) { return ButtonOf(global::Build.Get(c, "nextPageButton")); });
        // Same as NextPage: the stored GameObject is turned into its Button when the command runs.
        Commands.EventSource<CatalogueManager>("PreviousPage", delegate(CatalogueManager c) { return ButtonOf(global::Build.Get(c, "prevPageButton")); });
        // The four entry kinds are registered one by one under their own type names, since
        // EventSourceOf keys the lookup by the target's type.
        Commands.EventSource<SeedCatalogueEntry>("Purchase", delegate(SeedCatalogueEntry e) { return ButtonOf(global::Build.Get(e, "purchaseButton")); });
        // Trap entries read the same purchaseButton field name as seed entries.
        Commands.EventSource<TrapCatalogueEntry>("Purchase", delegate(TrapCatalogueEntry e) { return ButtonOf(global::Build.Get(e, "purchaseButton")); });
        // Resource entries use the same purchaseButton field name.
        Commands.EventSource<ResourceCatalogueEntry>("Purchase", delegate(ResourceCatalogueEntry e) { return ButtonOf(global::Build.Get(e, "purchaseButton")); });
        // General entries close the set of four entry kinds, all sharing the purchaseButton field
        // name.
        Commands.EventSource<GeneralCatalogueEntry>("Purchase", delegate(GeneralCatalogueEntry e) { return ButtonOf(global::Build.Get(e, "purchaseButton")); });
        // The bulk order form's OrderButton gates ProcessOrder.
        Commands.EventSource<BulkOrderForm>("ProcessOrder", delegate(BulkOrderForm f) { return ButtonOf(global::Build.Get(f, "orderButton")); });
        // The market's SellAllButton gates SellAll.
        Commands.EventSource<MarketMenu>("SellAll", delegate(MarketMenu m) { return ButtonOf(global::Build.Get(m, "sellAllButton")); });
        // The ledger stores its page buttons as GameObjects, like the catalogue.
        Commands.EventSource<HarvestLedger>("NextPage", delegate(HarvestLedger l) { return ButtonOf(global::Build.Get(l, "nextPage")); });
        // As with NextPage, the stored GameObject is turned into its Button when the command runs.
        Commands.EventSource<HarvestLedger>("PreviousPage", delegate(HarvestLedger l) { return ButtonOf(global::Build.Get(l, "prevPage")); });
    }

    /// <summary>
    /// Searches only the direct children of parent, in order, and returns the Button of the first
    /// child with exactly that name. It returns null when no child matches or the match has no
    /// Button, and a null source lets `ui` call the method unconditionally.
    /// </summary>
    static Selectable ChildButton(GameObject parent, string name)
    {
        // Enumerating a Transform yields its immediate children only, so a button nested one level
        // deeper is not found.
        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.name == name)
            {
                // Stops at the first match, so a second child with the same name is never looked
                // at.
                return child.GetComponent<Button>();
            }
        }
        return null;
    }

    /// <summary>
    /// Accepts either a Component (such as the stored Image) or a GameObject, and returns the
    /// Button on that object. Null or any other value gives null, so the call goes unchecked.
    /// </summary>
    static Selectable ButtonOf(object o)
    {
        Component c = o as Component;
        // A Component is taken to its GameObject first. Otherwise the value is tried as a
        // GameObject.
        GameObject go = c != null ? c.gameObject : o as GameObject;
        return go != null ? go.GetComponent<Button>() : null;
    }

    // ================================================================== managers and world

    static FarmUIManager farmUI;
    /// <summary>
    /// Filled in BuildManagers and read later by BuildFencingMenu, which wires the fencing buttons
    /// into this manager.
    /// </summary>
    static FencingManager fencing;
    /// <summary>
    /// Filled in BuildWorld, then handed to the farm yard and the critters manager, so both
    /// builders must run after it.
    /// </summary>
    static SuckCannister suckCannister;

    /// <summary>
    /// Makes the manager objects that the world and the UI refer to: audio, event system, game
    /// manager, plot, fencing and day cycle.
    /// </summary>
    static void BuildManagers()
    {
        // Audio first: every AudioPlayer registers with it from its Start.
        Add<AudioManager>(Obj("AudioManager"));

        // The EventSystem component is added directly rather than through the Add shorthand.
        Obj("EventSystem").AddComponent<EventSystem>();

        // The game manager gets a selection line and the material and colours to paint it with.
        GameObject gm = Obj("GameManager");
        GameManager gameManager = Add<GameManager>(gm);
        // One Material object is shared: the line's renderer and the manager's selectionMat field
        // point to the same instance, so tinting one shows on the other.
        Material selection = Asset<Material>("SelectionMat");
        GameObject line = Prefabs.MeshObj("SelectionLine", null, "SelectionLine");
        line.GetComponent<MeshRenderer>().material = selection;
        // Parked at y -10, below the ground's top at y 0, and inactive until a selection shows it.
        line.transform.position = new Vector3(0f, -10f, 0f);
        line.SetActive(false);
        Set(gameManager, "selectionLine", line);
        Set(gameManager, "selectionMat", selection);
        // Negative selections are red (255, 60, 60), positive ones plain white.
        Set(gameManager, "selectionNeg", new Color32(255, 60, 60, 255));
        Set(gameManager, "selectionPos", new Color32(255, 255, 255, 255));

        // At the world origin: FarmPlotManager parents the plots to itself at their world places.
        Add<FarmPlotManager>(Obj("FarmPlotManager"));

        // The fencing manager builds fences under the Fences container, picking the prefab by
        // level.
        fencing = Add<FencingManager>(Obj("FencingManager"));
        // A plain container for the fences, at the world origin.
        Set(fencing, "content", Obj("Fences").transform);
        Set(fencing, "stoneFencing", Prefabs.StoneFencing);
        Set(fencing, "woodFencing", Prefabs.WoodFencing);
        Set(fencing, "brickFencing", Prefabs.BrickFencing);
        // The four sprites come in normal/selected pairs for the tool button and the level
        // buttons.
        Set(fencing, "deselectedSprite", Asset<Sprite>("FenceToolNormal"));
        Set(fencing, "selectedSprite", Asset<Sprite>("FenceToolSelected"));
        Set(fencing, "selLevelSprite", Asset<Sprite>("FenceLevelSelected"));
        Set(fencing, "deselLevelSprite", Asset<Sprite>("FenceLevelNormal"));

        // The day cycle manager is kept in the static dayCycle, because BuildWorld hands it the
        // house door afterwards.
        GameObject day = Obj("DayCycleManager");
        DayCycleManager cycle = Add<DayCycleManager>(day);
        dayCycle = cycle;
        // The sun is tilted 50 degrees down and turned 170 degrees about the vertical.
        GameObject sun = Obj("Sun");
        sun.transform.rotation = Quaternion.Euler(50f, 170f, 0f);
        // The day cycle drives this Light.
        Set(cycle, "sun", Add<Light>(sun));
        // Left empty, it loads Resources "DaytimePreset" itself.
    }

    /// <summary>
    /// Lays out the physical farm around the plot grid: ground, house, well, player, camera,
    /// cannister, yard animals, critters, ambient sound and the plot selection marker.
    /// </summary>
    static void BuildWorld()
    {
        // The ground under the plots and the yard (top at y 0, just under the plots' tops), for
        // click-to-move.
        GameObject ground = Obj("Ground");
        // Centred on FarmCentre, so the 80-unit box spans x -46.75..33.25 and z -29.25..50.75, far
        // past the grid on every side.
        ground.transform.position = FarmCentre;
        BoxCollider groundBox = Add<BoxCollider>(ground);
        // Centre half a unit down and height 1 put the collider's top face at y 0.
        groundBox.center = new Vector3(0f, -0.5f, 0f);
        // Only the horizontal size matters for clicks. The 1-unit height keeps the box just under
        // y 0.
        groundBox.size = new Vector3(80f, 1f, 80f);

        // The farmhouse; its door is where the player walks home.
        GameObject house = Prefabs.MeshObj("House", null, "Farmhouse");
        // The house object takes the House point.
        house.transform.position = House;
        // The door is made a child of the house first and then placed at the world point
        // HouseDoor. Setting position after parenting keeps it at that world spot, four units
        // north of the house centre.
        GameObject door = Obj("HouseDoor", house.transform);
        door.transform.position = HouseDoor;
        // The day cycle is given the door's transform, which BuildManagers must already have
        // created (dayCycle is null before it runs).
        Set(dayCycle, "houseDoor", door.transform);

        // The well: stand in its zone and press Spacebar to refill the can.
        GameObject well = Prefabs.MeshObj("Well", null, "Well");
        well.transform.position = Well;
        // Zone turns the well into a RefillWater trigger and also moves it to the IgnoreRaycast
        // layer, so clicks on it fall through to the ground.
        Zone(well, Enums.ENVIRONMENT_INTERACTION.RefillWater);

        // The player.
        GameObject p = Obj("Player");
        // The Player tag marks this object for scripts that look the player up by tag.
        p.tag = "Player";
        // Out of the farm's raycasts (Default layer), so a click where the player stands hits
        // the plot or ground underneath; triggers still see the collider.
        p.layer = Prefabs.IgnoreRaycastLayer;
        // The player starts on the same point as HouseDoor.
        p.transform.position = PlayerStart;
        // The agent walks at the game's MOVE_SPEED. At 720 degrees a second it turns half round in
        // a quarter of a second.
        NavMeshAgent agent = Add<NavMeshAgent>(p);
        agent.speed = Constants.MOVE_SPEED;
        agent.angularSpeed = 720f;
        // An acceleration of 20 lets it reach a normal walking pace within a fraction of a second.
        agent.acceleration = 20f;
        // A stopping distance of 0 makes the agent walk onto the exact clicked point.
        agent.stoppingDistance = 0f;
        // A kinematic Rigidbody with no gravity lets trigger zones report the player while the
        // agent, not physics, moves it.
        Rigidbody body = Add<Rigidbody>(p);
        body.isKinematic = true;
        body.useGravity = false;
        // 0.6 wide and 2 tall, centred 1 up, so the box runs from the feet at y 0 to y 2.
        BoxCollider pBox = Add<BoxCollider>(p);
        pBox.center = new Vector3(0f, 1f, 0f);
        pBox.size = new Vector3(0.6f, 2f, 0.6f);
        // The model is a child of the player, so the Animator and its state behaviours sit one
        // level below PlayerController.
        GameObject model = Prefabs.MeshObj("Model", p.transform, "Farmer");
        Animator animator = Add<Animator>(model);
        // The animator asset's "action" state clears the bool that started it on exit.
        foreach (string flag in new[] { "plant", "water", "harvest", "cut", "place", "sitting" })
        {
            // Each of these bools starts the shared action state. The end trigger added here
            // clears it when that state is left.
            MainMenuScene.AddEndTrigger(animator, "action", flag);
        }
        // The idle state now and then plays one of two fidget variations (10 to 30 s apart at
        // 30 frames a second), each clearing its "idle" int when it ends.
        AnimRandomSwitch fidget = ScriptableObject.CreateInstance<AnimRandomSwitch>();
        // The behaviour drives the animator's idle int, choosing among 2 variations.
        Set(fidget, "varName", "idle");
        Set(fidget, "variations", 2);
        Set(fidget, "minTime", 300);
        Set(fidget, "maxTime", 900);
        // Attached to the idle state, so fidgets happen only while the farmer is idle.
        animator.AddBehaviour(Animator.IdleState, fidget);
        MainMenuScene.AddEndTrigger(animator, "idle", "idle", true);
        // The prompt floats 2.5 units over the player and starts hidden. PlayerController receives
        // it to show while an interaction is in reach.
        GameObject notifier = Text3D("InteractionNotifier", p.transform, "Press Space");
        notifier.transform.localPosition = new Vector3(0f, 2.5f, 0f);
        notifier.SetActive(false);
        // PlayerController is added last, after the animator and notifier it is given exist.
        PlayerController player = Add<PlayerController>(p);
        Set(player, "animator", animator);
        Set(player, "interactionNotifier", notifier);

        // The camera: a Camera and FreeCam on the same transform, looking down on the player
        // from the south (its flattened forward is +z, its right +x).
        GameObject cam = Obj("Main Camera");
        // MainCamera is the tag by which Unity's Camera.main finds this camera.
        cam.tag = "MainCamera";
        // Starts at the player's start plus the offset, (-9, 10, -13), matching the framing
        // described at CameraOffset.
        cam.transform.position = PlayerStart + CameraOffset;
        // Pitched 45 degrees with no yaw, so its flattened forward is +z and its right +x, as the
        // comment above says.
        cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        Camera camera = Add<Camera>(cam);
        // A narrow 40 degree field of view.
        camera.fieldOfView = 40f;
        FreeCam free = Add<FreeCam>(cam);
        Set(free, "camera", camera);
        // FreeCam takes its bounds and zoom limits as these serialized values: two pairs of
        // bounds, a zoom range of 20 to 50 and a zoom speed of 100.
        Set(free, "XBounds", new Vector2(-20f, 6f));
        Set(free, "YBounds", new Vector2(-16f, 24f));
        Set(free, "minZoom", 20f);
        Set(free, "maxZoom", 50f);
        Set(free, "zoomSpeed", 100f);
        // CameraController shares the same Camera component as FreeCam.
        CameraController follow = Add<CameraController>(cam);
        Set(follow, "camera", camera);

        // The suck trap cannister by the house, with its count over it.
        GameObject cannister = Prefabs.MeshObj("SuckCannister", null, "SuckCannister");
        // The cannister stands at SuckCannisterPosition by the house.
        cannister.transform.position = SuckCannisterPosition;
        suckCannister = Add<SuckCannister>(cannister);
        // Its count starts as "0/0" and floats 2 units over the cannister.
        GameObject count = Text3D("CountText", cannister.transform, "0/0");
        count.transform.localPosition = new Vector3(0f, 2f, 0f);
        // The TextMeshPro component is passed, not its GameObject.
        Set(suckCannister, "countText", count.GetComponent<TextMeshPro>());

        // Both builders read suckCannister, which was set a few lines above.
        BuildFarmYard();
        BuildCritters();

        // Ambient sound from the hedges.
        GameObject birds = Obj("AmbientBirds");
        // The birdsong source sits at the hedges west of the yard, (-16, 0, -6).
        birds.transform.position = new Vector3(-16f, 0f, -6f);
        Add<AudioSource>(birds).clip = Asset<AudioClip>("Birdsong");
        // The effect waits 15 to 45 seconds between plays after a 5 second delay, flagged as a
        // sound effect.
        TimedEffect ambient = Add<TimedEffect>(birds);
        Set(ambient, "minTime", 15f);
        Set(ambient, "maxTime", 45f);
        Set(ambient, "delayTime", 5f);
        Set(ambient, "isEffect", true);

        // Where FarmUIManager.ShowPlotInfo marks the inspected plot.
        GameObject plotLine = Prefabs.MeshObj("PlotSelectionLine", null, "PlotSelectionLine");
        // Parked below the ground and inactive, like the game manager's selection line.
        plotLine.transform.position = new Vector3(0f, -10f, 0f);
        plotLine.SetActive(false);
        // Kept in a static field because BuildHud, which runs later, hands it to FarmUIManager.
        plotSelectionLine = plotLine;
    }

    /// <summary>
    /// Set by BuildWorld and read by BuildHud.
    /// </summary>
    static GameObject plotSelectionLine;
    /// <summary>
    /// Set in BuildManagers and read in BuildWorld for the house door.
    /// </summary>
    static DayCycleManager dayCycle;

    /// <summary>An EnvironmentInteraction trigger zone on go, 3 x 2 x 3.4, reaching the plots' edge.</summary>
    static void Zone(GameObject go, Enums.ENVIRONMENT_INTERACTION interaction)
    {
        // The IgnoreRaycast layer keeps clicks from stopping on the zone's box, while triggers
        // still fire.
        go.layer = Prefabs.IgnoreRaycastLayer;
        // The box is 3 wide, 2 tall and 3.4 deep, lifted 1 unit so it stands on the ground. It is
        // shifted 0.2 units south of the object's centre.
        BoxCollider box = Add<BoxCollider>(go);
        box.isTrigger = true;
        box.center = new Vector3(0f, 1f, -0.2f);
        box.size = new Vector3(3f, 2f, 3.4f);
        // The interaction kind is stored on the zone through its serialized field.
        EnvironmentInteraction zone = Add<EnvironmentInteraction>(go);
        Set(zone, "interaction", interaction);
    }

    /// <summary>
    /// Builds the yard manager with the order crates, the bench, the hidden animals and the
    /// cannister.
    /// </summary>
    static void BuildFarmYard()
    {
        GameObject yard = Obj("FarmYardManager");
        FarmYardManager manager = Add<FarmYardManager>(yard);

        // The crates get their OrderPickup zone before they are hidden, so the collider exists
        // when an order shows them.
        GameObject crates = Prefabs.MeshObj("OrderCrates", null, "OrderCrates");
        crates.transform.position = OrderCrates;
        Zone(crates, Enums.ENVIRONMENT_INTERACTION.OrderPickup);
        crates.SetActive(false);
        Set(manager, "orderCrates", crates);

        // The bench gets its Bench zone the same way and stays hidden until bought.
        GameObject bench = Prefabs.MeshObj("Bench", null, "GardenBench");
        bench.transform.position = Bench;
        Zone(bench, Enums.ENVIRONMENT_INTERACTION.Bench);
        bench.SetActive(false);
        Set(manager, "bench", bench);

        // One container holds every animal of every kind.
        Transform animals = Obj("Animals").transform;
        // Each kind gets its own pen corner and a count from Constants. Only dogs and chickens
        // (walks = true) get a NavMeshAgent.
        Set(manager, "cats", Animals<CatBehavior>("Cat", Constants.MAX_CATS, animals, new Vector3(-11f, 0f, -8f), false));
        Set(manager, "dogs", Animals<DogBehavior>("Dog", Constants.MAX_DOGS, animals, new Vector3(-7f, 0f, -8f), true));
        Set(manager, "cows", Animals<CowBehavior>("Cow", Constants.MAX_COWS, animals, new Vector3(-20f, 0f, 4f), false));
        Set(manager, "pigs", Animals<PigBehavior>("Pig", Constants.MAX_PIGS, animals, new Vector3(-20f, 0f, 8f), false));
        Set(manager, "chickens", Animals<ChickenBehavior>("Chicken", Constants.MAX_CHICKENS, animals, new Vector3(-20f, 0f, -4f), true));
        Set(manager, "goats", Animals<GoatBehavior>("Goat", Constants.MAX_GOATS, animals, new Vector3(-20f, 0f, 12f), false));
        Set(manager, "sheeps", Animals<SheepBehavior>("Sheep", Constants.MAX_SHEEP, animals, new Vector3(-20f, 0f, 16f), false));
        // The cannister goes in as a GameObject here, while BuildCritters passes the component.
        Set(manager, "suckCannister", suckCannister.gameObject);
    }

    /// <summary>Hidden animals of one kind, shown one by one as they are owned (EnableAnimal).</summary>
    static GameObject[] Animals<T>(string kind, int count, Transform parent, Vector3 pen, bool walks) where T : MonoBehaviour
    {
        // Makes count animals named kind plus index (Cat0, Cat1...), laid out in rows of four.
        GameObject[] result = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject go = Prefabs.MeshObj(kind + i, parent, kind);
            // Each row holds four animals 1.2 units apart eastward, and each row lies 1.2 units
            // south of the last. Animal 5 sits at pen + (1.2, 0, -1.2), since 5 % 4 = 1 and 5 / 4
            // = 1.
            go.transform.position = pen + new Vector3(1.2f * (i % 4), 0f, -1.2f * (i / 4));
            // Walkers move at speed 3 and stop on the exact target point.
            if (walks)
            {
                NavMeshAgent agent = Add<NavMeshAgent>(go);
                agent.speed = 3f;
                agent.stoppingDistance = 0f;
            }
            T behaviour = Add<T>(go);
            // The runtime type check sets a follow distance of 3 for dogs and a flee distance of
            // 2.5 for chickens. Other kinds keep their script defaults.
            if (behaviour is DogBehavior)
            {
                Set(behaviour, "followDistance", 3f);
            }
            else if (behaviour is ChickenBehavior)
            {
                Set(behaviour, "fleeDistance", 2.5f);
            }
            // Hidden only after all components are added, so every animal is complete when it is
            // later shown.
            go.SetActive(false);
            result[i] = go;
        }
        return result;
    }

    static void BuildCritters()
    {
        // The manager sits at FarmCentre, the point critters are flung away from.
        GameObject go = Obj("CrittersManager");
        go.transform.position = FarmCentre;
        CrittersManager manager = Add<CrittersManager>(go);
        Set(manager, "critterPrefabs", Prefabs.Critters);
        Set(manager, "traps", Prefabs.Traps);
        Set(manager, "suckCannister", suckCannister);
        // Five critters a night, one spawned every second.
        Set(manager, "crittersToSpawn", 5);
        Set(manager, "spawnInterval", 1f);

        // Entrances on the lane (the grid's outer ring of cells), each a few steps outside it,
        // facing into the farm.
        Transform parent = Obj("CritterSpawns", go.transform).transform;
        List<CritterSpawn> spawns = new List<CritterSpawn>();
        // Index 0 and FARM_LENGTH + 1 (or FARM_WIDTH + 1) are the lane cells just outside the
        // plots on each side.
        int last = Constants.FARM_LENGTH + 1;
        int top = Constants.FARM_WIDTH + 1;
        // Three entrances on each of the west and east lanes, at rows 3, 9 and 15, facing across
        // the farm: six in all.
        foreach (int j in new[] { 3, 9, 15 })
        {
            spawns.Add(Spawn(parent, 0, j, Enums.DIRECTION.East));
            spawns.Add(Spawn(parent, last, j, Enums.DIRECTION.West));
        }
        // Two entrances on the south lane, facing north.
        foreach (int i in new[] { 3, 10 })
        {
            spawns.Add(Spawn(parent, i, 0, Enums.DIRECTION.North));
        }
        // Three on the north lane, facing south, for 11 entrances in total.
        foreach (int i in new[] { 2, 6, 11 })
        {
            spawns.Add(Spawn(parent, i, top, Enums.DIRECTION.South));
        }
        Set(manager, "spawns", spawns.ToArray());
    }

    /// <summary>
    /// Places one entrance 3.5 units outside lane cell (i, j), facing into the farm.
    /// </summary>
    static CritterSpawn Spawn(Transform parent, int i, int j, Enums.DIRECTION into)
    {
        GameObject go = Obj("CritterSpawn_" + i + "_" + j, parent);
        // One cell step is a plot plus its spacing. Index 1 is the first plot, so lane index 0
        // lands one step before it.
        float step = Constants.FARM_PLOT_SIZE + Constants.FARM_PLOT_SPACING;
        // With the 1.5 step and (-15, 0, -2) offset that the layout note gives, cell (0, 3) comes
        // to (-16.5, 0, 1).
        Vector3 cell = new Vector3((i - 1) * step, 0f, (j - 1) * step) + Constants.FARM_PLOT_OFFSET;
        Vector3 inward;
        switch (into)
        {
            case Enums.DIRECTION.North: inward = Vector3.forward; break;
            case Enums.DIRECTION.East: inward = Vector3.right; break;
            case Enums.DIRECTION.South: inward = Vector3.back; break;
            // West, and any other value, faces -x.
            default: inward = Vector3.left; break;
        }
        // Stepping back against the inward direction puts the entrance outside the lane. For (0,
        // 3, East) that is (-16.5, 0, 1) - (3.5, 0, 0) = (-20, 0, 1).
        go.transform.position = cell - inward * 3.5f;
        // Atan2(x, z) gives the yaw: north 0, east 90, south 180, west -90 degrees.
        go.transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(inward.x, inward.z) * Mathf.Rad2Deg, 0f);
        CritterSpawn spawn = Add<CritterSpawn>(go);
        // The tile is stored as its lane indices, not its world position.
        Set(spawn, "tile", new Vector2(i, j));
        Set(spawn, "direction", into);
        return spawn;
    }

    // ================================================================== HUD

    static void BuildHud(Transform canvas)
    {
        // Screen-space contents the plots and traps move their texts and bars into.
        Transform plotTexts = UI("PlotTexts", canvas).transform;
        // Plot sliders and trap sliders get separate containers from the plot texts.
        Transform plotSliders = UI("PlotSliders", canvas).transform;
        Transform trapSliders = UI("TrapSliders", canvas).transform;

        // farmUI is set here and read by ActionButton, BuildFencingMenu and the other HUD
        // builders, so this must come before them.
        GameObject ui = UI("FarmUI", canvas);
        farmUI = Add<FarmUIManager>(ui);
        Set(farmUI, "plotTextContent", plotTexts);
        Set(farmUI, "plotSliderContent", plotSliders);
        Set(farmUI, "trapSliderContent", trapSliders);
        Set(farmUI, "plotSelectionLine", plotSelectionLine);
        Set(farmUI, "invalidText", Prefabs.InvalidText);
        Set(farmUI, "scrollText", Prefabs.ScrollText);

        // Everything the pause menu hides sits under HUD. The dawn pop-up is kept outside it.
        Transform hud = UI("HUD", ui.transform).transform;
        Set(farmUI, "HUD", hud.gameObject);

        // Status bar.
        Prefabs.Widgets(farmUI, hud, "moneyText", "timeText", "dayText", "seasonText", "yearText");
        // The critter count and the display text start hidden.
        TextMeshProUGUI critters = Text("CritterText", hud);
        critters.gameObject.SetActive(false);
        Set(farmUI, "critterText", critters);
        TextMeshProUGUI display = Text("DisplayText", hud);
        display.gameObject.SetActive(false);
        Set(farmUI, "displayText", display);
        // The save notice reads "SAVED!" and stays hidden until the game shows it.
        GameObject saved = Text("SavedText", hud, "SAVED!").gameObject;
        saved.SetActive(false);
        Set(farmUI, "savedText", saved);
        // Whole-number slider from 0 to DAILY_ENERGY, starting full. Build.Slider sets the max
        // before the min, so any positive maximum is accepted.
        Slider energy = global::Build.Slider("EnergySlider", hud, 0f, Constants.DAILY_ENERGY);
        energy.wholeNumbers = true;
        energy.value = Constants.DAILY_ENERGY;
        Set(farmUI, "energySlider", energy);

        // The watering can's level, shown while watering.
        Slider water = global::Build.Slider("WaterSlider", hud, 0f, 1f);
        // The can starts full (1 on a 0..1 scale).
        water.value = 1f;
        // The border is a child Image of the slider, recoloured from brown to blue while
        // refilling.
        Image border = Image("WaterSliderBorder", water.transform);
        water.gameObject.SetActive(false);
        Set(farmUI, "waterSlider", water);
        Set(farmUI, "waterSliderBorder", border);
        Set(farmUI, "waterBorderDefaultColor", new Color32(60, 40, 20, 255));
        Set(farmUI, "waterBorderRefillColor", new Color32(60, 160, 255, 255));

        // Action bar: nine actions, each a button whose Image swaps sprites, with a label shown
        // while its action is selected.
        Sprite actionNormal = Asset<Sprite>("ActionButton");
        // The same normal sprite is passed to every action button. The highlight sprite is only
        // handed to FarmUIManager.
        Sprite actionHighlight = Asset<Sprite>("ActionButtonHighlight");
        Set(farmUI, "actionButtonNormal", actionNormal);
        Set(farmUI, "actionButtonHighlight", actionHighlight);
        Set(farmUI, "squareButtonNormal", Asset<Sprite>("SquareButton"));
        Set(farmUI, "squareButtonHighlight", Asset<Sprite>("SquareButtonHighlight"));

        // The nine action buttons sit under MainButtons, the object farmUI shows and hides as the
        // action bar.
        Transform buttons = UI("MainButtons", hud).transform;
        Set(farmUI, "mainButtons", buttons.gameObject);
        // For "till" the fields set are tillAction (the Image) and tillLabel. These are the field
        // names RegisterEventSources reads.
        ActionButton(buttons, "till", "Till", actionNormal);
        ActionButton(buttons, "seed", "Plant", actionNormal);
        ActionButton(buttons, "water", "Water", actionNormal);
        ActionButton(buttons, "fertilize", "Fertilize", actionNormal);
        ActionButton(buttons, "harvest", "Harvest", actionNormal);
        ActionButton(buttons, "weed", "Weed", actionNormal);
        ActionButton(buttons, "tinker", "Tinker", actionNormal);
        ActionButton(buttons, "repair", "Repair", actionNormal);
        ActionButton(buttons, "fence", "Fence", actionNormal);
        // These names must match exactly: ChildButton looks up SkipDayButton, PerspectiveButton
        // and ShopButton under HUD. PauseButton has no event source.
        Button(hud, "SkipDayButton");
        Button(hud, "PerspectiveButton");
        Button(hud, "ShopButton");
        Button(hud, "PauseButton");

        BuildSeedsMenu(hud);
        BuildFertilizerPanel(hud);
        BuildHarvestMenu(hud);
        BuildTrapsMenu(hud);
        BuildRepairPanel(hud);
        BuildFencingMenu(hud);
        BuildCropInfo(hud);
        BuildTrapInfo(hud);

        // The dawn pop-up (outside the HUD, which the pause menu hides).
        GameObject confirm = UI("ConfirmDayStart", ui.transform);
        Text("ConfirmDayText", confirm.transform, "A new day dawns on the farm.");
        // The name ConfirmButton is what the GetDayConfirmation source searches for among the
        // pop-up's children.
        Button(confirm.transform, "ConfirmButton");
        confirm.SetActive(false);
        Set(farmUI, "ConfirmDayStart", confirm);
    }

    /// <summary>
    /// Makes one action button plus a hidden label under it, and stores both on farmUI under action
    /// + "Action" and action + "Label".
    /// </summary>
    static void ActionButton(Transform parent, string action, string label, Sprite normal)
    {
        Button button = Button(parent, Prefabs.Pascal(action) + "Action");
        // The button's Image starts with the normal sprite.
        button.image.sprite = normal;
        // The Image, not the Button, is stored. ButtonOf goes back to the Button through the
        // shared GameObject.
        Set(farmUI, action + "Action", button.GetComponent<Image>());
        GameObject labelObject = Text(Prefabs.Pascal(action) + "Label", button.transform, label).gameObject;
        // The label is shown only while its action is selected.
        labelObject.SetActive(false);
        Set(farmUI, action + "Label", labelObject);
    }

    static void BuildSeedsMenu(Transform hud)
    {
        // Builds the seed bag menu with a hidden info panel.
        GameObject go = UI("SeedsMenu", hud);
        SeedInventoryMenu menu = Add<SeedInventoryMenu>(go);
        Set(menu, "content", UI("Content", go.transform).transform);
        // The same SeedButton prefab fills both the prefab and seedRefButton fields.
        Set(menu, "prefab", Prefabs.SeedButton);
        Set(menu, "seedRefButton", Prefabs.SeedButton);
        // The item list starts empty but not null.
        Set(menu, "listItems", new List<SeedButton>());

        GameObject info = UI("SeedInfoPanel", go.transform);
        Set(menu, "infoPanel", info);
        Prefabs.Widgets(menu, info.transform, "seedSprite", "seedName", "seedDescription", "seedCategory",
            "seedSeason", "seedGrowth", "seedYield");
        // Normalised water use and nutrient use (growth time / FAVORED_SEASON_GROWTH).
        Set(menu, "seedWaterUse", global::Build.Slider("SeedWaterUse", info.transform, 0f, 100f));
        Set(menu, "seedNitrogenUse", global::Build.Slider("SeedNitrogenUse", info.transform, 0f, 30f));
        Set(menu, "seedPhosphorusUse", global::Build.Slider("SeedPhosphorusUse", info.transform, 0f, 30f));
        Set(menu, "seedPotassiumUse", global::Build.Slider("SeedPotassiumUse", info.transform, 0f, 30f));
        // The info panel is hidden before its parent menu, so both start hidden.
        info.SetActive(false);
        go.SetActive(false);
        Set(farmUI, "seedsMenu", menu);
    }

    static void BuildFertilizerPanel(Transform hud)
    {
        // Three fertilizer buttons in the order nitrogen, phosphorus, potassium. The image and
        // count arrays share those indices.
        GameObject panel = UI("FertilizerPanel", hud);
        string[] names = { "Nitrogen", "Phosphorus", "Potassium" };
        Image[] images = new Image[3];
        TextMeshProUGUI[] counts = new TextMeshProUGUI[3];
        for (int i = 0; i < 3; i++)
        {
            Button b = Button(panel.transform, names[i] + "Button");
            images[i] = b.GetComponent<Image>();
            // Each count is a child of its button and starts at "0".
            counts[i] = Text(names[i] + "Count", b.transform, "0");
        }
        Set(farmUI, "fertilizerPanel", panel);
        Set(farmUI, "fertilizerButtons", images);
        Set(farmUI, "fertilizerCount", counts);
        panel.SetActive(false);
    }

    static void BuildHarvestMenu(Transform hud)
    {
        // The harvest menu's rows come from the HarvestBar prefab, the one the market also uses.
        GameObject go = UI("HarvestMenu", hud);
        HarvestInventoryMenu menu = Add<HarvestInventoryMenu>(go);
        Set(menu, "content", UI("Content", go.transform).transform);
        Set(menu, "prefab", Prefabs.HarvestBar);
        Set(menu, "listItems", new List<HarvestBar>());
        go.SetActive(false);
        Set(farmUI, "harvestMenu", menu);
    }

    static void BuildTrapsMenu(Transform hud)
    {
        // The traps menu keeps its own oil and parts texts, named TrapOilText and TrapPartsText so
        // that `show` and FindObject tell them from the repair panel's.
        GameObject go = UI("TrapsMenu", hud);
        TrapInventoryMenu menu = Add<TrapInventoryMenu>(go);
        Set(menu, "oilText", Text("TrapOilText", go.transform));
        Set(menu, "partsText", Text("TrapPartsText", go.transform));
        Set(menu, "content", UI("Content", go.transform).transform);
        Set(menu, "prefab", Prefabs.TrapButton);
        go.SetActive(false);
        Set(farmUI, "trapsMenu", menu);
    }

    static void BuildRepairPanel(Transform hud)
    {
        // The repair panel's texts go to farmUI itself, not to a menu script.
        GameObject panel = UI("RepairPanel", hud);
        Set(farmUI, "oilText", Text("RepairOilText", panel.transform));
        Set(farmUI, "partsText", Text("RepairPartsText", panel.transform));
        panel.SetActive(false);
        Set(farmUI, "repairInventoryPanel", panel);
    }

    static void BuildFencingMenu(Transform hud)
    {
        // The buttons and counts belong to FencingManager, while farmUI only holds the menu object
        // to show and hide.
        GameObject menu = UI("FencingMenu", hud);
        Set(fencing, "placeFenceButton", Button(menu.transform, "PlaceFenceButton"));
        Set(fencing, "removeFenceButton", Button(menu.transform, "RemoveFenceButton"));
        // In FENCING_LEVEL order: Stone, Wood, Brick.
        Button stone = Button(menu.transform, "StoneButton");
        Button wood = Button(menu.transform, "WoodButton");
        Button brick = Button(menu.transform, "BrickButton");
        // The array order must follow the fencing levels, Stone, Wood, Brick, since the manager
        // indexes it by level.
        Set(fencing, "fenceLevelButtons", new Button[] { stone, wood, brick });
        // Each count text is a child of its level button and starts at "0".
        Set(fencing, "stoneCountText", Text("StoneCount", stone.transform, "0"));
        Set(fencing, "woodCountText", Text("WoodCount", wood.transform, "0"));
        Set(fencing, "brickCountText", Text("BrickCount", brick.transform, "0"));
        menu.SetActive(false);
        Set(farmUI, "fencingMenu", menu);
    }

    static void BuildCropInfo(Transform hud)
    {
        // The crop inspector: stress, time and water run 0..100, the nutrients
        // 0..MAX_NUTRIENT_VALUE.
        GameObject go = UI("CropInfoPanel", hud);
        CropInfoPanel panel = Add<CropInfoPanel>(go);
        Prefabs.Widgets(panel, go.transform, "cropIcon", "cropName");
        Set(panel, "stressSlider", global::Build.Slider("StressSlider", go.transform, 0f, 100f));
        Set(panel, "timeSlider", global::Build.Slider("TimeSlider", go.transform, 0f, 100f));
        // This slider shares the name WaterSlider with the HUD's can slider, so a command reaches
        // it as CropInfoPanel/WaterSlider or WaterSlider#1.
        Set(panel, "waterSlider", global::Build.Slider("WaterSlider", go.transform, 0f, 100f));
        Set(panel, "nitrogenSlider", global::Build.Slider("NitrogenSlider", go.transform, 0f, Constants.MAX_NUTRIENT_VALUE));
        Set(panel, "phosphorusSlider", global::Build.Slider("PhosphorusSlider", go.transform, 0f, Constants.MAX_NUTRIENT_VALUE));
        Set(panel, "potassiumSlider", global::Build.Slider("PotassiumSlider", go.transform, 0f, Constants.MAX_NUTRIENT_VALUE));
        go.SetActive(false);
        Set(farmUI, "cropInfoPanel", panel);
    }

    static void BuildTrapInfo(Transform hud)
    {
        // The trap inspector, with repair and upgrade sub-panels that all start hidden.
        GameObject go = UI("TrapInfoPanel", hud);
        TrapInfoPanel panel = Add<TrapInfoPanel>(go);
        Prefabs.Widgets(panel, go.transform, "trapName", "pickUpButton", "trapResetSpeed", "trapStunDuration",
            "trapCharges", "trapMaxCapacity", "trapDistance", "trapEffect");

        GameObject repairs = UI("RepairsPanel", go.transform);
        Set(panel, "repairsPanel", repairs);
        Set(panel, "repairButton", Button(repairs.transform, "RepairButton"));
        // Oil runs 0..100 and parts 0..30.
        Set(panel, "trapOilLevel", global::Build.Slider("TrapOilLevel", repairs.transform, 0f, 100f));
        Set(panel, "trapPartsLevel", global::Build.Slider("TrapPartsLevel", repairs.transform, 0f, 30f));

        GameObject upgrades = UI("UpgradesPanel", go.transform);
        Set(panel, "upgradesPanel", upgrades);
        Set(panel, "trapUpgradeButton", Button(upgrades.transform, "UpgradeButton"));
        // Four level buttons named UpgradeLevel0 to UpgradeLevel3.
        Button[] levels = new Button[4];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = Button(upgrades.transform, "UpgradeLevel" + i);
        }
        Set(panel, "trapUpgradeLevels", levels);
        Set(panel, "trapUpgradeCost", Text("TrapUpgradeCost", upgrades.transform));
        // The sub-panels are hidden before their parent, so all three start hidden.
        repairs.SetActive(false);
        upgrades.SetActive(false);
        go.SetActive(false);
        Set(farmUI, "trapInfoPanel", panel);
    }

    // ================================================================== farmhouse

    static void BuildFarmhouse(Transform canvas)
    {
        // The root Farmhouse object stays active while only FarmhouseMenu is hidden, so the
        // manager on the root keeps running.
        GameObject root = UI("Farmhouse", canvas);
        FarmhouseMenuManager manager = Add<FarmhouseMenuManager>(root);
        GameObject menu = UI("FarmhouseMenu", root.transform);
        Set(manager, "menu", menu);
        // The tab and close buttons are made without fields or event sources, so `ui` calls on
        // their targets are not gated by them.
        foreach (string tab in new[] { "CatalogueTab", "MarketTab", "LedgerTab", "UpgradesTab", "CloseButton" })
        {
            Button(menu.transform, tab);
        }

        Set(manager, "catalogue", BuildCatalogue(menu.transform));
        Set(manager, "market", BuildMarket(menu.transform));
        Set(manager, "ledger", BuildLedger(menu.transform));
        Set(manager, "upgrades", BuildUpgrades(menu.transform));
        // The book's pages are built and wired first, then the whole menu is hidden.
        menu.SetActive(false);
    }

    /// <summary>
    /// Builds the catalogue: page buttons, category bookmarks, the bulk order form, 20 entry slots
    /// and the purchase pop-up.
    /// </summary>
    static CatalogueManager BuildCatalogue(Transform parent)
    {
        GameObject go = UI("Catalogue", parent);
        CatalogueManager catalogue = Add<CatalogueManager>(go);
        // Each book (catalogue and ledger) gets its own PageEffect object. The repeated name needs
        // a path or #N in commands.
        Set(catalogue, "pageEffect", Prefabs.Audio("PageEffect", go.transform, "PageTurn", false, true));
        // The page buttons are stored as GameObjects, which the NextPage and PreviousPage sources
        // turn back into Buttons.
        Set(catalogue, "nextPageButton", Button(go.transform, "NextPageButton").gameObject);
        Set(catalogue, "prevPageButton", Button(go.transform, "PrevPageButton").gameObject);

        // One bookmark per CATALOGUE_CATEGORIES value, in enum order.
        Transform marks = UI("Bookmarks", go.transform).transform;
        List<Image> bookmarks = new List<Image>();
        // Enum.GetValues returns the values in order, so bookmark k matches the k-th category.
        // Names come from the enum, such as a value followed by "Bookmark".
        foreach (Enums.CATALOGUE_CATEGORIES category in System.Enum.GetValues(typeof(Enums.CATALOGUE_CATEGORIES)))
        {
            bookmarks.Add(Button(marks, category + "Bookmark").GetComponent<Image>());
        }
        Set(catalogue, "categoryBookmarks", bookmarks.ToArray());
        Set(catalogue, "defaultBookmark", Asset<Sprite>("Bookmark"));
        Set(catalogue, "selectedBookmark", Asset<Sprite>("BookmarkSelected"));

        Set(catalogue, "bulkOrderForm", BuildBulkOrderForm(go.transform));

        // 4 seed, 4 trap, 6 resource and 6 general entries, all children of Entries, which the
        // loop below hides.
        Transform pages = UI("Entries", go.transform).transform;
        List<SeedCatalogueEntry> seeds = new List<SeedCatalogueEntry>();
        for (int i = 0; i < 4; i++)
        {
            SeedCatalogueEntry entry = Add<SeedCatalogueEntry>(UI("SeedEntry" + i, pages));
            Prefabs.Widgets(entry, entry.transform, "seedSprite", "seedName", "seedDescription", "seedCategory",
                "seedSeason", "seedGrowth", "seedPrice", "seedRequirements", "purchaseButton");
            // These field names (seedNitUse and the like) differ from the seed menu's
            // seedNitrogenUse ones, so each script gets its own spelling.
            Set(entry, "seedWaterUse", global::Build.Slider("SeedWaterUse", entry.transform, 0f, 100f));
            Set(entry, "seedNitUse", global::Build.Slider("SeedNitUse", entry.transform, 0f, 30f));
            Set(entry, "seedPhoUse", global::Build.Slider("SeedPhoUse", entry.transform, 0f, 30f));
            Set(entry, "seedPotUse", global::Build.Slider("SeedPotUse", entry.transform, 0f, 30f));
            seeds.Add(entry);
        }
        List<TrapCatalogueEntry> traps = new List<TrapCatalogueEntry>();
        for (int i = 0; i < 4; i++)
        {
            TrapCatalogueEntry entry = Add<TrapCatalogueEntry>(UI("TrapEntry" + i, pages));
            Prefabs.Widgets(entry, entry.transform, "trapSprite", "trapName", "trapDescription", "trapMaxLevel",
                "trapPrice", "trapRequirements", "purchaseButton");
            // Each value text is a child of its label, so hiding a label hides its value with it.
            GameObject resetLabel = Text("TrapResetSpeedLabel", entry.transform, "Reset Speed:").gameObject;
            Set(entry, "trapResetSpeedLabel", resetLabel);
            Set(entry, "trapResetSpeed", Text("TrapResetSpeed", resetLabel.transform));
            GameObject stunLabel = Text("TrapStunLabel", entry.transform, "Stun Duration:").gameObject;
            Set(entry, "trapStunLabel", stunLabel);
            Set(entry, "trapStunDuration", Text("TrapStunDuration", stunLabel.transform));
            traps.Add(entry);
        }
        List<ResourceCatalogueEntry> resources = new List<ResourceCatalogueEntry>();
        for (int i = 0; i < 6; i++)
        {
            ResourceCatalogueEntry entry = Add<ResourceCatalogueEntry>(UI("ResourceEntry" + i, pages));
            Prefabs.Widgets(entry, entry.transform, "resSprite", "resName", "resDescription", "resPrice",
                "resRequirements", "purchaseButton");
            resources.Add(entry);
        }
        List<GeneralCatalogueEntry> general = new List<GeneralCatalogueEntry>();
        for (int i = 0; i < 6; i++)
        {
            GeneralCatalogueEntry entry = Add<GeneralCatalogueEntry>(UI("GeneralEntry" + i, pages));
            Prefabs.Widgets(entry, entry.transform, "entrySprite", "entryName", "entryDescription", "entryPrice",
                "entryRequirements", "purchaseButton");
            general.Add(entry);
        }
        // Hidden until their category's page is shown (the catalogue opens on the order form).
        foreach (Transform entry in pages)
        {
            entry.gameObject.SetActive(false);
        }
        Set(catalogue, "seedEntries", seeds);
        Set(catalogue, "trapEntries", traps);
        Set(catalogue, "resourceEntries", resources);
        Set(catalogue, "generalEntries", general);

        // The purchase pop-up; its quantity field starts at "1".
        GameObject confirm = UI("PurchaseConfirmation", go.transform);
        Set(catalogue, "purchaseConfirmation", confirm);
        Prefabs.Widgets(catalogue, confirm.transform, "purchaseLabel", "purchasePrice", "purchaseInBag");
        TMP_InputField quantity = Input("PurchaseQuantity", confirm.transform);
        quantity.text = "1";
        Set(catalogue, "purchaseQuantity", quantity);
        // Increase, decrease and cancel are plain buttons without fields. Only the confirm button
        // is wired.
        Button(confirm.transform, "IncreaseButton");
        Button(confirm.transform, "DecreaseButton");
        Set(catalogue, "purchaseConfirmButton", Button(confirm.transform, "PurchaseConfirmButton"));
        Button(confirm.transform, "PurchaseCancelButton");
        confirm.SetActive(false);

        // The whole catalogue starts hidden inside the hidden menu.
        go.SetActive(false);
        return catalogue;
    }

    static BulkOrderForm BuildBulkOrderForm(Transform parent)
    {
        // The order rows come from the BulkOrderEntry prefab.
        GameObject go = UI("BulkOrderForm", parent);
        BulkOrderForm form = Add<BulkOrderForm>(go);
        Set(form, "prefab", Prefabs.BulkOrderEntry);
        // Child 0 of each page is its header, kept when the rows are rebuilt.
        Transform left = UI("LeftPage", go.transform).transform;
        Text("Header", left, "Seeds");
        Transform right = UI("RightPage", go.transform).transform;
        Text("Header", right, "Traps & Supplies");
        Set(form, "leftPage", left);
        Set(form, "rightPage", right);
        Set(form, "orderButton", Button(go.transform, "OrderButton"));
        // The running total starts as "$0".
        Set(form, "totalPriceText", Text("TotalPriceText", go.transform, "$0"));
        go.SetActive(false);
        return form;
    }

    static MarketMenu BuildMarket(Transform parent)
    {
        // The market lists harvests with the same HarvestBar prefab as the harvest menu.
        GameObject go = UI("Market", parent);
        MarketMenu market = Add<MarketMenu>(go);
        Set(market, "sellAllButton", Button(go.transform, "SellAllButton"));
        Set(market, "prefab", Prefabs.HarvestBar);
        Set(market, "content", UI("Content", go.transform).transform);
        go.SetActive(false);
        return market;
    }

    static HarvestLedger BuildLedger(Transform parent)
    {
        // The ledger shows 6 entries per page across its left and right pages.
        GameObject go = UI("Ledger", parent);
        HarvestLedger ledger = Add<HarvestLedger>(go);
        Set(ledger, "prefab", Prefabs.LedgerEntry);
        Set(ledger, "pageEffect", Prefabs.Audio("PageEffect", go.transform, "PageTurn", false, true));
        Set(ledger, "entriesPerPage", 6);
        Transform left = UI("LeftPage", go.transform).transform;
        Text("Header", left, "Harvest Ledger");
        Transform right = UI("RightPage", go.transform).transform;
        // The right page's header starts empty. Both pages have a Header child like the order
        // form's.
        Text("Header", right, "");
        Set(ledger, "leftPage", left);
        Set(ledger, "rightPage", right);
        // The page buttons are stored as GameObjects, as in the catalogue.
        Set(ledger, "prevPage", Button(go.transform, "PrevPage").gameObject);
        Set(ledger, "nextPage", Button(go.transform, "NextPage").gameObject);
        go.SetActive(false);
        return ledger;
    }

    static FarmUpgradesMenu BuildUpgrades(Transform parent)
    {
        // The upgrades menu has a side panel for the selected upgrade's picture, name and
        // description.
        GameObject go = UI("Upgrades", parent);
        FarmUpgradesMenu menu = Add<FarmUpgradesMenu>(go);
        GameObject side = UI("SidePanel", go.transform);
        Set(menu, "sidePanel", side);
        Prefabs.Widgets(menu, side.transform, "upgradeSprite", "upgradeName", "upgradeDesc");

        // One category panel per kind of farm upgrade, each with a button per flag it sets.
        UpgradeCategory(menu, go.transform, "fertilizer", new[] { "Compost_Bin" }, new[] { "Compost Bin" });
        // Each category pairs its flag names with display names position by position.
        UpgradeCategory(menu, go.transform, "water", new[] { "Rain_Barrel", "Water_Trough" }, new[] { "Rain Barrel", "Water Trough" });
        UpgradeCategory(menu, go.transform, "power", new[] { "Suck_Cannister_Level" }, new[] { "Suck Trap Cannister" });
        UpgradeCategory(menu, go.transform, "animals",
            new[] { "CatsOwned", "DogsOwned", "CowsOwned", "PigsOwned", "ChickensOwned", "GoatsOwned", "SheepsOwned" },
            new[] { "Cat", "Dog", "Cow", "Pig", "Chicken", "Goat", "Sheep" });
        UpgradeCategory(menu, go.transform, "decor", new[] { "Bench_Purchased", "Barn_Built", "Chicken_Coop", "Scarecrow" },
            new[] { "Garden Bench", "Barn", "Chicken Coop", "Scarecrow" });
        side.SetActive(false);
        go.SetActive(false);
        return menu;
    }

    /// <summary>
    /// Makes a category panel (fertilizer gives FertilizerCat, stored as fertilizerCat) with one
    /// FarmUpgradeButton per flag, stored as category + "Buttons". flags and names must be the same
    /// length, since names is read at each flag's index.
    /// </summary>
    static void UpgradeCategory(FarmUpgradesMenu menu, Transform parent, string category, string[] flags, string[] names)
    {
        GameObject cat = UI(Prefabs.Pascal(category) + "Cat", parent);
        Set(menu, category + "Cat", cat);
        List<FarmUpgradeButton> buttons = new List<FarmUpgradeButton>();
        for (int i = 0; i < flags.Length; i++)
        {
            // Button names come from the flag, as in Compost_BinButton.
            Button b = Button(cat.transform, flags[i] + "Button");
            FarmUpgradeButton upgrade = Add<FarmUpgradeButton>(b.gameObject);
            Set(upgrade, "flag", flags[i]);
            // The description comes from EntriesList by flag. An unknown flag gets an empty
            // description, not an exception.
            EntryRef entry = EntriesList.GetEntry(flags[i]);
            // strings holds two items: the display name and the description.
            Set(upgrade, "strings", new[] { names[i], entry != null ? entry.Description : "" });
            Set(upgrade, "menu", menu);
            // Each icon is a blank sprite named flag + "_Icon".
            Set(upgrade, "icon", Asset<Sprite>(flags[i] + "_Icon"));
            buttons.Add(upgrade);
        }
        Set(menu, category + "Buttons", buttons);
    }

    // ================================================================== pause, help, settings

    static void BuildPauseMenu(Transform canvas)
    {
        // The pause menu holds a raycast blocker, the main panel, the load, help and settings
        // menus and a yes/no confirmation.
        GameObject root = UI("PauseMenu", canvas);
        PauseMenuController pause = Add<PauseMenuController>(root);

        // The blocker is an Image that starts hidden.
        GameObject block = Image("RayCastBlock", root.transform).gameObject;
        block.SetActive(false);
        Set(pause, "RayCastBlock", block);

        GameObject main = UI("MainPanel", root.transform);
        Text("PauseTitle", main.transform, "Paused");
        // The six main-panel buttons are made without fields.
        foreach (string b in new[] { "ResumeButton", "LoadButton", "SettingsButton", "HelpButton", "MainMenuButton", "QuitButton" })
        {
            Button(main.transform, b);
        }
        main.SetActive(false);
        Set(pause, "MainPanel", main);

        // The main menu's save slot panel (SaveSlotsUIManager, ButtonContent, ConfirmDeleteUI),
        // here called LoadMenu. It starts active so that SaveSlotsUIManager.Awake makes the slot
        // buttons and loads the slot infos with the scene; PauseMenuController.Start hides it.
        GameObject load = MainMenuScene.BuildSaveSlotsMenu(root.transform);
        load.name = "LoadMenu";
        Set(pause, "LoadMenu", load);

        // The help and settings menus come back as GameObjects and are stored as such.
        Set(pause, "HelpMenu", BuildHelpMenu(root.transform));
        Set(pause, "SettingsMenu", MainMenuScene.BuildSettingsMenu(root.transform));

        // The confirmation panel's text is stored. Its yes and no buttons are plain.
        GameObject confirm = UI("ConfirmationPanel", root.transform);
        Set(pause, "ConfirmText", Text("ConfirmText", confirm.transform));
        Button(confirm.transform, "YesButton");
        Button(confirm.transform, "NoButton");
        confirm.SetActive(false);
        Set(pause, "ConfirmationPanel", confirm);
    }

    /// <summary>
    /// Twelve topic titles; index k matches HelpTexts[k].
    /// </summary>
    static readonly string[] HelpTitles =
    {
        "Tilling", "Planting", "Watering", "Fertilizing", "Harvesting", "Weeding",
        "Traps", "Repairing", "Fencing", "Critters", "The Farmhouse", "Energy",
    };

    /// <summary>
    /// One text per title, in the same order. The two arrays must stay the same length.
    /// </summary>
    static readonly string[] HelpTexts =
    {
        "Select Till and click a plot next to you to turn the soil. Tilling pulls tall grass and costs energy; click a tilled plot again to untill it.",
        "Select Plant, pick a seed from your bag and click a plot within reach. Untilled ground is tilled first. Each seed grows best in its own seasons.",
        "Select Water and click a plot to pour 10 water from your can. Refill the can at the well with Space.",
        "Select Fertilize, pick nitrogen, phosphorus or potassium and click a plot. Too much fertilizer stresses the crop.",
        "Select Harvest and click a ripe crop. Its quality depends on how stressed it was, and it is sold at once.",
        "Select Weed and click a plot to pull its grass and weeds, which drink the water your crops need.",
        "Select Tinker, pick a trap from your bag and click an empty plot to set it. Traps work at night on critters that step on them.",
        "Select Repair and click a trap to refill its oil and parts from your supplies.",
        "Select Fence, pick stone, wood or brick and click plots to build walls that keep critters out. Walls of one kind join up to a limit.",
        "At night critters come for your crops. Click one to follow it; press Escape to stop following.",
        "Open the farmhouse to order seeds, traps and supplies from the catalogue. Orders arrive in the crates by the yard the next day.",
        "Every action costs energy, which is restored each morning. Rest on a bench to recover a little during the day.",
    };

    /// <summary>
    /// Builds the help menu with its content panel and three collapsible sections of topic buttons.
    /// </summary>
    static GameObject BuildHelpMenu(Transform parent)
    {
        GameObject go = UI("HelpMenu", parent);
        HelpMenuController help = Add<HelpMenuController>(go);
        GameObject content = UI("HelpContent", go.transform);
        // The content field holds the ContentSizeFitter added to HelpContent, not the GameObject.
        Set(help, "content", Add<ContentSizeFitter>(content));
        Prefabs.Widgets(help, content.transform, "panelHeader", "panelDescription");
        // Copies of the arrays are passed as lists.
        Set(help, "helpMenuTitles", new List<string>(HelpTitles));
        Set(help, "helpMenuInformation", new List<string>(HelpTexts));

        // Collapsible sections of topic buttons: farming (0-5), tools (6-8), night and shop (9-11).
        Transform topics = UI("Topics", go.transform).transform;
        List<GameObject> sections = new List<GameObject>();
        string[] sectionNames = { "FarmingSection", "ToolsSection", "NightSection" };
        // Section s covers topics firsts[s] up to but not including firsts[s + 1]. The last value,
        // 12, must equal HelpTitles.Length.
        int[] firsts = { 0, 6, 9, 12 };
        for (int s = 0; s < sectionNames.Length; s++)
        {
            Button(topics, sectionNames[s] + "Button");
            GameObject section = UI(sectionNames[s], topics);
            for (int t = firsts[s]; t < firsts[s + 1]; t++)
            {
                // Spaces are dropped, so "The Farmhouse" gives TheFarmhouseTopic.
                Button(section.transform, HelpTitles[t].Replace(" ", "") + "Topic");
            }
            sections.Add(section);
        }
        // Only the section objects are handed over. The section toggle buttons are plain.
        Set(help, "helpButtonSections", sections);
        go.SetActive(false);
        return go;
    }

    // ================================================================== tooltip, dev menu, audio

    static void BuildTooltip(Transform canvas)
    {
        // The tooltip panel starts hidden.
        GameObject go = UI("Tooltip", canvas);
        Tooltip tooltip = Add<Tooltip>(go);
        GameObject panel = UI("TooltipPanel", go.transform);
        // The cast holds because UI() gives every object a RectTransform.
        Set(tooltip, "tooltipPanel", (RectTransform)panel.transform);
        Prefabs.Widgets(tooltip, panel.transform, "tooltipName");
        panel.SetActive(false);
    }

    static void BuildDevMenu(Transform canvas)
    {
        // The developer panel: input fields, toggles, dropdowns and buttons, hidden at first.
        GameObject go = UI("DevMenu", canvas);
        DevMenuManager dev = Add<DevMenuManager>(go);
        GameObject panel = UI("DevPanel", go.transform);
        Set(dev, "panel", panel);
        Transform p = panel.transform;

        // The critter count field starts at "5", the same number BuildCritters sets.
        Set(dev, "critterCountInput", Field("CritterCountInput", p, "5"));
        Set(dev, "showGridToggle", global::Build.Toggle("ShowGridToggle", p));
        Set(dev, "showFenceAdjToggle", global::Build.Toggle("ShowFenceAdjToggle", p));

        Set(dev, "dayInput", Field("DayInput", p, "1"));
        Set(dev, "yearInput", Field("YearInput", p, "1"));
        // The season dropdown has four options, Spring at index 0.
        Set(dev, "seasonInput", global::Build.Dropdown("SeasonInput", p, "Spring", "Summer", "Autumn", "Winter"));

        // Crops and traps from their enums' value 1: dropdown index i is value i + 1.
        string[] crops = EnumNames<Enums.CROPS>(1);
        string[] traps = EnumNames<Enums.TRAPS>(1);
        Set(dev, "harvestTypeInput", global::Build.Dropdown("HarvestTypeInput", p, crops));
        // Quality names start from value 0, unlike crops and traps.
        Set(dev, "harvestQualityInput", global::Build.Dropdown("HarvestQualityInput", p, EnumNames<Enums.QUALITY_LEVEL>(0)));
        Set(dev, "harvestAmountInput", Field("HarvestAmountInput", p, "0"));
        Set(dev, "seedTypeInput", global::Build.Dropdown("SeedTypeInput", p, crops));
        Set(dev, "seedAmountInput", Field("SeedAmountInput", p, "0"));
        Set(dev, "trapTypeInput", global::Build.Dropdown("TrapTypeInput", p, traps));
        Set(dev, "trapAmountInput", Field("TrapAmountInput", p, "0"));
        Set(dev, "trapUpgradeInput", Field("TrapUpgradeInput", p, "0"));

        // One field per resource and animal, named by Prefabs.Pascal from its field name, each
        // starting at "0".
        foreach (string f in new[] { "moneyInput", "oilInput", "partsInput", "nitInput", "phoInput", "potInput",
                                     "stoneWallInput", "woodWallInput", "brickWallInput",
                                     "catInput", "dogInput", "cowInput", "pigInput", "chickenInput", "goatInput", "sheepInput" })
        {
            Set(dev, f, Field(Prefabs.Pascal(f), p, "0"));
        }

        // The dev buttons are plain, with no fields or event sources.
        foreach (string b in new[] { "RefillEnergyButton", "SetDateButton", "AddToBagButton", "ChangeCritterCountButton",
                                     "ClearWeedsButton", "TillLandButton", "UntillLandButton", "GrowGrassButton", "DumpValuesButton" })
        {
            Button(p, b);
        }
        panel.SetActive(false);
    }

    /// <summary>A world-space text (TextMeshPro) over an object.</summary>
    static GameObject Text3D(string name, Transform parent, string text)
    {
        // Uses a plain object, not a UI one: TextMeshPro draws in the world, so no RectTransform
        // is needed.
        GameObject go = Obj(name, parent);
        Add<TextMeshPro>(go).text = text;
        return go;
    }

    /// <summary>
    /// An input field that starts with the given text.
    /// </summary>
    static TMP_InputField Field(string name, Transform parent, string text)
    {
        TMP_InputField f = Input(name, parent);
        f.text = text;
        return f;
    }

    /// <summary>
    /// Returns the enum's names from position from onward, in the order Enum.GetNames gives them.
    /// An enum of 5 names with from 1 yields 4 names. from must not exceed the number of names.
    /// </summary>
    static string[] EnumNames<T>(int from)
    {
        string[] names = System.Enum.GetNames(typeof(T));
        string[] result = new string[names.Length - from];
        System.Array.Copy(names, from, result, 0, result.Length);
        return result;
    }

    static void BuildAudio()
    {
        // One object carries the AudioSource, the AudioPlayer (0.1 s delay, flagged as an effect)
        // and the SoundEffectManager with its eight clips.
        GameObject sfx = Obj("SoundEffectManager");
        Add<AudioSource>(sfx);
        AudioPlayer player = Add<AudioPlayer>(sfx);
        Set(player, "delayTime", 0.1f);
        Set(player, "isEffect", true);
        SoundEffectManager effects = Add<SoundEffectManager>(sfx);
        // Each effect is a one-second placeholder clip.
        Set(effects, "tillPlotEffect", Clip("TillPlot", 1f));
        Set(effects, "plantSeedEffect", Clip("PlantSeed", 1f));
        Set(effects, "waterPlotEffect", Clip("WaterPlot", 1f));
        Set(effects, "harvestCropEffect", Clip("HarvestCrop", 1f));
        Set(effects, "weedPlotEffect", Clip("WeedPlot", 1f));
        Set(effects, "placeTrapEffect", Clip("PlaceTrap", 1f));
        Set(effects, "repairTrapEffect", Clip("RepairTrap", 1f));
        Set(effects, "placeFencingEffect", Clip("PlaceFencing", 1f));

        // The music player has its own AudioSource, a 2 s delay and a 3 s fade-out.
        GameObject music = Obj("MusicPlayer");
        Add<AudioSource>(music);
        MusicPlayer tracks = Add<MusicPlayer>(music);
        Set(tracks, "delayTime", 2f);
        Set(tracks, "isMusic", true);
        // Two day tracks (150 and 165 s) and two night tracks (140 and 155 s).
        Set(tracks, "dayMusic", new List<AudioClip> { Clip("MorningFields", 150f), Clip("AfternoonBreeze", 165f) });
        Set(tracks, "nightMusic", new List<AudioClip> { Clip("NightCritters", 140f), Clip("MoonlitRows", 155f) });
        Set(tracks, "fadeOutPeriod", 3f);
    }

    /// <summary>
    /// A named blank clip given a length, so timing code has a duration to work with.
    /// </summary>
    static AudioClip Clip(string name, float length)
    {
        AudioClip clip = Asset<AudioClip>(name);
        clip.length = length;
        return clip;
    }

    // ================================================================== shorthands

    static GameObject Obj(string name, Transform parent = null) { return global::Build.Obj(name, parent); }
    /// <summary>
    /// Thin forwards to the Build class, which the global qualifier reaches past this class's own
    /// Build method.
    /// </summary>
    static GameObject UI(string name, Transform parent = null) { return global::Build.UI(name, parent); }
    static T Add<T>(GameObject go) where T : Component { return global::Build.Add<T>(go); }
    static void Set(object target, string field, object value) { global::Build.Set(target, field, value); }
    /// <summary>
    /// Object here is UnityEngine.Object, since this file imports UnityEngine but not System.
    /// </summary>
    static T Asset<T>(string name) where T : Object, new() { return global::Build.Asset<T>(name); }
    static TextMeshProUGUI Text(string name, Transform parent, string text = "") { return global::Build.Text(name, parent, text); }
    /// <summary>
    /// The parameter order differs from Build.Button: parent first, then name.
    /// </summary>
    static Button Button(Transform parent, string name) { return global::Build.Button(name, parent); }
    static Image Image(string name, Transform parent) { return global::Build.Image(name, parent); }
    /// <summary>
    /// Input forwards to Build.Input. Field adds the starting text on top of it.
    /// </summary>
    static TMP_InputField Input(string name, Transform parent) { return global::Build.Input(name, parent); }
}
