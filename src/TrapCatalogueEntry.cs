/*
 * Fills one trap catalogue card from TrapsList data and passes purchase clicks to the farmhouse
 * catalogue. Purchase sends the TrapRef stored by the last SetTrapEntry call. Passing TRAPS.None
 * hides the card.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TrapCatalogueEntry : MonoBehaviour
{
    [Header("General Info")]
    [SerializeField] private Image trapSprite = default;
    [SerializeField] private TextMeshProUGUI trapName = default;
    [SerializeField] private TextMeshProUGUI trapDescription = default;
    [SerializeField] private TextMeshProUGUI trapMaxLevel = default;
    [SerializeField] private TextMeshProUGUI trapPrice = default;
    
    [Header("Trap Values")]
    [SerializeField] private GameObject trapResetSpeedLabel = default;    
    [SerializeField] private TextMeshProUGUI trapResetSpeed = default;
    [SerializeField] private GameObject trapStunLabel = default;    
    [SerializeField] private TextMeshProUGUI trapStunDuration = default;

    [Header("Purchasing")]
    [SerializeField] private TextMeshProUGUI trapRequirements = default;
    [SerializeField] private Button purchaseButton = default;

    private TrapRef trapRef = default;

    #region Public Methods

    public void SetTrapEntry(Enums.TRAPS trapType)
    {
        if (trapType == Enums.TRAPS.None)
        {
            gameObject.SetActive(false);
            return;
        }

        trapRef = TrapsList.GetTrap(trapType);

        trapSprite.sprite = trapRef.Sprite;
        trapName.text = trapRef.Name;
        trapDescription.text = trapRef.Description;
        trapMaxLevel.text = trapRef.MaxUpgradeLevel.ToString();
        trapPrice.text = "$" + trapRef.BuyPrice.ToString();

        // Only the first entry of each array is shown. A null or empty array hides its label
        // object instead of showing a value.
        if(trapRef.ResetSpeed != null && trapRef.ResetSpeed.Length > 0)
        {
            trapResetSpeed.text = trapRef.ResetSpeed[0].ToString();
            trapResetSpeedLabel.SetActive(true);            
        }
        else
        {
            trapResetSpeedLabel.SetActive(false);
        }


        if(trapRef.StunDuration != null && trapRef.StunDuration.Length > 0)
        {
            trapStunDuration.text = trapRef.StunDuration[0].ToString();
            trapStunLabel.SetActive(true);
        }
        else
        {
            trapStunLabel.SetActive(false);
        }

        // Only the Suck trap has a purchase requirement: the Suck_Cannister_Level flag must be
        // non-zero. Until then the card names the requirement and disables the button. Other traps
        // just clear the requirement text, leaving the button's interactable state as it was.
        if(trapRef.TrapType == Enums.TRAPS.Suck)
        {
            if(FarmFlags.GetFlag("Suck_Cannister_Level") == 0)
            {
                trapRequirements.text = "Requires: Suck Trap Cannister";
                purchaseButton.interactable = false;
            }
            else
            {
                trapRequirements.text = "";
                purchaseButton.interactable = true;
            }
        }
        else
            trapRequirements.text = "";

        // The card is shown only after every field is filled, which also brings back a card hidden
        // by an earlier None call.
        gameObject.SetActive(true);
    }

    public void Purchase()
    {
        FarmhouseMenuManager.Instance.Catalogue.GetOrderConfirmation(trapRef);
    }
    
    #endregion //Public Methods
}
