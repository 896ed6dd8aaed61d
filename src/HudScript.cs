using UnityEngine;

/// <summary>
/// Holds the HUD's loading panel, shown while a level loads.
/// </summary>
public class HudScript : MonoBehaviour
{
    public GameObject loadingPanel;
}
