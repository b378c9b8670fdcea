using UnityEngine;

// SCRIPTABLE OBJECT:: Contains all the values for a resource
[CreateAssetMenu(menuName = "Game Stats/Resource Ref" )]
public class ResourceRef : ScriptableObject
{
    // SERIALIZE
    [SerializeField] private Enums.RESOURCE resourceType;               // Each resource type has a unique scriptable object flagged with the same type

    // Viewable Presentation
    [SerializeField] private string resourceName;                       // The provided display name of the resource
    [SerializeField] private string resourceDescription;                // A short description of the resource
    [SerializeField] private Sprite resourceSprite;                     // The resource's icon

    // Market Values
    [SerializeField] private int resourcePrice;

    // RESOURCE TYPE
    public Enums.RESOURCE Type => resourceType;

    // Name Downcast
    public string Name => resourceName;
    public string Description => resourceDescription;

    // Material Downcast
    public Sprite Sprite => resourceSprite;

    // Value Getters
    public int Price => resourcePrice;

}
