/*
 * Shows the harvest ledger as a two-page spread, with each page holding up to entriesPerPage rows
 * built from Inventory's ledger records. currentIndex is the ledger index of the first row on the
 * left page. NextPage and PreviousPage move it by a whole spread, and UpdatePages rebuilds both
 * pages and the button states from it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The hand ledger of transactions that are sent off to the island.
/// </summary>
public class HarvestLedger : MonoBehaviour
{
    [SerializeField] private LedgerEntry prefab;
    [SerializeField] private AudioPlayer pageEffect;

    [Header("Pages")]
    [SerializeField] private int entriesPerPage;
    [SerializeField] private Transform leftPage;
    [SerializeField] private Transform rightPage;

    [Header("Buttons")]
    [SerializeField] private GameObject prevPage;
    [SerializeField] private GameObject nextPage;

    int currentIndex;

    List<LedgerEntry> entries = new List<LedgerEntry>();

    void Start()
    {
        UpdatePages();
    }

    public void UpdatePages()
    {
        // An empty ledger hides both pages and both buttons.
        if (Inventory.LedgerSize == 0)
        {
            leftPage.gameObject.SetActive(false);
            rightPage.gameObject.SetActive(false);
            prevPage.SetActive(false);
            nextPage.SetActive(false);
            return;
        }
        leftPage.gameObject.SetActive(true);

        if (currentIndex == 0)
        {
            prevPage.SetActive(false);
        }
        else
        {
            prevPage.SetActive(true);
        }

        // Next is shown only while records remain past this spread. For example, with 5 rows per
        // page and 12 records, index 0 shows rows 0–4 and 5–9 with next visible, and index 10
        // shows rows 10–11 on the left page only.
        if (currentIndex + entriesPerPage * 2 >= Inventory.LedgerSize)
        {
            nextPage.SetActive(false);
        }
        else
        {
            nextPage.SetActive(true);
        }
        
        LedgerEntry newEntry;

        // Destroy old prefabs
        // Don't destroy first child (animations)
        for (int i = leftPage.childCount - 1; i >= 1; --i)
        {
            Destroy(leftPage.GetChild(i).gameObject);
        }

        for (int i = rightPage.childCount - 1; i >= 1; --i)
        {
            Destroy(rightPage.GetChild(i).gameObject);
        }

        // The list tracks only the rows built in this call.
        entries.Clear();

        // Create left page entries
        for (int i = currentIndex; i < currentIndex + entriesPerPage && i < Inventory.LedgerSize; ++i)
        {
            newEntry = Instantiate(prefab);
            newEntry.SetLedgerEntry(Inventory.GetLedgerEntry(i));
            newEntry.transform.SetParent(leftPage);
            // SetParent keeps world scale by default, so the local scale is reset to match the
            // page.
            newEntry.transform.localScale = Vector3.one;

            entries.Add(newEntry);
        }

        // Case for if we've reached the end of the number of entries we have
        if (currentIndex + entriesPerPage < Inventory.LedgerSize)
        {
            // The right page is shown only when at least one record falls past the left page.
            rightPage.gameObject.SetActive(true);
        }
        else
        {
            rightPage.gameObject.SetActive(false);
        }

        // Create right page entries
        for (int i = currentIndex + entriesPerPage; i < currentIndex + entriesPerPage * 2
            && i < Inventory.LedgerSize; ++i)
        {
            newEntry = Instantiate(prefab);
            newEntry.SetLedgerEntry(Inventory.GetLedgerEntry(i));
            newEntry.transform.SetParent(rightPage);
            newEntry.transform.localScale = Vector3.one;

            entries.Add(newEntry);
        }
    }

    public void NextPage()
    {
        currentIndex += entriesPerPage * 2;

        UpdatePages();

        pageEffect.Play();
    }

    public void PreviousPage()
    {
        // Only the lower bound is clamped; NextPage has no upper bound, and the next button is
        // hidden on the last spread.
        currentIndex -= entriesPerPage * 2;

        if (currentIndex < 0)
        {
            currentIndex = 0;
        }

        UpdatePages();

        pageEffect.Play();
    }
}
