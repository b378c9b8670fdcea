using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//Shows a list of all purchasable items.

public class BulkOrderForm : MonoBehaviour
{
    //Reference to a prefab of each listing
    [SerializeField]
    private BulkOrderEntry prefab;

    //Both sides of the displayed notebook
    [SerializeField]
    private Transform leftPage;
    [SerializeField]
    private Transform rightPage;

    [SerializeField]
    private Button orderButton;
    [SerializeField]
    private TextMeshProUGUI totalPriceText;

    private List<BulkOrderEntry> orderEntries = new List<BulkOrderEntry>();

    private void Start()
    {
        //Destroy placeholders
        for (int i = leftPage.childCount - 1; i >= 1; i--)
        {
            Destroy(leftPage.GetChild(i).gameObject);
        }

        for (int i = rightPage.childCount - 1; i >= 1; i--)
        {
            Destroy(rightPage.GetChild(i).gameObject);
        }
        
        orderEntries.Clear();
        //Initialize all entry types, crops first
        for (int i = 1; i < System.Enum.GetValues(typeof(Enums.CROPS)).Length; i++)
        {
            var f = Instantiate(prefab);
            f.Initialize((Enums.CROPS)i);
            // Entry order follows enum order. Crops go on the left page, and traps and then
            // resources go on the right.
            f.transform.SetParent(leftPage);
            // The scale is reset to 1 after reparenting, since reparenting can leave the entry at
            // a different scale.
            f.transform.localScale = Vector3.one;
            orderEntries.Add(f);
        }

        //Traps
        for (int i = 1; i < System.Enum.GetValues(typeof(Enums.TRAPS)).Length; i++)
        {
            // The last trap (Scarecrow) comes with the general catalogue, as on the catalogue's trap pages.
            if (i == (int)Enums.TRAPS.Scarecrow)
                continue;

            var t = Instantiate(prefab);
            t.Initialize((Enums.TRAPS)i);
            t.transform.SetParent(rightPage);
            t.transform.localScale = Vector3.one;
            orderEntries.Add(t);
        }

        //Resources
        for (int i = 1; i < System.Enum.GetValues(typeof(Enums.RESOURCE)).Length; i++)
        {
            var r = Instantiate(prefab);
            r.Initialize((Enums.RESOURCE)i);
            r.transform.SetParent(rightPage);
            r.transform.localScale = Vector3.one;
            orderEntries.Add(r);
        }
    }

    /// <summary>
    /// Updates the text showing how much the collective purchase would cost.
    /// </summary>
    public void UpdateOrderTotalPrice()
    {
        int sum = FindOrderTotalPrice();

        totalPriceText.text = "$" + sum.ToString();
        // A total equal to the player's money is still allowed. Only a higher total disables
        // ordering.
        if (sum > Inventory.Money)
        {
            totalPriceText.color = Color.red;
            orderButton.interactable = false;
        }
        else
        {
            totalPriceText.color = Color.black;
            orderButton.interactable = true;
        }
    }

    /// <summary>
    /// Processes each item in the order to be prepared the next day.
    /// </summary>
    public void ProcessOrder()
    {
        // The total is checked again here, since the button state reflects only the last
        // UpdateOrderTotalPrice call.
        if (FindOrderTotalPrice() > Inventory.Money)
            return;

        // Each Purchase deducts its own Price and then zeroes its entry, so the running total
        // falls to 0 once the loop is done.
        for(int i=0; i<orderEntries.Count; i++)
        {
            orderEntries[i].Purchase();
        }
    }

    public int FindOrderTotalPrice()
    {
        long sum = 0;
        for(int i=0; i<orderEntries.Count; i++)
        {
            sum += orderEntries[i].Price;
        }

        return (int)System.Math.Min(sum, int.MaxValue);
    }
}
