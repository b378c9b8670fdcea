using UnityEngine;

/// <summary>
/// The farmhouse menu singleton: a panel with four tabs (the catalogue, the market, the harvest
/// ledger and the farm upgrades). It opens on the catalogue. Time keeps running while it is
/// open; the player stands still (PlayerController checks IsOpen) and nightfall closes it
/// through FarmUIManager.CloseAllMenus. It must sit on an object that stays active, since the
/// menu panel itself is hidden while closed.
/// </summary>
public class FarmhouseMenuManager : MonoBehaviour
{
    private static FarmhouseMenuManager instance;

    [SerializeField] private GameObject menu;
    [SerializeField] private CatalogueManager catalogue;
    [SerializeField] private MarketMenu market;
    [SerializeField] private HarvestLedger ledger;
    [SerializeField] private FarmUpgradesMenu upgrades;

    public static FarmhouseMenuManager Instance
    {
        get { return instance; }
    }

    public bool IsOpen { get; private set; }

    public CatalogueManager Catalogue
    {
        get { return catalogue; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate leaves the farmhouse of the first one alone.
            Destroy(gameObject);
            return;
        }

        // The farm starts with the farmhouse closed.
        HideTabs();
        menu.SetActive(false);
        IsOpen = false;
    }

    /// <summary>
    /// Opens the farmhouse on its catalogue (by day only). When open, each call takes one layer
    /// off: an open purchase confirmation is cancelled first, otherwise the farmhouse closes.
    /// </summary>
    public void ToggleMenu()
    {
        if (!IsOpen)
        {
            if (DayCycleManager.Instance.IsDay)
            {
                IsOpen = true;
                menu.SetActive(true);
                ShowCatalogue();
            }
        }
        else if (catalogue.IsConfirmingPurchase)
        {
            catalogue.ConfirmOrder(false);
        }
        else
        {
            HideTabs();
            menu.SetActive(false);
            IsOpen = false;
        }
    }

    #region Tabs

    /// <summary>
    /// The catalogue tab; its pages are refreshed each time it is shown.
    /// </summary>
    public void ShowCatalogue()
    {
        if (!IsOpen)
        {
            return;
        }

        HideTabs();
        catalogue.ToggleMenu(true);
        catalogue.UpdatePages();
    }

    /// <summary>
    /// The market tab, listing the harvest bundles held (MarketMenu.ToggleMenu fills it).
    /// </summary>
    public void ShowMarket()
    {
        if (!IsOpen)
        {
            return;
        }

        HideTabs();
        market.ToggleMenu(true);
    }

    /// <summary>
    /// The harvest ledger tab, rebuilt from the ledger each time it is shown.
    /// </summary>
    public void ShowLedger()
    {
        if (!IsOpen)
        {
            return;
        }

        HideTabs();
        ledger.gameObject.SetActive(true);
        ledger.UpdatePages();
    }

    /// <summary>
    /// The farm upgrades tab, its buttons re-checked against their flags each time it is shown.
    /// </summary>
    public void ShowUpgrades()
    {
        if (!IsOpen)
        {
            return;
        }

        HideTabs();
        upgrades.gameObject.SetActive(true);
        upgrades.RefreshMenu();
    }

    /// <summary>
    /// Hiding the catalogue through ToggleMenu(false) also cancels a purchase confirmation left
    /// open, so it cannot outlive its tab.
    /// </summary>
    private void HideTabs()
    {
        if (catalogue.gameObject.activeSelf || catalogue.IsConfirmingPurchase)
        {
            catalogue.ToggleMenu(false);
        }
        if (market.gameObject.activeSelf)
        {
            market.gameObject.SetActive(false);
        }
        ledger.gameObject.SetActive(false);
        upgrades.gameObject.SetActive(false);
    }

    #endregion
}
