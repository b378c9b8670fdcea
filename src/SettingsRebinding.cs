using UnityEngine;

/// <summary>
/// Components in this class have no behaviour.
/// </summary>
public class SettingsRebinding : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
