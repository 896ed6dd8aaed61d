using UnityEngine;

/// <summary>
/// The player's HUD; its loading panel shows while a level loads.
/// </summary>
public class HudScript : MonoBehaviour
{
    public GameObject loadingPanel;
}
