/*
 * Drives the farmhouse catalogue, a paged book whose categories run in a fixed chain: the ordering
 * form, then seeds, traps, resources, and the farmyard, animal, water and energy lists. Page
 * buttons and bookmarks move currentIndex and currentCategory. UpdatePages then runs
 * CheckCategoryForChange, which rolls an out-of-range index into the neighbouring category, and
 * GetEntries, which fills the fixed slot components for the current page. Clicking an entry opens
 * a confirmation dialog through a GetOrderConfirmation overload, which stores one selected item.
 * SetQuantity and CalculatePrice price that item, and ConfirmOrder charges money, records the
 * order or flag, logs it and clears the selection.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CatalogueManager : MonoBehaviour
{
    [SerializeField] private AudioPlayer pageEffect;

    [Header("Navigation Buttons")]
    [SerializeField] private GameObject nextPageButton;
    [SerializeField] private GameObject prevPageButton;
    [SerializeField] private Image[] categoryBookmarks;

    [Header("Button Sprites")]
    [SerializeField] private Sprite defaultBookmark;
    [SerializeField] private Sprite selectedBookmark;

    [Header("Catalogue Entries")]
    [SerializeField] private BulkOrderForm bulkOrderForm;
    /// <summary>
    /// Fixed slot components reused for every page. seedEntries and trapEntries need at least four
    /// elements, and resourceEntries and generalEntries at least six, because the Get methods index
    /// them directly.
    /// </summary>
    [SerializeField] private List<SeedCatalogueEntry> seedEntries = new List<SeedCatalogueEntry>();
    [SerializeField] private List<TrapCatalogueEntry> trapEntries = new List<TrapCatalogueEntry>();
    [SerializeField] private List<ResourceCatalogueEntry> resourceEntries = new List<ResourceCatalogueEntry>();
    [SerializeField] private List<GeneralCatalogueEntry> generalEntries = new List<GeneralCatalogueEntry>();

    [Header("Confirm Purchase")]
    [SerializeField] private GameObject purchaseConfirmation;
    [SerializeField] private TextMeshProUGUI purchaseLabel;
    [SerializeField] private TextMeshProUGUI purchasePrice;
    [SerializeField] private TextMeshProUGUI purchaseInBag;
    [SerializeField] private TMP_InputField purchaseQuantity;
    [SerializeField] private Button purchaseConfirmButton;

    /// <summary>
    /// Category being shown. It is paired with currentIndex, the zero-based index of the first item
    /// on the current page within that category.
    /// </summary>
    Enums.CATALOGUE_CATEGORIES currentCategory;
    int currentIndex;

    /// <summary>
    /// At most one of these four is set per open dialog, by the matching GetOrderConfirmation
    /// overload. CalculatePrice and ConfirmOrder test them in the order seed, trap, resource,
    /// entry, and ConfirmOrder clears them all.
    /// </summary>
    CropRef selectedSeed;
    TrapRef selectedTrap;
    ResourceRef selectedRes;
    EntryRef selectedEntry;
    /// <summary>
    /// Flag value the selected entry already had when its dialog opened; quantities are checked and
    /// stored on top of this snapshot.
    /// </summary>
    byte selectedFlagCount;

    /// <summary>
    /// ConfirmOrder does not reset this, so the next dialog opens with the last quantity used. It
    /// starts at 0 and SetQuantity raises it to 1.
    /// </summary>
    int selectedQuantity;

    /// <summary>
    /// True while the confirmation dialog is open. Both ToggleMenu overloads check it so that a
    /// close request cancels the purchase first.
    /// </summary>
    public bool IsConfirmingPurchase { get; private set; }

    public void ToggleMenu()
    {
        // If we are confirming a purchase, and escape was hit
        if (IsConfirmingPurchase)
        {
            // Cancel the purchase instead of the whole menu
            ConfirmOrder(false);
            return;
        }

        // Pages are refreshed before the toggle, so the book shows current data when it opens; the
        // refresh also runs when closing.
        UpdatePages();
        gameObject.SetActive(!gameObject.activeSelf);
    }

    /// <summary>
    /// Unlike the parameterless overload, this one cancels a pending purchase and still sets the
    /// menu to the requested state in the same call. It does not refresh the pages.
    /// </summary>
    public void ToggleMenu(bool enable)
    {
        // If we are confirming a purchase, and escape was hit
        if (IsConfirmingPurchase)
        {
            // Cancel the purchase instead of the whole menu
            ConfirmOrder(false);
        }

        gameObject.SetActive(enable);
    }

    public void UpdatePages()
    {
        CheckCategoryForChange(false);

        GetEntries();
    }

    /// <summary>
    /// catChange forces the bookmark refresh and the hiding of every entry slot even when the index
    /// stays in range. JumpToCategory needs this because it has already changed the category
    /// itself.
    /// </summary>
    public void UpdatePages(bool catChange)
    {
        CheckCategoryForChange(catChange);

        GetEntries();
    }

    public void UpdateBulkOrderForm()
    {
        bulkOrderForm.UpdateOrderTotalPrice();
    }

    /// <summary>
    /// Seeds and traps pages hold four slots and all other pages six, so the step must match the
    /// page size for the wrap logic in CheckCategoryForChange. From Ordering the index becomes 7 (1
    /// then 6), and any positive index there moves the book to the first seeds page.
    /// </summary>
    public void NextPage()
    {
        // Skip page 1 of farmhouse by default, since it has content we don't want to show if we aren't
        // actively working on the game / in the farmhouse at that specific moment
        if (currentCategory == Enums.CATALOGUE_CATEGORIES.Ordering)
        {
            currentIndex++;
        }

        if (currentCategory == Enums.CATALOGUE_CATEGORIES.Seeds
            || currentCategory == Enums.CATALOGUE_CATEGORIES.Traps)
        {
            currentIndex += 4;
        }
        else
        {
            currentIndex += 6;
        }

        pageEffect.Play();

        UpdatePages();
    }

    /// <summary>
    /// No clamping here: CheckCategoryForChange turns a negative index into the last page of the
    /// previous category.
    /// </summary>
    public void PreviousPage()
    {
        if (currentCategory == Enums.CATALOGUE_CATEGORIES.Seeds
            || currentCategory == Enums.CATALOGUE_CATEGORIES.Traps)
        {
            currentIndex -= 4;
        }
        else
        {
            currentIndex -= 6;
        }

        pageEffect.Play();

        UpdatePages();
    }

    /// <summary>
    /// Values 0 to 7 pick the categories in book order, and any other value falls back to the
    /// ordering form. The index is reset so the category opens on its first page.
    /// </summary>
    public void JumpToCategory(int index)
    {
        currentIndex = 0;

        switch (index)
        {
            case 0:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Ordering;
                break;
            case 1:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Seeds;
                break;
            case 2:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Traps;
                break;
            case 3:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Resources;
                break;
            case 4:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Farmyard;
                break;
            case 5:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Animals;
                break;
            case 6:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Water;
                break;
            case 7:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Energy;
                break;
            default:
                currentCategory = Enums.CATALOGUE_CATEGORIES.Ordering;
                break;
        }

        pageEffect.Play();

        SwitchBookmarks();

        UpdatePages(true);
    }

    /// <summary>
    /// Handles a single step past either end of the current category. A negative index moves to the
    /// previous category's last page, and an index at or past the category's item count moves to
    /// the next category's first page. Both page buttons are re-enabled first, then hidden only at
    /// the ends of the book: the ordering form and the last energy page.
    /// </summary>
    private void CheckCategoryForChange(bool categoryChanged)
    {
        nextPageButton.SetActive(true);
        prevPageButton.SetActive(true);

        switch (currentCategory)
        {
            case Enums.CATALOGUE_CATEGORIES.Ordering:
                // Ordering is a single page, so any forward step leaves it.
                if (currentIndex > 0)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Seeds;
                    currentIndex = 0;

                    categoryChanged = true;
                }
                else
                {
                    prevPageButton.SetActive(false);
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Seeds:
                // Going back from the first seeds page returns to the ordering form, which has no
                // previous page.
                if (currentIndex < 0)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Ordering;
                    currentIndex = 0;

                    categoryChanged = true;

                    prevPageButton.SetActive(false);
                }
                else if (currentIndex >= System.Enum.GetValues(typeof(Enums.CROPS)).Length)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Traps;
                    currentIndex = 0;

                    categoryChanged = true;
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Traps:
                if (currentIndex < 0)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Seeds;
                    // Start of the last seeds page, the largest multiple of 4 not above count − 1.
                    // For example, 10 CROPS values give (9 / 4) * 4 = 8, and that page shows value
                    // 9 followed by three empty slots.
                    var length = System.Enum.GetValues(typeof(Enums.CROPS)).Length;
                    length -= 1;
                    length = length / 4;
                    length *= 4;
                    currentIndex = length;

                    categoryChanged = true;
                }
                else if (currentIndex >= System.Enum.GetValues(typeof(Enums.TRAPS)).Length - 1)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Resources;
                    currentIndex = 0;

                    categoryChanged = true;
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Resources:
                if (currentIndex < 0)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Traps;
                    // Last traps page, using the same count − 1 range as GetTraps. For example, 7
                    // TRAPS values give (7 − 2) / 4 * 4 = 4, and that page shows value 5 only.
                    var length = System.Enum.GetValues(typeof(Enums.TRAPS)).Length - 2;
                    length = length / 4;
                    length *= 4;
                    currentIndex = length;

                    categoryChanged = true;
                }
                else if (currentIndex >= System.Enum.GetValues(typeof(Enums.RESOURCE)).Length)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Farmyard;
                    currentIndex = 0;

                    categoryChanged = true;
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Farmyard:
                if (currentIndex < 0)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Resources;
                    // Six slots per page here. For example, 6 RESOURCE values give (6 − 1) / 6 * 6
                    // = 0, so all five listable resources sit on one page.
                    var length = System.Enum.GetValues(typeof(Enums.RESOURCE)).Length - 1;
                    length = length / 6;
                    length *= 6;
                    currentIndex = length;

                    categoryChanged = true;
                }
                else if (currentIndex >= EntriesList.FarmyardEntries)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Animals;
                    currentIndex = 0;

                    categoryChanged = true;
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Animals:
                if (currentIndex < 0)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Farmyard;
                    // Same rounding to the start of the last six-slot page; for example, 13
                    // farmyard entries give (12 / 6) * 6 = 12.
                    var length = EntriesList.FarmyardEntries - 1;
                    length = length / 6;
                    length *= 6;
                    currentIndex = length;

                    categoryChanged = true;
                }
                else if (currentIndex >= EntriesList.AnimalEntries)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Water;
                    currentIndex = 0;

                    categoryChanged = true;
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Water:
                if (currentIndex < 0)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Animals;
                    var length = EntriesList.AnimalEntries - 1;
                    length = length / 6;
                    length *= 6;
                    currentIndex = length;

                    categoryChanged = true;
                }
                else if (currentIndex >= EntriesList.WaterEntries)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Energy;
                    currentIndex = 0;

                    categoryChanged = true;
                        
                    nextPageButton.SetActive(false);
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Energy:
                if (currentIndex < 0)
                {
                    currentCategory = Enums.CATALOGUE_CATEGORIES.Water;
                    var length = EntriesList.WaterEntries - 1;
                    length = length / 6;
                    length *= 6;
                    currentIndex = length;

                    categoryChanged = true;
                }
                else if (currentIndex + 6 >= EntriesList.EnergyEntries)
                {
                    nextPageButton.SetActive(false);
                }
                break;
        }

        // GetEntries only fills the slots its own category uses, so slots left from the previous
        // category would stay visible. Hiding them all here lets each category show only its own
        // slots.
        if (categoryChanged)
        {
            SwitchBookmarks();

            DisableAllEntries();
        }
    }

    /// <summary>
    /// The bookmark array is indexed by the category's numeric enum value, so its order must follow
    /// the enum and it needs an element for every category.
    /// </summary>
    private void SwitchBookmarks()
    {
        for (int i = 0; i < categoryBookmarks.Length; ++i)
        {
            categoryBookmarks[i].sprite = defaultBookmark;
        }

        categoryBookmarks[(int)currentCategory].sprite = selectedBookmark;
    }

    private void DisableAllEntries()
    {
        bulkOrderForm.gameObject.SetActive(false);

        for (int i = 0; i < seedEntries.Count; ++i)
        {
            seedEntries[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < trapEntries.Count; ++i)
        {
            trapEntries[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < resourceEntries.Count; ++i)
        {
            resourceEntries[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < generalEntries.Count; ++i)
        {
            generalEntries[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The ordering form is only switched on here; DisableAllEntries hides it again when the
    /// category changes.
    /// </summary>
    private void GetEntries()
    {
        switch (currentCategory)
        {
            case Enums.CATALOGUE_CATEGORIES.Ordering:
                bulkOrderForm.gameObject.SetActive(true);
                break;
            case Enums.CATALOGUE_CATEGORIES.Seeds:
                GetSeeds();
                break;
            case Enums.CATALOGUE_CATEGORIES.Traps:
                GetTraps();
                break;
            case Enums.CATALOGUE_CATEGORIES.Resources:
                GetResources();
                break;
            case Enums.CATALOGUE_CATEGORIES.Farmyard:
                GetFarmyard();
                break;
            case Enums.CATALOGUE_CATEGORIES.Animals:
                GetAnimals();
                break;
            case Enums.CATALOGUE_CATEGORIES.Water:
                GetWater();
                break;
            case Enums.CATALOGUE_CATEGORIES.Energy:
                GetEnergy();
                break;
        }
    }

    /// <summary>
    /// Each of the four slots gets enum value currentIndex + i + 1, so value 0 is skipped and slots
    /// past the last value get CROPS.None. For example, at index 4 the slots show values 5 to 8.
    /// </summary>
    private void GetSeeds()
    {
        int seedLength = System.Enum.GetValues(typeof(Enums.CROPS)).Length;

        for (int i = 0; i < 4; ++i)
        {
            if (currentIndex + i + 1 < seedLength)
            {
                seedEntries[i].SetCropEntry((Enums.CROPS)(currentIndex + i + 1));
            }
            else
            {
                seedEntries[i].SetCropEntry(Enums.CROPS.None);
            }
        }
    }

    /// <summary>
    /// Uses count − 1 as the limit, so the listed values run from 1 to count − 2 and the remaining
    /// slots get TRAPS.None.
    /// </summary>
    private void GetTraps()
    {
        int trapLength = System.Enum.GetValues(typeof(Enums.TRAPS)).Length - 1;

        for (int i = 0; i < 4; ++i)
        {
            if (currentIndex + i + 1 < trapLength)
            {
                trapEntries[i].SetTrapEntry((Enums.TRAPS)(currentIndex + i + 1));
            }
            else
            {
                trapEntries[i].SetTrapEntry(Enums.TRAPS.None);
            }
        }
    }

    /// <summary>
    /// Six slots hold values from currentIndex + 1 up to count − 1. The rest get RESOURCE.None,
    /// which makes ResourceCatalogueEntry hide the slot.
    /// </summary>
    private void GetResources()
    {
        int resourceLength = System.Enum.GetValues(typeof(Enums.RESOURCE)).Length;

        for (int i = 0; i < 6; ++i)
        {
            if (currentIndex + i + 1 < resourceLength)
            {
                resourceEntries[i].SetResourceEntry((Enums.RESOURCE)(currentIndex + i + 1));
            }
            else
            {
                resourceEntries[i].SetResourceEntry(Enums.RESOURCE.None);
            }
        }
    }

    /// <summary>
    /// The general categories here and below pass the raw zero-based index to each slot.
    /// GeneralCatalogueEntry.SetEntry hides a slot when EntriesList.GetEntry returns null for it.
    /// </summary>
    private void GetFarmyard()
    {
        for (int i = 0; i < 6; ++i)
        {
            generalEntries[i].SetEntry(Enums.CATALOGUE_CATEGORIES.Farmyard, currentIndex + i);
        }
    }

    private void GetAnimals()
    {
        for (int i = 0; i < 6; ++i)
        {
            generalEntries[i].SetEntry(Enums.CATALOGUE_CATEGORIES.Animals, currentIndex + i);
        }
    }

    private void GetWater()
    {
        for (int i = 0; i < 6; ++i)
        {
            generalEntries[i].SetEntry(Enums.CATALOGUE_CATEGORIES.Water, currentIndex + i);
        }
    }

    private void GetEnergy()
    {
        for (int i = 0; i < 6; ++i)
        {
            generalEntries[i].SetEntry(Enums.CATALOGUE_CATEGORIES.Energy, currentIndex + i);
        }
    }

    /// <summary>
    /// Only a confirmed, affordable order changes anything: the first non-null selection, checked
    /// in the same order as CalculatePrice, is charged once and recorded. Whatever the outcome,
    /// including a cancel or too little money, the selection is cleared and the dialog closed.
    /// </summary>
    public void ConfirmOrder(bool confirm)
    {
        if (confirm)
        {
            int priceToCharge = CalculatePrice();

            // Price and balance are checked again here, so a balance that dropped below the price
            // after the button was enabled still blocks the purchase.
            if (priceToCharge <= Inventory.Money)
            {
                // Seeds
                if (selectedSeed != null && selectedSeed.CropType != Enums.CROPS.None)
                {
                    Inventory.Money -= priceToCharge;
                    // Orders are keyed by a category prefix plus the enum name, for example
                    // "Seeds/" followed by the crop type's name.
                    Inventory.Order.Add(new KeyValuePair<string, int>(
                        "Seeds/" + selectedSeed.CropType.ToString(), selectedQuantity));

                    FarmLog.AddLine(FarmLog.LogAction.PURCHASE_SEED, new string[]
                    {
                        "Cost: " + priceToCharge,
                        "Quantity: " + selectedQuantity,
                        selectedSeed.ToString()
                    });
                }
                // Traps
                else if (selectedTrap != null && selectedTrap.TrapType != Enums.TRAPS.None)
                {
                    Inventory.Money -= priceToCharge;
                    Inventory.Order.Add(new KeyValuePair<string, int>(
                        "Traps/" + selectedTrap.TrapType.ToString(), selectedQuantity));

                    FarmLog.AddLine(FarmLog.LogAction.PURCHASE_TRAP, new string[]
                    {
                        "Cost: " + priceToCharge,
                        "Quantity: " + selectedQuantity,
                        selectedTrap.ToString()
                    });
                }
                // Resources
                else if (selectedRes != null)
                {
                    Inventory.Money -= priceToCharge;
                    Inventory.Order.Add(new KeyValuePair<string, int>(
                        "Resources/" + selectedRes.Type.ToString(), selectedQuantity));

                    FarmLog.AddLine(FarmLog.LogAction.PURCHASE_SUPPLIES, new string[]
                    {
                        "Cost: " + priceToCharge,
                        "Quantity: " + selectedQuantity,
                        selectedRes.Name
                    });
                }
                // General entries, like animals, sprinklers, farmyard, etc.
                else if (selectedEntry != null)
                {
                    Inventory.Money -= priceToCharge;
                    // General entries are not ordered. Instead their flag is raised to the
                    // owned-count snapshot plus the quantity, and SetQuantity keeps the confirm
                    // button disabled whenever that sum would exceed FlagMax.
                    FarmFlags.SetFlag(selectedEntry.FlagKey, (byte)(selectedFlagCount + selectedQuantity));

                    FarmLog.AddLine(FarmLog.LogAction.PURCHASE_FARM, new string[]
                    {
                        "Cost: " + priceToCharge,
                        "Quantity: " + selectedQuantity,
                        selectedEntry.Name,
                        selectedEntry.Category.ToString()
                    });

                    // Check for recursive unlocking -> sell out 1 entry, to unlock the animals that required it
                    for (int i = 0; i < generalEntries.Count; ++i)
                    {
                        // Must follow SetFlag, so that entries whose RequiredFlagKey is this flag
                        // see the new value and become purchasable.
                        generalEntries[i].CheckRequirement();
                    }

                    // If the entry has an associated sprite object, unlock it too
                    FarmYardManager.Instance.UnlockFlag(selectedEntry.FlagKey, selectedEntry.Category);
                    
                    // Scarecrow instantly comes with 1
                    if (selectedEntry.FlagKey == "Scarecrow")
                    {
                        // Buying the Scarecrow flag also places one Scarecrow trap on order.
                        Inventory.Order.Add(new KeyValuePair<string, int>(
                        "Traps/Scarecrow", 1));
                    }
                }
            }
        }

        // Reset the stuff we use to purchase
        selectedSeed = null;
        selectedTrap = null;
        selectedRes = null;
        selectedEntry = null;
        selectedFlagCount = 0;

        purchaseConfirmation.SetActive(false);

        IsConfirmingPurchase = false;
    }

    /// <summary>
    /// Called from the quantity input field. Text that does not parse gives 0, and anything below 1
    /// becomes 1, but the field text is left as typed, unlike in the private overload.
    /// </summary>
    public void SetQuantity()
    {
        int.TryParse(purchaseQuantity.text, out selectedQuantity);

        if (selectedQuantity < 1)
        {
            selectedQuantity = 1;
        }

        // CalculatePrice depends on the stored selection and returns 0 when none is set.
        int price = CalculatePrice();

        // Update displayed price to correspond with new quantity
        purchasePrice.text = price.ToString();

        // As in the private overload, general entries can't be bought past FlagMax.
        if (Inventory.Money < price || (selectedEntry != null && selectedQuantity + selectedFlagCount > selectedEntry.FlagMax))
        {
            // Can't afford purchase
            purchaseConfirmButton.interactable = false;
        }
        else
        {
            purchaseConfirmButton.interactable = true;
        }
    }

    /// <summary>
    /// Clamps to at least 1, writes the value back into the input field and reprices. Confirm is
    /// enabled only when the total is affordable and, for general entries, the owned count plus the
    /// quantity stays within FlagMax. For example, FlagMax 3 with 2 owned allows a quantity of 1,
    /// while 2 gives 4 &gt; 3 and disables the button.
    /// </summary>
    private void SetQuantity(int i)
    {
        selectedQuantity = i;

        if (selectedQuantity < 1)
        {
            selectedQuantity = 1;
        }

        // Update displayed value to correspond with new quantity
        purchaseQuantity.text = selectedQuantity.ToString();
        // Update displayed price to correspond with new quantity
        int price = CalculatePrice();
        purchasePrice.text = price.ToString();

        if (selectedEntry != null)
        {
            if (selectedQuantity + selectedFlagCount > selectedEntry.FlagMax)
            {
               purchaseConfirmButton.interactable = false;
                return;
            }

            if (Inventory.Money < price)
            {
                // Can't afford purchase
                purchaseConfirmButton.interactable = false;
            }
            else
            {
                purchaseConfirmButton.interactable = true;
            }

            return;
        }

        if (Inventory.Money < price)
        {
            // Can't afford purchase
            purchaseConfirmButton.interactable = false;
        }
        else
        {
            purchaseConfirmButton.interactable = true;
        }
    }

    /// <summary>
    /// Decreasing from 1 gives 0, which SetQuantity raises back to 1.
    /// </summary>
    public void IncreaseQuantity(bool increase)
    {
        if (increase)
        {
            SetQuantity(selectedQuantity + 1);
        }
        else
        {
            SetQuantity(selectedQuantity - 1);
        }
    }

    /// <summary>
    /// Checks the selections in the same order as ConfirmOrder, so the price always belongs to the
    /// item that would be bought. A seed or trap set to None falls through to the next check.
    /// </summary>
    private int CalculatePrice()
    {
        if (selectedSeed != null && selectedSeed.CropType != Enums.CROPS.None)
        {
            // Price is unit price times quantity, held at int.MaxValue where it would overflow.
            return Global.TotalPrice(selectedSeed.BaseBuyPrice, selectedQuantity);
        }
        else if (selectedTrap != null && selectedTrap.TrapType != Enums.TRAPS.None)
        {
            return Global.TotalPrice(selectedTrap.BuyPrice, selectedQuantity);
        }
        else if (selectedRes != null)
        {
            return Global.TotalPrice(selectedRes.Price, selectedQuantity);
        }
        else if (selectedEntry != null)
        {
            return Global.TotalPrice(selectedEntry.Price, selectedQuantity);
        }

        return 0;
    }

    /// <summary>
    /// The selection is stored before SetQuantity, so the carried-over quantity is priced and
    /// validated for this item before the dialog is shown.
    /// </summary>
    public void GetOrderConfirmation(CropRef cropToBuy)
    {
        selectedSeed = cropToBuy;

        purchaseLabel.text = "Confirm order of " + selectedSeed.PluralName + "?";
        // In-bag count shows how many of this seed the inventory already holds.
        purchaseInBag.text = Inventory.GetSeed(selectedSeed.CropType).Count.ToString();

        SetQuantity(selectedQuantity);

        purchaseConfirmation.SetActive(true);
        IsConfirmingPurchase = true;
    }

    /// <summary>
    /// Same sequence as the seed overload, with the trap count taken from the inventory.
    /// </summary>
    public void GetOrderConfirmation(TrapRef trapToBuy)
    {
        selectedTrap = trapToBuy;

        purchaseLabel.text = "Confirm order of " + selectedTrap.Name + "s?";
        purchaseInBag.text = Inventory.GetTrapCount(selectedTrap.TrapType).ToString();

        SetQuantity(selectedQuantity);

        purchaseConfirmation.SetActive(true);
        IsConfirmingPurchase = true;
    }

    public void GetOrderConfirmation(ResourceRef resToBuy)
    {
        selectedRes = resToBuy;

        purchaseLabel.text = "Confirm order of " + selectedRes.Name + "?";
        switch (selectedRes.Type)
        {
            case Enums.RESOURCE.Oil:
                purchaseInBag.text = Inventory.Oil.ToString();
                break;
            case Enums.RESOURCE.Parts:
                purchaseInBag.text = Inventory.Parts.ToString();
                break;
            case Enums.RESOURCE.FertNit:
                purchaseInBag.text = Inventory.NitFertilizer.ToString();
                break;
            case Enums.RESOURCE.FertPho:
                purchaseInBag.text = Inventory.PhoFertilizer.ToString();
                break;
            case Enums.RESOURCE.FertPot:
                purchaseInBag.text = Inventory.PotFertilizer.ToString();
                break;
        }

        SetQuantity(selectedQuantity);

        purchaseConfirmation.SetActive(true);
        IsConfirmingPurchase = true;
    }

    /// <summary>
    /// The current flag value is read once here and kept in selectedFlagCount; both the FlagMax
    /// check and ConfirmOrder add the quantity to it.
    /// </summary>
    public void GetOrderConfirmation(EntryRef entryToBuy)
    {
        selectedEntry = entryToBuy;

        selectedFlagCount = FarmFlags.GetFlag(selectedEntry.FlagKey);

        // Farmyard stuff, can buy more than one
        if (selectedEntry.FlagMax > 1)
        {
            purchaseLabel.text = "Confirm order of " + selectedEntry.Name + "s?";
        }
        // Animals
        else
        {
            purchaseLabel.text = "Confirm order of " + selectedEntry.Name + "?";
        }
        
        // For general entries the in-bag text is the flag value, the number the farm already owns.
        purchaseInBag.text = selectedFlagCount.ToString();

        SetQuantity(selectedQuantity);

        purchaseConfirmation.SetActive(true);
        IsConfirmingPurchase = true;
    }
}
