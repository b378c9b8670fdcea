/*
 * Shows one farm plot's crop in a detail panel. SetValues looks up the plot's crop in CropsList
 * for the icon, name and growth length, then copies the plot's stress, growth, water and three
 * nutrient levels onto sliders.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CropInfoPanel : MonoBehaviour
{
    #region Private Fields

    //
    // Inspector
    //
    [SerializeField] private Image cropIcon = default;
    [SerializeField] private TextMeshProUGUI cropName = default;

    [Header("Info Sliders")]
    [SerializeField] private Slider stressSlider = default;
    [SerializeField] private Slider timeSlider = default;

    [Header("Info Sliders")]
    [SerializeField] private Slider waterSlider = default;
    [SerializeField] private Slider nitrogenSlider = default;
    [SerializeField] private Slider phosphorusSlider = default;
    [SerializeField] private Slider potassiumSlider = default;


    private FarmPlot selectedPlot = default;

    #endregion
    #region Public Methods

    public void SetValues(FarmPlot selPlot)
    {
        selectedPlot = selPlot;

        CropRef crop = CropsList.GetCrop(selPlot.CropType);

        cropIcon.sprite = crop.CropSprite;
        cropName.text = crop.CropType.ToString();

        stressSlider.value = selPlot.StressLevel;
        // The maximum is set before the value because a Slider clamps its value to its current
        // range. With an old maximum of 10 and a growth level of 15, the bar would otherwise stop
        // at 10.
        timeSlider.maxValue = crop.GrowthTime;
        timeSlider.value = selPlot.GrowthLevel;

        waterSlider.value = selPlot.WaterLevel;
        nitrogenSlider.value = selPlot.NitrogenLevel;
        phosphorusSlider.value = selPlot.PhosphorusLevel;
        potassiumSlider.value = selPlot.PotassiumLevel;
    }

    #endregion
}
