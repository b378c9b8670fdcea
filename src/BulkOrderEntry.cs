using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//Contains information for a single item entry in the bulk order form.

public class BulkOrderEntry : MonoBehaviour
{
    //Sprite showing the in-game icon
    [SerializeField]
    private Image itemIcon;

    //Name of the item
    [SerializeField]
    private TextMeshProUGUI itemName;

    //Amount of this item that the player already has
    [SerializeField]
    private TextMeshProUGUI itemInInventory;

    //Input field to buy amounts of this item
    [SerializeField]
    private TMP_InputField itemQuantity;

    //Price of the item
    [SerializeField]
    private TextMeshProUGUI itemPrice;

    //Reference to the item
    private CropRef cropRef;
    /// <summary>
    /// At most one of the three references is set on an entry, chosen by the Initialize overload.
    /// SetQuantity and Purchase check crop, then trap, then resource.
    /// </summary>
    private TrapRef trapRef;
    private ResourceRef resRef;

    /// <summary>
    /// Price is the total for the entered quantity, not the unit price. For example, 3 items at 15
    /// give 45.
    /// </summary>
    public int Price { get; private set; }

    /// <summary>
    /// Initialize the entry with Crop values.
    /// </summary>
    public void Initialize(Enums.CROPS crop)
    {
        cropRef = CropsList.GetCrop(crop);
        itemIcon.sprite = cropRef.CropSprite;
        itemInInventory.text = Inventory.GetSeed(crop).Count.ToString();
        itemName.text = cropRef.Name;
        itemQuantity.text = "0";
        itemPrice.text = "$0";
        Price = 0;
    }

    /// <summary>
    /// Initialize the entry with Trap values.
    /// </summary>
    public void Initialize(Enums.TRAPS trap)
    {
        trapRef = TrapsList.GetTrap(trap);
        itemIcon.sprite = trapRef.Sprite;
        itemInInventory.text = Inventory.GetTrapCount(trap).ToString();
        itemName.text = trapRef.Name;
        itemQuantity.text = "0";
        itemPrice.text = "$0";
        Price = 0;
    }

    /// <summary>
    /// Initialize the entry with Resource values.
    /// </summary>
    public void Initialize(Enums.RESOURCE res)
    {
        resRef = ResourceList.GetResource(res);
        itemIcon.sprite = resRef.Sprite;
        itemName.text = resRef.Name;
        itemQuantity.text = "0";
        itemPrice.text = "$0";
        switch (res)
        {
            case Enums.RESOURCE.Oil:
                itemInInventory.text = Inventory.Oil.ToString();
                break;
            case Enums.RESOURCE.Parts:
                itemInInventory.text = Inventory.Parts.ToString();
                break;
            case Enums.RESOURCE.FertNit:
                itemInInventory.text = Inventory.NitFertilizer.ToString();
                break;
            case Enums.RESOURCE.FertPho:
                itemInInventory.text = Inventory.PhoFertilizer.ToString();
                break;
            case Enums.RESOURCE.FertPot:
                itemInInventory.text = Inventory.PotFertilizer.ToString();
                break;
            case Enums.RESOURCE.WallStone:
                itemInInventory.text = Inventory.StoneFencing.ToString();
                break;
            case Enums.RESOURCE.WallWood:
                itemInInventory.text = Inventory.WoodFencing.ToString();
                break;
            case Enums.RESOURCE.WallBrick:
                itemInInventory.text = Inventory.BrickFencing.ToString();
                break;
            default:
                // Resource types without a matching inventory field show -1.
                itemInInventory.text = "-1";
                break;
        }
        Price = 0;
    }

    /// <summary>
    /// Sets quantity of the item to buy.
    /// </summary>
    public void SetQuantity()
    {
        // An emptied field counts as zero instead of failing to parse, and a negative one as zero too.
        if(itemQuantity.text == "" || int.Parse(itemQuantity.text) < 0)
        {
            itemQuantity.text = "0";
        }

        int amount = int.Parse(itemQuantity.text);

        if (cropRef != null)
        {
            Price = Global.TotalPrice(cropRef.BaseBuyPrice, amount);
        }
        else if (trapRef != null)
        {
            Price = Global.TotalPrice(trapRef.BuyPrice, amount);
        }
        else if (resRef != null)
        {
            Price = Global.TotalPrice(resRef.Price, amount);
        }
        else
        {
            Price = 0;
        }

        itemPrice.text = "$" + Price.ToString();
        // The form total is recomputed after every quantity change so that the order button state
        // stays current.
        FarmhouseMenuManager.Instance.Catalogue.UpdateBulkOrderForm();
    }

    /// <summary> 
    ///  Converts item into an order to be processed a day later.
    /// </summary>
    public void Purchase()
    {
        int amount = int.Parse(itemQuantity.text);

        // A zero quantity adds no order, writes no log line and spends no money.
        if (amount == 0)
            return;

        if (cropRef != null)
        {
            Inventory.Order.Add(new KeyValuePair<string, int>("Seeds/" + cropRef.CropType.ToString(), amount));
            FarmLog.AddLine(FarmLog.LogAction.PURCHASE_SEED, new string[] { "Cost: " + Price.ToString(), "Quantity: " + amount.ToString(), cropRef.CropType.ToString() });
        }
        else if (trapRef != null)
        {
            Inventory.Order.Add(new KeyValuePair<string, int>("Traps/" + trapRef.TrapType.ToString(), amount));
            FarmLog.AddLine(FarmLog.LogAction.PURCHASE_TRAP, new string[] { "Cost: " + Price.ToString(), "Quantity: " + amount.ToString(), trapRef.TrapType.ToString() });
        }
        else if (resRef != null)
        {
            Inventory.Order.Add(new KeyValuePair<string, int>("Resources/" + resRef.Type.ToString(), amount));
            FarmLog.AddLine(FarmLog.LogAction.PURCHASE_SUPPLIES, new string[] { "Cost: " + Price.ToString(), "Quantity: " + amount.ToString(), resRef.Name });
        }

        // This deducts the Price from the last SetQuantity. The text is not re-read, so the amount
        // charged matches the total the form showed.
        Inventory.Money -= Price;
        itemQuantity.text = "0";
        // Resets Price to 0 and refreshes the form total after the purchase.
        SetQuantity();
    }
}
