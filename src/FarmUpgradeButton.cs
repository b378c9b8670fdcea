using UnityEngine;

/// <summary>
/// Holds a flag, strings and an icon. CheckFlag does nothing.
/// </summary>
public class FarmUpgradeButton : MonoBehaviour
{
    [SerializeField] private string flag;
    [SerializeField] private string[] strings;
    [SerializeField] private Sprite icon;

    public void CheckFlag() {
    }
}
