/*
 * Counts a crop's growth in stages, one per Cycle call or more in a favoured season. It pushes
 * each stage to the FarmPlot on the same object and flags the plot once the crop is ready.
 * SetTimer starts a crop and KillTimer clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CropTimer : MonoBehaviour {
	public bool ReadyToHarvest { get; private set; }
	public int GrowthLevel {
		get => growthStage;
		private set { growthStage = value; }
	}
	public float GrowthPercent {
		get {
			// A cleared or unset timer has a target of zero, so this check prevents dividing by
			// zero.
			if (targetStage == 0)
				return 0f;
			else
				return ((float)growthStage / targetStage) * 100f;
		}
	}

	FarmPlot plot;
	[SerializeField] int growthStage;
	[SerializeField] int targetStage;
	[SerializeField] List<Enums.SEASON> favorableSeasons;

	private void Start() {
		plot = GetComponent<FarmPlot>();
		ReadyToHarvest = false;
	}

	/*
	 * increments growthstage tracking variable
	 * once the target stage is reached, the crop is ready to harvest
	 */
	public void Cycle() {
		if (!ReadyToHarvest) {
			if (favorableSeasons.Contains(DayCycleManager.Instance.CurrentSeason))
				GrowthLevel += Constants.FAVORED_SEASON_GROWTH;
			else
				GrowthLevel++;

			plot.UpdateStage(GrowthLevel);

			// The crop is ready one stage early: with a target of 5 it is ready at level 4, and
			// later calls do nothing until SetTimer resets it.
			if (GrowthLevel >= targetStage - 1) {
				ReadyToHarvest = true;
				plot.ReadyToHarvest();
			}
		}
	}

	public void SetTimer(int target, List<Enums.SEASON> prefSeasons) {
		ReadyToHarvest = false;
		targetStage = target;
		GrowthLevel = 0;
		favorableSeasons = prefSeasons;
	}

	public void SetTimer(int start, int target, List<Enums.SEASON> prefSeasons) {
		ReadyToHarvest = false;
		targetStage = target;
		GrowthLevel = start;
		favorableSeasons = prefSeasons;
	}

	public void KillTimer() {
		ReadyToHarvest = false;
		targetStage = 0;
		GrowthLevel = 0;
		favorableSeasons = null;
	}
}
