/*
 * A trap that stuns a critter found in its plot at night and may drive it off the farm. Initialize
 * loads stun and reset timings from the shared TrapRef at the current upgrade level and applies
 * the matching materials. NightCycle polls the plot every frame, and each catch runs the stun, a
 * flee roll, a logged result, the ResetTrap wait and WearDown in that order. Upgrade spends money
 * to raise the level and reloads the same per-level values.
 */
using System;
using System.Collections;
using UnityEngine;

public class WhirlTrap : Trap
{
    [SerializeField] private float resetDelay;
    [SerializeField] private float stunDuration;

    /// <summary>
    /// Does not call the base Initialize; it repeats that setup and also sets TrapType, which the
    /// TrapRef lookup needs, reparents the reset slider and resets each slider's scale after
    /// reparenting. UpgradeLevel is read as it stands rather than set to 0.
    /// </summary>
    public override void Initialize(FarmPlot plot) {
        this.plot = plot;
        this.position = new Vector2Int(plot.x, plot.y);

        this.TrapType = Enums.TRAPS.Whirl;

        TrapRef globalTrapRef = TrapsList.GetTrap(TrapType);

        oilMax = globalTrapRef.MaxOil;
        partsMax = globalTrapRef.MaxParts;

        resetDelay = globalTrapRef.ResetSpeed[UpgradeLevel];
        stunDuration = globalTrapRef.StunDuration[UpgradeLevel];

        OilLevel = oilMax;
        PartsLevel = partsMax;

        // do UI stuff
        if (oilSlider != null) {
            oilSlider.maxValue = oilMax;
            oilSlider.transform.SetParent(FarmUIManager.Instance.TrapSliderContent);
            oilSlider.transform.localScale = Vector3.one;
        }

        if (partsSlider != null) {
            partsSlider.maxValue = partsMax;
            partsSlider.transform.SetParent(FarmUIManager.Instance.TrapSliderContent);
            partsSlider.transform.localScale = Vector3.one;
        }

        if (resetSlider != null) {
            resetSlider.transform.SetParent(FarmUIManager.Instance.TrapSliderContent);
            resetSlider.transform.localScale = Vector3.one;
        }

        for (int i = 0; i < trapMeshes.Length; i++) {
            // Materials are stored per stage, trapMeshes.Length stages per level; with three
            // meshes, level 1 uses stages 3, 4 and 5.
            trapMeshes[i].GetComponent<Renderer>().material = globalTrapRef.GetMaterialAtStage(UpgradeLevel * trapMeshes.Length + i);
        }
    }

    protected override IEnumerator NightCycle() {
        Renderer trapsRenderer = GetComponent<Renderer>();

        // The loop ends at daybreak or once oil runs out, and a trap with oilMax 0 never enters
        // it; the occupancy check indexes the critter grid one cell over from the plot
        // coordinates, hence the +1 on each axis.
        while (!DayCycleManager.Instance.IsDay && (OilLevel > 0 && oilMax != 0)) {
            // If there is a critter in this plot, attempt to catch it
            if(CrittersManager.Instance.Farm[position.x + 1, position.y + 1].occupied)
            {
                Critter target = CrittersManager.Instance.GetCritterInPlot(position);
                if (target != null) {
                    // Initially Stun the Critter
                    aPlayer.Play();
                    yield return StartCoroutine(target.TrapStun(Enums.TRAPS.Whirl, this.stunDuration));
                    // Then roll for whether it successfully removes the critter from the farm
                    bool success = UnityEngine.Random.Range(0, 100) < Constants.WHIRL_FLEE_CHANCE;

                    // Range(0, 100) returns 0 to 99, so WHIRL_FLEE_CHANCE works as a percent
                    // chance of fleeing.
                    if (success) {
                        // If the Critter was successfully removed from the farm without being caught, remove it from the farm
                        yield return StartCoroutine(target.TrapRemoval(Enums.TRAPS.Whirl, null));
                        FarmLog.AddLine(FarmLog.LogAction.TRAP_TRIGGERED,
                            "ID: " + TrapIndex.ToString(),
                            "X: " + position.x.ToString(),
                            "Y: " + position.y.ToString(),
                            TrapType.ToString(),
                            target.CritterType.ToString(),
                            "Fled: TRUE");
                    } else {
                        FarmLog.AddLine(FarmLog.LogAction.TRAP_TRIGGERED,
                            "ID: " + TrapIndex.ToString(),
                            "X: " + position.x.ToString(),
                            "Y: " + position.y.ToString(),
                            TrapType.ToString(),
                            target.CritterType.ToString(),
                            "Fled: FALSE");
                    }

                    // Triggers a reset delay, where this trap can't catch critters
                    yield return ResetTrap();

                    // Regardless of success or failure, the trap takes damage
                    WearDown();
                } else {
                    yield return null;
                }
            } else {
                yield return null;
            }
        }
    }

    protected override
    IEnumerator ResetTrap() {
        // The slider counts half-second steps, so the wait lasts about resetDelay seconds; a
        // resetDelay of 3 gives 6 steps, and 2.2 gives 5 steps, or 2.5 seconds, because the count
        // rounds the limit up.
        resetSlider.maxValue = resetDelay * 2;
        resetSlider.value = 0.0f;
        resetSlider.gameObject.SetActive(true);

        int count = 0;

        while (count < (resetDelay * 2)) {
            ++count;
            resetSlider.value = count;
            yield return new WaitForSeconds(0.5f);
        }

        resetSlider.gameObject.SetActive(false);
    }

    public override void Upgrade() {
        TrapRef trapRef = TrapsList.GetTrap(Enums.TRAPS.Whirl);

        // Upgrading stops at MaxUpgradeLevel, and nothing is spent unless Money covers the cost
        // for the current level.
        if (UpgradeLevel >= trapRef.MaxUpgradeLevel) {
            return;
        }

        // if we can't afford the upgrade, don't do it
        if (Inventory.Money < trapRef.UpgradeCost[UpgradeLevel]) {
            return;
        }

        // spend money, and increment upgrade level
        Inventory.Money -= trapRef.UpgradeCost[UpgradeLevel];
        UpgradeLevel++;

        // upgrade the parameters
        resetDelay = trapRef.ResetSpeed[UpgradeLevel];
        stunDuration = trapRef.StunDuration[UpgradeLevel];

        // update the visual upgrade level
        for (int i = 0; i < trapMeshes.Length; i++) {
            trapMeshes[i].GetComponent<Renderer>().material = trapRef.GetMaterialAtStage(UpgradeLevel * trapMeshes.Length + i);
        }

        // The level has already been raised, so the cost just paid is at UpgradeLevel - 1.
        FarmLog.AddLine(FarmLog.LogAction.TRAP_UPGRADED,
            "ID: " + TrapIndex.ToString(),
            "X: " + position.x.ToString(),
            "Y: " + position.y.ToString(),
            TrapType.ToString(),
            "Level: " + UpgradeLevel.ToString(),
            "Cost: " + trapRef.UpgradeCost[UpgradeLevel - 1].ToString());
    }
}
