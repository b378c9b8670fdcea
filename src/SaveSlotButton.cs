/*
 * Shows one save slot on the slot-select screen and routes its clicks. Initialize must run first,
 * since it stores the slot number and the Button that SetInformation later toggles. SetInformation
 * reads the slot's summary from SaveLoad.saveSlotInfos and either fills in the farm details or
 * shows a placeholder, with the newGame flag deciding which kind of slot can be clicked. Interact
 * then either starts farm setup in this slot or loads it, and Delete passes the slot to a
 * confirmation step.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SaveSlotButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI newFarmText;
    [SerializeField] private TextMeshProUGUI farmName;
    [SerializeField] private TextMeshProUGUI yearText;
    [SerializeField] private TextMeshProUGUI dayText;
    [SerializeField] private TextMeshProUGUI seasonText;
    [SerializeField] private TextMeshProUGUI moneyText;
    [SerializeField] private TextMeshProUGUI difficultyText;
    [SerializeField] private GameObject deleteButton;

    private Button button;
    private byte saveSlotNumber;

    public void Initialize(int slotNum) {
        saveSlotNumber = (byte)slotNum;
        button = GetComponent<Button>();
    }

    public void Delete() {
        SaveSlotsUIManager.Instance.ConfirmDeleteSave(saveSlotNumber);
    }

    public void Interact() {
        if (SaveSlotsUIManager.Instance.IsNewGame) {
            MainMenuController.Instance.SetupNewFarm(saveSlotNumber);
        } else {
            //SaveLoad.Load will handle the call to swap scenes
            SaveLoad.Load(saveSlotNumber);
        }
    }

    public void SetInformation(bool newGame) {
        // A slot counts as used only when it has an info entry that also has a farm name.
        if (SaveLoad.saveSlotInfos[saveSlotNumber] != null && SaveLoad.saveSlotInfos[saveSlotNumber].FarmName != null) {
            farmName.text = SaveLoad.saveSlotInfos[saveSlotNumber].FarmName;
            moneyText.text = "$" + SaveLoad.saveSlotInfos[saveSlotNumber].CurrentMoney;
            // CurrentDay counts from zero across years of four seasons. With DAYS_PER_SEASON at
            // 10, CurrentDay 57 gives year 57 / 40 + 1 = 2, day 57 % 40 = 17, then 17 % 10 + 1 =
            // 8, and season 17 / 10 = 1, shown as Summer.
            int year = SaveLoad.saveSlotInfos[saveSlotNumber].CurrentDay / (Constants.DAYS_PER_SEASON * 4) + 1;
            yearText.text = "Year: " + year;
            int day = SaveLoad.saveSlotInfos[saveSlotNumber].CurrentDay % (Constants.DAYS_PER_SEASON * 4);
            day %= Constants.DAYS_PER_SEASON;
            day += 1;
            dayText.text = "Day: " + day;

            //season 
            int season = SaveLoad.saveSlotInfos[saveSlotNumber].CurrentDay % (Constants.DAYS_PER_SEASON * 4);
            season = season / Constants.DAYS_PER_SEASON;

            switch (season) {
                case 0:
                    seasonText.text = "Spring";
                    break;
                case 1:
                    seasonText.text = "Summer";
                    break;
                case 2:
                    seasonText.text = "Autumn";
                    break;
                case 3:
                    seasonText.text = "Winter";
                    break;
                default:
                    seasonText.text = "Season Error";
                    break;
            }

            //difficulty
            int diff = SaveLoad.saveSlotInfos[saveSlotNumber].Difficulty;

            // Stored difficulty values 1 to 3 have names; any other value shows an error label
            // instead.
            switch (diff) {
                case 1:
                    difficultyText.text = "Tranquil";
                    break;
                case 2:
                    difficultyText.text = "Standard";
                    break;
                case 3:
                    difficultyText.text = "Brutal";
                    break;
                default:
                    difficultyText.text = "Difficulty Error";
                    break;
            }

            newFarmText.gameObject.SetActive(false);
            farmName.gameObject.SetActive(true);
            yearText.gameObject.SetActive(true);
            dayText.gameObject.SetActive(true);
            seasonText.gameObject.SetActive(true);
            moneyText.gameObject.SetActive(true);
            difficultyText.gameObject.SetActive(true);
            deleteButton.SetActive(true);
            // While starting a new game a used slot is locked, so an existing farm can't be picked
            // for setup; when loading it stays clickable.
            if (newGame) {
                button.interactable = false;
            } else {
                button.interactable = true;
            }
        } else {
            farmName.gameObject.SetActive(false);
            yearText.gameObject.SetActive(false);
            dayText.gameObject.SetActive(false);
            seasonText.gameObject.SetActive(false);
            moneyText.gameObject.SetActive(false);
            difficultyText.gameObject.SetActive(false);
            deleteButton.SetActive(false);
            // An empty slot is usable only for a new game; on the load screen it is labelled as
            // empty and locked.
            if (newGame) {
                newFarmText.text = "NEW FARM";
                button.interactable = true;
            } else {
                newFarmText.text = "EMPTY SLOT";
                button.interactable = false;
            }
            newFarmText.gameObject.SetActive(true);
        }
        
    }
}
