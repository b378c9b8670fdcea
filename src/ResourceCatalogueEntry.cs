using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Catalogue slot for one resource; None hides it, used for slots past the end of RESOURCE.
/// </summary>
public class ResourceCatalogueEntry : MonoBehaviour
{
    [SerializeField] ResourceRef resRef;
    [SerializeField] Enums.RESOURCE resType;

    [Header("General Info")]
    [SerializeField] private Image resSprite;
    [SerializeField] private TextMeshProUGUI resName;
    [SerializeField] private TextMeshProUGUI resDescription;
    [SerializeField] private TextMeshProUGUI resPrice;

    [Header("Purchasing")]
    [SerializeField] private TextMeshProUGUI resRequirements;
    [SerializeField] private Button purchaseButton;

    public void SetResourceEntry(Enums.RESOURCE resource)
    {
        // None = 0 & is always first
        if (resource == Enums.RESOURCE.None)
        {
            gameObject.SetActive(false);
            return;
        }

        // Kept for Purchase, which sends this ref to the confirmation dialog.
        resRef = ResourceList.GetResource(resource);

        resSprite.sprite = resRef.Sprite;
        resName.text = resRef.Name;
        resDescription.text = resRef.Description;
        resPrice.text = "$" + resRef.Price;

        // Just clears it from seeds that have requirements
        // We can change it to check whether they can buy it if there are requirements for this category
        resRequirements.text = "";

        gameObject.SetActive(true);
    }

    public void Purchase()
    {
        FarmhouseMenuManager.Instance.Catalogue.GetOrderConfirmation(resRef);
    }
}
