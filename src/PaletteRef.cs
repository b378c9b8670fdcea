using UnityEngine;

// SCRIPTABLE OBJECT:: Makes it easy to swap color schemes and lets it be consisted across all scripts
[CreateAssetMenu(menuName = "Color Refs/Palette Ref" )]
public class PaletteRef : ScriptableObject
{
    [SerializeField] private Color backLight;
    [SerializeField] private Color objectLight;
    [SerializeField] private Color objectDark;
    [SerializeField] private Color altSecondary;
    [SerializeField] private Color backDark;
    [SerializeField] private Color highlight;

    // Lists the available color tags
    public enum PaletteColors
    {
        Back_Light,
        Object_Light,
        Object_Dark,
        Alt_Secondary,
        Back_Dark,
        Highlight
    }

    // Easily grab color based on palette reference's color tag
    public Color GetColor(PaletteColors color) 
    {
        // The switch maps each enum tag to its serialized colour, so a new tag needs a new case
        // here.
        switch(color) 
        {
            // Highlight Related
            case(PaletteColors.Back_Light):
                return backLight;
            case(PaletteColors.Object_Light):
                return objectLight;
            
            // Accented Theme Related
            case(PaletteColors.Object_Dark):
                return objectDark;
            case(PaletteColors.Alt_Secondary):
                return altSecondary;

            // General Theme Related
            case(PaletteColors.Back_Dark):
                return backDark;
            case(PaletteColors.Highlight):
                return highlight;
            

            // If color is somehow NULL
            default:
                // Magenta is returned for values outside the enum so that unmapped tags stand out.
                return Color.magenta;
        }
    }

}
