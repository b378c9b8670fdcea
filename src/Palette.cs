/*
 * Tints a TextMeshPro text or a UI image with a colour from a shared PaletteRef asset loaded from
 * Resources, and falls back to magenta when the asset is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Palette : MonoBehaviour
{
    /// <summary>
    /// Static, so the asset is loaded once and shared by every Palette.
    /// </summary>
    private static PaletteRef pRef;

    [SerializeField] private PaletteRef.PaletteColors PaletteColor;

    void Start()
    {
        if (pRef == null)
        {
            pRef = Resources.Load<PaletteRef>("Palette");
        }

        if (pRef == null)
        {
            Debug.Log("<color=red>Palette error: </color> palette ref was not found");
            ApplyColor(Color.magenta);
        }
        else
        {
            ApplyColor(pRef.GetColor(PaletteColor));
        }
    }

    void ApplyColor(Color c)
    {
        TextMeshProUGUI TMPcomponent = this.GetComponent<TextMeshProUGUI>();
        Image IMGcomponent = this.GetComponent<Image>();

        if (TMPcomponent != null)
        {
            // Only RGB is taken from the palette; each component keeps its own alpha.
            TMPcomponent.color = new Color(c.r, c.g, c.b, TMPcomponent.color.a);
        }

        if (IMGcomponent != null)
        {
            IMGcomponent.color = new Color(c.r, c.g, c.b, IMGcomponent.color.a);
        }
    }
}
